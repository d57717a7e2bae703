/*
 * A popup page for editing chat appearance: dealer, player and winning-text colours, chat font
 * size and an emoticon toggle. All edits go into a ProfilePageViewModel that is the page's binding
 * context. OnAppearing loads the stored values from SettingsImplementationChanges into that view
 * model. The picker handlers show at most one slide at a time, and each slide reports the user's
 * choice back through an event that writes into the view model. Settings are written back only by
 * Save and Reset; Back and the close icon just pop the popup. The layout is built in code by
 * InitializeComponent using small factory helpers.
 */
using Newtonsoft.Json;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Profile;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.LanguageHelpers;
using FenneTra.Views.ActionButton;
using FenneTra.Views.Menu;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;
using Microsoft.CSharp.RuntimeBinder;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChatSettingPopup : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Within this class only OnDisappearing writes this flag, and it sets it to false.
        /// </summary>
        public bool IsPageOpen = false;
        /// <summary>
        /// One view model per popup instance; the colour boxes and the font-size label bind to its
        /// properties by name.
        /// </summary>
        ProfilePageViewModel vm = new ProfilePageViewModel();
        public ChatSettingPopup()
        {
            // Setting the context before building the tree means the path bindings created in
            // InitializeComponent resolve against vm as soon as they are attached.
            BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Every showing reloads the stored settings, so unsaved edits left in vm from an
            // earlier showing of the same instance are replaced.
            vm.SelectedDealerColor = SettingsImplementationChanges.DColor;
            vm.SelectedPlayerColor = SettingsImplementationChanges.PColor;
            vm.SelectedWinningTextColor = SettingsImplementationChanges.WColor;
            vm.SelectedFontColor = SettingsImplementationChanges.FColor;
            vm.ChatFontSizeText = SettingsImplementationChanges.ChatFontSizeText;
            vm.ChatFontSize = SettingsImplementationChanges.ChatFontSize;
            vm.DisableEmo = SettingsImplementationChanges.DisableEmoticons;

            // All slides start hidden; only a picker tap reveals one.
            ColorPickerSlide1.IsVisible = false;
            ColorPickerSlide2.IsVisible = false;
            ColorPickerSlide3.IsVisible = false;
            FontSizeSLide.IsVisible = false;
            try
            {
                // Check and Uncheck sit in the same grid cell, and opacity rather than visibility
                // decides which one is seen. OnDisableEmo later reads Check.Opacity as the current
                // state, so the two must be kept in step with DisableEmo here.
                if(vm.DisableEmo)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                }
                else
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                }

                // Passes the current size label, for example "Medium", to the font slide.
                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnAppearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Toggles the dealer colour slide: a second tap closes it, while opening it hides the
        /// other three slides so no two are ever open together.
        /// </summary>
        void OnDealerChatPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide1.IsVisible)
                {
                    ColorPickerSlide1.IsVisible = false;
                    return;
                }
                else
                {
                    ColorPickerSlide1.IsVisible = true;
                    // Removing before adding leaves exactly one LoadColorSlide1 subscription
                    // however often the slide is opened, so each colour pick is handled once.
                    ColorPickerSlide1.DealerColorCommand -= LoadColorSlide1;
                    ColorPickerSlide1.DealerColorCommand += LoadColorSlide1;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnDealerChatPicker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same toggle as the dealer picker, applied to the player slide and wired to
        /// LoadColorSlide2.
        /// </summary>
        void OnPlayerChatPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide2.IsVisible)
                {
                    ColorPickerSlide2.IsVisible = false;
                    return;
                }
                else
                {
                    ColorPickerSlide2.IsVisible = true;
                    ColorPickerSlide2.PlayerColorCommand -= LoadColorSlide2;
                    ColorPickerSlide2.PlayerColorCommand += LoadColorSlide2;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnPlayerChatPicker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same toggle for the winning-text slide, wired to LoadColorSlide3.
        /// </summary>
        void OnWinningTextPicker(object sender, EventArgs args)
        {
            try
            {
                if (ColorPickerSlide3.IsVisible)
                {
                    ColorPickerSlide3.IsVisible = false;
                    return;
                }
                else
                {
                    ColorPickerSlide3.IsVisible = true;
                    ColorPickerSlide3.WinningColorCommand -= LoadColorSlide3;
                    ColorPickerSlide3.WinningColorCommand += LoadColorSlide3;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    FontSizeSLide.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnWinningTextPicker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same toggle for the font-size slide; its FontSizeCommand handler is attached once in
        /// InitializeComponent, so nothing is re-subscribed here.
        /// </summary>
        void OnFontSizePicker(object sender, EventArgs args)
        {
            try
            {
                if (FontSizeSLide.IsVisible)
                {
                    FontSizeSLide.IsVisible = false;
                    return;
                }
                else
                {
                    FontSizeSLide.IsVisible = true;
                    ColorPickerSlide1.IsVisible = false;
                    ColorPickerSlide2.IsVisible = false;
                    ColorPickerSlide3.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-OnFontSizePicker " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the slide's choice to a size string and a label: "Small" gives "12", "Medium" gives
        /// "15" and "Large" gives "18". Because the parameter is dynamic, == is bound at run time.
        /// Any other value leaves vm unchanged but still closes the slide.
        /// </summary>
        void FontSizeCommand(dynamic ObjParameter)
        {
            try
            {
                if (ObjParameter == "Small")
                {
                    vm.ChatFontSize = "12";
                    vm.ChatFontSizeText = "Small";
                }
                else if (ObjParameter == "Medium")
                {
                    vm.ChatFontSize = "15";
                    vm.ChatFontSizeText = "Medium";
                }
                else if (ObjParameter == "Large")
                {
                    vm.ChatFontSize = "18";
                    vm.ChatFontSizeText = "Large";
                }
                HideFontSizeSlide();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup FontSizeCommand " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        void HideFontSizeSlide()
        {
            FontSizeSLide.IsVisible = false;
        }

        /// <summary>
        /// Uses Check.Opacity as the toggle state. If it is 0 (unchecked), a tap shows Check, hides
        /// Uncheck and sets DisableEmo to true; otherwise it does the reverse. Only vm changes
        /// here, and the stored setting follows on save.
        /// </summary>
        void OnDisableEmo(object sender, EventArgs args)
        {
            try
            {
                if(Check.Opacity == 0)
                {
                    Check.Opacity = 1;
                    Uncheck.Opacity = 0;
                    vm.DisableEmo = true;
                }
                else
                {
                    Uncheck.Opacity = 1;
                    Check.Opacity = 0;
                    vm.DisableEmo = false;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup OnDisableEmo " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Copies the edited values from vm into SettingsImplementationChanges; both the Save
        /// button and ResetSetting call this method. SelectedFontColor is not among the values
        /// written.
        /// </summary>
        public void SaveChatSetting()
        {
            try
            {
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor;
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor;
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor;
                SettingsImplementationChanges.ChatFontSizeText = vm.ChatFontSizeText;
                SettingsImplementationChanges.DisableEmoticons = vm.DisableEmo;
                SettingsImplementationChanges.ChatFontSize = vm.ChatFontSize;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup SaveChatSetting " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Tapping empty space in the settings grid closes whichever slide is open.
        /// </summary>
        void HideAllSlides(object sender, EventArgs args)
        {
            try
            {
                ColorPickerSlide1.IsVisible = false;
                ColorPickerSlide2.IsVisible = false;
                ColorPickerSlide3.IsVisible = false;
                FontSizeSLide.IsVisible = false;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup HideAllSlides " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Back button: pops the top popup without saving. The next OnAppearing reloads the stored
        /// values into vm. The count check avoids popping an empty stack.
        /// </summary>
        private void CancelHandle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            { 
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Save button: writes the settings, shows a toast, then closes the popup the same way Back
        /// does.
        /// </summary>
        private void Handle_TouchCompleted(VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings saved successfully!!!");
                if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
                { 
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup Handle_TouchCompleted " + ex.Message.ToString() + ex.StackTrace);
            }
        }

        /// <summary>
        /// Handler for the close icon in the header; like Back, it closes without saving.
        /// </summary>
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count > 0)
            { 
                Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            }
        }

        /// <summary>
        /// Restores the defaults: dealer "#00ffff", player and winning text "#FFFFFF", font
        /// "12"/"Small", and emoticons enabled. Each colour is set in settings and vm with one
        /// chained assignment, and each picker's list method is called right after its colour is
        /// set. The font size and emoticon values change only in vm and reach settings through
        /// SaveChatSetting at the end.
        /// </summary>
        void ResetSetting(object sender, EventArgs args)
        {
            try
            {
                SettingsImplementationChanges.DColor = vm.SelectedDealerColor = "#00ffff";
                ColorPickerSlide1.GetDColorList();
                SettingsImplementationChanges.PColor = vm.SelectedPlayerColor = "#FFFFFF";
                ColorPickerSlide2.GetPColorList();
                SettingsImplementationChanges.WColor = vm.SelectedWinningTextColor = "#FFFFFF";
                ColorPickerSlide3.GetWTColorList();
                vm.ChatFontSize = "12";
                vm.ChatFontSizeText = "Small";
                // OnAppearing and OnDisableEmo keep DisableEmo in step with Check.Opacity, so when
                // Check is already hidden, DisableEmo is already false and nothing needs changing.
                if(Check.Opacity == 1)
                {
                    Check.Opacity = 0;
                    Uncheck.Opacity = 1;
                    vm.DisableEmo = false;
                }

                FontSizeSLide.FontSizeViewLoad(vm.ChatFontSizeText);
                SaveChatSetting();
                CustomToast.ShortMessage("Chat settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup ResetSetting " + ex.Message.ToString() + ex.StackTrace);
            }
        }


        /// <summary>
        /// Clears IsPageOpen whenever the popup leaves the screen, whether through Save, Back, the
        /// close icon or the back button.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }

        /// <summary>
        /// Returning false does not cancel the hardware back button's navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

		/// <summary>
		/// Controls built in InitializeComponent; the handlers read Check, Uncheck and the four
		/// slides.
		/// </summary>
		private Label lblchatheader;
		private Image ImgClosePopup;
		private Label lblDealerchat;
		private RoundedBox DealerChatPicker;
		private Label lblPlayerchat;
		private RoundedBox PlayerChatPicker;
		private Label lblWinText;
		private RoundedBox WinningTextPicker;
		private Label lblfontsize;
		private RoundedBox FontSizePicker;
		private Image Uncheck;
		private Image Check;
		private Label lblDisableEmo;
		private DealerColorPicker ColorPickerSlide1;
		private PlayerColorPicker ColorPickerSlide2;
		private WinningTextColorPicker ColorPickerSlide3;
		private FontSizeSlide FontSizeSLide;
		private Image ImgFooterBG;
		private SubmitImage LblBack;
		private SubmitImage lblSaveButton;

		/// <summary>
		/// Builds the visual tree in code. A 3/94/3 by 20/60/20 star grid centres the popup at 94%
		/// of the width and 60% of the height. Inside it sit a 50-unit header, a scrolling settings
		/// grid and a 50-unit footer holding Back and Save. Background taps do not close the popup,
		/// so the user leaves through Back, the close icon, Save or the back button. The slides are
		/// added after the rows they overlap, which places them above those rows.
		/// </summary>
		private void InitializeComponent()
		{
			CloseWhenBackgroundIsClicked = false;
			HasKeyboardOffset = false;
			BackgroundColor = Color.FromRgba(7, 8, 10, 153);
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

			var mainLayout = new RelativeLayout();

			var outerGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			RelativeLayout.SetHeightConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Height));
			RelativeLayout.SetWidthConstraint(outerGrid, Constraint.RelativeToParent(parent => parent.Width));
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) });
			outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60, GridUnitType.Star) });
			outerGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20, GridUnitType.Star) });

			var popupGrid = new Grid();
			Grid.SetRow(popupGrid, 1);
			Grid.SetColumn(popupGrid, 1);
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
			popupGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25, GridUnitType.Star) });
			popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });

			var backgroundImage = new Image { Aspect = Aspect.Fill };
			Grid.SetRow(backgroundImage, 0);
			Grid.SetRowSpan(backgroundImage, 6);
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

			lblchatheader = new Label
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Text = Translate("чатын тохиргоо"),
				FontSize = 20
			};
			lblchatheader.SetDynamicResource(StyleProperty, "CommonLabelColor");
			Grid.SetRow(lblchatheader, 0);
			Grid.SetColumn(lblchatheader, 0);
			Grid.SetColumnSpan(lblchatheader, 4);
			popupGrid.Children.Add(lblchatheader);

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
			Grid.SetColumnSpan(ImgClosePopup, 3);
			ImgClosePopup.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupPageClose));
			AddTap(ImgClosePopup, OnBtnClosePopup);
			popupGrid.Children.Add(ImgClosePopup);

			var settingsScroll = new ScrollView
			{
				BackgroundColor = Color.Transparent,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Margin = new Thickness(10, 0, 10, 0)
			};
			Grid.SetRow(settingsScroll, 1);
			Grid.SetRowSpan(settingsScroll, 4);
			Grid.SetColumn(settingsScroll, 0);
			Grid.SetColumnSpan(settingsScroll, 4);

			var settingsGrid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
			AddTap(settingsGrid, HideAllSlides);
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
			settingsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
			settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) });
			settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40, GridUnitType.Star) });
			settingsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(10, GridUnitType.Star) });

			var resetImage = new Image
			{
				Source = "IconReset",
				WidthRequest = 30,
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.EndAndExpand,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetRow(resetImage, 0);
			Grid.SetColumn(resetImage, 1);
			Grid.SetColumnSpan(resetImage, 2);
			AddTap(resetImage, ResetSetting);
			settingsGrid.Children.Add(resetImage);

			lblDealerchat = CreateSettingLabel("Дилерийн чатны", 1);
			settingsGrid.Children.Add(lblDealerchat);

			DealerChatPicker = CreateColorBox("SelectedDealerColor", 1, OnDealerChatPicker);
			settingsGrid.Children.Add(DealerChatPicker);

			settingsGrid.Children.Add(CreateMoreImage(1, OnDealerChatPicker));

			lblPlayerchat = CreateSettingLabel("Тоглогчийн чатны", 2);
			settingsGrid.Children.Add(lblPlayerchat);

			PlayerChatPicker = CreateColorBox("SelectedPlayerColor", 2, OnPlayerChatPicker);
			settingsGrid.Children.Add(PlayerChatPicker);

			settingsGrid.Children.Add(CreateMoreImage(2, OnPlayerChatPicker));

			lblWinText = CreateSettingLabel("Хожих үеийн текст", 3);
			settingsGrid.Children.Add(lblWinText);

			WinningTextPicker = CreateColorBox("SelectedWinningTextColor", 3, OnWinningTextPicker);
			settingsGrid.Children.Add(WinningTextPicker);

			settingsGrid.Children.Add(CreateMoreImage(3, OnWinningTextPicker));

			lblfontsize = CreateSettingLabel("Үсгийн фонт", 4);
			settingsGrid.Children.Add(lblfontsize);

			FontSizePicker = new RoundedBox
			{
				CornerRadius = 1,
				BackgroundColor = Color.White,
				Margin = new Thickness(0, 10, 0, 10)
			};
			Grid.SetRow(FontSizePicker, 4);
			Grid.SetColumn(FontSizePicker, 1);
			Grid.SetColumnSpan(FontSizePicker, 2);
			AddTap(FontSizePicker, OnFontSizePicker);
			settingsGrid.Children.Add(FontSizePicker);

			var fontSizeText = new Label
			{
				FontSize = 15,
				TextColor = Color.Black,
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(0, 0, 15, 0)
			};
			Grid.SetRow(fontSizeText, 4);
			Grid.SetColumn(fontSizeText, 1);
			fontSizeText.SetBinding(Label.TextProperty, "ChatFontSizeText");
			AddTap(fontSizeText, OnFontSizePicker);
			settingsGrid.Children.Add(fontSizeText);

			settingsGrid.Children.Add(CreateMoreImage(4, OnFontSizePicker));

			Uncheck = CreateCheckBoxImage("CheckBox1");
			settingsGrid.Children.Add(Uncheck);

			Check = CreateCheckBoxImage("CheckBox2");
			settingsGrid.Children.Add(Check);

			lblDisableEmo = new Label
			{
				Text = Translate("Эмотиконыг идэвхгүй болгох"),
				FontSize = 13,
				HorizontalOptions = LayoutOptions.StartAndExpand,
				VerticalOptions = LayoutOptions.Center,
				Margin = new Thickness(40, 0, 0, 0)
			};
			lblDisableEmo.SetDynamicResource(StyleProperty, "CommonLabelColor");
			Grid.SetRow(lblDisableEmo, 5);
			Grid.SetColumn(lblDisableEmo, 0);
			Grid.SetColumnSpan(lblDisableEmo, 2);
			AddTap(lblDisableEmo, OnDisableEmo);
			settingsGrid.Children.Add(lblDisableEmo);

			ColorPickerSlide1 = new DealerColorPicker();
			PlaceSlide(ColorPickerSlide1, 2, 4, 170);
			settingsGrid.Children.Add(ColorPickerSlide1);

			ColorPickerSlide2 = new PlayerColorPicker();
			PlaceSlide(ColorPickerSlide2, 3, 5, 170);
			settingsGrid.Children.Add(ColorPickerSlide2);

			ColorPickerSlide3 = new WinningTextColorPicker();
			PlaceSlide(ColorPickerSlide3, 4, 5, 170);
			settingsGrid.Children.Add(ColorPickerSlide3);

			FontSizeSLide = new FontSizeSlide();
			PlaceSlide(FontSizeSLide, 5, 4, 90);
			FontSizeSLide.FontSizeCommand += FontSizeCommand;
			settingsGrid.Children.Add(FontSizeSLide);

			settingsScroll.Content = settingsGrid;
			popupGrid.Children.Add(settingsScroll);

			ImgFooterBG = new Image
			{
				Aspect = Aspect.Fill,
				Margin = new Thickness(1)
			};
			Grid.SetRow(ImgFooterBG, 5);
			Grid.SetColumn(ImgFooterBG, 0);
			Grid.SetColumnSpan(ImgFooterBG, 4);
			ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
			popupGrid.Children.Add(ImgFooterBG);

			LblBack = CreateFooterButton("Буцах", 1);
			LblBack.Completed += CancelHandle_TouchCompleted;
			popupGrid.Children.Add(LblBack);

			lblSaveButton = CreateFooterButton("Хадгалах", 2);
			lblSaveButton.Completed += Handle_TouchCompleted;
			popupGrid.Children.Add(lblSaveButton);

			outerGrid.Children.Add(popupGrid);
			mainLayout.Children.Add(outerGrid, (Constraint)null);
			Content = mainLayout;
		}

		/// <summary>
		/// Gets localised text by calling TranslateExtension directly, with no service provider.
		/// </summary>
		private static string Translate(string text)
		{
			return (string)new TranslateExtension { Text = text }.ProvideValue(null);
		}

		/// <summary>
		/// Each call adds a new recognizer, so calling it twice on one view would fire both
		/// handlers on a single tap.
		/// </summary>
		private static void AddTap(View view, EventHandler handler)
		{
			var tap = new TapGestureRecognizer();
			tap.Tapped += handler;
			view.GestureRecognizers.Add(tap);
		}

		/// <summary>
		/// Places a label in column 0 of the given settings row.
		/// </summary>
		private static Label CreateSettingLabel(string text, int row)
		{
			var label = new Label
			{
				Text = Translate(text),
				FontSize = 15,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			label.SetDynamicResource(StyleProperty, "CommonLabelColor");
			Grid.SetRow(label, row);
			Grid.SetColumn(label, 0);
			return label;
		}

		/// <summary>
		/// Builds a box spanning columns 1 and 2 whose background is bound to the vm property named
		/// by colorPath, for example "SelectedDealerColor". A colour pick therefore shows in the
		/// box without further code.
		/// </summary>
		private static RoundedBox CreateColorBox(string colorPath, int row, EventHandler handler)
		{
			var box = new RoundedBox
			{
				CornerRadius = 1,
				Margin = new Thickness(0, 10, 0, 10)
			};
			Grid.SetRow(box, row);
			Grid.SetColumn(box, 1);
			Grid.SetColumnSpan(box, 2);
			box.SetBinding(BackgroundColorProperty, colorPath);
			AddTap(box, handler);
			return box;
		}

		/// <summary>
		/// Places the "more" icon in column 2 of the row, using the same handler as that row's box,
		/// so tapping either one toggles the same slide.
		/// </summary>
		private static Image CreateMoreImage(int row, EventHandler handler)
		{
			var image = new Image
			{
				Source = "iconmore",
				VerticalOptions = LayoutOptions.Center,
				WidthRequest = 25,
				HeightRequest = 25,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetRow(image, row);
			Grid.SetColumn(image, 2);
			AddTap(image, handler);
			return image;
		}

		/// <summary>
		/// Both check images are created at row 5, column 0, with opacity 1; OnAppearing then fades
		/// one of them out. This helper is not static because it wires the instance handler
		/// OnDisableEmo.
		/// </summary>
		private Image CreateCheckBoxImage(string source)
		{
			var image = new Image
			{
				Margin = new Thickness(2),
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center,
				Source = source,
				Opacity = 1,
				WidthRequest = 35,
				HeightRequest = 35
			};
			Grid.SetRow(image, 5);
			Grid.SetColumn(image, 0);
			AddTap(image, OnDisableEmo);
			return image;
		}

		/// <summary>
		/// Anchors a slide top-left at the given row across columns 1 and 2, 150 wide. For example,
		/// the dealer slide starts at row 2 with a height of 170, so it opens just below the dealer
		/// box in row 1 and covers the rows beneath it.
		/// </summary>
		private static void PlaceSlide(View slide, int row, int rowSpan, double height)
		{
			Grid.SetRow(slide, row);
			Grid.SetRowSpan(slide, rowSpan);
			Grid.SetColumn(slide, 1);
			Grid.SetColumnSpan(slide, 2);
			slide.WidthRequest = 150;
			slide.HeightRequest = height;
			slide.HorizontalOptions = LayoutOptions.Start;
			slide.VerticalOptions = LayoutOptions.Start;
		}

		/// <summary>
		/// Places a footer button in row 5: column 1 for Back, column 2 for Save. It scales to 0.9
		/// while pressed.
		/// </summary>
		private static SubmitImage CreateFooterButton(string text, int column)
		{
			var button = new SubmitImage
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 164,
				HeightRequest = 40
			};
			Grid.SetRow(button, 5);
			Grid.SetColumn(button, column);
			button.SetValue(SubmitImage.RegularSourceProperty, (ImageSource)"BtnBlank");
			button.LabelText = Translate(text);
			button.SetValue(SubmitImage.RegularScaleProperty, 1d);
			button.SetValue(SubmitImage.PressedScaleProperty, 0.9);
			return button;
		}

        /// <summary>
        /// Receives the colour chosen in the dealer slide, stores it in vm, which updates the bound
        /// box, and closes the slide. Because the parameter is dynamic, the assignment converts at
        /// run time, and any exception is logged.
        /// </summary>
        private async void LoadColorSlide1(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedDealerColor = objCommandParameter;
                ColorPickerSlide1.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide1 " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same as LoadColorSlide1, for the player colour and slide.
        /// </summary>
        private async void LoadColorSlide2(dynamic objCommandParameter)
        {
            try
            { 
                vm.SelectedPlayerColor = objCommandParameter;
                ColorPickerSlide2.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide2 " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Same as LoadColorSlide1, for the winning-text colour and slide.
        /// </summary>
        private async void LoadColorSlide3(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedWinningTextColor = objCommandParameter;
                ColorPickerSlide3.IsVisible = false;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide3 " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Stores a font colour in vm; unlike the other colour handlers, it closes no slide.
        /// </summary>
        private async void LoadColorSlide4(dynamic objCommandParameter)
        {
            try
            {
                vm.SelectedFontColor = objCommandParameter;
            }
            catch (System.Exception ex)
            {
                ModCommon.TraceLog("Error ChatSettingPopup-LoadColorSlide4 " + ex.Message.ToString());
            }
        }
}
}
