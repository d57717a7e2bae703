/*
 * Builds, in code, a modal popup that shows bounty tournament details: a translated title, a close
 * icon, a scrollable grid of label and value rows, and an OK button. The value labels bind by
 * property name to the page's binding context. Tapping the close icon or finishing a touch on OK
 * pops the top popup.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Animations;
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
namespace FenneTra.Views.GlobalTournaments
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BountyTournamentInfo : PopupPage
    {
        private Label LblBountyInfo;
        private Image ImgClosePopup;
        private Label LblBountyType;
        private Label LblBountyTypeTxt;
        private Label LblBountyFees;
        private Label LblBountyFeesTxt;
        /// <summary>
        /// The player and pool rows share detail grid row 2 and both start hidden.
        /// </summary>
        private Label LblBountyPlayer;
        private Label LblBountyPlayerTxt;
        private Label LblBountyPool;
        private Label LblBountyPoolTxt;
        private Label LblBountyDescription;
        private Label LblBountyDescriptionTxt;
        private Image ImgFooterBG;
        private SubmitImage lblOK;

        public BountyTournamentInfo()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the hardware back press, so it does not dismiss the popup.
            return true;
        }
        protected override bool OnBackgroundClicked()
        {
            return false;
        }
        protected virtual void OnBtnClosePopup(object sender, EventArgs e)
        {
            PopupNavigation.Instance.PopAsync();
        }

        // OK closes the popup as the close icon does.
        void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args) => OnBtnClosePopup(sender, args);

        private void InitializeComponent()
        {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            Animation = new ScaleAnimation
            {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1,
                ScaleOut = 1,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.CubicIn,
                EasingOut = Easing.SpringOut,
                HasBackgroundAnimation = true
            };

            var popupGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(popupGrid, Constraint.RelativeToParent(parent => parent.Width));
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });

            var frameGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(frameGrid, 1);
            Grid.SetColumn(frameGrid, 1);
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            frameGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            frameGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 3);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding { Source = AnimationCLS.Icon_PopupBackground });
            frameGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 3);
            headerImage.SetBinding(Image.SourceProperty, new Binding { Source = AnimationCLS.Icon_PopupHeader });
            frameGrid.Children.Add(headerImage);

            LblBountyInfo = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromRgb(185, 185, 185),
                Text = Translate("LblBountyInfo"),
                FontSize = 20
            };
            Grid.SetRow(LblBountyInfo, 0);
            Grid.SetColumn(LblBountyInfo, 1);
            frameGrid.Children.Add(LblBountyInfo);

            ImgClosePopup = new Image
            {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 2);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding { Source = AnimationCLS.Icon_PopupPageClose });
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            frameGrid.Children.Add(ImgClosePopup);

            var detailsScroll = new ScrollView();
            Grid.SetRow(detailsScroll, 1);
            Grid.SetColumn(detailsScroll, 0);
            Grid.SetColumnSpan(detailsScroll, 3);

            var detailsGrid = new Grid { RowSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(detailsGrid, 1);
            Grid.SetColumn(detailsGrid, 1);
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(19, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(19, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(19, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(19, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150) });

            LblBountyType = CreateDetailLabel(0, 1, 3);
            LblBountyType.Text = Translate("LblBountyType");
            detailsGrid.Children.Add(LblBountyType);

            LblBountyTypeTxt = CreateDetailLabel(0, 3, 4);
            LblBountyTypeTxt.SetBinding(Label.TextProperty, "BountyType");
            LblBountyTypeTxt.Margin = new Thickness(5, 0, 0, 0);
            detailsGrid.Children.Add(LblBountyTypeTxt);

            LblBountyFees = CreateDetailLabel(1, 1, 3);
            LblBountyFees.Text = Translate("LblBountyFees");
            detailsGrid.Children.Add(LblBountyFees);

            LblBountyFeesTxt = CreateDetailLabel(1, 3, 4);
            LblBountyFeesTxt.SetBinding(Label.TextProperty, "BountyFees");
            LblBountyFeesTxt.Margin = new Thickness(5, 0, 0, 0);
            detailsGrid.Children.Add(LblBountyFeesTxt);

            LblBountyPlayer = CreateDetailLabel(2, 1, 3);
            LblBountyPlayer.IsVisible = false;
            LblBountyPlayer.Text = Translate("LblBountyPlayer");
            detailsGrid.Children.Add(LblBountyPlayer);

            LblBountyPlayerTxt = CreateDetailLabel(2, 3, 4);
            LblBountyPlayerTxt.IsVisible = false;
            LblBountyPlayerTxt.SetBinding(Label.TextProperty, "BountyPlayer");
            LblBountyPlayerTxt.Margin = new Thickness(5, 0, 0, 0);
            detailsGrid.Children.Add(LblBountyPlayerTxt);

            LblBountyPool = CreateDetailLabel(2, 1, 3);
            LblBountyPool.IsVisible = false;
            LblBountyPool.Text = Translate("LblBountyPool");
            detailsGrid.Children.Add(LblBountyPool);

            LblBountyPoolTxt = CreateDetailLabel(2, 3, 4);
            LblBountyPoolTxt.IsVisible = false;
            LblBountyPoolTxt.SetBinding(Label.TextProperty, "BountyPool");
            LblBountyPoolTxt.Margin = new Thickness(5, 0, 0, 0);
            detailsGrid.Children.Add(LblBountyPoolTxt);

            LblBountyDescription = CreateDetailLabel(3, 1, 4);
            LblBountyDescription.Text = Translate("LblBountyDescription");
            detailsGrid.Children.Add(LblBountyDescription);

            LblBountyDescriptionTxt = CreateDetailLabel(4, 1, 6);
            LblBountyDescriptionTxt.SetBinding(Label.TextProperty, "BountyDesc");
            LblBountyDescriptionTxt.VerticalOptions = LayoutOptions.StartAndExpand;
            detailsGrid.Children.Add(LblBountyDescriptionTxt);

            detailsScroll.Content = detailsGrid;
            frameGrid.Children.Add(detailsScroll);

            ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 3);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding { Source = AnimationCLS.Icon_PopupFooter });
            frameGrid.Children.Add(ImgFooterBG);

            lblOK = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(lblOK, 2);
            Grid.SetColumn(lblOK, 1);
            lblOK.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblOK.LabelText = Translate("lblOK");
            lblOK.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblOK.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblOK.Completed += Handle_TouchCompleted;
            frameGrid.Children.Add(lblOK);

            popupGrid.Children.Add(frameGrid);

            var rootLayout = new RelativeLayout();
            rootLayout.Children.Add(popupGrid, (Constraint)null);

            Content = new ScrollView { Content = rootLayout };
        }

        private static Label CreateDetailLabel(int row, int column, int columnSpan)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 15
            };
            // The style is looked up by the resource key "CommonLabelColor" as a dynamic resource,
            // so a later change to that resource restyles every detail label.
            label.SetDynamicResource(StyleProperty, "CommonLabelColor");
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            Grid.SetColumnSpan(label, columnSpan);
            return label;
        }

        private static string Translate(string key)
        {
            // Invokes the translation markup extension directly, with a null service provider, to
            // get the text for the key.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
