using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using FenneTra.UtilityClasses;
using Plugin.Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    // Another player's profile on the table: his figures, the viewer's note and colour for him (kept in the settings),
    // muting him, reporting him, and sending him an emoji.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ShowOtherProfileData : PopupPage, IDisposable
    {
        public bool IsPageOpen;
        public dynamic EmojiSeatNo, PlayerID, PlayerName, SeatNo, ProfileURL;
        public event PopupCloseDelegate PopupClose;
        public event PopupCommandDelegate PopupCommand;
        ViewModels.GameTables.GameTablePopupViewModel vm = new ViewModels.GameTables.GameTablePopupViewModel();

        public ShowOtherProfileData()
        {
            BindingContext = vm;
            InitializeComponent();
        }

        string Key(string what) => what + "_" + Convert.ToString(PlayerID);

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            vm.lblUserName = PlayerName;
            vm.lblUserId = Convert.ToString(PlayerID);
            vm.PlayerImageURL = ProfileURL;
            vm.TagText = CrossSettings.Current.GetValueOrDefault(Key("NOTE"), "");
            SetTick(CrossSettings.Current.GetValueOrDefault(Key("NOTECOLOR"), 0));
            chkMutePlayer.IsChecked = CrossSettings.Current.GetValueOrDefault(Key("MUTE"), false);
            EmojiItemList.FlowItemsSource = AnimationCLS.objOwnEmojiSpriteBtn.Select(e => new { e.Key, ImagePath = e.Value }).ToList();
            try { await vm.GetProfileDataOnTable(PlayerID); }
            catch (Exception ex) { ModCommon.TraceLog("Error ShowOtherProfileData OnAppearing " + ex.Message); }
        }

        void SetTick(int colour)
        {
            var ticks = new[] { Tick1, Tick2, Tick3, Tick4, Tick5, Tick6 };
            for (int i = 0; i < ticks.Length; i++) ticks[i].IsVisible = i + 1 == colour;
            CrossSettings.Current.AddOrUpdateValue(Key("NOTECOLOR"), colour);
        }

        void FirstTap(object sender, EventArgs e) => SetTick(1);
        void SecondTap(object sender, EventArgs e) => SetTick(2);
        void ThirdTap(object sender, EventArgs e) => SetTick(3);
        void FourthTap(object sender, EventArgs e) => SetTick(4);
        void FifthTap(object sender, EventArgs e) => SetTick(5);
        void SixthTap(object sender, EventArgs e) => SetTick(6);

        void CSTCheckBox_OnCheckedChanged(object sender, CheckedChangedEventArgs e) => CrossSettings.Current.AddOrUpdateValue(Key("MUTE"), e.Value);

        async void OnReportAbuse(object sender, EventArgs e)
        {
            try
            {
                var reply = Newtonsoft.Json.Linq.JObject.Parse(await WebCall.WebServiceCall.GetDataFromAPI("ReportAbuse", new { App.objMainUserViewModel.UserId, PlayerId = Convert.ToString(PlayerID) }));
                CustomToast.ShortMessage((string)reply["Message"]);
            }
            catch (Exception ex) { ModCommon.TraceLog("Error ShowOtherProfileData OnReportAbuse " + ex.Message); }
        }

        void Handle_EmojiItemTapped(object sender, ItemTappedEventArgs e)
        {
            PopupCommand?.Invoke(new string[] { "EMOJI", Convert.ToString(EmojiSeatNo), Convert.ToString(((dynamic)e.Item).Key), "ISOTHEREMOJI" });
            OnBtnClosePopup(sender, e);
        }

        void OnBtnClosePopup(object sender, EventArgs args)
        {
            PopupClose?.Invoke();
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync(true);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            CrossSettings.Current.AddOrUpdateValue(Key("NOTE"), vm.TagText ?? "");
            IsPageOpen = false;
        }

        public void Dispose() { }
    }
}
