/*
 * Builds in code a menu view with a collapsible Ring Game section of seven variant rows and a
 * collapsible Tournament section of two. Each row stacks a normal and a highlighted image in one
 * cell, and selection is shown by swapping their opacities. A transparent tap box over each row
 * calls a handler that moves the highlight through SelectItem and raises ClubItemClicked with a
 * fixed key. The header handlers read the arrow images' opacities as the sections' open state, so
 * at most one section is open at a time.
 */
using System;
using System.CodeDom.Compiler;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;

namespace FenneTra.Views.Menu {
    /// <summary>
    /// Receives the fixed key string of the tapped row, for example "GlobalMTT".
    /// </summary>
    public delegate void CareerMenuDelegate(string item);

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CareerMainMenu : global::Xamarin.Forms.ContentView {
        #pragma warning disable 169
        /// <summary>
        /// Outer grid with five Auto rows: background and ring header share row 1, then the ring
        /// rows, the tournament header, and the tournament rows.
        /// </summary>
        private global::Xamarin.Forms.Grid CareerAllMainMenu;
        /// <summary>
        /// DownLG and UpLG sit in the same cell, and exactly one is opaque; OnLobbyClick reads
        /// which one to decide whether to open or close the ring section.
        /// </summary>
        private global::Xamarin.Forms.Image DownLG;
        private global::Xamarin.Forms.Image UpLG;
        private global::Xamarin.Forms.Grid LobbyMenu;
        /// <summary>
        /// Each RB_ field without the 1 suffix is the normal image, and the matching field with the
        /// 1 suffix is the highlighted image placed in the same cell.
        /// </summary>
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
        /// <summary>
        /// Same open-state arrow pair as DownLG/UpLG, for the tournament section, read by
        /// OnGlobalClick.
        /// </summary>
        private global::Xamarin.Forms.Image DownGT;
        private global::Xamarin.Forms.Image UpGT;
        /// <summary>
        /// Separator under the Tournament header, visible only while that section is open.
        /// </summary>
        private global::RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView tornament;
        private global::Xamarin.Forms.Grid GlobalMenu;
        private global::Xamarin.Forms.Image RB_SNGGTImage;
        private global::Xamarin.Forms.Image RB_SNGGTImage1;
        private global::Xamarin.Forms.Image RB_MTTGTImage;
        private global::Xamarin.Forms.Image RB_MTTGTImage1;
        #pragma warning restore 169

        /// <summary>
        /// Every click handler calls Invoke without a null check, so a subscriber must be attached
        /// before any row is tapped.
        /// </summary>
        public event CareerMenuDelegate ClubItemClicked;

        /// <summary>
        /// InitializeComponent creates every field, so it must run before LobbyMenu and GlobalMenu
        /// are touched.
        /// </summary>
        public CareerMainMenu() {
            InitializeComponent();
            BindingContext = this;
            // Matches the initial arrow opacities (DownLG 1, UpGT 1): ring section open,
            // tournament closed.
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
        /// Lists the same nine pairs as AllItems, so selection is shared across both sections:
        /// picking SNG clears the Texas highlight. Both properties build fresh arrays on every
        /// access.
        /// </summary>
        private global::Xamarin.Forms.Image[][] GlobalItems => new[] {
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
        /// Shows the highlight only on the pair whose second image is highlighted and clears every
        /// other pair. Example: with Texas selected, tapping Omaha finds RB_OmahaImageLB1 at
        /// opacity 0, so Omaha becomes 0/1 and the other eight pairs become 1/0.
        /// </summary>
        private void SelectItem(global::Xamarin.Forms.Image[][] items, global::Xamarin.Forms.Image highlighted) {
            // An already highlighted row is left unchanged, but the caller still raises the event
            // afterwards.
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
            // Raised even when SelectItem returned early, so subscribers see repeat taps on the
            // selected row.
            ClubItemClicked.Invoke("CashGameTexas");
        }

        private void OnCashGameOmahaClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_OmahaImageLB1);
            ClubItemClicked.Invoke("CashGameOmaha");
        }

        private void OnCashGameTexasRITClick(object sender, EventArgs args) {
            SelectItem(AllItems, RB_TRIT1);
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

        /// <summary>
        /// If the ring section is closed (UpLG shown), it is opened and the tournament section is
        /// closed. If it is open (DownLG shown), it is closed, and the tournament section stays
        /// closed.
        /// </summary>
        private void OnLobbyClick(object sender, EventArgs args) {
            if (UpLG.Opacity == 1) {
                DownLG.Opacity = 1;
                UpLG.Opacity = 0;
                LobbyMenu.IsVisible = true;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
                tornament.IsVisible = false;
                return;
            }
            if (DownLG.Opacity == 1) {
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 0;
                UpGT.Opacity = 1;
                GlobalMenu.IsVisible = false;
            }
        }

        /// <summary>
        /// Mirror of OnLobbyClick. Opening the tournament section also closes the ring section and
        /// shows the tornament separator. Closing it hides both menus.
        /// </summary>
        private void OnGlobalClick(object sender, EventArgs args) {
            if (UpGT.Opacity == 1) {
                DownLG.Opacity = 0;
                UpLG.Opacity = 1;
                LobbyMenu.IsVisible = false;
                DownGT.Opacity = 1;
                UpGT.Opacity = 0;
                GlobalMenu.IsVisible = true;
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

        #region Layout

        static readonly Color PanelColor = Color.FromRgb(49, 49, 49);
        static readonly Color SeparatorColor = Color.FromRgb(39, 39, 39);

        /// <summary>
        /// Column stars 0.5/15/84/0.5 add up to 100, so the arrow column gets 15% and the label
        /// column 84% of the width. Hiding LobbyMenu or GlobalMenu collapses their Auto rows. The
        /// Texas pair starts at opacity 0/1, so Texas is the initial selection.
        /// </summary>
        private void InitializeComponent()
        {
            CareerAllMainMenu = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            for (int row = 0; row < 5; row++)
                CareerAllMainMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(84, GridUnitType.Star) });
            CareerAllMainMenu.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.5, GridUnitType.Star) });

            Place(CareerAllMainMenu, new RoundedBox
            {
                BackgroundColor = PanelColor,
                CornerRadius = 1,
                Margin = new Thickness(0, -5, 0, 13)
            }, 0, 0, 4, 5);

            // Ring game section header
            DownLG = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconDownArrow",
                Opacity = 1,
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(5, 2, 0, -2)
            };
            Place(CareerAllMainMenu, DownLG, 1, 1);

            UpLG = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconrightArrow",
                Opacity = 0,
                WidthRequest = 20,
                HeightRequest = 30,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Place(CareerAllMainMenu, UpLG, 1, 1);

            Place(CareerAllMainMenu, MenuLabel("Ring Game", 15, LayoutOptions.Start, new Thickness(5, 2, 0, -2)), 1, 2);

            var ringSeparator = Separator(LayoutOptions.End);
            ringSeparator.Margin = new Thickness(1, 0, 1, 10);
            Place(CareerAllMainMenu, ringSeparator, 1, 0, 4);

            Place(CareerAllMainMenu, TapArea(OnLobbyClick), 1, 1, 4);

            // Ring game variants
            LobbyMenu = SubMenuGrid(7);

            RB_TexasImageLB = RadioImage("RadioBtn1", 0, LayoutOptions.Center);
            RB_TexasImageLB1 = RadioImage("RadioBtn2", 1, LayoutOptions.Center);
            Place(LobbyMenu, RB_TexasImageLB, 0, 0);
            Place(LobbyMenu, RB_TexasImageLB1, 0, 0);
            Place(LobbyMenu, MenuLabel("Texas Holdem", 14, LayoutOptions.Center, new Thickness(10, 0, -10, 0)), 0, 1);
            Place(LobbyMenu, Separator(LayoutOptions.Center), 0, 0, 4, 2);
            Place(LobbyMenu, TapArea(OnCashGameTexasClick), 0, 0, 4);

            RB_OmahaImageLB = RadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_OmahaImageLB1 = RadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddGameRow(LobbyMenu, 1, RB_OmahaImageLB, RB_OmahaImageLB1, "Omaha", OnCashGameOmahaClick);

            RB_TRIT = RadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_TRIT1 = RadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddGameRow(LobbyMenu, 2, RB_TRIT, RB_TRIT1, "Texas RIT", OnCashGameTexasRITClick);

            RB_ORIT = RadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT1 = RadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddGameRow(LobbyMenu, 3, RB_ORIT, RB_ORIT1, "Omaha RIT", OnCashGameOmahaRITClick);

            RB_O5Card = RadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_O5Card1 = RadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddGameRow(LobbyMenu, 4, RB_O5Card, RB_O5Card1, "PLO5", OnCashGameOmaha5CardClick);

            RB_ORIT5Card = RadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_ORIT5Card1 = RadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddGameRow(LobbyMenu, 5, RB_ORIT5Card, RB_ORIT5Card1, "PLO5 RIT", OnCashGameOmahaRIT5CardClick);

            RB_O6Card = RadioImage("RadioBtn1", 1, LayoutOptions.Center);
            RB_O6Card1 = RadioImage("RadioBtn2", 0, LayoutOptions.Center);
            AddGameRow(LobbyMenu, 6, RB_O6Card, RB_O6Card1, "PLO6", OnCashGameOmaha6CardClick);

            Place(CareerAllMainMenu, LobbyMenu, 2, 1, 2);

            // Tournament section header
            DownGT = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconDownArrow",
                Opacity = 0,
                WidthRequest = 30,
                HeightRequest = 30,
                Margin = new Thickness(5, -7, 0, -5)
            };
            Place(CareerAllMainMenu, DownGT, 3, 1);

            UpGT = new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Start,
                Source = "IconrightArrow",
                Opacity = 1,
                WidthRequest = 20,
                HeightRequest = 30,
                Margin = new Thickness(5, -7, 0, -5)
            };
            Place(CareerAllMainMenu, UpGT, 3, 1);

            Place(CareerAllMainMenu, MenuLabel("Tournament", 15, LayoutOptions.Start, new Thickness(5, 0, 0, 0)), 3, 2);

            tornament = Separator(LayoutOptions.End);
            tornament.Margin = new Thickness(1, 0, 1, 10);
            tornament.IsVisible = false;
            Place(CareerAllMainMenu, tornament, 3, 0, 4);

            Place(CareerAllMainMenu, TapArea(OnGlobalClick), 3, 1, 4);

            // Tournament variants
            GlobalMenu = SubMenuGrid(2);

            RB_SNGGTImage = RadioImage("RadioBtn1", 1, LayoutOptions.CenterAndExpand);
            RB_SNGGTImage1 = RadioImage("RadioBtn2", 0, LayoutOptions.CenterAndExpand);
            Place(GlobalMenu, RB_SNGGTImage, 0, 0);
            Place(GlobalMenu, RB_SNGGTImage1, 0, 0);
            Place(GlobalMenu, MenuLabel("SNG", 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)), 0, 1);
            Place(GlobalMenu, Separator(LayoutOptions.Center), 0, 0, 4, 2);
            Place(GlobalMenu, TapArea(OnGlobalSNGClick), 0, 0, 4);

            RB_MTTGTImage = RadioImage("RadioBtn1", 1, LayoutOptions.CenterAndExpand);
            RB_MTTGTImage1 = RadioImage("RadioBtn2", 0, LayoutOptions.CenterAndExpand);
            Place(GlobalMenu, RB_MTTGTImage, 1, 0);
            Place(GlobalMenu, RB_MTTGTImage1, 1, 0);
            Place(GlobalMenu, MenuLabel("MTT", 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)), 1, 1);
            Place(GlobalMenu, TapArea(OnGlobalMTTClick), 1, 0, 4);

            Place(CareerAllMainMenu, GlobalMenu, 4, 1, 2);

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.End,
                Spacing = 0
            };
            layout.Children.Add(CareerAllMainMenu);
            Content = layout;
        }

        /// <summary>
        /// Views are added from bottom to top in drawing order. The tap area comes last, so it sits
        /// above the images and label across all four columns and receives the taps.
        /// </summary>
        static void AddGameRow(Grid grid, int row, Image image, Image selectedImage, string text, EventHandler onTapped)
        {
            Place(grid, image, row, 0);
            Place(grid, selectedImage, row, 0);
            Place(grid, MenuLabel(text, 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)), row, 1);
            Place(grid, Separator(LayoutOptions.End), row, 0, 4);
            Place(grid, TapArea(onTapped), row, 0, 4);
        }

        static Grid SubMenuGrid(int rows)
        {
            // The negative top margin pulls the rows up under their section header.
            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -10, 0, 10)
            };
            for (int row = 0; row < rows; row++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // Column 0 holds the stacked radio images and column 1 holds the label.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

        /// <summary>
        /// The opacity passed in picks which image of a pair starts visible. SelectItem later
        /// changes it to 0 or 1.
        /// </summary>
        static Image RadioImage(string source, double opacity, LayoutOptions vertical)
        {
            return new Image
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = vertical,
                Source = source,
                Opacity = opacity,
                WidthRequest = 20,
                HeightRequest = 20,
                Margin = new Thickness(5, 0, -5, 0)
            };
        }

        static Label MenuLabel(string text, double fontSize, LayoutOptions vertical, Thickness margin)
        {
            return new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = vertical,
                TextColor = Color.White,
                Text = text,
                FontSize = fontSize,
                Margin = margin
            };
        }

        static RoundedBox Separator(LayoutOptions vertical)
        {
            // One unit high with no rounding, so it draws as a flat line.
            return new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = vertical,
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
        }

        /// <summary>
        /// The box is transparent, so it adds no visible content but catches taps over every cell
        /// it spans.
        /// </summary>
        static BoxView TapArea(EventHandler onTapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            // With a transparent background the box stays hit-testable while the row beneath it
            // remains visible.
            var box = new BoxView { BackgroundColor = Color.Transparent };
            box.GestureRecognizers.Add(tap);
            return box;
        }

        /// <summary>
        /// Sets the grid attached properties before adding the view. Later additions draw above
        /// earlier ones in the same cell.
        /// </summary>
        static void Place(Grid grid, View view, int row, int column, int columnSpan = 1, int rowSpan = 1)
        {
            Grid.SetRow(view, row);
            Grid.SetColumn(view, column);
            Grid.SetColumnSpan(view, columnSpan);
            Grid.SetRowSpan(view, rowSpan);
            grid.Children.Add(view);
        }

        #endregion
    }
}
