using FenneTra.LanguageHelpers;
using FenneTra.Managers;
using FenneTra.Models;
using FenneTra.NativeControls;
using FenneTra.UtilityClasses;
using FenneTra.ViewModels.Lobby;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Lobby
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NewTourneyLobby : ContentPage, IDisposable
    {
        public NewTourneyLobbyVM ObjVM { get; set; }
        private LanguageVM _lang;
        public LanguageVM _constLang
        {
            // Created on first use, so the language strings are only built when an alert or label
            // needs them.
            get { return _lang ?? (_lang = new LanguageVM()); }
            set { _lang = value; }
        }

        public NewTourneyLobby()
        {
            InitializeComponent();
            ObjVM = new NewTourneyLobbyVM();
            this.BindingContext = ObjVM;

            // Loads the list off the UI thread, so the constructor returns and the page shows
            // before the tournament rows arrive. Exceptions thrown inside this task are not
            // observed here.
            Task.Run(async () =>
            {
                await ObjVM.BindingForListView();
            });
            
            // The network check is not awaited, so the alert can appear after the page is already
            // visible.
            checkInternet();
        }


        /// <summary>
        /// Counts tab selections for the life of the page; it is never reset, so each selection
        /// passes a higher value than the last.
        /// </summary>
        private int index = 0;
        private void TabbedMenu_OnTabSelected(object sender, EventArgs e)
        {
            ObjVM.InitializeCommands(index);
            index++;
        }

        private async void checkInternet()
        {
            if (!Reachability.IsNetConnected())
                await Application.Current.MainPage.DisplayAlert21(_constLang.MessageNetConnection, _constLang.MessageNetConnectionLow);
        }

        /// <summary>
        /// Every tap checks the network first and shows the same alert instead of opening details
        /// when there is no connection.
        /// </summary>
        public async void OnTourneyRoomTapped(object sender, EventArgs e)
        {
            if (!Reachability.IsNetConnected())
            {
                await Application.Current.MainPage.DisplayAlert21(_constLang.MessageNetConnection, _constLang.MessageNetConnectionLow);
                return;
            }

            // The sender must be a TableCell or the cast throws. If its context is not a
            // ClrTournament, objTournament is null and reading its fields throws.
            ClrTournament objTournament = ((TableCell)(sender)).BindingContext as ClrTournament;
            // The details page gets a new result object built from the row's values, not the row
            // itself.
            await App.Current.MainPage.Navigation.PushModalAsync(
                     new TourneyDetails(new MLoadTournamentLobbyResult()
                     {
                         TourBuyIn = objTournament.PrizesPts,
                         TotalGamePlay = objTournament.TotalGamePlay,
                         TourName = objTournament.TourName,
                         STT = objTournament.STT,
                         GameType = objTournament.GameType,
                         MinPlayers = objTournament.MinPlayers,
                         MaxPlayers = objTournament.MaxPlayers,
                         TourNameBuyInRebuy = objTournament.TourNameBuyInRebuy,
                         PrizesPts = objTournament.PrizesPts,
                         Sponser = objTournament.Sponser,
                         DailyChampionship = objTournament.DailyChampionship,
                         GrdLevels = objTournament.GrdLevels,
                         TourID = objTournament.TourID,
                         CurrentPlayers = objTournament.CurrentPlayers,
                         ChipsOnStart = objTournament.ChipsOnStart,
                         BlindLevel = objTournament.BlindLevel,
                     }));
        }

        public string GetFaqURl()
        {
            // Picks the FAQ address by server name. QA and OPDev share one address, and every
            // other name, including an unknown one, falls to the default.
            switch (WebUtility.ServerName)
            {
                case "OP":
                    {
                        // Going through Uri checks that the address is absolute. A malformed one
                        // throws UriFormatException instead of being returned.
                        var uri = new System.Uri(URLPath.FaqClubGameUrl + "?platform=M");
                        return uri.ToString();
                    }
                case "QA":
                case "OPDev":
                    {
                        var uri = new System.Uri(URLPath.FaqClubGameOPDevUrl + "?platform=M");
                        return uri.ToString();
                    }
                default:
                    {
                        var uri = new System.Uri(URLPath.FaqClubGameOPQAUrl + "?platform=M");
                        return uri.ToString();
                    }
            }
        }

        private async void ButtonPreRegisterTournament_OnTapped(object sender, EventArgs e)
        {
            if (!Reachability.IsNetConnected())
            {
                await Application.Current.MainPage.DisplayAlert21(_constLang.MessageNetConnection, _constLang.MessageNetConnectionLow);
                return;
            }

            // This handler expects an MRGView sender whose context is the tournament row.
            ClrTournament objTournament = ((MRGView)(sender)).BindingContext as ClrTournament;

            // Both sides are lowered, so the caption match ignores case, e.g. "OPEN TOURNAMENT"
            // matches as well.
            if (objTournament.ActionCaption.ToLower() != "Open Tournament".ToLower())
            {
                // The explicit cast throws InvalidCastException if the bound row is not a
                // ClrMTTLobby.
                await NavigationManager.Instance.PushPopupPage(new BuyInConfirm((ClrMTTLobby)objTournament));
            }
            else if (objTournament.ActionCaption.ToLower() != "Register".ToLower())
            {
                // The No text is passed before the Yes text, so a true result here means the user
                // chose Yes.
                bool Confirmation = await this.DisplayAlert21(_constLang.ConfirmationLanguages, null, _constLang.BtnNoLanguages, _constLang.BtnYesLanguages);
                if (Confirmation == false)
                    return;
                // The unregister request carries the current user and state ids. It is sent as
                // JSON text in the request body.
                MUnregTournamentRequest objMUnregTournamentRequest = new MUnregTournamentRequest(objTournament, UTSClass.UserID, UTSClass.CurrentStateID);
                var strJson = Newtonsoft.Json.Linq.JObject.FromObject(objMUnregTournamentRequest).ToString();
                HttpContent queryString = new StringContent(strJson);
                var apiResult = await APIManager.Instance.UnregTournamentCommon(queryString);

                if (apiResult.Success)
                {
                    // Waits briefly after a successful unregister before asking for the latest
                    // state. A failed call skips the refresh and shows nothing.
                    await Task.Delay(100);
                    await NavigationManager.Instance.RequestLatestStateUpdate(UTSClass.UserID);
                }

                return;
            }
        }

        private object LoadTourneyRowTemplate()
        {
            var grid = new Grid { RowSpacing = 1, ColumnSpacing = 0 };
            // Star widths total 100, so each column gets that share of the row. On a 400-wide row
            // the columns are 180, 100, 60 and 60.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            // The first row has zero height, so the visible content sits in rows 1 and 2 at 30
            // units each, 60 in all.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

            // The background is added first so every later child draws on top of it. It spans both
            // visible rows and all four columns.
            var rowBackground = new Image
            {
                Opacity = 0.5,
                Aspect = Aspect.Fill,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            rowBackground.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.newrowbg));
            Grid.SetColumn(rowBackground, 0);
            Grid.SetRow(rowBackground, 1);
            Grid.SetRowSpan(rowBackground, 2);
            Grid.SetColumnSpan(rowBackground, 4);
            grid.Children.Add(rowBackground);

            var tourNameLabel = new Label
            {
                FontSize = 14,
                LineBreakMode = LineBreakMode.TailTruncation,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(5, 5, 0, 0)
            };
            tourNameLabel.SetBinding(Label.TextProperty, "TourName");
            tourNameLabel.SetBinding(Label.TextColorProperty, new Binding("ColorCode", converter: FindConverter("TourneyNameColor")));
            Grid.SetRow(tourNameLabel, 1);
            Grid.SetColumn(tourNameLabel, 0);
            grid.Children.Add(tourNameLabel);

            var badges = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(5, 0, 0, 0)
            };
            Grid.SetRow(badges, 2);
            Grid.SetColumn(badges, 0);
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_SNG, 35, "IsSTT"));
            var gameTypeIcon = new Image
            {
                WidthRequest = 35,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            gameTypeIcon.SetBinding(Image.SourceProperty, "ShowGameType");
            badges.Children.Add(gameTypeIcon);
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_LateReg, 15, "IsLateReg"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Private, 15, "IsPassword"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Turbo, 15, "IsTourbo"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Fast, 15, "IsFast"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Reentry, 15, "IsReEntry"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_Bounty, 15, "IsBounty"));
            badges.Children.Add(CreateLobbyIcon(AnimationCLS.Image_DoubleUp, 15, "IsDoubleUp"));
            grid.Children.Add(badges);

            // The start time spans the last two columns of the top row. Its visibility follows
            // IsSTT through a converter, not the value directly.
            var startTimeLabel = new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalTextAlignment = TextAlignment.Start,
                VerticalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                Margin = new Thickness(0, 5, 0, -5)
            };
            Grid.SetColumn(startTimeLabel, 2);
            Grid.SetColumnSpan(startTimeLabel, 2);
            Grid.SetRow(startTimeLabel, 1);
            startTimeLabel.SetBinding(Label.TextProperty, new Binding("StartAndTime", converter: FindConverter("UTCTimeConverter")));
            startTimeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsSTT", converter: FindConverter("StartTimeVisibility")));
            grid.Children.Add(startTimeLabel);

            var cupIcon = new Image
            {
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, 5, 0, -5)
            };
            cupIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_Cup));
            Grid.SetColumn(cupIcon, 1);
            Grid.SetRow(cupIcon, 1);
            grid.Children.Add(cupIcon);

            // Winning and buy-in share column 1 with the cup icon. The 16 left margin, balanced by
            // -16 on the right, keeps the text clear of the 15-wide icon.
            var winningLabel = CreateLobbyInfoLabel("WinningAmt", TextAlignment.Start, new Thickness(16, 5, -16, -5));
            Grid.SetColumn(winningLabel, 1);
            Grid.SetRow(winningLabel, 1);
            grid.Children.Add(winningLabel);

            var buyInLabel = CreateLobbyInfoLabel("BuyInPts", TextAlignment.Start, new Thickness(16, -5, -16, 5));
            Grid.SetColumn(buyInLabel, 1);
            Grid.SetRow(buyInLabel, 2);
            grid.Children.Add(buyInLabel);

            var userIcon = new Image
            {
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            userIcon.SetBinding(Image.SourceProperty, new Binding(".", source: AnimationCLS.Image_User));
            Grid.SetColumn(userIcon, 2);
            Grid.SetRow(userIcon, 2);
            grid.Children.Add(userIcon);

            var playersLabel = CreateLobbyInfoLabel("Players", TextAlignment.Center, new Thickness(16, -5, -16, 5));
            Grid.SetColumn(playersLabel, 2);
            Grid.SetRow(playersLabel, 2);
            grid.Children.Add(playersLabel);

            // The status icon spans both visible rows in the last column. Its image comes from
            // Status through the InverseBoolConverter resource.
            var statusIcon = new Image
            {
                HeightRequest = 22,
                WidthRequest = 22,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.End,
                Margin = new Thickness(5, -10, 5, 10)
            };
            Grid.SetColumn(statusIcon, 3);
            Grid.SetRow(statusIcon, 1);
            Grid.SetRowSpan(statusIcon, 2);
            statusIcon.SetBinding(Image.SourceProperty, new Binding("Status", converter: FindConverter("InverseBoolConverter")));
            grid.Children.Add(statusIcon);

            // The grid becomes the view of a RippleViewCell, one cell per tournament row.
            return new RippleViewCell { View = grid };
        }

        /// <summary>
        /// The image source is fixed for every row. Only its visibility is bound, to a boolean
        /// property on the row's context.
        /// </summary>
        private static Image CreateLobbyIcon(ImageSource source, double width, string visibilityPath)
        {
            var icon = new Image
            {
                WidthRequest = width,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0, -5, 0, 5)
            };
            icon.SetBinding(Image.SourceProperty, new Binding(".", source: source));
            icon.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return icon;
        }

        private static Label CreateLobbyInfoLabel(string textPath, TextAlignment horizontalAlignment, Thickness margin)
        {
            var label = new Label
            {
                FontSize = 11,
                TextColor = Color.White,
                HorizontalTextAlignment = horizontalAlignment,
                VerticalTextAlignment = TextAlignment.Center,
                Margin = margin
            };
            label.SetBinding(Label.TextProperty, textPath);
            return label;
        }

        /// <summary>
        /// Page resources are checked first, then application resources. A key found in neither
        /// makes the application indexer throw, and a resource that is not an IValueConverter makes
        /// the cast throw.
        /// </summary>
        private IValueConverter FindConverter(string key)
        {
            object resource;
            if (Resources != null && Resources.TryGetValue(key, out resource))
                return (IValueConverter)resource;
            return (IValueConverter)Application.Current.Resources[key];
        }
    }
}
