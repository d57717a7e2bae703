using System;
using FenneTra.LanguageHelpers;
using FenneTra.UtilityClasses;
using FenneTra.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace FenneTra.Views.Profile {
    
    
    /// <summary>
    /// GeneralSettingPopupPage
    /// </summary>
    public partial class GeneralSettingPopupPage : PopupPage {
        
        /// <summary>
        /// Builds the popup in code: a 3/94/3 by 20/60/20 star grid centers the body, so it fills
        /// 94% of the width and 60% of the height.
        /// </summary>
        private void InitializeComponent() {
            CloseWhenBackgroundIsClicked = false;
            HasKeyboardOffset = false;
            BackgroundColor = Color.FromRgba(7, 8, 10, 153);
            Animation = new ScaleAnimation {
                PositionIn = MoveAnimationOptions.Center,
                PositionOut = MoveAnimationOptions.Center,
                ScaleIn = 1.0,
                ScaleOut = 1.0,
                DurationIn = 200,
                DurationOut = 200,
                EasingIn = Easing.SinOut,
                EasingOut = Easing.SinIn,
                HasBackgroundAnimation = true
            };

            // Outer layout grid
            var mainGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height * 1 + 0));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width * 1 + 0));
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

            // Popup body
            var popupGrid = new Grid();
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(100, GridUnitType.Star) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

            var backgroundImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(backgroundImage, 0);
            Grid.SetRowSpan(backgroundImage, 3);
            Grid.SetColumn(backgroundImage, 0);
            Grid.SetColumnSpan(backgroundImage, 4);
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupBackground));
            popupGrid.Children.Add(backgroundImage);

            var headerImage = new Image { Aspect = Aspect.Fill };
            Grid.SetRow(headerImage, 0);
            Grid.SetColumn(headerImage, 0);
            Grid.SetColumnSpan(headerImage, 4);
            headerImage.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupHeader));
            popupGrid.Children.Add(headerImage);

            lblGnrlSettHeader = CreateLabel("Ерөнхий Тохиргоо");
            lblGnrlSettHeader.HorizontalOptions = LayoutOptions.CenterAndExpand;
            lblGnrlSettHeader.VerticalOptions = LayoutOptions.Center;
            lblGnrlSettHeader.FontSize = 20;
            Grid.SetRow(lblGnrlSettHeader, 0);
            Grid.SetColumn(lblGnrlSettHeader, 0);
            Grid.SetColumnSpan(lblGnrlSettHeader, 4);
            popupGrid.Children.Add(lblGnrlSettHeader);

            ImgClosePopup = new Image {
                WidthRequest = 40,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(5, 5, 5, 9)
            };
            Grid.SetRow(ImgClosePopup, 0);
            Grid.SetColumn(ImgClosePopup, 1);
            Grid.SetColumnSpan(ImgClosePopup, 3);
            ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
            AddTap(ImgClosePopup, OnBtnClosePopup);
            popupGrid.Children.Add(ImgClosePopup);

            // Scrollable settings area
            var scrollView = new ScrollView {
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(10, 0, 10, 4)
            };
            Grid.SetRow(scrollView, 1);
            Grid.SetColumn(scrollView, 0);
            Grid.SetColumnSpan(scrollView, 4);

            var settingsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(80) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
            settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(120) });
            settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100, GridUnitType.Star) });

            var resetImage = new Image {
                Source = "IconReset",
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(resetImage, 0);
            Grid.SetColumn(resetImage, 0);
            AddTap(resetImage, OnResetButton);
            settingsGrid.Children.Add(resetImage);

            // Language section
            var languageGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(languageGrid, 1);
            Grid.SetColumn(languageGrid, 0);
            languageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            languageGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            languageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            languageGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });

            var languageBorder = CreateBorder();
            Grid.SetRow(languageBorder, 0);
            Grid.SetRowSpan(languageBorder, 2);
            Grid.SetColumn(languageBorder, 0);
            Grid.SetColumnSpan(languageBorder, 2);
            languageGrid.Children.Add(languageBorder);

            lbllogout = CreateLabel("Хэлний сонголт");
            lbllogout.FontSize = 15;
            lbllogout.HorizontalOptions = LayoutOptions.Start;
            lbllogout.VerticalOptions = LayoutOptions.Start;
            lbllogout.Margin = new Thickness(5, 5, 0, 0);
            Grid.SetRow(lbllogout, 0);
            Grid.SetColumn(lbllogout, 0);
            Grid.SetColumnSpan(lbllogout, 2);
            languageGrid.Children.Add(lbllogout);

            ExitBtn = CreateCheckBox("CheckBox1", 1, 1, OnExitBtnClick);
            languageGrid.Children.Add(ExitBtn);
            ExitBtn1 = CreateCheckBox("CheckBox2", 0, 1, OnExitBtnClick);
            languageGrid.Children.Add(ExitBtn1);

            lblExit = CreateOptionLabel("Хэл сонголтыг үргэлж асуух", 1, OnExitBtnClick);
            languageGrid.Children.Add(lblExit);

            settingsGrid.Children.Add(languageGrid);

            // Notification section
            var optionsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0, Padding = new Thickness(0) };
            Grid.SetRow(optionsGrid, 3);
            Grid.SetColumn(optionsGrid, 0);
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(12, GridUnitType.Star) });
            optionsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(88, GridUnitType.Star) });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });
            optionsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var optionsBorder = CreateBorder();
            Grid.SetRow(optionsBorder, 0);
            Grid.SetRowSpan(optionsBorder, 3);
            Grid.SetColumn(optionsBorder, 0);
            Grid.SetColumnSpan(optionsBorder, 2);
            optionsGrid.Children.Add(optionsBorder);

            DisableBtn = CreateCheckBox("CheckBox1", 1, 0, OnDisableBtnClick);
            optionsGrid.Children.Add(DisableBtn);
            DisableBtn1 = CreateCheckBox("CheckBox2", 0, 0, OnDisableBtnClick);
            optionsGrid.Children.Add(DisableBtn1);
            lblPopuppg = CreateOptionLabel("Попап мессежийг авахгүй", 0, OnDisableBtnClick);
            optionsGrid.Children.Add(lblPopuppg);

            EnableSponsorBtn = CreateCheckBox("CheckBox1", 1, 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(EnableSponsorBtn);
            EnableSponsorBtn1 = CreateCheckBox("CheckBox2", 0, 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(EnableSponsorBtn1);
            lblEnblspsrlnk = CreateOptionLabel("Спонсорын линкийг идэвхижүүлэх", 1, OnEnableSponsorBtnClick);
            optionsGrid.Children.Add(lblEnblspsrlnk);

            BinvitationBtn = CreateCheckBox("CheckBox1", 1, 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(BinvitationBtn);
            BinvitationBtn1 = CreateCheckBox("CheckBox2", 0, 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(BinvitationBtn1);
            lblBlkInvite = CreateOptionLabel("Урилгыг блоклох", 2, OnBinvitationBtnClick);
            optionsGrid.Children.Add(lblBlkInvite);

            settingsGrid.Children.Add(optionsGrid);
            scrollView.Content = settingsGrid;
            popupGrid.Children.Add(scrollView);

            // Footer
            ImgFooterBG = new Image { Aspect = Aspect.Fill, Margin = new Thickness(1) };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.LabelText = Translate("Буцах");
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.LabelText = Translate("Хадгалах");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            mainGrid.Children.Add(popupGrid);

            var mainLayout = new RelativeLayout();
            mainLayout.Children.Add(mainGrid);
            Content = mainLayout;
        }

        private static string Translate(string key) {
            // Passing null as the service provider relies on TranslateExtension not reading it.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static Label CreateLabel(string key) {
            var label = new Label { Text = Translate(key) };
            label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            return label;
        }

        private static Label CreateOptionLabel(string key, int row, EventHandler tapped) {
            var label = CreateLabel(key);
            label.VerticalOptions = LayoutOptions.Center;
            label.HorizontalOptions = LayoutOptions.Start;
            Grid.SetRow(label, row);
            Grid.SetColumn(label, 1);
            AddTap(label, tapped);
            return label;
        }

        /// <summary>
        /// Each checkbox is a pair of images in one cell; the one created with opacity 1 shows and
        /// the one with 0 hides, and both share a tap handler.
        /// </summary>
        private static Image CreateCheckBox(string source, double opacity, int row, EventHandler tapped) {
            var image = new Image {
                Source = source,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                Opacity = opacity,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(10, 0, -10, 0)
            };
            Grid.SetRow(image, row);
            Grid.SetColumn(image, 0);
            AddTap(image, tapped);
            return image;
        }

        private static RoundedBox CreateBorder() {
            return new RoundedBox {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BorderColor = Color.FromRgb(87, 87, 87),
                BorderThickness = 1,
                BackgroundColor = Color.Transparent,
                CornerRadius = 3
            };
        }

        /// <summary>
        /// Each call adds a new recognizer, so calling it twice on a view fires the handler twice.
        /// </summary>
        private static void AddTap(View view, EventHandler tapped) {
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            view.GestureRecognizers.Add(tap);
        }
    }
}
