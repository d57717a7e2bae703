/*
 * Runs a popup where the player marks game sounds, sets a mute-all radio and a volume, and writes
 * the choices into the static SettingsImplementationChanges store. On appearing it loads the sound
 * list from the page's ProfilePageViewModel and reads back the saved volume and mute state. Each
 * row's state lives in its ImageOpacity1/ImageOpacity2 pair, and the mute radio's state lives in
 * the opacities of two images that are kept opposite. Taps change only what is on screen; nothing
 * is stored until the confirm touch turns marked rows into view model flags, calls
 * SaveSoundSetting and closes the popup.
 */
using FenneTra.UtilityClasses;
using FenneTra.Views.Menu;
using FenneTra.ViewModels.Profile;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using FenneTra.LanguageHelpers;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using static FenneTra.UtilityClasses.ModCommon;

namespace FenneTra.Views.Profile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoundSettingPopupPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        /// <summary>
        /// Holds the same sequence as vm.SoundList once loaded; the toggle and confirm handlers
        /// query it for rows whose ImageOpacity2 is 1, so it is null until the first load finishes.
        /// </summary>
        IEnumerable<ProfilePageViewModel.AllSoundType> allSoundType;
        ProfilePageViewModel vm = new ProfilePageViewModel();
        /// <summary>
        /// Lock object that serialises sound-preview taps in OnSoundClick.
        /// </summary>
        object mulipleClick = new object();
        object SelectedSound=null;
        /// <summary>
        /// Nothing in this class sets this to true; OnDisappearing clears it.
        /// </summary>
        public bool IsPageOpen = false;
        private static int SliderCount = 0;
        public SoundSettingPopupPage()
        {
            // The binding context is set before InitializeComponent so XAML bindings resolve
            // against vm from the first layout.
            this.BindingContext = vm;
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // GetSoundList is async void and not awaited, so the volume and mute state below are
            // applied while the list may still be loading.
            GetSoundList();
            try
            {
                vm.lblVolume = SettingsImplementationChanges.MaxVolume;
                vm.IsMuteAll = SettingsImplementationChanges.IsMuteAll;
                // The radio is drawn as two stacked images: RB_MuteImage at 1 means mute-all is
                // on, RB_MuteImage1 at 1 means it is off.
                if (vm.IsMuteAll == true)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-OnAppearing " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Awaits the view model's list load, then points both the ListView and allSoundType at the
        /// same SoundList; any failure is only traced.
        /// </summary>
        public async void GetSoundList()
        {
            try
            {
                await vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-GetSoundList " + ex.Message.ToString());
            }
        }
        void SoundItemTapped(object sender, ItemTappedEventArgs e)
        {
            try
            {
                // A tap without an item, such as a tap on an empty area, is ignored.
                if (e.Item == null)
                    return;
                ToggleSoundItem(e.Item);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-SoundItemTapped " + ex.Message.ToString());
            }
        }
      
        /// <summary>
        /// The row is dynamic, so its opacity properties are resolved at run time; a row without
        /// them throws and the exception is traced.
        /// </summary>
        public async void ToggleSoundItem(dynamic ObjTemp)
        {
            try
            {
                // Swaps the row between its two states; if neither opacity is 1, the row is left
                // unchanged.
                if (ObjTemp.ImageOpacity2 == 1)
                {
                    ObjTemp.ImageOpacity2 = 0;
                    ObjTemp.ImageOpacity1 = 1;
                }
                else if (ObjTemp.ImageOpacity1 == 1)
                {
                    ObjTemp.ImageOpacity1 = 0;
                    ObjTemp.ImageOpacity2 = 1;
                }
                // Any row with ImageOpacity2 at 1 switches the mute radio off. Example: after
                // mute-all every one of three rows is at ImageOpacity2 = 1; tapping one leaves two
                // there, the count is 2, and the radio flips to off.
                if ((allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList().Count > 0)&&(RB_MuteImage.Opacity == 1))
                {
                    RB_MuteImage.Opacity=0;
                    RB_MuteImage1.Opacity=1;
                }
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSettings-ToggleSoundItem " + ex.Message.ToString());
            }
        }

        public void OnSoundClick(object sender, EventArgs args)
        {
            try
            {
                // The lock makes concurrent preview requests play one at a time.
                lock (mulipleClick)
                {                   
                    // The tapped Image's binding context is its list row, whose SoundID picks the
                    // effect to play.
                    dynamic selectedSound = ((Image)sender).BindingContext;
                    PlaySound(selectedSound.SoundID);

                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnSoundClick " + ex.Message.ToString());
            }
        }
        public async void OnMuteClick(object sender, EventArgs args)
        {
            try
            {
                // Turning mute-all on also puts every row into its ImageOpacity2 = 1 state;
                // turning it off leaves the rows as they are.
                if(RB_MuteImage.Opacity==0)
                {
                    RB_MuteImage.Opacity = 1;
                    RB_MuteImage1.Opacity = 0;
                    foreach (var item in vm.SoundList)
                    {                     
                        item.ImageOpacity1 = 0;
                        item.ImageOpacity2 = 1;
                    }                   
                }
                else
                {
                    RB_MuteImage.Opacity = 0;
                    RB_MuteImage1.Opacity = 1;
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error OnMuteClick " + ex.Message.ToString());
            }
        }


        public void PlaySound(string soundId)
        {
            try
            {
                AnimationCLS.PlayGameSoundEffect(soundId);
                
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-PlaySound " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Copies every flag and the volume label from vm into SettingsImplementationChanges; the
        /// flags must already be set, as the confirm handler does just before calling this.
        /// </summary>
        public void SaveSoundSetting()
        {
            try
            {
                SettingsImplementationChanges.IsTurnEnd = vm.IsTurnEnd;
                SettingsImplementationChanges.IsCardShuffle = vm.IsCardShuffle;
                SettingsImplementationChanges.IsYourTurn = vm.IsYourTurn;
                SettingsImplementationChanges.IsPlayerFold = vm.IsPlayerFold;
                SettingsImplementationChanges.IsPlayerBet = vm.IsPlayerBet;
                SettingsImplementationChanges.IsPlayerCheck = vm.IsPlayerCheck;
                SettingsImplementationChanges.IsPlayerAllIn = vm.IsPlayerAllIn;
                SettingsImplementationChanges.IsMuteAll = vm.IsMuteAll;
                SettingsImplementationChanges.IsPlayerRaise = vm.IsPlayerRaise;
                SettingsImplementationChanges.IsCardDeal = vm.IsCardDeal;
                SettingsImplementationChanges.IsChipMove = vm.IsChipMove;
                SettingsImplementationChanges.MaxVolume = vm.lblVolume;
            }
            catch (Exception ex)
            {

            }
        }
        void CancelHandle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            // Pops only when a popup is on the stack; PopAsync is not awaited.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        private void OnBtnClosePopup(object sender, EventArgs args)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync();
            }
        }
        /// <summary>
        /// Confirm handler: turns the on-screen state into vm flags, saves them, shows a toast and
        /// closes the popup.
        /// </summary>
        void Handle_TouchCompleted(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {              
                // SoundIDs of the rows in their ImageOpacity2 = 1 state; these decide which flags
                // end up true.
                var allSelectedSound = allSoundType.Where(x => x.ImageOpacity2 == 1).Select(x => x.SoundID).ToList();
                // With the mute radio on, every flag is set to true regardless of which rows are
                // marked.
                if (RB_MuteImage.Opacity == 1)
                {
                    vm.IsMuteAll = true;
                    vm.IsTurnEnd = true;
                    vm.IsYourTurn = true;
                    vm.IsPlayerFold = true;
                    vm.IsPlayerBet = true;
                    vm.IsPlayerCheck = true;
                    vm.IsPlayerAllIn = true;
                    vm.IsPlayerRaise = true;
                    vm.IsCardDeal = true;
                    vm.IsChipMove = true;
                    vm.IsCardShuffle = true;
                }
                else
                {
                   // In this branch every flag is cleared first, so only the switch below can turn
                   // one back on.
                   if(allSelectedSound.Count>= 0 && RB_MuteImage.Opacity != 1)
                    {
                        vm.IsMuteAll = false;
                        vm.IsTurnEnd = false;
                        vm.IsCardShuffle = false;
                        vm.IsYourTurn = false;
                        vm.IsPlayerFold = false;
                        vm.IsPlayerBet = false;
                        vm.IsPlayerCheck = false;
                        vm.IsPlayerAllIn = false;
                        vm.IsMuteAll = false;
                        vm.IsPlayerRaise = false;
                        vm.IsCardDeal = false;
                        vm.IsChipMove = false;
                    }
                   
                    foreach (var item in allSelectedSound)
                    {
                        // Each known SoundID turns on one flag; an ID not listed here is skipped.
                        // Example: marked rows "BET" and "FOLD" leave IsPlayerBet and IsPlayerFold
                        // true and all others, including IsMuteAll, false.
                        switch (item)
                        {
                            case "ENDTURN":
                                vm.IsTurnEnd = true;
                                break;
                            case "CARDSHUFF":
                                vm.IsCardShuffle = true;
                                break;
                            case "YOURTURN":
                                vm.IsYourTurn = true;
                                break;
                            case "POT":
                                vm.IsChipMove = true;
                                break;
                            case "DEALCARD":
                                vm.IsCardDeal = true;
                                break;
                            case "CHECK":
                                vm.IsPlayerCheck = true;
                                break;
                            case "BET":
                                vm.IsPlayerBet = true;
                                break;
                            case "RAISE":
                                vm.IsPlayerRaise = true;
                                break;
                            case "FOLD":
                                vm.IsPlayerFold = true;
                                break;
                            case "ALLIN":
                                vm.IsPlayerAllIn = true;
                                break;
                            
                        }

                    }

                }

          
                // Saving runs only after the flags above are final, because SaveSoundSetting
                // copies them as they stand.
                SaveSoundSetting();
                CustomToast.ShortMessage("Sound settings saved successfully!!!");
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Handle_TouchCompleted " + ex.Message.ToString());
            }
        }
        public void OnReset(object sender, EventArgs args)
        {
            try
            {
                // Reset stores a volume of "1" and mute-all on, then reloads the list from the
                // view model and redraws the mute radio.
                vm.lblVolume = "1";
                vm.IsMuteAll = true;
                RB_MuteImage.Opacity = 1;
                RB_MuteImage1.Opacity = 0;
                // ShowSoundList is started without being awaited, so the next lines bind whatever
                // SoundList holds when that call first yields.
                vm.ShowSoundList();
                SoundList.ItemsSource = vm.SoundList;
                allSoundType = vm.SoundList;
                // The per-sound flags in vm are not changed here, so they are stored as they
                // currently are along with the new volume and mute state.
                SaveSoundSetting();
                CustomToast.ShortMessage("Sound settings set successfully!!!");
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error SoundSetting-OnReset " + ex.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {

            base.OnDisappearing();
            // Marks the page closed whenever it leaves the screen, whether by a close handler or
            // otherwise.
            IsPageOpen = false;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning false does not claim the back press, so the platform's default back
            // handling still runs.
            return false;
        }      
    
    }
}
