/*
 * Builds, in code, a popup that shows one game table's details. Its value labels are bound by
 * property path to the page's BindingContext. Nested grids set the layout: a proportional outer
 * grid centres a frame with a header, a body and a footer, and the body holds a details grid.
 * CreateCaption and CreateValue place each caption and value pair on a shared row. Only the OK
 * button and the close icon dismiss the popup; background taps and the back button do not.
 */
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using SAAPILib.Helper;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GameTableInfoPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        Image ImgClosePopup, ImgFooterBG;
        Label lblTable, lblTableName, lblMinLimit, lblMaxLimit, lblRake, lblRakeCap, lblLimit, lblGameType;
        SubmitImage ImgConfirm;

        public GameTableInfoPopup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Row 0 of the details grid has zero height, so data starts at row 1. The hidden rake and
        /// rake-cap rows reuse rows 5 and 6, where the limit and game-type rows show instead.
        /// </summary>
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
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            // Outer grid that centers the popup inside the page
            var outerGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(90, GridUnitType.Star) });
            outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));

            // Popup frame: header, body and footer
            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var imgBackground = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(imgBackground, 0);
            Grid.SetRowSpan(imgBackground, 3);
            Grid.SetColumn(imgBackground, 0);
            Grid.SetColumnSpan(imgBackground, 3);
            imgBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(imgBackground);

            var imgHeader = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(imgHeader, 0);
            Grid.SetColumn(imgHeader, 0);
            Grid.SetColumnSpan(imgHeader, 3);
            imgHeader.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(imgHeader);

            var lblTitle = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.FromHex("#B9B9B9"),
                Text = "Ширээний мэдээлэл",
                FontSize = 20
            };
            Grid.SetRow(lblTitle, 0);
            Grid.SetColumn(lblTitle, 0);
            Grid.SetColumnSpan(lblTitle, 3);
            popupGrid.Children.Add(lblTitle);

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
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            // Table details
            var detailsGrid = new Grid
            {
                RowSpacing = 0,
                Padding = new Thickness(0)
            };
            Grid.SetRow(detailsGrid, 1);
            Grid.SetColumn(detailsGrid, 0);
            Grid.SetColumnSpan(detailsGrid, 3);
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(24, GridUnitType.Star) });
            detailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            for (int index = 0; index < 8; index++)
            {
                detailsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(11.11, GridUnitType.Star) });
            }

            lblTable = CreateCaption("Ширээний ID:", 1);
            detailsGrid.Children.Add(lblTable);
            detailsGrid.Children.Add(CreateValue("tableid", 1));

            lblTableName = CreateCaption("Ширээний нэр:", 2);
            detailsGrid.Children.Add(lblTableName);
            detailsGrid.Children.Add(CreateValue("TableName", 2));

            lblMinLimit = CreateCaption("Доод лимит:", 3);
            detailsGrid.Children.Add(lblMinLimit);
            detailsGrid.Children.Add(CreateValue("Min_Limit", 3, "{0:n0}"));

            lblMaxLimit = CreateCaption("Дээд лимит:", 4);
            detailsGrid.Children.Add(lblMaxLimit);
            detailsGrid.Children.Add(CreateValue("Max_Limit", 4, "{0:n0}"));

            lblRake = CreateCaption("lblRake", 5);
            lblRake.IsVisible = false;
            detailsGrid.Children.Add(lblRake);
            var lblRakeValue = CreateValue("Rake", 5, "{0}%");
            lblRakeValue.IsVisible = false;
            detailsGrid.Children.Add(lblRakeValue);

            lblRakeCap = CreateCaption("lblRakeCap", 6);
            lblRakeCap.IsVisible = false;
            detailsGrid.Children.Add(lblRakeCap);
            var lblRakeCapValue = CreateValue("RakeCap", 6, "{0:n0}");
            lblRakeCapValue.IsVisible = false;
            detailsGrid.Children.Add(lblRakeCapValue);

            lblLimit = CreateCaption("Лимит:", 5);
            detailsGrid.Children.Add(lblLimit);
            detailsGrid.Children.Add(CreateValue("ShowGameLimit", 5));

            lblGameType = CreateCaption("Тоглоомын төрөл:", 6);
            detailsGrid.Children.Add(lblGameType);
            detailsGrid.Children.Add(CreateValue("ShowGameType", 6));

            popupGrid.Children.Add(detailsGrid);

            ImgFooterBG = new Image
            {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1)
            };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 3);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            ImgConfirm = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(ImgConfirm, 2);
            Grid.SetColumn(ImgConfirm, 1);
            ImgConfirm.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank2"));
            ImgConfirm.LabelText = TranslateText("lblOK");
            ImgConfirm.SetValue(SubmitImage.RegularScaleProperty, 1d);
            ImgConfirm.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            ImgConfirm.Completed += OnBtnOkPopup;
            popupGrid.Children.Add(ImgConfirm);

            outerGrid.Children.Add(popupGrid);

            var mainLayout = new RelativeLayout();
            ((Layout<View>)mainLayout).Children.Add(outerGrid);

            Content = new ScrollView
            {
                Content = mainLayout
            };
        }

        private static string TranslateText(string text)
        {
            // Calls the markup extension directly, with no service provider, to look up a
            // localized string outside XAML.
            return (string)((IMarkupExtension)new TranslateExtension { Text = text }).ProvideValue(null);
        }

        /// <summary>
        /// Captions span columns 1 and 2, which are 24 and 10 of the 100 star units.
        /// </summary>
        private static Label CreateCaption(string text, int row)
        {
            var label = new Label
            {
                TextColor = Color.WhiteSmoke,
                Text = TranslateText(text),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            Grid.SetColumnSpan(label, 2);
            return label;
        }

        private static Label CreateValue(string path, int row, string stringFormat = null)
        {
            var label = new Label
            {
                TextColor = Color.WhiteSmoke,
                FontSize = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // With no source set, the binding reads the path from the BindingContext. For example,
            // "{0:n0}" shows 1500000 with group separators.
            label.SetBinding(Label.TextProperty, new Binding(path, stringFormat: stringFormat));
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 3);
            Grid.SetColumnSpan(label, 2);
            return label;
        }

        private void OnBtnOkPopup(object sender, EventArgs e)
        {
            // Removes the page with animation; the returned task is not awaited.
            PopupNavigation.Instance.RemovePageAsync(this, true);
        }

        private void OnBtnClosePopup(object sender, EventArgs e)
        {
            PopupNavigation.Instance.RemovePageAsync(this, true);
        }

        #region "Overridden Function From xaml to viewmodel"
        protected override bool OnBackButtonPressed()
        {
            DBQueryHelper.WriteToLog("GameTableInfoPopup", "doPopupBack()", "OnBackButtonPressed!", "");
            // Returning true consumes the back press, so it is only logged and the popup stays
            // open.
            return true;
        }
        #endregion
    }
}
