/*
 * Shows a popup where the user views and changes four stored preferences, then saves them back.
 * The constructor creates a view model and builds the whole control tree in code. OnAppearing
 * copies values from SettingsImplementationChanges into the view model and shows one image of each
 * overlaid checkbox pair. Each tap flips the pair's opacities and the matching view-model flag.
 * Nothing is written back until SaveGeneralSetting runs, either from the save button or, right
 * after clearing every option, from the reset icon.
 */
using Rg.Plugins.Popup.Services;
using TouchEffect.EventArgs;
using Xamarin.Forms.Xaml;
using FenneTra.UtilityClasses;
using System;
using FenneTra.LanguageHelpers;
using FenneTra.Views.ActionButton;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeneralSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the toggles made since the page last appeared; it is the binding context, and
        /// SaveGeneralSetting copies it into the shared settings.
        /// </summary>
        private ViewModels.Profile.ProfilePageViewModel vm;
        /// <summary>
        /// This page only ever clears this flag, in OnDisappearing.
        /// </summary>
        public bool IsPageOpen = false;

        public GeneralSettingPopupPage()
        {
            // Starts with default values; the stored settings are loaded into it in OnAppearing,
            // not here.
            vm = new ViewModels.Profile.ProfilePageViewModel();
            BindingContext = vm;
            // Must run before OnAppearing, because it assigns the checkbox image fields that
            // OnAppearing and the tap handlers dereference.
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Each option has an "on" image (name ending in 1, CheckBox2) and an "off" image
                // (CheckBox1) in the same cell. Opacity 1 on exactly one of them shows the state.
                // For example, stored true gives DisableBtn1 opacity 1 and DisableBtn opacity 0.
                vm.IsDisablePopup = SettingsImplementationChanges.IsDisablePopup;
                // IsPopTable has no control on this page; it is loaded here only so
                // SaveGeneralSetting writes it back unchanged.
                vm.IsPopTable = SettingsImplementationChanges.IsPopTable;
                if (vm.IsDisablePopup)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                }
                else
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                }

                vm.IsEnableSponsor = SettingsImplementationChanges.IsEnableSponsor;
                if (vm.IsEnableSponsor)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                }
                else
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                }


                vm.IsBlockInvite = SettingsImplementationChanges.IsBlockInvite;
                if (vm.IsBlockInvite)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                }
                else
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                }

                vm.LangStatus = SettingsImplementationChanges.ShowLangPopup;
                // The language option is a string. Only the exact value "YES" shows as checked;
                // "NO", null or any other value shows unchecked. Toggling always stores "YES" or
                // "NO".
                if (vm.LangStatus == "YES")
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                }
                else
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                }
            }
            catch (System.Exception Ex)
            {
                // On failure the error is only logged, so the pairs set before the exception keep
                // their state and the rest keep their build-time opacities.
                ModCommon.TraceLog("Error General Settings-OnAppearing " + Ex.Message.ToString());
            }
        }

        public void OnDisableBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                // The toggle reads its state from the visible image's opacity, not from the view
                // model. The two stay in step only because every branch sets both images and the
                // flag together. For example, opacity 0 becomes 1 and the flag becomes true.
                if (DisableBtn1.Opacity == 0)
                {
                    DisableBtn1.Opacity = 1;
                    DisableBtn.Opacity = 0;
                    vm.IsDisablePopup = true;
                }
                else
                {
                    DisableBtn.Opacity = 1;
                    DisableBtn1.Opacity = 0;
                    vm.IsDisablePopup = false;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnDisableBtnClick " + Ex.Message.ToString());
            }
        }

        public void OnEnableSponsorBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                if (EnableSponsorBtn1.Opacity == 0)
                {
                    EnableSponsorBtn1.Opacity = 1;
                    EnableSponsorBtn.Opacity = 0;
                    vm.IsEnableSponsor = true;
                }
                else
                {
                    EnableSponsorBtn.Opacity = 1;
                    EnableSponsorBtn1.Opacity = 0;
                    vm.IsEnableSponsor = false;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnEnableSponsorBtnClick " + Ex.Message.ToString());
            }
        }

        public void OnBinvitationBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                if (BinvitationBtn1.Opacity == 0)
                {
                    BinvitationBtn1.Opacity = 1;
                    BinvitationBtn.Opacity = 0;
                    vm.IsBlockInvite = true;
                }
                else
                {
                    BinvitationBtn.Opacity = 1;
                    BinvitationBtn1.Opacity = 0;
                    vm.IsBlockInvite = false;
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnBinvitationBtnClick " + Ex.Message.ToString());
            }
        }

        private void OnExitBtnClick(object sender, System.EventArgs args)
        {
            try
            {
                // Same opacity-driven toggle as the other options, but it writes the "YES"/"NO"
                // strings that OnAppearing compares against.
                if (ExitBtn1.Opacity == 0)
                {
                    ExitBtn1.Opacity = 1;
                    ExitBtn.Opacity = 0;
                    vm.LangStatus = "YES";
                }
                else
                {
                    ExitBtn.Opacity = 1;
                    ExitBtn1.Opacity = 0;
                    vm.LangStatus = "NO";
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnExitBtnClick " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// Writes all five view-model values, including the untouched IsPopTable, into the shared
        /// settings. The close icon and the back button skip this step, so their toggles are not
        /// stored, and the next OnAppearing reloads the stored values over them.
        /// </summary>
        public void SaveGeneralSetting()
        {
            try
            {
                SettingsImplementationChanges.IsEnableSponsor = vm.IsEnableSponsor;
                SettingsImplementationChanges.IsDisablePopup = vm.IsDisablePopup;
                SettingsImplementationChanges.IsBlockInvite = vm.IsBlockInvite;
                SettingsImplementationChanges.IsPopTable = vm.IsPopTable;
                SettingsImplementationChanges.ShowLangPopup = vm.LangStatus;
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-SaveGeneralSetting " + Ex.Message.ToString());
            }
        }

        void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings saved successfully!!!");

                // The stack-count check avoids popping when no popup is shown. PopAsync is not
                // awaited, so the handler returns while the 200 ms out-animation runs.
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-Handle_TouchCompleted " + Ex.Message.ToString());
            }
        }

        /// <summary>
        /// The back button closes the popup without saving; any toggles stay only in the view
        /// model.
        /// </summary>
        void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchCompletedEventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }
        }

        public void OnResetButton(object sender, System.EventArgs args)
        {
            try
            {
                // Reset turns off only the options that are currently on, leaving the others
                // untouched. It then saves right away, so no save tap is needed, and the popup
                // stays open. IsPopTable is not cleared, just saved again as loaded.
                if (DisableBtn1.Opacity == 1)
                {
                    DisableBtn1.Opacity = 0;
                    DisableBtn.Opacity = 1;
                    vm.IsDisablePopup = false;
                }

                if (BinvitationBtn1.Opacity == 1)
                {
                    BinvitationBtn1.Opacity = 0;
                    BinvitationBtn.Opacity = 1;
                    vm.IsBlockInvite = false;
                }

                if (EnableSponsorBtn1.Opacity == 1)
                {
                    EnableSponsorBtn1.Opacity = 0;
                    EnableSponsorBtn.Opacity = 1;
                    vm.IsEnableSponsor = false;
                }

                if (ExitBtn1.Opacity == 1)
                {
                    ExitBtn1.Opacity = 0;
                    ExitBtn.Opacity = 1;
                    vm.LangStatus = "NO";
                }
                SaveGeneralSetting();
                CustomToast.ShortMessage("General settings Reset successfully!!!");
            }
            catch (System.Exception Ex)
            {
                ModCommon.TraceLog("Error General Settings-OnResetButton " + Ex.Message.ToString());
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning false reports the hardware back press as not handled by this page.
            return false;
        }

        /// <summary>
        /// Assigned while InitializeComponent builds the page; the Image fields form the overlaid
        /// on/off checkbox pairs.
        /// </summary>
        Label lblGnrlSettHeader, lbllogout, lblExit, lblPopuppg, lblEnblspsrlnk, lblBlkInvite;
        Image ImgClosePopup, ExitBtn, ExitBtn1, DisableBtn, DisableBtn1, EnableSponsorBtn, EnableSponsorBtn1, BinvitationBtn, BinvitationBtn1, ImgFooterBG;
        SubmitImage LblBack, lblSaveButton;
        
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
            RelativeLayout.SetHeightConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(mainGrid, Constraint.RelativeToParent(parent => parent.Width));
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
            mainLayout.Children.Add(mainGrid, (Constraint)null);
            Content = mainLayout;
        }

        /// <summary>
        /// Uses the XAML TranslateExtension from code by calling ProvideValue with no service
        /// provider and casting the result to a string.
        /// </summary>
        private static string Translate(string key) {
            return (string)new TranslateExtension { Text = key }.ProvideValue(null);
        }

        /// <summary>
        /// Setting the style as a dynamic resource means a later change to the "CommonLabelColor"
        /// resource restyles these labels without rebuilding them.
        /// </summary>
        private static Label CreateLabel(string key) {
            var label = new Label { Text = Translate(key) };
            label.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            return label;
        }

        /// <summary>
        /// The label sits in column 1 of the checkbox's row and gets the same handler, so tapping
        /// the text toggles the option just like tapping the box.
        /// </summary>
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
        /// Both images of a pair go into column 0 of the same row and overlap; opacity alone
        /// decides which one is visible. Each image gets the same tap handler, so a tap on that
        /// cell toggles the option whichever image is shown.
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

        /// <summary>
        /// A thin grey rounded outline stretched over a whole section grid to frame its options; it
        /// has a transparent fill so the rows behind it stay visible.
        /// </summary>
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
        /// Each call attaches a new recognizer, so calling it twice on one view would run the
        /// handler twice per tap.
        /// </summary>
        private static void AddTap(View view, EventHandler tapped) {
            var tap = new TapGestureRecognizer();
            tap.Tapped += tapped;
            view.GestureRecognizers.Add(tap);
        }
}
}
