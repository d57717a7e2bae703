using System;
using System.Threading.Tasks;
using CardinalSins.EntityExports;
using Settings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RoundedBox = RoundedBoxView.Forms.Plugin.Abstractions.RoundedBoxView;


namespace FenneTra.Views.Menu
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CareerMainMenu : ContentView
	{
		public CareerMainMenu ()
		{
			InitializeComponent ();
           
            CareerMain_Menu_Toplobby();

        }

        private async void OnLobbyClick(object sender, EventArgs e)
        {
           
            // The arrows swap by opacity and are read before the rows are cleared, so they reflect
            // whether the section was open (more than one row) when tapped. Moving these lines
            // after the Clear calls would always show the closed-state arrow.
            DownLG.Opacity = CareerAllMainMenu.RowDefinitions.Count > 1 ? 1 : 0;
            UpLG.Opacity = CareerAllMainMenu.RowDefinitions.Count > 1 ? 0 : 1;

            CareerAllMainMenu.RowDefinitions.Clear();
            GlobalMenu.RowDefinitions.Clear();

            GetRow();


            // The count minus 1.8 becomes the menu height base. For example, with 3 rows this
            // stores 1.2.
            MainPageMenu.heightmenuset = CareerAllMainMenu.RowDefinitions.Count - 1.8;

            // The fade runs after the rows are rebuilt, so the target opacities follow the new row
            // count.
            await CareerMenuAni();
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            // The width is stored on every size pass, so it follows rotation and resize.
            WidthSet_Height = width;

            // On the Android version matching StatusOne_Version, 20 units are removed from the
            // height; on every other version the panel takes the full allocated height.
            if (Pref.AndroidVersion == Pref.StatusOne_Version)
                CareerAllMainMenu.HeightRequest = height - 20;
            else
                CareerAllMainMenu.HeightRequest = height;
        }

        public async Task CareerMenuAni()
        {
            // The panel fades out when it has more than one row and in otherwise. The arrows wait
            // until this fade ends.
            await CareerAllMainMenu.FadeTo(CareerAllMainMenu.RowDefinitions.Count > 1 ? 0 : 1, 500, Easing.Linear);
            // Both arrows fade together and always to opposite values, so only one of the pair is
            // visible at rest.
            await Task.WhenAll(DownLG.FadeTo(CareerAllMainMenu.RowDefinitions.Count > 1 ? 1 : 0, 500, Easing.Linear),
                UpLG.FadeTo(CareerAllMainMenu.RowDefinitions.Count > 1 ? 0 : 1, 500, Easing.Linear));
        }
        

        void GetRow()
        {
            // MenuType decides which section is rebuilt. Career poker rebuilds the ring-game rows
            // and anything else rebuilds the tournament rows.
            if (FenneTra.MainPageMenu.MenuType == CardinalSins.CardRequestMsg.CareerPoker)
                GetRowCareer();
            else
                GetRowGlobal();
        }

        #region CareerMainMenu

        void GetRowCareer()
        {
            CareerAllMainMenu.RowDefinitions.Clear(); ;
            if (CareerAllMainMenu.RowDefinitions.Count == 1)
            {


                // Each variant whose unselected radio image is fully opaque adds one auto-height
                // row through RowDefinitionSet, which also raises the shared height counter.
                if (RB_TexasImageLB.Opacity == 1)
                {
                    RowDefinitionSet();
                }

                if (RB_OmahaImageLB.Opacity == 1)
                {
                    RowDefinitionSet();
                }

                if (RB_TRIT.Opacity == 1)
                {
                    RowDefinitionSet();
                }

                if (RB_ORIT.Opacity == 1)
                {
                  
                    RowDefinitionSet();
                }

                if (RB_O5Card.Opacity == 1)
                {
                    RowDefinitionSet();
                }

                if (RB_ORIT5Card.Opacity == 1)
                {
                    RowDefinitionSet();
                }
                if (RB_O6Card.Opacity == 1)
                {
                    RowDefinitionSet();
                }
            }
            else
            {
                RowDefinitionSet();
            }
        }

        void GetRowGlobal()
        {
            GlobalMenu.RowDefinitions.Clear();

            if (GlobalMenu.RowDefinitions.Count == 1)
            {
                if (RB_SNGGTImage.Opacity == 1)
                {
                    // Each added tournament row raises heightmenuset by 1, in step with the row
                    // count.
                    GlobalMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    MainPageMenu.heightmenuset += 1;
                }
                if (RB_MTTGTImage.Opacity == 1)
                {
                    GlobalMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                    MainPageMenu.heightmenuset += 1;
                }
        }
        else
        {
                GlobalMenu.RowDefinitions.Clear();
        }

        }

        void RowDefinitionSet()
        {
            // The row and the height counter are changed together, so heightmenuset stays one step
            // per row added here.
            CareerAllMainMenu.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            MainPageMenu.heightmenuset += 1;
        }

        /// <summary>
        /// This pairs with CareerMainMenu_Ani1, where every image set to 1 here is set to 0 there
        /// and the reverse. CareerMainMenu_Ani2 hides all the selected images.
        /// </summary>
        void CareerMainMenu_Ani()
        {
            RB_TexasImageLB1.Opacity = 1;
            RB_OmahaImageLB1.Opacity = 0;
            RB_TRIT1.Opacity = 1;
            RB_ORIT1.Opacity = 0;
            RB_O5Card1.Opacity = 1;
            RB_ORIT5Card1.Opacity = 0;
            RB_O6Card1.Opacity = 1;

              RB_SNGGTImage1.Opacity = 1;
            RB_MTTGTImage1.Opacity = 0;
        }

        void CareerMainMenu_Ani1()
        {
            RB_TexasImageLB1.Opacity = 0;
            RB_OmahaImageLB1.Opacity = 1;
            RB_TRIT1.Opacity = 0;
            RB_ORIT1.Opacity = 1;
            RB_O5Card1.Opacity = 0;
            RB_ORIT5Card1.Opacity = 1;
            RB_O6Card1.Opacity = 0;

             RB_SNGGTImage1.Opacity = 0;
             RB_MTTGTImage1.Opacity = 1;
        }

        void CareerMainMenu_Ani2()
        {
            RB_TexasImageLB1.Opacity = 0;
            RB_OmahaImageLB1.Opacity = 0;
            RB_TRIT1.Opacity = 0;
            RB_ORIT1.Opacity = 0;
            RB_O5Card1.Opacity = 0;
            RB_ORIT5Card1.Opacity = 0;

            RB_SNGGTImage1.Opacity = 0;
            RB_MTTGTImage1.Opacity = 0;
            RB_O6Card1.Opacity = 0;
        }
        #endregion
        #region CashGame
        private void OnCashGameTexasClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.NoLimitTexasHoldem;
            StartUpPage.Cashgame_Texas();
         }

        private void OnCashGameOmahaClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.PotLimitOmaha;
            StartUpPage.Cashgame_Omaha();
        }

        private void OnCashGameTexasRITClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.NoLimitTexasHoldemRIT;
            StartUpPage.CashGame_TexasRIT();
        }

        private void OnCashGameOmahaRITClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.PotLimitOmahaRIT;
            StartUpPage.CashGame_OmahaRIT();
        }

        private void OnCashGameOmaha5CardClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.PotLimitOmaha5Card;
            StartUpPage.Cashgame_Omaha5Card();
        }

        private void OnCashGameOmahaRIT5CardClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.PotLimitOmaha5CardRIT;
            StartUpPage.CashGame_Omaha5CardRIT();
        }

        private void OnCashGameOmaha6CardClick(object sender, EventArgs e)
        {
        StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.PotLimitOmaha6Card;
            StartUpPage.Cashgame_Omaha6Card();
        }


        #endregion

        private void OnGlobalClick(object sender, EventArgs e)
        {
            // The lobby is shown first when the MTT unselected image is opaque, before the rows
            // are rebuilt below.
            if (RB_MTTGTImage.Opacity == 1)
            {
                ShowLobby();
            }

            GlobalMenu.RowDefinitions.Clear();
            CareerAllMainMenu.RowDefinitions.Clear();

            if (CareerAllMainMenu.RowDefinitions.Count == 1)
            {
                GetRowGlobal();
                RB_SNGGTImage1.Opacity = 1;
                RB_MTTGTImage1.Opacity = 0;
                MainPageMenu.LB_CurrentLobbyType = ""+"SNG";
            }
            else {
                GetRowCareer();
                CareerMainMenu_Ani2();
                MainPageMenu.LB_CurrentLobbyType = "";
            }

            // This is set last, so GetRow calls made afterwards take the tournament branch.
            MenuType = CardinalSins.CardRequestMsg.GlobalTorny;
        }

        private void OnGlobalSNGClick(object sender, EventArgs e)
        {
            // The game type is set before the lobby call, so the lobby reads the new type.
            StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.ScatterPay;
            StartUpPage.CashGameScatter();
            ShowLobby();
         }

        private void OnGlobalMTTClick(object sender, EventArgs e)
        {
            StartUpPage.CashGameType = CardinalSins.EntityExports.GameType.Tournament;
             StartUpPage.CashGameMTT();
            ShowLobby();
        }

        /// <summary>
        /// The loading indicator stays visible across the 1500 ms wait and the menu fade, then
        /// waits 300 ms more before it is hidden and the completion callback runs.
        /// </summary>
        async void ShowLobby() {
            MainPageMenu.LB_LoadingText = "Menu Loading...";
            MainPageMenu.Ind_LoadingVisible = true;

            UpdatingMenuClick();
            await Task.Delay(1500);
            GetRow();
            await CareerMenuAni();
            await Task.Delay(300);
            MainPageMenu.Ind_LoadingVisible = false;
            UpdatingMenuCompallted();
        }

        #region Layout

        static readonly Color PanelColor = Color.FromRgb(49, 49, 49);
        static readonly Color SeparatorColor = Color.FromRgb(39, 39, 39);

        private Grid CareerAllMainMenu;
        private Image DownLG;
        private Image UpLG;
        private Grid LobbyMenu;
        private Image RB_TexasImageLB;
        private Image RB_TexasImageLB1;
        private Image RB_OmahaImageLB;
        private Image RB_OmahaImageLB1;
        private Image RB_TRIT;
        private Image RB_TRIT1;
        private Image RB_ORIT;
        private Image RB_ORIT1;
        private Image RB_O5Card;
        private Image RB_O5Card1;
        private Image RB_ORIT5Card;
        private Image RB_ORIT5Card1;
        private Image RB_O6Card;
        private Image RB_O6Card1;
        private Image DownGT;
        private Image UpGT;
        private RoundedBox tornament;
        private Grid GlobalMenu;
        private Image RB_SNGGTImage;
        private Image RB_SNGGTImage1;
        private Image RB_MTTGTImage;
        private Image RB_MTTGTImage1;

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
        /// Both radio images share column 0 of the row. The tap area is placed last so it covers
        /// the label and images.
        /// </summary>
        static void AddGameRow(Grid grid, int row, Image image, Image selectedImage, string text, EventHandler onTapped)
        {
            Place(grid, image, row, 0);
            Place(grid, selectedImage, row, 0);
            Place(grid, MenuLabel(text, 14, LayoutOptions.CenterAndExpand, new Thickness(10, 0, -10, 0)), row, 1);
            Place(grid, Separator(LayoutOptions.End), row, 0, 4);
            Place(grid, TapArea(onTapped), row, 0, 4);
        }

        /// <summary>
        /// The negative top margin pulls the sub-grid up 10 units under its header, and the bottom
        /// margin restores the gap.
        /// </summary>
        static Grid SubMenuGrid(int rows)
        {
            var grid = new Grid
            {
                Padding = new Thickness(0),
                RowSpacing = 0,
                ColumnSpacing = 0,
                Margin = new Thickness(0, -10, 0, 10)
            };
            for (int row = 0; row < rows; row++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            return grid;
        }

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
            return new RoundedBox
            {
                HeightRequest = 1,
                VerticalOptions = vertical,
                BackgroundColor = SeparatorColor,
                CornerRadius = 0
            };
        }

        /// <summary>
        /// The transparent box still draws and takes taps. The handler stays attached for the life
        /// of the box.
        /// </summary>
        static BoxView TapArea(EventHandler onTapped)
        {
            var tap = new TapGestureRecognizer();
            tap.Tapped += onTapped;
            var box = new BoxView { BackgroundColor = Color.Transparent };
            box.GestureRecognizers.Add(tap);
            return box;
        }

        /// <summary>
        /// columnSpan and rowSpan default to 1. Children draw in the order they are added, so later
        /// calls sit on top.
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
