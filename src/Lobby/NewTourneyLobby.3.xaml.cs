using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.Interfaces;
using FenneTra.Model;
using Rg.Plugins.Popup.Extensions;
using System.Net.Sockets;
using Plugin.Badge.Abstractions;
using Plugin.Multilingual;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using FenneTra.Views.GlobalTournaments;
using FenneTra.Views.Account;
using Plugin.SimpleAudioPlayer;
using TouchEffect.Forms;
using Xamarin.Essentials;

namespace FenneTra.Views.Lobby
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class NewTourneyLobby : ContentPage
	{
		List<MTTable_Model> tourneylist = new List<MTTable_Model>();
		Models.UserModel currentuser = Helpers.Settings.CurrentUser;
		int defaultCode = 11111111;
        string newLobbyText;

		public NewTourneyLobby()
		{
			InitializeComponent();
			lblLinkCopyBoxHeading.Text = AppResources.ClubCode;
			var langSelected = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
			// The lobby text depends only on whether the current culture is exactly "en"; any
			// other culture gets the other value. The same text is shown in the copy box and later
			// passed to CreateTourney.
			if (langSelected == "en")
			{
                newLobbyText = "1111";
			}
			else
			{
                newLobbyText = "2222";
			}
            entryLinkCopyBox.Text = newLobbyText;
			// The stored game id decides the source: the default code loads the default list, and
			// any other id loads that game's lobby. The loaders are async void, so the constructor
			// returns before any data arrives.
			if (currentuser.CurrentGameId == defaultCode)
			{
				GetLobbyByDefault();
			}
			else
			{
				GetLobbyByID();
			}
		}

		protected override void OnAppearing()
		{
			// The bar is hidden on every appearance, including a return from a popup or another
			// page, and the lobby type is set to "1" each time.
			NavigationPage.SetHasNavigationBar(this, false);
            AppGlobal.LobbyType = "1";
		}

        #region Headermenu
        /// <summary>
        /// Returning true always stops the system back action; leaving happens only through the
        /// confirmation in navigateToHome.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            navigateToHome();
            return true;
        }

        /// <summary>
        /// Back goes forward to a new MainMenu instead of popping, and only after the user confirms
        /// the disconnect warning. Cancelling leaves the lobby untouched.
        /// </summary>
        async void navigateToHome()
        {
            bool result = await Helpers.Alerts.ShowConfirmationLessAlert("Attention", "Please understand that we are going to disconnect you from the game if you go back", "YES", "CANCEL");
            if (result)
            {
                ClosePopupMenu();
                AppGlobal.isGameVisible = false;
                // The navigation bar is restored before pushing because OnAppearing hides it on
                // this page.
                NavigationPage.SetHasNavigationBar(this, true);
                await Navigation.PushAsync(new MainMenu());
            }
        }

        async void ShowPopupMenu()
		{
			PopupMenuLobby.IsVisible = true;
			// The menu is made visible before it scales up, so the animation can be seen. On
			// close, it hides only after shrinking to zero.
			await PopupMenuLobby.ScaleTo(1, 500, Easing.SinInOut);
		}

		async void ClosePopupMenu()
		{
			await PopupMenuLobby.ScaleTo(0, 500, Easing.SinInOut);
			PopupMenuLobby.IsVisible = false;
		}

		void Handle_clickedHeaderMenuIcon(object sender, System.EventArgs e)
		{
			ShowPopupMenu();
		}

		void Handle_clickedCloseHeaderMenu(object sender, System.EventArgs e)
		{
			ClosePopupMenu();
		}

		void Handle_clickedLogout(object sender, System.EventArgs e)
		{
			Navigation.PopAsync();
		}

		async void Handle_clickedCloseTableLinkCopyBox(object sender, System.EventArgs e)
		{
			// The copy box slides 1000 units down out of view before it is hidden, so it never
			// vanishes in the middle of the animation.
			await popupLinkCopyBox.TranslateTo(0, 1000, 500, Easing.SinInOut);
			popupLinkCopyBox.IsVisible = false;
		}

		async void Handle_clickedCreateTable(object sender, System.EventArgs e)
		{
            bool result = await Helpers.Alerts.ShowConfirmationLessAlert("Tourney", "Do you want to create tourney?", "Yes", "No");
            if (result)
            {
                await Navigation.PushPopupAsync(new Views.CustomAlert.CreateTourney(newLobbyText));
            }
		}

		void Handle_clickedEnterTable(object sender, System.EventArgs e)
		{
            Navigation.PushPopupAsync(new Views.CustomAlert.EnterGameId());
		}
        #endregion

        #region Lobby Display
        async void GetLobbyByID()
        {
            try
            {
                ActivityIndicator.IsRunning = true;
                tourneylist = await RepositoryPattern.GetTournamentLobby(currentuser.MemberId, currentuser.CurrentGameId);
                // A null result counts as no data, not as an error. In that case the indicator
                // stops but stays visible, and the previous cards are left in place.
                if (tourneylist != null)
                {
                    ActivityIndicator.IsRunning = false;
                    ActivityIndicator.IsVisible = false;
                    PopulateDataList(tourneylist);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Helpers.Alerts.ShowAlert("Sorry!", "No data found!");
                    });
                }
                ActivityIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                ActivityIndicator.IsRunning = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    Helpers.Alerts.ShowAlert("Error!", ex.Message);
                });
            }
        }

        async void GetLobbyByDefault()
        {
            try
            {
                ActivityIndicator.IsRunning = true;
                // Always asks for the default code, whatever the user's stored game id. A null
                // result tells the player to enter a tourney id.
                tourneylist = await RepositoryPattern.GetTournamentLobbyDefault(currentuser.MemberId, defaultCode);
                if (tourneylist != null)
                {
                    ActivityIndicator.IsRunning = false;
                    ActivityIndicator.IsVisible = false;
                    PopulateDataList(tourneylist);
                }
                else
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Helpers.Alerts.ShowAlert("Attention!", "The member is not part of tourney. Please enter the tourney Id and pressed Enter Tourney button.");
                    });
                }
                ActivityIndicator.IsRunning = false;
            }
            catch (Exception ex)
            {
                ActivityIndicator.IsRunning = false;
                Device.BeginInvokeOnMainThread(() =>
                {
                    Helpers.Alerts.ShowAlert("Error!", ex.Message);
                });
            }
        }
        #endregion

        private void PopulateDataList(List<MTTable_Model> tlist)
        {
            // All layout work is marshalled to the main thread because the loaders call this after
            // an await. The list is cleared first, so calling it again replaces the cards instead
            // of adding to them.
            Device.BeginInvokeOnMainThread(() =>
            {
                ActivityIndicator.IsRunning = false;
                TourneyListItems.Children.Clear();
                TourneyListItems.IsVisible = true;
                if (tlist != null)
                {
                    for (int i = 0; i < tlist.Count; i++)
                    {
                        Frame frame = new Frame();

                        StackLayout stack = new StackLayout();
                        
                        // Card body; the tap handler is attached to this inner stack, so only the
                        // code, name and buy-in area opens the table, not the frame padding.
                        var innerstack = new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            Padding = new Thickness(0, 0, 0, 0),
                            Spacing = 0,
                            BackgroundColor = Color.White
                        };
                        var labelId = new Label
                        {
                            Text = "Code: " + tlist[i].ClubCode,
                            TextColor = Color.Gray,
                            FontSize = 12,
                            FontFamily = "MontserratRegular",
                            LineBreakMode = LineBreakMode.WordWrap,
                            VerticalOptions = LayoutOptions.Start,
                            Margin = new Thickness(2, 0, 2, 0),
                            HorizontalOptions = LayoutOptions.Start
                        };
                        var labelTourneyName = new Label
                        {
                            Text = tlist[i].Name,
                            TextColor = Color.FromHex("#003C50"),
                            FontSize = 12,
                            FontFamily = "MontserratBold",
                            LineBreakMode = LineBreakMode.WordWrap,
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            Margin = new Thickness(2, 0, 2, 0),
                        };
                        var labelBuyInName = new Label
                        {
                            Text = "Buy-in: " + tlist[i].TotalCost,
                            TextColor = Color.Gray,
                            FontSize = 12,
                            FontFamily = "MontserratRegular",
                            HorizontalOptions = LayoutOptions.Start,
                            VerticalOptions = LayoutOptions.Start,
                            LineBreakMode = LineBreakMode.WordWrap,
                            AutomationId = tlist[i].ClubCode.ToString(),
                            Margin = new Thickness(2, 0, 2, 0),
                        };
                        TapGestureRecognizer tapgesture = new TapGestureRecognizer();
                        // Each card gets its own recognizer; the lambda only forwards sender and
                        // args, so anything it needs must be readable from the tapped view, not
                        // the loop index.
                        tapgesture.Tapped += (sender, args) =>
                        {
                            NavigateToGameTable(sender, args);
                        };
                        innerstack.GestureRecognizers.Add(tapgesture);
                        innerstack.Children.Add(labelId);
                        innerstack.Children.Add(labelTourneyName);
                        innerstack.Children.Add(labelBuyInName);
                        // The divider strip is added only when there are at least two tournaments,
                        // and it goes above the body, so a single card is drawn without it.
                        if (tlist.Count > 1)
                        {
                            var lineBottom = new StackLayout
                            {
                                Orientation = StackOrientation.Vertical,
                                Padding = new Thickness(0, 0, 0, 0),
                                Spacing = 0,
                                BackgroundColor = Color.FromHex("#95CBD7")
                            };

                            stack.Children.Add(lineBottom);
                        }
                        stack.Children.Add(innerstack);
                        frame.Content = stack;
                        frame.CornerRadius = 10;
                        frame.Padding = new Thickness(10, 6, 10, 12);
                        frame.Margin = new Thickness(10, 25, 10, 0);
                        // Width leaves 80 units of the screen width for margins, e.g. a 400-wide
                        // screen gives 320-wide cards.
                        frame.WidthRequest = App.ScreenWidth-80;
                        frame.BackgroundColor = Color.White;
                        TourneyListItems.Children.Add(frame);
                    }
                }
            });
        }
    }
}
