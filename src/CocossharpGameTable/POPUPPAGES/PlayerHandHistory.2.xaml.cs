using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using FenneTra.Views.CommanPages;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    public partial class PlayerHandHistory : PopupPage
    {
        /// <summary>
        /// Builds the popup in code; controls are named in the page name scope so they can be
        /// looked up by name.
        /// </summary>
        private void InitializeComponent()
        {
            var mainLayout = new RelativeLayout();
            var popupGrid = new Grid();
            var contentGrid = new Grid();

            OnClickHandHistoryImage = new SubmitImage();
            OnClickReturnImage = new SubmitImage();
            LastHandDetails = new Grid();
            lblHandStartTime = new Label();
            lblHandNumber = new Label();
            lblHandBlinds = new Label();
            lblTourId = new Label();
            LastHandDetailsListView = new ListView();
            HandHistoryListGrid = new Grid();
            HandHistoryListview = new ListView(ListViewCachingStrategy.RecycleElement);
            lblNoHandsPlayed = new Label();
            PageLoader = new LoadingPage();

            var nameScope = Xamarin.Forms.Internals.NameScope.GetNameScope(this) ?? new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("OnClickHandHistoryImage", OnClickHandHistoryImage);
            OnClickHandHistoryImage.StyleId = "OnClickHandHistoryImage";
            nameScope.RegisterName("OnClickReturnImage", OnClickReturnImage);
            OnClickReturnImage.StyleId = "OnClickReturnImage";
            nameScope.RegisterName("LastHandDetails", LastHandDetails);
            LastHandDetails.StyleId = "LastHandDetails";
            nameScope.RegisterName("lblHandStartTime", lblHandStartTime);
            lblHandStartTime.StyleId = "lblHandStartTime";
            nameScope.RegisterName("lblHandNumber", lblHandNumber);
            lblHandNumber.StyleId = "lblHandNumber";
            nameScope.RegisterName("lblHandBlinds", lblHandBlinds);
            lblHandBlinds.StyleId = "lblHandBlinds";
            nameScope.RegisterName("lblTourId", lblTourId);
            lblTourId.StyleId = "lblTourId";
            nameScope.RegisterName("LastHandDetailsListView", LastHandDetailsListView);
            LastHandDetailsListView.StyleId = "LastHandDetailsListView";
            nameScope.RegisterName("HandHistoryListGrid", HandHistoryListGrid);
            HandHistoryListGrid.StyleId = "HandHistoryListGrid";
            nameScope.RegisterName("HandHistoryListview", HandHistoryListview);
            HandHistoryListview.StyleId = "HandHistoryListview";
            nameScope.RegisterName("lblNoHandsPlayed", lblNoHandsPlayed);
            lblNoHandsPlayed.StyleId = "lblNoHandsPlayed";
            nameScope.RegisterName("PageLoader", PageLoader);
            PageLoader.StyleId = "PageLoader";

            Resources = new ResourceDictionary
            {
                { "cardConverter", new CardConverter() },
                { "intToBool", new IntToBoolConverter() },
                { "ShowdownUser", new ShowdownView() },
                { "HHGameStatus", new HandHistoryGameStatus() },
                { "HHFaceCards", new HandHistoryFaceCards() },
                { "HHPlayerPosition", new HandHistoryPlayerPosition() },
                { "HHPlayerAction", new HandHistoryPlayerAction() },
                { "HHHidePreflop", new HandHistoryHidePreflop() },
                { "HHStartDate", new HandHistoryStartDate() },
                { "HHHandStrength", new HandHistoryHandStrength() },
                { "HHWinnerTextColor", new HandHistoryWinnerText() },
                { "BigNumberToKMBConverter", new BigNumberToKMBConverter() }
            };

            HasKeyboardOffset = false;
            CloseWhenBackgroundIsClicked = false;
            BackgroundColor = new Color(0.027450980618596077, 0.0313725508749485, 0.03921568766236305, 0.6000000238418579);
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Left,
                PositionOut = MoveAnimationOptions.Left,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            popupGrid.RowSpacing = 0;
            popupGrid.ColumnSpacing = 0;
            RelativeLayout.SetHeightConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Width));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(80, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });

            var closeArea = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(closeArea, 0);
            Grid.SetColumn(closeArea, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            closeArea.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(closeArea);

            var panelBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = new Color(0.16078431904315948, 0.1764705926179886, 0.20000000298023224, 1),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(panelBackground, 0);
            Grid.SetColumn(panelBackground, 0);
            popupGrid.Children.Add(panelBackground);

            contentGrid.RowSpacing = 0;
            contentGrid.ColumnSpacing = 0;
            Grid.SetRow(contentGrid, 0);
            Grid.SetColumn(contentGrid, 0);
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(7, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80, GridUnitType.Star) });
            contentGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(13, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });

            var headerBackground = new RoundedBox
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = new Color(0.12941177189350128, 0.125490203499794, 0.16078431904315948, 1),
                CornerRadius = 0,
                BorderColor = Color.Transparent,
                BorderThickness = 0
            };
            Grid.SetRow(headerBackground, 0);
            Grid.SetColumn(headerBackground, 0);
            Grid.SetColumnSpan(headerBackground, 3);
            contentGrid.Children.Add(headerBackground);

            var headerLabel = new Label
            {
                Text = "Hand Details",
                TextColor = Color.White,
                FontSize = 19,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 10, 0, 0)
            };
            Grid.SetRow(headerLabel, 0);
            Grid.SetColumn(headerLabel, 0);
            Grid.SetColumnSpan(headerLabel, 3);
            contentGrid.Children.Add(headerLabel);

            Grid.SetRow(OnClickHandHistoryImage, 2);
            Grid.SetColumn(OnClickHandHistoryImage, 1);
            OnClickHandHistoryImage.VerticalOptions = LayoutOptions.Center;
            OnClickHandHistoryImage.HorizontalOptions = LayoutOptions.Center;
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickHandHistoryImage.WidthRequest = 164;
            OnClickHandHistoryImage.HeightRequest = 40;
            OnClickHandHistoryImage.SetValue(SubmitImage.LabelTextProperty, "Hand History");
            OnClickHandHistoryImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickHandHistoryImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickHandHistoryImage.Completed += OnClickHandHistory;
            contentGrid.Children.Add(OnClickHandHistoryImage);

            Grid.SetRow(OnClickReturnImage, 2);
            Grid.SetColumn(OnClickReturnImage, 1);
            OnClickReturnImage.VerticalOptions = LayoutOptions.Center;
            OnClickReturnImage.HorizontalOptions = LayoutOptions.Center;
            OnClickReturnImage.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            OnClickReturnImage.WidthRequest = 164;
            OnClickReturnImage.HeightRequest = 40;
            OnClickReturnImage.SetValue(SubmitImage.LabelTextProperty, "Last Hand");
            OnClickReturnImage.SetValue(SubmitImage.RegularScaleProperty, 1d);
            OnClickReturnImage.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            OnClickReturnImage.Completed += OnClickReturn;
            OnClickReturnImage.IsVisible = false;
            contentGrid.Children.Add(OnClickReturnImage);

            Grid.SetRow(LastHandDetails, 1);
            Grid.SetColumn(LastHandDetails, 0);
            Grid.SetColumnSpan(LastHandDetails, 3);
            LastHandDetails.Padding = new Thickness(0);
            LastHandDetails.BackgroundColor = Color.Transparent;
            LastHandDetails.RowSpacing = 0;
            LastHandDetails.ColumnSpacing = 0;
            LastHandDetails.IsVisible = true;
            RelativeLayout.SetWidthConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LastHandDetails, Constraint.RelativeToParent(parent => parent.Height));
            LastHandDetails.VerticalOptions = LayoutOptions.FillAndExpand;
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
            LastHandDetails.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Star) });
            LastHandDetails.RowDefinitions.Add(new RowDefinition { Height = new GridLength(90, GridUnitType.Star) });

            var detailsHeaderBackground = new BoxView
            {
                BackgroundColor = new Color(0.14901961386203766, 0.14901961386203766, 0.19607843458652496, 1)
            };
            Grid.SetRow(detailsHeaderBackground, 0);
            Grid.SetColumn(detailsHeaderBackground, 0);
            Grid.SetColumnSpan(detailsHeaderBackground, 2);
            LastHandDetails.Children.Add(detailsHeaderBackground);

            Grid.SetRow(lblHandStartTime, 0);
            Grid.SetColumn(lblHandStartTime, 0);
            lblHandStartTime.SetBinding(Label.TextProperty, new Binding("HHCurentHandStartDate", converter: (IValueConverter)Resources["HHStartDate"]));
            lblHandStartTime.VerticalOptions = LayoutOptions.StartAndExpand;
            lblHandStartTime.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandStartTime.TextColor = Color.White;
            lblHandStartTime.FontSize = 12;
            lblHandStartTime.Margin = new Thickness(5, 7, 0, 0);
            LastHandDetails.Children.Add(lblHandStartTime);

            Grid.SetRow(lblHandNumber, 0);
            Grid.SetColumn(lblHandNumber, 0);
            lblHandNumber.SetBinding(Label.TextProperty, new Binding("HHCurentHandNo", stringFormat: "Hand Id : {0}"));
            lblHandNumber.VerticalOptions = LayoutOptions.EndAndExpand;
            lblHandNumber.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandNumber.TextColor = Color.White;
            lblHandNumber.FontSize = 12;
            lblHandNumber.Margin = new Thickness(5, 0, 0, 7);
            LastHandDetails.Children.Add(lblHandNumber);

            Grid.SetRow(lblHandBlinds, 0);
            Grid.SetColumn(lblHandBlinds, 1);
            lblHandBlinds.SetBinding(Label.TextProperty, new Binding("HHCurentHandBlinds", converter: (IValueConverter)Resources["BigNumberToKMBConverter"], stringFormat: "Blinds:{0}"));
            lblHandBlinds.VerticalOptions = LayoutOptions.StartAndExpand;
            lblHandBlinds.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblHandBlinds.TextColor = Color.White;
            lblHandBlinds.FontSize = 12;
            lblHandBlinds.Margin = new Thickness(0, 7, 0, 0);
            LastHandDetails.Children.Add(lblHandBlinds);

            Grid.SetRow(lblTourId, 0);
            Grid.SetColumn(lblTourId, 1);
            lblTourId.SetBinding(Label.TextProperty, new Binding("HHTourId", stringFormat: "Tour ID:{0}"));
            lblTourId.VerticalOptions = LayoutOptions.EndAndExpand;
            lblTourId.HorizontalOptions = LayoutOptions.StartAndExpand;
            lblTourId.TextColor = Color.White;
            lblTourId.FontSize = 12;
            lblTourId.Margin = new Thickness(0, 0, 0, 7);
            LastHandDetails.Children.Add(lblTourId);

            Grid.SetRow(LastHandDetailsListView, 1);
            Grid.SetColumn(LastHandDetailsListView, 0);
            Grid.SetColumnSpan(LastHandDetailsListView, 2);
            LastHandDetailsListView.HasUnevenRows = true;
            LastHandDetailsListView.BackgroundColor = new Color(0.12156862765550613, 0.12156862765550613, 0.16078431904315948, 1);
            LastHandDetailsListView.SeparatorVisibility = SeparatorVisibility.None;
            var lastHandTemplateLoader = new LastHandDetailsTemplate();
            var lastHandTemplate = new DataTemplate(lastHandTemplateLoader.LoadDataTemplate);
            lastHandTemplateLoader.parentValues = new object[] { lastHandTemplate, LastHandDetailsListView, LastHandDetails, contentGrid, popupGrid, mainLayout, this };
            lastHandTemplateLoader.root = this;
            LastHandDetailsListView.ItemTemplate = lastHandTemplate;
            LastHandDetails.Children.Add(LastHandDetailsListView);
            contentGrid.Children.Add(LastHandDetails);

            Grid.SetRow(HandHistoryListGrid, 1);
            Grid.SetColumn(HandHistoryListGrid, 0);
            Grid.SetColumnSpan(HandHistoryListGrid, 3);
            HandHistoryListGrid.BackgroundColor = Color.Transparent;
            HandHistoryListGrid.IsVisible = false;
            HandHistoryListGrid.ColumnSpacing = 0;
            HandHistoryListGrid.RowSpacing = 0;
            HandHistoryListGrid.Padding = new Thickness(0);
            RelativeLayout.SetWidthConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(HandHistoryListGrid, Constraint.RelativeToParent(parent => parent.Height));

            HandHistoryListview.BackgroundColor = Color.Transparent;
            HandHistoryListview.SeparatorVisibility = SeparatorVisibility.None;
            HandHistoryListview.HasUnevenRows = true;
            HandHistoryListview.ItemTapped += HandHistoryListview_ItemTapped;
            HandHistoryListview.Margin = new Thickness(0, 0, 0, 10);
            var handHistoryTemplateLoader = new HandHistoryTemplate();
            var handHistoryTemplate = new DataTemplate(handHistoryTemplateLoader.LoadDataTemplate);
            handHistoryTemplateLoader.parentValues = new object[] { handHistoryTemplate, HandHistoryListview, HandHistoryListGrid, contentGrid, popupGrid, mainLayout, this };
            handHistoryTemplateLoader.root = this;
            HandHistoryListview.ItemTemplate = handHistoryTemplate;
            HandHistoryListGrid.Children.Add(HandHistoryListview);
            contentGrid.Children.Add(HandHistoryListGrid);

            Grid.SetRow(lblNoHandsPlayed, 1);
            Grid.SetColumn(lblNoHandsPlayed, 0);
            Grid.SetColumnSpan(lblNoHandsPlayed, 3);
            lblNoHandsPlayed.Text = "No Hands Played";
            lblNoHandsPlayed.TextColor = Color.White;
            lblNoHandsPlayed.FontSize = 18;
            lblNoHandsPlayed.HorizontalOptions = LayoutOptions.Center;
            lblNoHandsPlayed.VerticalOptions = LayoutOptions.Center;
            lblNoHandsPlayed.HorizontalTextAlignment = TextAlignment.Center;
            lblNoHandsPlayed.VerticalTextAlignment = TextAlignment.Center;
            lblNoHandsPlayed.IsVisible = false;
            contentGrid.Children.Add(lblNoHandsPlayed);

            Grid.SetRow(PageLoader, 1);
            Grid.SetRowSpan(PageLoader, 2);
            Grid.SetColumn(PageLoader, 0);
            Grid.SetColumnSpan(PageLoader, 3);
            PageLoader.HorizontalOptions = LayoutOptions.FillAndExpand;
            PageLoader.VerticalOptions = LayoutOptions.FillAndExpand;
            PageLoader.IsVisible = false;
            contentGrid.Children.Add(PageLoader);

            popupGrid.Children.Add(contentGrid);
            mainLayout.Children.Add(popupGrid);
            Content = mainLayout;
        }
    }
}
