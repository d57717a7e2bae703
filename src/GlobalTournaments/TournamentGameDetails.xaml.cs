/*
 * Shows the lobby of one tournament and keeps it matched to the server. The constructor builds the
 * whole layout in code and wires every button. Each time the page appears, LoadDetails fetches the
 * tournament by ID, password and the user's email. It then fills the labels and both lists, and
 * shows either Register or Unregister. The shared Info field holds the latest response, which the
 * bounty and register popups read. The register and unregister popups call back into
 * OnRegistrationDone, which reloads after a short wait.
 */
using System;
using Rg.Plugins.Popup.Pages;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using FenneTra.LanguageHelpers;
using System.Net.Http;
using Newtonsoft.Json;
using FenneTra.NativeControls;
using FenneTra.Views.ActionButton;
using Xamarin.Forms.Xaml;
using FenneTra.Models;
using FenneTra.WebCall;
using System.Threading.Tasks;

namespace FenneTra.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and sent with every details request, so a reload always asks
        /// for the same tournament.
        /// </summary>
        readonly string TourID, Password;
        /// <summary>
        /// Holds the latest server response and is replaced on each load. It is null until the
        /// first load finishes, and the bounty and register popups get whatever instance is here
        /// when they are opened.
        /// </summary>
        TournamentInfo Info;
        /// <summary>
        /// The header labels. The first two are filled by LoadDetails, and the chips label is bound
        /// to the user's view model instead.
        /// </summary>
        readonly Label lblTourName = new Label { FontSize = 18, TextColor = Color.White }, lblTourInfo = new Label { FontSize = 13, TextColor = Color.FromHex("#ADAFAE") },
            lblPlayerChips = new Label { FontSize = 13, TextColor = Color.White };
        /// <summary>
        /// Register, Unregister and Bounty Info start hidden and are shown by LoadDetails from the
        /// response. Tables and Players switch between the two lists.
        /// </summary>
        readonly Button BtnRegister = new Button { Text = "Register", IsVisible = false }, BtnUnregister = new Button { Text = "Unregister", IsVisible = false },
            BtnBountyInfo = new Button { Text = "Bounty Info", IsVisible = false }, BtnTables = new Button { Text = "Tables" }, BtnPlayers = new Button { Text = "Players" };
        /// <summary>
        /// Only one list is visible at a time. The table list shows first and the player list stays
        /// hidden until Players is tapped.
        /// </summary>
        readonly ListView TableList = new ListView { HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None, BackgroundColor = Color.Transparent },
            PlayerList = new ListView { HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None, BackgroundColor = Color.Transparent, IsVisible = false };

        // The lobby of one tournament (a password-protected one needs its password): its tables and players, and
        // registering, unregistering and the bounty rules from here.
        public TournamentGameDetails(string TourID, bool IsBackVisible, string Password)
        {
            this.TourID = TourID;
            this.Password = Password;
            // Resources must be set before any row is built, because the player template looks up
            // both converters by key through FindStaticResource when each cell is created.
            Resources = new ResourceDictionary { { "SetProfileImage", new ProfileImageFromURL() }, { "WinnerTextColor", new WinnerTextColor() } };
            BackgroundColor = Color.FromHex("#101418");
            // The table template is a factory lambda and the player template a method group; both
            // make a fresh cell for every row.
            TableList.ItemTemplate = LoadTableRowTemplate();
            PlayerList.ItemTemplate = new DataTemplate(LoadPlayerRowTemplate);
            // The explicit source ties this label to the user's view model rather than the page's
            // BindingContext. A PlayerChip of 2500, for example, shows as "Chips: 2500".
            lblPlayerChips.SetBinding(Label.TextProperty, new Binding("PlayerChip", stringFormat: "Chips: {0}", source: App.objMainUserViewModel));
            var BtnBack = new Button { Text = "Back", IsVisible = IsBackVisible };
            BtnBack.Clicked += (s, e) => Navigation.PopModalAsync();
            BtnRegister.Clicked += OnRegisterClicked;
            BtnUnregister.Clicked += OnUnregisterClicked;
            // The popup gets the current Info as its binding context at tap time, so taps after a
            // reload see the new data.
            BtnBountyInfo.Clicked += (s, e) => PopupNavigation.Instance.PushAsync(new BountyTournamentInfo { BindingContext = Info });
            // The Tables and Players handlers always set the two lists opposite to each other, so
            // exactly one is visible.
            BtnTables.Clicked += (s, e) => { TableList.IsVisible = true; PlayerList.IsVisible = false; };
            BtnPlayers.Clicked += (s, e) => { TableList.IsVisible = false; PlayerList.IsVisible = true; };
            Content = new StackLayout
            {
                Padding = 10,
                Children =
                {
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnBack, lblTourName } }, lblTourInfo, lblPlayerChips,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnRegister, BtnUnregister, BtnBountyInfo } },
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnTables, BtnPlayers } }, TableList, PlayerList
                }
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Details are fetched again every time the page appears, not just once after
            // construction.
            LoadDetails();
        }

        async void LoadDetails()
        {
            try
            {
                // The request carries the tour ID, the password given to the constructor and the
                // signed-in user's email. The JSON reply is deserialized straight into Info.
                Info = JsonConvert.DeserializeObject<TournamentInfo>(await WebServiceCall.GetDataFromAPI("GetTournamentDetails",
                    new { TourID, Password, Email = App.objMainUserViewModel.UserEmail }));
                // Info?.Status is null when the reply deserialized to null, and null is not equal
                // to true, so an empty reply is handled like a failed one.
                if (Info?.Status != true)
                {
                    // The server's message is used when there is one; otherwise the fixed text is
                    // shown. The page is then popped, so the lobby never stays open without data.
                    CustomToast.ShortMessage(Info?.Message ?? "Tournament not found");
                    await Navigation.PopModalAsync();
                    return;
                }
                lblTourName.Text = Info.TourName;
                // For example, a BuyIn of 100, WinningAmt of 5000 and 12 Players gives "Buy-in:
                // 100   Prize: 5000   Players: 12".
                lblTourInfo.Text = string.Format("Buy-in: {0}   Prize: {1}   Players: {2}", Info.BuyIn, Info.WinningAmt, Info.Players);
                // IsRegistered decides which of the two buttons shows; they are always set
                // opposite to each other.
                BtnRegister.IsVisible = !Info.IsRegistered;
                BtnUnregister.IsVisible = Info.IsRegistered;
                BtnBountyInfo.IsVisible = Info.IsBounty;
                // Both lists get new sources from the same response, so tables and players always
                // come from one fetch.
                TableList.ItemsSource = Info.Tables;
                PlayerList.ItemsSource = Info.PlayerList;
            }
            catch (Exception ex)
            {
                // Network and JSON errors end here and are only logged. The labels and lists keep
                // the values from the last successful load. Because the method is async void, this
                // catch is what stops a failure from escaping to the UI thread.
                ModCommon.TraceLog("Error TournamentGameDetails-LoadDetails " + ex.Message);
            }
        }

        // The popups send their socket commands and close; the server has taken them a moment later.
        async void OnRegistrationDone()
        {
            // The half-second wait comes before the reload so the fetch runs after the server has
            // handled the command.
            await Task.Delay(500);
            LoadDetails();
        }

        void OnRegisterClicked(object sender, EventArgs e)
        {
            // A new popup is made on every tap, so the callback is attached to a fresh instance
            // each time and never piles up on one object.
            var registration = new TournamentRegistration { tournamentInfo = Info, IsPageOpen = true };
            registration.TournyRegisterCommand += OnRegistrationDone;
            PopupNavigation.Instance.PushAsync(registration);
        }

        void OnUnregisterClicked(object sender, EventArgs e)
        {
            // The tour ID is kept as a string but the popup takes a long. Convert.ToInt64 returns
            // 0 for a null ID and throws FormatException for text that is not a number.
            var unregister = new UnregisterTournament(Convert.ToInt64(TourID)) { IsPageOpen = true };
            unregister.TournyRegisterCommand += OnRegistrationDone;
            PopupNavigation.Instance.PushAsync(unregister);
        }

        public void Dispose()
        {
            // Nothing is released here; the call only tells the garbage collector to skip any
            // finalizer for this page.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Builds one player row: an avatar on the left, then two text columns of three lines each.
        /// Name, ranking and chips go in the first column; payout, table ID and bounty go in the
        /// second.
        /// </summary>
        private object LoadPlayerRowTemplate()
        {
            var playerCell = new NativeViewCell();
            var detailsColor = Color.FromHex("#ADAFAE");

            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                BackgroundColor = Color.FromHex("#212121"),
                Margin = new Thickness(0, 4, 0, 4),
                Padding = new Thickness(0)
            };
            // The star widths 2, 15, 38, 44 and 1 add up to 100, so each works as a percent of the
            // row. The avatar takes 15%, the first text column 38% and the second 44%.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Fixed row heights of 30, 15, 15 and 5 make a 65-unit row. The name and payout share
            // the taller first row.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(15) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(5) });

            var avatarBackground = new Image
            {
                Source = "AvatarBg",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // A new Image has no StyleId, so it receives the same name it is registered under in
            // the name scope below.
            if (avatarBackground.StyleId == null)
                avatarBackground.StyleId = "BG_PlayerAvatar";
            // A fresh name scope for each cell lets every row register "BG_PlayerAvatar" once, and
            // that element can then be found by name from its own cell.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(playerCell, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("BG_PlayerAvatar", avatarBackground);
            // The background and the profile image both span all four rows of column 1, so the
            // picture is drawn on top of the background.
            Grid.SetRow(avatarBackground, 0);
            Grid.SetRowSpan(avatarBackground, 4);
            Grid.SetColumn(avatarBackground, 1);
            grid.Children.Add(avatarBackground);

            var profileImage = new NativeProfileImage();
            Grid.SetRow(profileImage, 0);
            Grid.SetRowSpan(profileImage, 4);
            Grid.SetColumn(profileImage, 1);
            // The URL is passed through the SetProfileImage converter from the page resources;
            // FindStaticResource throws if the key is missing.
            profileImage.SetBinding(Image.SourceProperty, new Binding("ProfileImageURL", converter: (IValueConverter)FindStaticResource("SetProfileImage")));
            grid.Children.Add(profileImage);

            var nameLabel = new Label
            {
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.End,
                FontSize = 15,
                Margin = new Thickness(5, 0, 0, 0),
                LineBreakMode = LineBreakMode.NoWrap
            };
            Grid.SetRow(nameLabel, 0);
            Grid.SetColumn(nameLabel, 2);
            // The name keeps to the first text column, beside the payout in the second.
            // With NoWrap it stays on one line.
            Grid.SetColumnSpan(nameLabel, 1);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Players"));
            // The name's color comes from the row's Chips value through the WinnerTextColor
            // converter, not from a fixed color.
            nameLabel.SetBinding(Label.TextColorProperty, new Binding("Chips", converter: (IValueConverter)FindStaticResource("WinnerTextColor")));
            grid.Children.Add(nameLabel);

            var payoutLabel = new Label
            {
                TextColor = detailsColor,
                FontSize = 11,
                VerticalTextAlignment = TextAlignment.End,
                Margin = new Thickness(5, 0, 0, 0),
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(payoutLabel, 0);
            Grid.SetColumn(payoutLabel, 3);
            // The payout label sits in row 0 of the second text column, and its text ends on the
            // same baseline as the name.
            payoutLabel.SetBinding(Label.TextProperty, new Binding("TicketPayout", stringFormat: "Payout : {0}"));
            grid.Children.Add(payoutLabel);

            var rankLabel = new Label
            {
                TextColor = detailsColor,
                FontSize = 11,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(rankLabel, 1);
            Grid.SetColumn(rankLabel, 2);
            // Sr is shown as the ranking, e.g. a value of 3 reads "Ranking: 3".
            rankLabel.SetBinding(Label.TextProperty, new Binding("Sr", stringFormat: "Ranking: {0}"));
            grid.Children.Add(rankLabel);

            var tableIdLabel = new Label
            {
                TextColor = detailsColor,
                FontSize = 11,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(tableIdLabel, 1);
            Grid.SetColumn(tableIdLabel, 3);
            // The rank and table ID labels share row 1, so the ranking and the table ID sit side
            // by side.
            tableIdLabel.SetBinding(Label.TextProperty, new Binding("ShowTableId", stringFormat: "Table ID : {0}"));
            grid.Children.Add(tableIdLabel);

            var chipsLabel = new Label
            {
                TextColor = detailsColor,
                FontSize = 11,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(chipsLabel, 2);
            Grid.SetColumn(chipsLabel, 2);
            // No horizontal alignment is set here, so the chips text uses the label default while
            // its neighbors set Start explicitly.
            chipsLabel.SetBinding(Label.TextProperty, new Binding("Chips", stringFormat: "Chips: {0}"));
            grid.Children.Add(chipsLabel);

            var bountyLabel = new Label
            {
                TextColor = detailsColor,
                FontSize = 11,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(bountyLabel, 2);
            Grid.SetColumn(bountyLabel, 3);
            bountyLabel.SetBinding(Label.TextProperty, new Binding("Bounty", stringFormat: "Bounty: {0}"));
            // The bounty line shows only for rows whose IsBounty is true; otherwise row 2 of the
            // second column stays empty.
            bountyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
            grid.Children.Add(bountyLabel);

            playerCell.View = grid;
            return playerCell;
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application's. It throws
        /// ArgumentException naming the key when neither has it, so a missing converter fails while
        /// building the row.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            throw new ArgumentException("Key Not Found: " + key);
        }

        /// <summary>
        /// Each call of the factory builds a complete table cell. The table picture carries the
        /// table number, a players count, chips and level text, and an arrow on the right.
        /// </summary>
        public DataTemplate LoadTableRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var cell = new NativeControls.RippleViewCell();
                var outerGrid = new Grid()
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    BackgroundColor = Color.FromRgba(33, 33, 33, 255),
                    Margin = new Thickness(0, 4, 0, 4),
                    Padding = new Thickness(0)
                };
                // The ten star widths add up to 105. Column 1, for example, gets 25/105, about 24%
                // of the row, and the arrow column gets 5/105.
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("8*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("8*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("20*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("5*") });
                outerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("2*") });

                // The string "30" converts to an absolute height of 30, so each row is 60 units
                // tall across its two lines.
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
                Image tableImage = new Image();
                tableImage.SetValue(Grid.RowProperty, 0);
                tableImage.SetValue(Grid.RowSpanProperty, 2);
                tableImage.SetValue(Grid.ColumnProperty, 1);
                tableImage.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("Tournamenttable");
                tableImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
                tableImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                outerGrid.Children.Add(tableImage);

                // The icon shares column 1 with the table picture but is pinned to its top-right
                // corner at 15 by 15. It shows only while the row's IsPlayerSeated is true.
                Image resumeIcon = new Image();
                resumeIcon.SetValue(Grid.RowProperty, 0);
                resumeIcon.SetValue(Grid.RowSpanProperty, 2);
                resumeIcon.SetValue(Grid.ColumnProperty, 1);
                resumeIcon.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("RunningTurney");
                resumeIcon.HorizontalOptions = LayoutOptions.End;
                resumeIcon.VerticalOptions = LayoutOptions.Start;
                resumeIcon.SetBinding(Image.IsVisibleProperty, "IsPlayerSeated");
                resumeIcon.WidthRequest = 15;
                resumeIcon.HeightRequest = 15;
                outerGrid.Children.Add(resumeIcon);

                // The table number is centered over the same two-row, column-1 area as the table
                // picture, so it is drawn on top of the picture.
                Label tableno = new Label();
                tableno.SetValue(Grid.RowProperty, 0);
                tableno.SetValue(Grid.RowSpanProperty, 2);
                tableno.SetValue(Grid.ColumnProperty, 1);
                tableno.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("10");
                tableno.SetBinding(Label.TextProperty, "TableID");
                tableno.TextColor = Color.White;
                tableno.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                tableno.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                tableno.Margin = new Thickness(3, 0, 0, 5);
                outerGrid.Children.Add(tableno);

                Image playersIcon = new Image();
                playersIcon.SetValue(Grid.RowProperty, 0);
                playersIcon.SetValue(Grid.RowSpanProperty, 2);
                playersIcon.SetValue(Grid.ColumnProperty, 2);
                playersIcon.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("ProfileTourney");
                playersIcon.HorizontalOptions = LayoutOptions.StartAndExpand;
                playersIcon.VerticalOptions = LayoutOptions.CenterAndExpand;
                outerGrid.Children.Add(playersIcon);

                // The player count spans columns 3 and 4, 16/105 of the width, next to the players
                // icon in column 2.
                Label users = new Label();
                users.SetValue(Grid.RowProperty, 0);
                users.SetValue(Grid.RowSpanProperty, 2);
                users.SetValue(Grid.ColumnProperty, 3);
                users.SetValue(Grid.ColumnSpanProperty, 2);
                users.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14");
                users.SetBinding(Label.TextProperty, "Cnt");
                users.TextColor = Color.White;
                users.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                users.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start");
                users.Margin = new Thickness(4, 0, 0, 0);
                outerGrid.Children.Add(users);

                Image chipsImage = new Image();
                chipsImage.SetValue(Grid.RowProperty, 0);
                chipsImage.SetValue(Grid.ColumnProperty, 5);
                chipsImage.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("chip");
                chipsImage.HorizontalOptions = LayoutOptions.CenterAndExpand;
                chipsImage.VerticalOptions = LayoutOptions.CenterAndExpand;
                // The 2-unit top margin and -2 bottom margin move the chip icon down without
                // changing its size, matching the chips label beside it.
                chipsImage.Margin = new Thickness(0, 2, 0, -2);
                outerGrid.Children.Add(chipsImage);

                Label chipsLabel = new Label();
                chipsLabel.SetValue(Grid.RowProperty, 0);
                chipsLabel.SetValue(Grid.ColumnProperty, 6);
                // The chips text spans columns 6 and 7, 45/105 of the width, and NoWrap keeps
                // large chip counts on one line.
                chipsLabel.SetValue(Grid.ColumnSpanProperty, 2);
                chipsLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14");
                chipsLabel.SetBinding(Label.TextProperty, "TTChips");
                chipsLabel.TextColor = Color.White;
                chipsLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                chipsLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start");
                chipsLabel.Margin = new Thickness(4, 2, 0, -2);
                chipsLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap;
                outerGrid.Children.Add(chipsLabel);

                Label currLabel = new Label();
                currLabel.SetValue(Grid.RowProperty, 1);
                currLabel.SetValue(Grid.ColumnProperty, 5);
                // The level spans columns 5 to 7 in the second row. Its -2 top and 2 bottom
                // margins pull it up toward the chips line above.
                currLabel.SetValue(Grid.ColumnSpanProperty, 3);
                currLabel.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("14");
                currLabel.SetBinding(Label.TextProperty, "CurrentLevel");
                currLabel.TextColor = Color.White;
                currLabel.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                currLabel.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Start");
                currLabel.Margin = new Thickness(4, -2, 0, 2);
                currLabel.LineBreakMode = Xamarin.Forms.LineBreakMode.NoWrap;
                outerGrid.Children.Add(currLabel);

                Image right = new Image();
                right.SetValue(Grid.RowProperty, 0);
                right.SetValue(Grid.RowSpanProperty, 2);
                // The arrow spans both rows of column 8, the last column before the 2* edge gap.
                right.SetValue(Grid.ColumnProperty, 8);
                right.VerticalOptions = LayoutOptions.Center;
                right.HorizontalOptions = LayoutOptions.Center;
                right.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("IconrightArrow");
                outerGrid.Children.Add(right);
                cell.View = outerGrid;
                return cell;
            });
        }
    }
}
