/*
 * Shows a countdown popup that offers a tournament rebuy or add-on and reports the player's
 * choice. LoadTourneyAddonRebuyInfo runs on the main thread. It stores the data, chooses the rebuy
 * or add-on panel by HeaderText, fills the labels, sets tint from TotalTime and starts a
 * one-second timer. Each tick takes a second off tint and rewrites TimerCount. When the countdown
 * reaches zero, or a button finishes its action, ClosePopup hides the view, stops the timer and
 * drops it. Button choices reach the host as one-element string arrays through PopupCommand.
 */
using System;
using FenneTra.Models;
using FenneTra.Views.CocossharpGameTable.POPUPPAGES;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GameTables.SubViews {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TourneyAddOnRebuyView : ContentView {
        /// <summary>
        /// Holds the countdown text shown by the XAML. It starts as "0" and is set to "N sec" on
        /// load.
        /// </summary>
        public static readonly BindableProperty TimerCountProperty = BindableProperty.Create("TimerCount", typeof(string), typeof(TourneyAddOnRebuyView), "0", BindingMode.TwoWay);
        /// <summary>
        /// The rebuy and add-on panel flags both default to false, and each load clears both again,
        /// so only the panel matching HeaderText is shown.
        /// </summary>
        public static readonly BindableProperty IsVisibleRebuyProperty = BindableProperty.Create("IsVisibleRebuy", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.TwoWay);
        public static readonly BindableProperty IsVisibleAddOnProperty = BindableProperty.Create("IsVisibleAddOn", typeof(bool), typeof(TourneyAddOnRebuyView), false, BindingMode.TwoWay);

        /// <summary>
        /// Subscribers receive "REBUYBREAK1", "REBUYBREAK2", "ADDON" or "DEPOSIT". Every raise uses
        /// ?. so that nothing happens when no one subscribes.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;
        
        public string TimerCount
        {
            get
            {
                return (string)GetValue(TimerCountProperty);
            }
            set
            {
                this.SetValue(TimerCountProperty, value);
            }
        }
        
        public bool IsVisibleRebuy
        {
            get
            {
                return (bool)GetValue(IsVisibleRebuyProperty);
            }
            set
            {
                this.SetValue(IsVisibleRebuyProperty, value);
            }
        }
        
        public bool IsVisibleAddOn
        {
            get
            {
                return (bool)GetValue(IsVisibleAddOnProperty);
            }
            set
            {
                this.SetValue(IsVisibleAddOnProperty, value);
            }
        }

        /// <summary>
        /// Each load replaces this object, and UpdateTime reads its HeaderText to choose the
        /// countdown format.
        /// </summary>
        public TournamentRebuyAddOnData ObjTourneyRebuyData = new TournamentRebuyAddOnData();
        /// <summary>
        /// ClosePopup sets this to null, and the next load creates a new timer in its place.
        /// </summary>
        System.Timers.Timer _timer = new System.Timers.Timer();

        public TourneyAddOnRebuyView()
        {
            // The view is its own binding context, so the XAML bindings read TimerCount and the
            // two visibility flags defined here.
            this.BindingContext = this;
            this.InitializeComponent();
            IsVisibleRebuy = false;
            IsVisibleAddOn = false;
        }

        public void LoadTourneyAddonRebuyInfo(TournamentRebuyAddOnData rebuyAddOnData)
        {
            try
            {
                // All control updates are posted to the main thread. The outer catch only covers
                // posting the work; failures inside the lambda go to the inner catch and are
                // logged.
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsVisibleRebuy = false;
                        IsVisibleAddOn = false;

                        ObjTourneyRebuyData = rebuyAddOnData;

                        if (_timer == null)
                        {
                            _timer = new System.Timers.Timer();
                        }
                        // This is the text shown before the first tick. For example, a TotalTime
                        // of 90 reads "90 sec".
                        TimerCount = string.Format("{0} sec", ObjTourneyRebuyData.TotalTime);
                        
                        // t stays zero-length unless HeaderText matches one of the two cases
                        // below.
                        TimeSpan t = new TimeSpan();
                        
                        // The comparison is exact and case-sensitive, so "Rebuy" and "Add on" must
                        // match character for character.
                        if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                        {
                            IsVisibleRebuy = true;
                            lblDeactivateRebuyMsg.IsVisible = false;
                            ImgRebuy1.IsEnabled = true;
                            ImgRebuy2.IsEnabled = true;
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            lblEligibleBalanceValue.Text = ObjTourneyRebuyData.EligibleBalance;
                            lblRebuyCostValue.Text = ObjTourneyRebuyData.RubuyCost;
                            lblChipsToAddValue.Text = ObjTourneyRebuyData.ChipsToAdded;
                            lblTotalRebuyValue.Text = ObjTourneyRebuyData.TotalRebuys;
                            // With rebuy deactivated, the panel and countdown still appear, but
                            // both rebuy buttons are disabled and the message is shown.
                            if(ObjTourneyRebuyData.IsDeactivateRebuy)
                            {
                                lblDeactivateRebuyMsg.IsVisible = true;
                                ImgRebuy1.IsEnabled = false;
                                ImgRebuy2.IsEnabled = false;
                            }
                            // For example, a TotalTime of 90 gives 00:01:30.
                            t = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }
                        else if (ObjTourneyRebuyData.HeaderText == "Add on")
                        {
                            IsVisibleAddOn = true;
                            lblTourneyPopupHeader.Text = ObjTourneyRebuyData.HeaderText;
                            lblMessage.Text = "Do you want to buy add on " + ObjTourneyRebuyData.AddOnChips + " chips" +
                                " for " + ObjTourneyRebuyData.AddOnAmount + "?";
                            t = TimeSpan.FromSeconds(Convert.ToInt32(ObjTourneyRebuyData.TotalTime));
                        }

                        // The hh:mm:ss round trip keeps only the hours-of-day, minutes and
                        // seconds. 90 s becomes "00:01:30", and 90000 s (one day one hour) becomes
                        // "01:00:00".
                        string str = t.ToString(@"hh\:mm\:ss");
                        tint = TimeSpan.ParseExact(str, @"hh\:mm\:ss", System.Globalization.CultureInfo.InvariantCulture);
                        
                        // A 1000 ms interval gives one tick per second, which matches the one
                        // second UpdateTime subtracts.
                        _timer.Interval = 1000;
                        // The handler is attached on every load. Because the timer is only
                        // recreated after ClosePopup has nulled it, a second load before closing
                        // finds it on the same timer and takes it off first.
                        _timer.Elapsed -= OnElapsed;
                        _timer.Elapsed += OnElapsed;
                        _timer.Start();
                    }
                    catch (Exception ex)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Holds the time left. It is set on load and reduced by one second on each tick, both on
        /// the main thread.
        /// </summary>
        TimeSpan tint;
        /// <summary>
        /// OnElapsed is a named method rather than a lambda, so the -= in LoadTourneyAddonRebuyInfo
        /// can find and remove it.
        /// </summary>
        void OnElapsed(object sender, EventArgs e) => Device.BeginInvokeOnMainThread(() => UpdateTime(sender, e));
        void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                // System.Timers.Timer raises Elapsed on a thread-pool thread; OnElapsed runs this
                // handler on the main thread, where the label and tint are also set on load.
                tint = tint.Subtract(TimeSpan.FromSeconds(1));
                if (ObjTourneyRebuyData.HeaderText == "Rebuy")
                {
                    // Rebuy shows the whole seconds left. With 89 seconds left (1 min 29 s), the
                    // label reads "89 sec".
                    TimerCount = (int)tint.TotalSeconds + " sec";
                }
                else
                {
                    // Add-on shows minutes and seconds, so 89 s left reads "01:29 sec". Hours are
                    // not shown in this format.
                    TimerCount = tint.ToString(@"mm\:ss") + " sec";
                }

                // Only the minute and second parts are checked. For example, 00:00:01 minus one
                // second gives 00:00:00 and closes the popup.
                if (tint.Minutes == 0 && tint.Seconds == 0)
                {
                    // ClosePopup posts its work to the main thread, so the timer stops after this
                    // handler returns.
                    ClosePopup();
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-UpdateTime " + ex.Message.ToString());
            }
        }

        void OnBtnRebuy1(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // The view only reports the choice; handling the rebuy is left to the PopupCommand
                // subscriber, and then the popup closes.
                PopupCommand?.Invoke(new string[] { "REBUYBREAK1" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy1 " + ex.Message.ToString());
            }
        }

        void OnBtnRebuy2(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                PopupCommand?.Invoke(new string[] { "REBUYBREAK2" });
                ClosePopup();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnRebuy2 " + ex.Message.ToString());
            }
        }

        void OnBtnAddOn(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                if (App.objMainUserViewModel.PlayerChip >= Convert.ToDouble(ObjTourneyRebuyData.AddOnAmount))
                {
                    PopupCommand?.Invoke(new string[] { "ADDON" });
                    ClosePopup();
                }
                else
                {
                    UtilityClasses.CustomToast.ShortMessage("You do not have enough chips for ADD ON. Please click on Deposit to add funds for ADD ON");
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnAddOn " + ex.Message.ToString());
            }
        }

        void OnBtnDeposit(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                // Deposit does not close the popup, so the countdown keeps running while the host
                // handles it.
                PopupCommand?.Invoke(new string[] { "DEPOSIT" });
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnDeposit " + ex.Message.ToString());
            }
        }

        void OnBtnClosePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Hides the view and ends the countdown. Nulling the timer makes the next load create a
        /// fresh one with no handler attached.
        /// </summary>
        public void ClosePopup()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        // This hides the whole view rather than a panel, and
                        // LoadTourneyAddonRebuyInfo does not set it back to true.
                        this.IsVisible = false;
                        if (_timer != null)
                        {
                            // Stopping ends further ticks, but UpdateTime calls already posted to
                            // the main thread can still run.
                            _timer.Stop();
                        }
                        _timer = null;
                    }
                    catch (Exception ex)
                    {
                        UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup INNER " + ex.Message.ToString());
                    }
                });
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TourneyAddOnRebuyView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
