/*
 * Builds, in code, a modal popup where the player picks a table, a face-card deck and a card back,
 * each from its own two-column FlowListView fed by a ProfilePageViewModel. On appearing, the page
 * asks the view model to fill its three lists and hands each list to its view. A tap marks one
 * item per list through ImageOpacity2 and stores that item's name in the view model. Nothing
 * reaches the stored settings until Save or a reset copies the view model's picks into
 * SettingsImplementationChanges, calls ModCommon.SetFaceCard and sends "ChangeTableTheme". The
 * close image, Back and a successful Save pop the popup.
 */
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Services;
using System.Net.Http;
using DLToolkit.Forms.Controls;
using FenneTra.ViewModels.Profile;
using FenneTra.UtilityClasses;
using Newtonsoft.Json;
using Plugin.SimpleAudioPlayer;
using Plugin.Settings;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using FenneTra.LanguageHelpers;
using FenneTra.Views.ActionButton;
using FenneTra.Views;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThemeSettingPopupPage : PopupPage
    {
        public bool IsPageOpen;
        /// <summary>
        /// The page's single view model: it holds the three item lists and the pending picks
        /// (SelectedTable, SelectedFaceCard, SelectedBackCard), and it is also the BindingContext
        /// the list cells bind against.
        /// </summary>
        private ProfilePageViewModel vm = new ProfilePageViewModel();
        public ThemeSettingPopupPage()
        {
            // Set before InitializeComponent so every control built there, including the list
            // cells, inherits the view model as its binding context.
            BindingContext = vm;
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The three loaders are async void, so OnAppearing does not wait for them. Each one
            // assigns its list whenever its view-model call finishes, in no fixed order, and logs
            // its own failure without stopping the other two.
            GetTableList();
            GetFaceCardList();
            GetBackCardList();
        }
        /// <summary>
        /// Awaits the view model's back-card load and then gives the resulting collection to
        /// BackCardItemList. When the load throws, the assignment is skipped and the list keeps
        /// whatever it showed before.
        /// </summary>
        public async void GetBackCardList()
        {
            try
            {
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetBackCardList " + ex.Message);
            }
        }
        /// <summary>
        /// Same pattern for the face-card decks, which the view model keeps in CardList.
        /// </summary>
        public async void GetFaceCardList()
        {
            try
            {
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetFaceCardList " + ex.Message);
            }
        }
        public async void GetTableList()
        {
            try
            {
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetTableList " + ex.Message);
            }
        }
        void ItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // Taps that carry no item are ignored, so the marks and the pending pick stay as
                // they were.
                if (e.Item == null)
                    return;
                TableItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        void FaceCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                FaceItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        void BackCardTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                if (e.Item == null)
                    return;
                BackItemTapped(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-ItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Leaves only the tapped back marked: every item's ImageOpacity2 goes to 0, then the
        /// tapped one goes to 1. Tapping the second of three backs, for example, leaves their
        /// values as 0, 1, 0. The item is dynamic, so a missing ImageOpacity2 or BackCardName, or a
        /// null list, throws at run time and is only logged. The chosen name stays in the view
        /// model until a save.
        /// </summary>
        void BackItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var item in vm.BackCardList)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedBackCard = ObjTemp.BackCardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-BackItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Same marking for face-card decks, taking the pick from the item's CardName.
        /// </summary>
        void FaceItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var item in vm.CardList)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedFaceCard = ObjTemp.CardName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-FaceItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Same marking for tables, taking the pick from the item's TableName.
        /// </summary>
        void TableItemTapped(dynamic ObjTemp)
        {
            try
            {
                foreach (var item in vm.TableList)
                {
                    item.ImageOpacity2 = 0;
                }
                ObjTemp.ImageOpacity2 = 1;
                vm.SelectedTable = ObjTemp.TableName;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme setting-TableItemTapped " + ex.Message);
            }
        }
        /// <summary>
        /// Closes without saving, so the stored settings are untouched; the marks and picks stay
        /// only in this page's view model.
        /// </summary>
        void CancelHandle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            ClosePopup();
        }
        void Handle_TouchCompleted(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // SaveThemeSetting logs and rethrows its errors, so a failed save shows no toast
                // and leaves the popup open.
                SaveThemeSetting();
                CustomToast.ShortMessage("Theme settings saved successfully!!!");
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-Handle_TouchCompleted " + ex.Message);
            }
        }
        /// <summary>
        /// Copies the three pending picks into SettingsImplementationChanges first, then calls
        /// ModCommon.SetFaceCard and sends "ChangeTableTheme" from the current App to that
        /// message's subscribers. All three values are written on every call, whichever one
        /// changed. Errors are logged and rethrown, so callers skip their success toast.
        /// </summary>
        public void SaveThemeSetting()
        {
            try
            {
                SettingsImplementationChanges.TABLENAME = vm.SelectedTable;
                SettingsImplementationChanges.CARDDECK = vm.SelectedFaceCard;
                SettingsImplementationChanges.BACKCARDNAME = vm.SelectedBackCard;
                ModCommon.SetFaceCard();
                // The cast requires Application.Current to be an App; otherwise it throws and is
                // handled like any other save error.
                Xamarin.Forms.MessagingCenter.Send((App)Xamarin.Forms.Application.Current, "ChangeTableTheme");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-SaveThemeSetting " + ex.Message);
                throw;
            }

        }
        void OnBtnClosePopup(object sender, EventArgs args)
        {
            ClosePopup();
        }
        /// <summary>
        /// Pops the top popup with animation only when the popup stack is not empty, so a call when
        /// nothing is open does nothing. PopAsync is not awaited, so the caller carries on before
        /// the animation ends.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync(true);
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-ClosePopup " + ex.Message);
            }
        }
        /// <summary>
        /// Puts the table pick back to "GameTable4" in both the view model and the setting, then
        /// saves. Because the save writes all three picks, any pending face or back pick is stored
        /// too. The table list is then reloaded and rebound. If the save throws, the reload and the
        /// toast are skipped.
        /// </summary>
        public async void OnTableResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable4";
                SaveThemeSetting();
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Table settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnTableResetClick " + ex.Message);
            }
        }
        /// <summary>
        /// Same as the table reset, with "facecards1" as the deck, reloading only the face-card
        /// list.
        /// </summary>
        public async void OnFaceCardResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                SaveThemeSetting();
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                CustomToast.ShortMessage("Facecard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnFaceCardResetClick " + ex.Message);
            }
        }
        /// <summary>
        /// Same as the table reset, with "backcard1" as the back, reloading only the back-card
        /// list.
        /// </summary>
        public async void OnBackCardResetClick(object sender, EventArgs args)
        {
            try
            {
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                CustomToast.ShortMessage("Backcard settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Theme-OnBackCardResetClick " + ex.Message);
            }
        }
        public void OnResetTapClick(object sender, EventArgs args)
        {
            OnResetClick();
        }
        /// <summary>
        /// Resets all three picks to their defaults, saves once, then reloads backs, faces and
        /// tables in turn, awaiting each before the next. A failure at any step is logged and skips
        /// every step after it, including the toast.
        /// </summary>
        public async void OnResetClick()
        {
            try
            {
                vm.SelectedTable = SettingsImplementationChanges.TABLENAME = "GameTable4";
                vm.SelectedFaceCard = SettingsImplementationChanges.CARDDECK = "facecards1";
                vm.SelectedBackCard = SettingsImplementationChanges.BACKCARDNAME = "backcard1";
                SaveThemeSetting();
                await vm.ShowBackCardList();
                BackCardItemList.FlowItemsSource = vm.BackCardList;
                await vm.ShowFaceCardList();
                FaceCardItemList.FlowItemsSource = vm.CardList;
                await vm.ShowTableList();
                TableItemList.FlowItemsSource = vm.TableList;
                CustomToast.ShortMessage("Theme settings Reset successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error theme-OnResetClick " + ex.Message);
            }
        }
        /// <summary>
        /// Clears IsPageOpen each time the popup leaves the screen.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            IsPageOpen = false;
        }
        /// <summary>
        /// Returning false reports the hardware back press as not handled by this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// Kept as fields because the loaders and reset handlers reach these lists after
        /// construction; InitializeComponent must have run before OnAppearing uses them.
        /// </summary>
        Label lblThemeSettHdr, lbltable, lblFacecard, lblBackcard;
        Image ImgClosePopup, ImgFooterBG;
        FlowListView TableItemList, FaceCardItemList, BackCardItemList;
        SubmitImage LblBack, lblSaveButton;

        /// <summary>
        /// The outer layoutGrid is stretched to the RelativeLayout's size and split 3/94/3 across
        /// and 8/84/8 down. On a 400×800 screen, for example, the popup in the center cell is 376
        /// wide and 672 tall. popupGrid gives it a 50-unit header, a scrolling body and a 50-unit
        /// footer with one button in each 45-star column. The body rows total
        /// 25+30+460+30+250+30+240 = 1065 units, which is why contentScroll wraps them. Because
        /// CloseWhenBackgroundIsClicked is false, tapping outside the popup does not close it.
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

            var pageScroll = new ScrollView();
            var mainLayout = new RelativeLayout();

            var layoutGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(94, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(8, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(84, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(8, GridUnitType.Star) }
                }
            };
            RelativeLayout.SetHeightConstraint(layoutGrid, Constraint.RelativeToParent(parent => parent.Height));
            RelativeLayout.SetWidthConstraint(layoutGrid, Constraint.RelativeToParent(parent => parent.Width));

            var popupGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(50) },
                    new RowDefinition { Height = new GridLength(100, GridUnitType.Star) },
                    new RowDefinition { Height = new GridLength(50) }
                }
            };
            Grid.SetRow(popupGrid, 1);
            Grid.SetColumn(popupGrid, 1);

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

            lblThemeSettHdr = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(lblThemeSettHdr, 0);
            Grid.SetColumn(lblThemeSettHdr, 0);
            Grid.SetColumnSpan(lblThemeSettHdr, 4);
            lblThemeSettHdr.SetDynamicResource(VisualElement.StyleProperty, "CommonLabelColor");
            lblThemeSettHdr.Text = TranslateText("сэдвийн тохиргоо");
            lblThemeSettHdr.FontSize = 20;
            popupGrid.Children.Add(lblThemeSettHdr);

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
            var closeTap = new TapGestureRecognizer();
            closeTap.Tapped += OnBtnClosePopup;
            ImgClosePopup.GestureRecognizers.Add(closeTap);
            popupGrid.Children.Add(ImgClosePopup);

            var contentScroll = new ScrollView();
            Grid.SetRow(contentScroll, 1);
            Grid.SetColumn(contentScroll, 1);
            Grid.SetColumnSpan(contentScroll, 2);

            var contentGrid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(50, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(25) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(460) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(250) },
                    new RowDefinition { Height = new GridLength(30) },
                    new RowDefinition { Height = new GridLength(240) }
                }
            };

            var resetAllImage = new Image
            {
                Source = "IconResetAll",
                WidthRequest = 40,
                HeightRequest = 40,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(resetAllImage, 0);
            Grid.SetColumn(resetAllImage, 0);
            Grid.SetColumnSpan(resetAllImage, 2);
            var resetAllTap = new TapGestureRecognizer();
            resetAllTap.Tapped += OnResetTapClick;
            resetAllImage.GestureRecognizers.Add(resetAllTap);
            contentGrid.Children.Add(resetAllImage);

            var tableLabelBackground = new Image
            {
                Source = "label_bg",
                VerticalOptions = LayoutOptions.Start,
                Aspect = Aspect.Fill
            };
            Grid.SetRow(tableLabelBackground, 1);
            Grid.SetColumn(tableLabelBackground, 0);
            Grid.SetColumnSpan(tableLabelBackground, 2);
            contentGrid.Children.Add(tableLabelBackground);

            lbltable = new Label
            {
                Text = TranslateText("Ширээ"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lbltable, 1);
            Grid.SetColumn(lbltable, 0);
            Grid.SetColumnSpan(lbltable, 2);
            contentGrid.Children.Add(lbltable);

            var tableResetImage = new Image
            {
                Source = "IconReset",
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
            Grid.SetRow(tableResetImage, 1);
            Grid.SetColumn(tableResetImage, 1);
            var tableResetTap = new TapGestureRecognizer();
            tableResetTap.Tapped += OnTableResetClick;
            tableResetImage.GestureRecognizers.Add(tableResetTap);
            contentGrid.Children.Add(tableResetImage);

            TableItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(TableItemList, 2);
            Grid.SetColumn(TableItemList, 0);
            Grid.SetColumnSpan(TableItemList, 2);
            TableItemList.FlowItemTapped += ItemTapped;
            var tableTemplate = new DataTemplate();
            var tableTemplateLoader = new TableItemTemplate { root = this };
            tableTemplateLoader.parentValues = new object[] { tableTemplate, TableItemList, contentGrid, contentScroll, popupGrid, layoutGrid, mainLayout, pageScroll, this };
            ((Xamarin.Forms.Internals.IDataTemplate)tableTemplate).LoadTemplate = tableTemplateLoader.LoadDataTemplate;
            TableItemList.FlowColumnTemplate = tableTemplate;
            contentGrid.Children.Add(TableItemList);

            var faceCardLabelBackground = new Image
            {
                Source = "label_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(faceCardLabelBackground, 3);
            Grid.SetColumn(faceCardLabelBackground, 0);
            Grid.SetColumnSpan(faceCardLabelBackground, 2);
            contentGrid.Children.Add(faceCardLabelBackground);

            lblFacecard = new Label
            {
                Text = TranslateText("Хөзрийн нүүр"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lblFacecard, 3);
            Grid.SetColumn(lblFacecard, 0);
            Grid.SetColumnSpan(lblFacecard, 2);
            contentGrid.Children.Add(lblFacecard);

            var faceCardResetImage = new Image
            {
                Source = "IconReset",
                WidthRequest = 25,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(18, 0, -18, 0)
            };
            Grid.SetRow(faceCardResetImage, 3);
            Grid.SetColumn(faceCardResetImage, 1);
            var faceCardResetTap = new TapGestureRecognizer();
            faceCardResetTap.Tapped += OnFaceCardResetClick;
            faceCardResetImage.GestureRecognizers.Add(faceCardResetTap);
            contentGrid.Children.Add(faceCardResetImage);

            FaceCardItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(FaceCardItemList, 4);
            Grid.SetColumn(FaceCardItemList, 0);
            Grid.SetColumnSpan(FaceCardItemList, 2);
            FaceCardItemList.FlowItemTapped += FaceCardTapped;
            var faceCardTemplate = new DataTemplate();
            var faceCardTemplateLoader = new FaceCardItemTemplate { root = this };
            faceCardTemplateLoader.parentValues = new object[] { faceCardTemplate, FaceCardItemList, contentGrid, contentScroll, popupGrid, layoutGrid, mainLayout, pageScroll, this };
            ((Xamarin.Forms.Internals.IDataTemplate)faceCardTemplate).LoadTemplate = faceCardTemplateLoader.LoadDataTemplate;
            FaceCardItemList.FlowColumnTemplate = faceCardTemplate;
            contentGrid.Children.Add(FaceCardItemList);

            var backCardLabelBackground = new Image
            {
                Source = "label_bg",
                Aspect = Aspect.Fill
            };
            Grid.SetRow(backCardLabelBackground, 5);
            Grid.SetColumn(backCardLabelBackground, 0);
            Grid.SetColumnSpan(backCardLabelBackground, 2);
            contentGrid.Children.Add(backCardLabelBackground);

            lblBackcard = new Label
            {
                Text = TranslateText("Буцах картууд"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                FontSize = 14,
                TextColor = Color.White,
                Margin = new Thickness(10, 0, 0, 0)
            };
            Grid.SetRow(lblBackcard, 5);
            Grid.SetColumn(lblBackcard, 0);
            Grid.SetColumnSpan(lblBackcard, 2);
            contentGrid.Children.Add(lblBackcard);

            var backCardResetImage = new Image
            {
                Source = "IconReset",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 25,
                HeightRequest = 25,
                Margin = new Thickness(18, 0, -18, 0)
            };
            Grid.SetRow(backCardResetImage, 5);
            Grid.SetColumn(backCardResetImage, 1);
            var backCardResetTap = new TapGestureRecognizer();
            backCardResetTap.Tapped += OnBackCardResetClick;
            backCardResetImage.GestureRecognizers.Add(backCardResetTap);
            contentGrid.Children.Add(backCardResetImage);

            BackCardItemList = new FlowListView
            {
                BackgroundColor = Color.Transparent,
                SeparatorVisibility = SeparatorVisibility.Default,
                HasUnevenRows = true,
                FlowColumnCount = 2,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(BackCardItemList, 6);
            Grid.SetColumn(BackCardItemList, 0);
            Grid.SetColumnSpan(BackCardItemList, 2);
            BackCardItemList.FlowItemTapped += BackCardTapped;
            var backCardTemplate = new DataTemplate();
            var backCardTemplateLoader = new BackCardItemTemplate { root = this };
            backCardTemplateLoader.parentValues = new object[] { backCardTemplate, BackCardItemList, contentGrid, contentScroll, popupGrid, layoutGrid, mainLayout, pageScroll, this };
            ((Xamarin.Forms.Internals.IDataTemplate)backCardTemplate).LoadTemplate = backCardTemplateLoader.LoadDataTemplate;
            BackCardItemList.FlowColumnTemplate = backCardTemplate;
            contentGrid.Children.Add(BackCardItemList);

            contentScroll.Content = contentGrid;
            popupGrid.Children.Add(contentScroll);

            ImgFooterBG = new Image
            {
                Aspect = Aspect.Fill,
                Margin = new Thickness(1)
            };
            Grid.SetRow(ImgFooterBG, 2);
            Grid.SetColumn(ImgFooterBG, 0);
            Grid.SetColumnSpan(ImgFooterBG, 4);
            ImgFooterBG.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Icon_PopupFooter));
            popupGrid.Children.Add(ImgFooterBG);

            LblBack = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(LblBack, 2);
            Grid.SetColumn(LblBack, 1);
            LblBack.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            LblBack.LabelText = TranslateText("Буцах");
            LblBack.SetValue(SubmitImage.RegularScaleProperty, 1d);
            LblBack.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            LblBack.Completed += CancelHandle_TouchCompleted;
            popupGrid.Children.Add(LblBack);

            lblSaveButton = new SubmitImage
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 164,
                HeightRequest = 40
            };
            Grid.SetRow(lblSaveButton, 2);
            Grid.SetColumn(lblSaveButton, 2);
            lblSaveButton.SetValue(SubmitImage.RegularSourceProperty, ImageSource.FromFile("BtnBlank"));
            lblSaveButton.LabelText = TranslateText("Хадгалах");
            lblSaveButton.SetValue(SubmitImage.RegularScaleProperty, 1d);
            lblSaveButton.SetValue(SubmitImage.PressedScaleProperty, 0.9);
            lblSaveButton.Completed += Handle_TouchCompleted;
            popupGrid.Children.Add(lblSaveButton);

            layoutGrid.Children.Add(popupGrid);
            mainLayout.Children.Add(layoutGrid, (Constraint)null);
            pageScroll.Content = mainLayout;
            Content = pageScroll;
        }

        /// <summary>
        /// Resolves text by building a TranslateExtension and calling ProvideValue with no service
        /// provider, then casting the result to string. The text is set once, when the page is
        /// built.
        /// </summary>
        private static string TranslateText(string text)
        {
            return (string)new TranslateExtension { Text = text }.ProvideValue(null);
        }

        
        /// <summary>
        /// Builds a fresh face-card cell each time the list loads its DataTemplate. Unlike
        /// ThemeCell, the name label sits inside the 80-unit picture row, aligned to its bottom,
        /// rather than in a row of its own.
        /// </summary>
        private sealed class FaceCardItemTemplate {
            internal object[] parentValues;
            internal FenneTra.Views.Profile.ThemeSettingPopupPage root;
            
            
            internal object LoadDataTemplate() {
                global::Xamarin.Forms.Grid faceCardGrid = new global::Xamarin.Forms.Grid();
                // The rows have fixed heights (2.5, 10, 80, 2.5, totalling 95 units). The columns
                // are stars of 2.5/75/20/2.5, so content spanning columns 1 and 2 gets 95% of the
                // cell width.
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(2.5) });
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(10) });
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(80) });
                faceCardGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition() { Height = new global::Xamarin.Forms.GridLength(2.5) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(75, global::Xamarin.Forms.GridUnitType.Star) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(20, global::Xamarin.Forms.GridUnitType.Star) });
                faceCardGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition() { Width = new global::Xamarin.Forms.GridLength(2.5, global::Xamarin.Forms.GridUnitType.Star) });
                
                global::Xamarin.Forms.Image faceCardImage = new global::Xamarin.Forms.Image() {
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    Aspect = global::Xamarin.Forms.Aspect.AspectFit
                };
                faceCardImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, "FaceCardImage");
                global::Xamarin.Forms.Grid.SetRow(faceCardImage, 2);
                global::Xamarin.Forms.Grid.SetColumn(faceCardImage, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(faceCardImage, 2);
                faceCardGrid.Children.Add(faceCardImage);
                
                // The mark sits over the picture in the same cell. Its IsVisible is bound to the
                // item's ImageOpacity2, which FaceItemTapped sets to 1 for the pick and 0 for the
                // rest.
                global::Xamarin.Forms.Image selectedImage = new global::Xamarin.Forms.Image() {
                    Source = "SelectedFacecard",
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.Start,
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.Center,
                    Aspect = global::Xamarin.Forms.Aspect.AspectFit
                };
                global::Xamarin.Forms.Grid.SetRow(selectedImage, 2);
                global::Xamarin.Forms.Grid.SetColumn(selectedImage, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(selectedImage, 2);
                selectedImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, "ImageOpacity2");
                faceCardGrid.Children.Add(selectedImage);
                
                // The color components work out to 247, 198 and 57 out of 255, the same gold as
                // the #F7C639 used in ThemeCell.
                global::Xamarin.Forms.Label faceCardLabel = new global::Xamarin.Forms.Label() {
                    HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand,
                    VerticalOptions = global::Xamarin.Forms.LayoutOptions.End,
                    TextColor = new global::Xamarin.Forms.Color(0.9686274528503418, 0.7764706015586853, 0.2235294133424759, 1),
                    FontAttributes = global::Xamarin.Forms.FontAttributes.Bold,
                    FontSize = 13
                };
                global::Xamarin.Forms.Grid.SetRow(faceCardLabel, 2);
                global::Xamarin.Forms.Grid.SetColumn(faceCardLabel, 1);
                global::Xamarin.Forms.Grid.SetColumnSpan(faceCardLabel, 2);
                faceCardLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, "FaceCardDisplayName");
                faceCardGrid.Children.Add(faceCardLabel);
                return faceCardGrid;
            }
        }

        // The table and card-back cells: the picture, the "selected" mark over it while ImageOpacity2 is 1, and the name below.
        private sealed class TableItemTemplate {
            internal object[] parentValues;
            internal ThemeSettingPopupPage root;
            /// <summary>
            /// A table cell gives its picture row 130 units.
            /// </summary>
            internal object LoadDataTemplate() => ThemeCell("TableImage", "SelectedTableTheme", "TableDisplayName", 130);
        }

        private sealed class BackCardItemTemplate {
            internal object[] parentValues;
            internal ThemeSettingPopupPage root;
            /// <summary>
            /// A back-card cell gives its picture row 50 units.
            /// </summary>
            internal object LoadDataTemplate() => ThemeCell("BackCardImage", "SelectedBackcard", "BackCardDisplayName", 50);
        }

        /// <summary>
        /// Shared cell builder: image and name are binding paths, selected is the mark's image
        /// source, and height sets the picture row. With rows of 2.5, 10, height, 30 and 2.5 and no
        /// spacing, a table cell is 175 units tall and a back-card cell 95.
        /// </summary>
        static Grid ThemeCell(string image, string selected, string name, double height) {
            var grid = new Grid { RowSpacing = 0, ColumnSpacing = 0 };
            // Each double converts implicitly to an absolute GridLength.
            foreach (var h in new[] { 2.5, 10, height, 30, 2.5 })
                grid.RowDefinitions.Add(new RowDefinition { Height = h });
            foreach (var w in new[] { 2.5, 75, 20, 2.5 })
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(w, GridUnitType.Star) });
            var picture = new Image { VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };
            picture.SetBinding(Image.SourceProperty, image);
            var mark = new Image { Source = selected, VerticalOptions = LayoutOptions.Start, HorizontalOptions = LayoutOptions.Center, Aspect = Aspect.AspectFit };
            mark.SetBinding(IsVisibleProperty, "ImageOpacity2");
            var label = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand, TextColor = Color.FromHex("#F7C639"), FontAttributes = FontAttributes.Bold, FontSize = 13, Margin = new Thickness(0, 0, 0, 10) };
            label.SetBinding(Label.TextProperty, name);
            // Add(view, left, right, top, bottom) treats right and bottom as exclusive, so the
            // picture and the mark both fill row 2 across columns 1–2. The mark is added after the
            // picture so it draws on top.
            grid.Children.Add(picture, 1, 3, 2, 3);
            grid.Children.Add(mark, 1, 3, 2, 3);
            // The name goes in the 30-unit row under the picture, lifted by its 10-unit bottom
            // margin.
            grid.Children.Add(label, 1, 3, 3, 4);
            return grid;
        }
}

}
