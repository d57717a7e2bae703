using System;
using Rg.Plugins.Popup.Pages;
using FenneTra.UtilityClasses;
using FenneTra.Helper;
using Rg.Plugins.Popup.Services;
using Plugin.SimpleAudioPlayer;
using Xamarin.Forms;
using FenneTra.RewardSystem;
using Plugin.Toast;
using FenneTra.LanguageHelpers;
using FenneTra.SubscriptionPages;
using FenneTra.Subscriptions;
using System.Net.Http;
using Newtonsoft.Json;
using FenneTra.BannerSliders;
using FenneTra.Views.StorePage;
using FenneTra.Views.SocialMedia;
using FenneTra.APICallServices;
using FenneTra.Views.GlobalLeaderBoard;
using FenneTra.NativeControls;

namespace FenneTra.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage, IDisposable
    {
        /// <summary>
        /// Builds one player row: a 5-column by 4-row grid with the avatar in column 1 and the text
        /// labels in columns 2 and 3. The returned object is the cell used as the row template.
        /// </summary>
        private object LoadDataTemplate()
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
            // Star widths are proportional: of 100 parts, 2 is a left gutter, 15 the avatar, 38
            // and 44 the two text columns, and 1 a right gutter.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(38, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(44, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // Fixed row heights of 30, 15, 15 and 5 give a row height of 65 units, plus the 4-unit
            // top and bottom margin.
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
            // StyleId is only assigned when unset, so any value already present is kept.
            if (avatarBackground.StyleId == null)
                avatarBackground.StyleId = "BG_PlayerAvatar";
            // The cell gets its own name scope, so each row registers "BG_PlayerAvatar" separately
            // instead of clashing with the page's names.
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(playerCell, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("BG_PlayerAvatar", avatarBackground);
            // The background spans all four rows in the avatar column, so it stays centred behind
            // the photo.
            Grid.SetRow(avatarBackground, 0);
            Grid.SetRowSpan(avatarBackground, 4);
            Grid.SetColumn(avatarBackground, 1);
            grid.Children.Add(avatarBackground);

            // Added after the background, so the profile image is drawn on top and the placeholder
            // shows only where the photo leaves it visible.
            var profileImage = new NativeProfileImage();
            Grid.SetRow(profileImage, 0);
            Grid.SetRowSpan(profileImage, 4);
            Grid.SetColumn(profileImage, 1);
            // FindStaticResource throws if the converter key is missing, so the template fails
            // when it is built, not when it binds.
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
            // The name spans both text columns, so a long name can use the space above payout.
            // With NoWrap it stays on one line.
            Grid.SetColumnSpan(nameLabel, 2);
            nameLabel.SetBinding(Label.TextProperty, new Binding("Players"));
            // The text colour is driven by Chips, not by the name, so a change in chip count
            // recolours the name.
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
            // Visibility follows IsBounty, so the bounty line is hidden for tournaments without
            // bounties while still taking up its grid slot.
            bountyLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsBounty"));
            grid.Children.Add(bountyLabel);

            playerCell.View = grid;
            return playerCell;
        }

        /// <summary>
        /// Looks up the page resources first, then the application resources, so a page entry
        /// overrides an app-wide one with the same key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Throws when neither dictionary holds the key, and also when both dictionaries are
            // null.
            throw new ArgumentException("Key Not Found: " + key);
        }
    }
}
