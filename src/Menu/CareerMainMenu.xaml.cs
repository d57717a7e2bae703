using System;
using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;

[assembly: global::Xamarin.Forms.Xaml.XamlResourceIdAttribute("FenneTra.Views.Menu.CareerMainMenu.xaml", "Views/Menu/CareerMainMenu.xaml", typeof(global::FenneTra.Views.Menu.CareerMainMenu))]

namespace FenneTra.Views.Menu {
    [global::Xamarin.Forms.Xaml.XamlFilePathAttribute("Views\\Menu\\CareerMainMenu.xaml")]
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CareerMainMenu : global::Xamarin.Forms.ContentView {
        #pragma warning disable 169
        private global::Xamarin.Forms.Grid CareerAllMainMenu;
        private global::Xamarin.Forms.Image DownLG;
        private global::Xamarin.Forms.Image UpLG;
        private global::Xamarin.Forms.Grid LobbyMenu;
        private global::Xamarin.Forms.Image RB_TexasImageLB;
        private global::Xamarin.Forms.Image RB_TexasImageLB1;
        private global::Xamarin.Forms.Image RB_OmahaImageLB;
        private global::Xamarin.Forms.Image RB_OmahaImageLB1;
        private global::Xamarin.Forms.Image RB_TRIT;
        private global::Xamarin.Forms.Image RB_TRIT1;
        private global::Xamarin.Forms.Image RB_ORIT;
        private global::Xamarin.Forms.Image RB_ORIT1;
        private global::Xamarin.Forms.Image RB_O5Card;
        private global::Xamarin.Forms.Image RB_O5Card1;
        private global::Xamarin.Forms.Image RB_ORIT5Card;
        private global::Xamarin.Forms.Image RB_ORIT5Card1;
        private global::Xamarin.Forms.Image RB_O6Card;
        private global::Xamarin.Forms.Image RB_O6Card1;
        private global::Xamarin.Forms.Image DownGT;
        private global::Xamarin.Forms.Image UpGT;
        private global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView tornament;
        private global::Xamarin.Forms.Grid GlobalMenu;
        private global::Xamarin.Forms.Image RB_SNGGTImage;
        private global::Xamarin.Forms.Image RB_SNGGTImage1;
        private global::Xamarin.Forms.Image RB_MTTGTImage;
        private global::Xamarin.Forms.Image RB_MTTGTImage1;
        #pragma warning restore 169

        public event CareerMenuDelegate ClubItemClicked;

        /// <summary>
        /// Fields stay null until InitializeComponent looks them up by name, so no member may be
        /// touched before this call.
        /// </summary>
        public CareerMainMenu() {
            InitializeComponent();
            BindingContext = this;
            // The panel opens with the cash-game lobby section shown and the tournament section
            // hidden.
            LobbyMenu.IsVisible = true;
            GlobalMenu.IsVisible = false;
        }

        // Every selectable item as a pair of { normal image, highlighted image }.
        private global::Xamarin.Forms.Image[][] AllItems => new[] {
            new[] { RB_TexasImageLB, RB_TexasImageLB1 },
            new[] { RB_OmahaImageLB, RB_OmahaImageLB1 },
            new[] { RB_MTTGTImage, RB_MTTGTImage1 },
            new[] { RB_SNGGTImage, RB_SNGGTImage1 },
            new[] { RB_TRIT, RB_TRIT1 },
            new[] { RB_ORIT, RB_ORIT1 },
            new[] { RB_O5Card, RB_O5Card1 },
            new[] { RB_ORIT5Card, RB_ORIT5Card1 },
            new[] { RB_O6Card, RB_O6Card1 },
        };

        /// <summary>
        /// Tournament taps reset only these four pairs, so the run-it-twice and 5/6-card pairs keep
        /// whatever state they had.
        /// </summary>
        private global::Xamarin.Forms.Image[][] GlobalItems => new[] {
            new[] { RB_TexasImageLB, RB_TexasImageLB1 },
            new[] { RB_OmahaImageLB, RB_OmahaImageLB1 },
            new[] { RB_MTTGTImage, RB_MTTGTImage1 },
            new[] { RB_SNGGTImage, RB_SNGGTImage1 },
        };

        /// <summary>
        /// Opacity is used as a two-state flag: code here only ever assigns 0 or 1, which keeps the
        /// exact comparisons reliable. Exactly one pair in the list ends with its highlighted image
        /// showing.
        /// </summary>
        private void SelectItem(global::Xamarin.Forms.Image[][] items, global::Xamarin.Forms.Image highlighted) {
            // Tapping the item that is already highlighted leaves every image as it is, but the
            // caller still raises the event afterwards.
            if (highlighted.Opacity != 0) {
                return;
            }
            foreach (var item in items) {
                bool selected = item[1] == highlighted;
                item[0].Opacity = selected ? 0 : 1;
                item[1].Opacity = selected ? 1 : 0;
            }
        }

        private void OnCashGameTexasClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_TexasImageLB1);
            // A handler must be attached before any item is tapped, since Invoke runs without a
            // null check. The hosting page receives this exact string.
            ClubItemClicked.Invoke("CashGameTexas");
        }

        private void OnCashGameOmahaClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_OmahaImageLB1);
            ClubItemClicked.Invoke("CashGameOmaha");
        }

        private void OnCashGameTexasRITClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_TRIT1);
            // The hosting page matches on this literal string, so it must stay identical on both
            // sides.
            ClubItemClicked.Invoke("CashGameTexasRTI");
        }

        private void OnCashGameOmahaRITClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_ORIT1);
            ClubItemClicked.Invoke("CashGameOmahaRTI");
        }

        private void OnCashGameOmaha5CardClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_O5Card1);
            ClubItemClicked.Invoke("CashGameOmaha5Card");
        }

        private void OnCashGameOmaha6CardClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_O6Card1);
            ClubItemClicked.Invoke("CashGameOmaha6Card");
        }

        private void OnCashGameOmahaRIT5CardClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_ORIT5Card1);
            ClubItemClicked.Invoke("CashGameOmahaRIT5Card");
        }

        private void OnGlobalSNGClick(object sender, EventArgs args) {
            SelectItem(GlobalItems, RB_SNGGTImage1);
            ClubItemClicked.Invoke("GlobalSNG");
        }

        private void OnGlobalMTTClick(object sender, EventArgs args) {
            SelectItem(GlobalItems, RB_MTTGTImage1);
            ClubItemClicked.Invoke("GlobalMTT");
        }

        private void OnLobbyClick(object sender, EventArgs args) {
            // The Up/Down image pair records whether the lobby section is collapsed or expanded.
            // Expanding the lobby also collapses the tournament section.
            if (UpLG.Opacity == 1) {
                DownLG.Opacity = 1;
                UpLG.Opacity = 0;
                LobbyMenu.IsVisible = true;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
                return;
            }
            // If neither image has opacity 1, a tap changes nothing.
            if (DownLG.Opacity == 1) {
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
            }
        }

        private void OnGlobalClick(object sender, EventArgs args) {
            // Opening the tournament section always collapses the lobby, so only one section is
            // expanded at a time.
            if (UpGT.Opacity == 1) {
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 1;
                UpGT.Opacity = 0;
                GlobalMenu.IsVisible = true;
                // tornament is shown and hidden together with GlobalMenu.
                tornament.IsVisible = true;
                return;
            }
            if (DownGT.Opacity == 1) {
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
                tornament.IsVisible = false;
            }
        }

        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent() {
            global::System.Reflection.Assembly assembly = typeof(global::FenneTra.Views.Menu.CareerMainMenu).Assembly;
            
            global::Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(global::FenneTra.Views.Menu.CareerMainMenu));
            CareerAllMainMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "CareerAllMainMenu");
            DownLG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "DownLG");
            UpLG = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "UpLG");
            LobbyMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "LobbyMenu");
            RB_TexasImageLB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_TexasImageLB");
            RB_TexasImageLB1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_TexasImageLB1");
            RB_OmahaImageLB = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_OmahaImageLB");
            RB_OmahaImageLB1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_OmahaImageLB1");
            RB_TRIT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_TRIT");
            RB_TRIT1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_TRIT1");
            RB_ORIT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_ORIT");
            RB_ORIT1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_ORIT1");
            RB_O5Card = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_O5Card");
            RB_O5Card1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_O5Card1");
            RB_ORIT5Card = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_ORIT5Card");
            RB_ORIT5Card1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_ORIT5Card1");
            RB_O6Card = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_O6Card");
            RB_O6Card1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_O6Card1");
            DownGT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "DownGT");
            UpGT = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "UpGT");
            tornament = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView>(this, "tornament");
            GlobalMenu = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Grid>(this, "GlobalMenu");
            RB_SNGGTImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_SNGGTImage");
            RB_SNGGTImage1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_SNGGTImage1");
            RB_MTTGTImage = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_MTTGTImage");
            RB_MTTGTImage1 = global::Xamarin.Forms.NameScopeExtensions.FindByName<global::Xamarin.Forms.Image>(this, "RB_MTTGTImage1");
        }
    }
}
