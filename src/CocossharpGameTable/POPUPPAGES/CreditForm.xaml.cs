/*
 * Shows a buy-in popup where a player picks a chip amount on a range slider, either to take a seat
 * or to top up a stack. The choice goes to the owner as a string-array command through
 * PopupCommand. The owner sets ObjCreditBox and IsSeated before the page appears; OnAppearing then
 * sizes the slider from the credit and table limits and, unless the request is manual, starts a
 * one-second countdown that pops the page at zero. Every confirm, close, back and auto-close
 * handler stops and drops the shared timer, clears IsPageOpen, and pops the top popup unless it
 * only shows a toast. PopupClose is raised from OnDisappearing as well as from the confirm, seat
 * and auto-close paths.
 */
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using System.Runtime.InteropServices;
using System.Timers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CreditForm : PopupPage, IDisposable
    {
        /// <summary>
        /// Countdown timer shared by LoadCreditSetting, UpdateTime and every closing path; those
        /// paths stop it and set it to null, and LoadCreditSetting creates a new one when it finds
        /// null.
        /// </summary>
        Timer _timer = new Timer();
        /// <summary>
        /// Countdown length in seconds; the constructor overwrites this default.
        /// </summary>
        int timeToWait = 30;
        /// <summary>
        /// Must be assigned before the page appears, since LoadCreditSetting and the buttons read
        /// all limits and credits from it; if it is null, each handler throws into its catch and
        /// only logs.
        /// </summary>
        public Models.AskCreditData ObjCreditBox;
        /// <summary>
        /// Remaining countdown time, reduced by one second on each timer tick.
        /// </summary>
        TimeSpan tint;
        public event PopupCloseDelegate PopupClose;

        /// <summary>
        /// Receives string arrays whose first element is the verb ("CREDIT", "SEATONTABLE" or
        /// "CLOSECREDITPOPUP"), then the user email, then the amount and/or seat number as text.
        /// </summary>
        public event PopupCommandDelegate PopupCommand;

        public bool IsPageOpen = false;
        /// <summary>
        /// Chooses between CREDIT and SEATONTABLE in the Min and Max clicks, and allows the
        /// below-minimum reload in the confirm handler.
        /// </summary>
        public bool IsSeated = false;

        BigNumberToKMBConverter ObjBigNumberToKMBConverter = new BigNumberToKMBConverter();
        /// <summary>
        /// Binds the page to itself so XAML bindings resolve against its own members. Android
        /// screens 720 wide or less get 11-point labels. UpperValueChanged keeps the chip label in
        /// step with the slider thumb.
        /// </summary>
        public CreditForm(int TimeToWait)
        {
            timeToWait = TimeToWait;
            InitializeComponent();
            BindingContext = this;
            if (Xamarin.Forms.Device.RuntimePlatform == Device.Android)
            {
                if (App.DisplayScreenWidth <= 720)
                {
                    lblBalance.FontSize = 11;
                    lblAvailabelCredit.FontSize = 11;
                    lblStakesHeader.FontSize = 11;
                    lblStakes.FontSize = 11;
                }
            }
            BlindsRangeSlider.Effects.Add(Xamarin.Forms.Effect.Resolve("EffectsSlider.NativeRangeSliderRenderer"));
            BlindsRangeSlider.UpperValueChanged += BlindsRangeSliderOnUpperValueChanged;
        }
        protected override void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Runs on every appearance, so the slider and countdown are rebuilt from the
                // current ObjCreditBox each time the page is shown.
                LoadCreditSetting();
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm " + ex.Message.ToString());
            }
            
        }

        void LoadCreditSetting()
        {
            try
            {
                BlindsRangeSlider.Margin = new Thickness(20, 0, 25, 0);
                BlindsRangeSlider.StepValue = (float)ObjCreditBox.BigBlind;
                lblAvailabelCredit.Text = string.Format("{0:n0}", ObjCreditBox.Credit);
                // Room left on the table, for example Max_Limit 1000 minus TableCredit 200 gives
                // 800.
                double SlidermaximumValue = ObjCreditBox.Max_Limit - ObjCreditBox.TableCredit;

                bool issetslider = false;
                //if Available credit not enough the buy chips of minium amount to seat in table
                if (ObjCreditBox.Credit < ObjCreditBox.Min_Limit 
                    && ObjCreditBox.Credit > 0 
                    && ObjCreditBox.TableCredit + ObjCreditBox.Credit >= ObjCreditBox.Min_Limit)
                {
                    // Example: Min_Limit 100, TableCredit 50, Credit 60. Since 60 < 100, 60 > 0
                    // and 50 + 60 >= 100, the slider is pinned at 60. The later clamp keeps it
                    // there because 950 > 60.
                    issetslider = true;
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                if(!issetslider)
                {
                    //buy chip from min buy-in to max buy-in
                    BlindsRangeSlider.MinimumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.LowerValue = (float)ObjCreditBox.Min_Limit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }

                lblMin.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString()));
                lblMax.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));
                lblStakes.Text = ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Min_Limit.ToString()))+"/"+
                              ModCommon.ToKMB(Convert.ToDouble(ObjCreditBox.Max_Limit.ToString()));
                // Caps the upper end at whichever is smaller, the credit or the table room. With
                // Min 100, room 800 and Credit 500, the range becomes 100..500 with the thumb at
                // 500. With Credit 2000, it becomes 100..800 with the thumb at 100.
                if (SlidermaximumValue > ObjCreditBox.Credit)
                {
                    BlindsRangeSlider.MaximumValue = (float)ObjCreditBox.Credit;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Credit;
                }
                else
                {
                    BlindsRangeSlider.MaximumValue = (float)SlidermaximumValue;
                    BlindsRangeSlider.UpperValue = (float)ObjCreditBox.Min_Limit;
                }
                // When the table stack already reaches the max limit, every slider value is forced
                // to 0, so the Min and Max buttons both see zero and only show the toast instead
                // of sending a command.
                if (ObjCreditBox.TableCredit >= ObjCreditBox.Max_Limit)
                {
                    BlindsRangeSlider.MinimumValue = 0;
                    BlindsRangeSlider.MaximumValue = 0;
                    BlindsRangeSlider.UpperValue = 0;
                    BlindsRangeSlider.LowerValue = 0;
                }

                lblCurrentSlidervalue.Text = string.Format("{0:n0} Chips", BlindsRangeSlider.UpperValue);

                // Manual requests get no countdown, and the page stays open until a button or back
                // press closes it.
                if (!ObjCreditBox.IsManually)
                {
                    if (_timer == null)
                        _timer = new Timer();

                    lblTimeSpan.Text = string.Format("{0}s", timeToWait);
                    // A span of timeToWait seconds.
                    tint = TimeSpan.FromSeconds(timeToWait);
                    _timer.Interval = 1000;
                    // System.Timers.Timer raises Elapsed on a thread-pool thread, which is why
                    // UpdateTime moves its label and navigation work onto the main thread.
                    _timer.Elapsed += UpdateTime;
                    _timer.Start();
                }
                else
                    lblTimeSpan.Text = "";
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error LoadCreditSetting " + ex.Message.ToString());
            }
        }
        void BlindsRangeSliderOnUpperValueChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                lblCurrentSlidervalue.Text = string.Format("{0:n0} Chips", BlindsRangeSlider.UpperValue);
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error NewTable-BlindsRangeSliderOnUpperValueChanged " + ex.Message.ToString());

            }
        }
        void UpdateTime(object sender, EventArgs e)
        {
            try
            {
                // The span is reduced on the timer thread before marshalling. With 30 seconds, the
                // first tick shows "29s" and the thirtieth tick reaches zero and pops the page.
                tint = tint.Subtract(TimeSpan.FromSeconds(1));
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        lblTimeSpan.Text = (int)tint.TotalSeconds + "s";
                        // The span may have been counted down again before this runs, so it
                        // closes at zero or below.
                        if (tint <= TimeSpan.Zero)
                        {
                            // Reaching zero closes the page without sending any command; only
                            // OnDisappearing then raises PopupClose.
                            IsPageOpen = false;
                            _timer.Stop(); _timer = null;
                            if (PopupNavigation.Instance.PopupStack.Count > 0)
                            {
                                PopupNavigation.Instance.PopAsync();
                            }
                        }
                    }
                    catch (Exception ex) {
                        UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-UpdateTime1 " + ex.Message.ToString());
                    }
                });
                
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-UpdateTime "+ex.Message.ToString());
            }
        }
        void OnBtnConfirmPopup(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;

                // The slider value is rounded to two decimals before it is compared with credit
                // and limits and sent as text.
                double sliderCount = Math.Round(BlindsRangeSlider.UpperValue, 2);
                // Example: Credit 500, TableCredit 900, Max_Limit 1000, slider 150. The amount
                // fits the credit, but 900 + 150 > 1000, so only the toast appears and the page
                // stays open.
                if (sliderCount <= ObjCreditBox.Credit && ObjCreditBox.Credit > 0)
                {
                    // A top-up is sent only while the table stack stays within the max limit,
                    // also from at or below the min limit; else the toast is shown instead.
                    if (ObjCreditBox.TableCredit < ObjCreditBox.Max_Limit
                        && ObjCreditBox.TableCredit + sliderCount <= ObjCreditBox.Max_Limit)
                    {
                        PopupCommand?.Invoke(new string[]{"CREDIT", App.objMainUserViewModel.UserEmail, sliderCount.ToString()});
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            PopupNavigation.Instance.PopAsync();
                        }
                    }
                    else
                        CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                }
                else if (ModCommon.allowBelowMinRealodCredit == "Y" && IsSeated)
                {
                    // Reached when Credit is 0 or the slider exceeds it. If below-minimum reloads
                    // are set to "Y" and the player is seated, the whole Credit is sent instead of
                    // the slider value.
                    PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, ObjCreditBox.Credit.ToString() });
                    PopupClose?.Invoke();
                    if (PopupNavigation.Instance.PopupStack.Count > 0)
                    {
                        PopupNavigation.Instance.PopAsync();
                    }
                }
                else
                {
                    CustomToast.ShortMessage("Not enough Chips.");
                    // Logs the stack and requested amount so the refusal can be traced.
                    UtilityClasses.ModCommon.TraceLog("Table Credit = " + ObjCreditBox.TableCredit.ToString() + " SliderCount= " + sliderCount.ToString());
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup "+ ex.Message.ToString());
            }
        }
        void OnBtnSeatOnTable(Xamarin.Forms.VisualElement sender, TouchEffect.EventArgs.TouchCompletedEventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;

                // Takes the unrounded thumb value and sends it with the seat number without
                // comparing it to credit or limits.
                double sliderCount = Convert.ToDouble(BlindsRangeSlider.UpperValue);
                PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, sliderCount.ToString(),ObjCreditBox.SeatNo.ToString()});
                PopupClose?.Invoke();
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnConfirmPopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Plain close: it sends no command and leaves PopupClose to OnDisappearing.
        /// </summary>
        void OnBtnClosePopup(object sender, System.EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnClosePopup "+ ex.Message.ToString());
            }
        }
        void OnBtnCloseSeatOnTablePopup(object sender, System.EventArgs args)
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;
                // Tells the owner which seat dismissed the popup; PopupClose itself comes later
                // from OnDisappearing.
                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Callable from any thread because all of its work is marshalled to the main thread.
        /// Failures in either stage are swallowed without logging.
        /// </summary>
        public void AutoCloseForm()
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    try
                    {
                        IsPageOpen = false;
                        if (_timer != null)
                            _timer.Stop();
                        _timer = null;
                        PopupClose?.Invoke();
                        if (PopupNavigation.Instance.PopupStack.Count > 0)
                        {
                            PopupNavigation.Instance.PopAsync();
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Switches between the seating pair (seat and seat-close images) and the top-up pair
        /// (confirm and close images), so exactly one image of each pair is visible.
        /// </summary>
        public void IsShowSeatButton(bool IsShow)
        {
            try
            {
                if (IsShow)
                {
                    this.ImgConfirm.IsVisible = false;
                    this.ImgSeatOnTable.IsVisible = true;

                    this.ImgClosePopup.IsVisible = false;
                    this.ImgClosePopupSeatOnTable.IsVisible = true;
                }
                else
                {
                    this.ImgSeatOnTable.IsVisible = false;
                    this.ImgConfirm.IsVisible = true;

                    this.ImgClosePopupSeatOnTable.IsVisible = false;
                    this.ImgClosePopup.IsVisible = true;
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-IsShowSeatButton " + ex.Message.ToString());
            }
        }
        protected override void OnDisappearing()
        {
            try
            {
                base.OnDisappearing();
                // Repeats the timer cleanup, so it also covers pops started from outside this
                // page. Subscribers may therefore see PopupClose again after a handler has already
                // raised it.
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;
                PopupClose?.Invoke();
                // Drops the visual tree when the page leaves.
                Content = null;
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error CreditForm OnDisappearing " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Sends the slider minimum straight away. Unlike the confirm buttons, it neither stops the
        /// timer nor pops the page. A minimum of zero means the table stack is at the limit.
        /// </summary>
        void OnMinAmountClick(object sender, System.EventArgs args)
        {
            try
            {
                if (BlindsRangeSlider.MinimumValue > 0)
                {
                    if (IsSeated)
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString() });
                    else
                        PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MinimumValue.ToString(),ObjCreditBox.SeatNo.ToString() });
                }
                else
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnMinAmountClick " + ex.Message.ToString());
            }
        }
        /// <summary>
        /// Example: with the slider pinned at Credit 60 below Min_Limit 100, an unseated player's
        /// Max click fails the 60 &gt;= 100 check and gets the toast. A seated player sends 60 as
        /// CREDIT.
        /// </summary>
        void OnMaxAmountClick(object sender, System.EventArgs args)
        {
            try
            {
                if (BlindsRangeSlider.MaximumValue > 0)
                {
                    if (IsSeated)
                        PopupCommand?.Invoke(new string[] { "CREDIT", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString() });
                    else if (BlindsRangeSlider.MaximumValue >= ObjCreditBox.Min_Limit &&
                            BlindsRangeSlider.MaximumValue <= ObjCreditBox.Max_Limit)
                        PopupCommand?.Invoke(new string[] { "SEATONTABLE", App.objMainUserViewModel.UserEmail, BlindsRangeSlider.MaximumValue.ToString(),ObjCreditBox.SeatNo.ToString() });
                    else
                        CustomToast.ShortMessage("Cannot Buy-In any more chips.");
                }
                else
                    CustomToast.ShortMessage("Cannot Buy-In any more chips.");

            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnMaxAmountClick " + ex.Message.ToString());
            }
        }

        protected override bool OnBackButtonPressed()
        {
            try
            {
                IsPageOpen = false;
                if (_timer != null)
                    _timer.Stop();
                _timer = null;
                // Sends the same dismissal command as the seat-close button.
                PopupCommand?.Invoke(new string[] { "CLOSECREDITPOPUP", App.objMainUserViewModel.UserEmail, ObjCreditBox.SeatNo.ToString() });
                if (PopupNavigation.Instance.PopupStack.Count > 0)
                {
                    PopupNavigation.Instance.PopAsync();
                }
            }
            catch (Exception ex)
            {
                UtilityClasses.ModCommon.TraceLog("Error TableCreditForm-OnBtnCloseSeatOnTablePopup " + ex.Message.ToString());
            }
            // The popup has already been popped here, so the back press is taken as handled.
            return true;
        }
        ~CreditForm()
        {
            this.Dispose();
        }
        /// <summary>
        /// Runs the disposing path and removes this object from the finalizer queue, so the
        /// finalizer does not repeat the work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Wraps a zero pointer with ownsHandle set to false.
        /// </summary>
        private System.Runtime.InteropServices.SafeHandle handle = new Microsoft.Win32.SafeHandles.SafeFileHandle(IntPtr.Zero, false);
        private bool disposed;

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. The handle is disposed only on the
        /// explicit path, not from the finalizer path's perspective.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    handle.Dispose();
                }
                disposed = true;
            }
        }
    }
}
