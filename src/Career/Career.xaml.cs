/*
 * Shows the player's recorded sessions for one game type as a four-column list. The constructor
 * builds the page in code, wires the back, help and game-type controls, and loads Texas Holdem
 * cash sessions at once. Each game-type pick calls LoadSessions, which asks the web service for
 * that type's sessions and swaps in the deserialized list. Rows come from LoadSessionRowTemplate,
 * whose value converters are looked up by key, first on the page and then on the application.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Newtonsoft.Json;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using SkiaSharp;
using FenneTra.Models;
using FenneTra.UtilityClasses;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using FenneTra.NativeControls;
using FenneTra.Models.ReportModels;
using FenneTra.WebCall;

namespace FenneTra.Views.Career
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Career : ContentPage
    {
        /// <summary>
        /// Kept as a field so LoadSessions can replace its ItemsSource after every reply.
        /// </summary>
        readonly Xamarin.Forms.ListView SessionList = new Xamarin.Forms.ListView { HasUnevenRows = true, SeparatorVisibility = SeparatorVisibility.None };

        public Career()
        {
            Title = "Career";
            // The factory runs for each displayed row, so every row gets its own grid and labels.
            SessionList.ItemTemplate = new DataTemplate(LoadSessionRowTemplate);
            var BtnBack = new Xamarin.Forms.Button { Text = "Back" };
            // Closing pops the modal stack, so the page is meant to be pushed modally.
            BtnBack.Clicked += (s, e) => Navigation.PopModalAsync();
            var BtnNotice = new Xamarin.Forms.Button { Text = "?" };
            BtnNotice.Clicked += (s, e) => PopupNavigation.Instance.PushAsync(new CareerNotice());
            // The game-type menu picks whose sessions are listed; it opens on Texas Holdem.
            var GameTypeMenu = new Views.Menu.CareerMainMenu();
            GameTypeMenu.ClubItemClicked += LoadSessions;
            Content = new StackLayout { BackgroundColor = Color.FromHex("#101418"), Children = { new StackLayout { Orientation = StackOrientation.Horizontal, Children = { BtnBack, BtnNotice } }, GameTypeMenu, SessionList } };
            // Fills the list before the user touches the menu; this must match the menu's starting
            // choice.
            LoadSessions("CashGameTexas");
        }

        // The player's sessions of one game type, as the server reports them.
        async void LoadSessions(string GameType)
        {
            // Being async void, nothing awaits this method, so a failed call or bad JSON is only
            // traced and the list keeps its previous items.
            try
            {
                // The anonymous object's property names, UserEmail, SkinID and GameType, are taken
                // from the expressions used.
                var reply = await WebServiceCall.GetDataFromAPI("GetCareerSessions", new { App.objMainUserViewModel.UserEmail, App.objMainUserViewModel.SkinID, GameType });
                SessionList.ItemsSource = JsonConvert.DeserializeObject<List<SessionReport>>(reply);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error Career LoadSessions " + ex.Message);
            }
        }

        private object LoadSessionRowTemplate()
        {
            var sessionGrid = new Grid
            {
                RowSpacing = 0,
                ColumnSpacing = 0,
                Padding = new Thickness(0)
            };
            // Four equal star weights of 25 give each column a quarter of the row width.
            sessionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            sessionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            sessionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            sessionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            sessionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });

            var startDateLabel = CreateReportLabel(0, 12);
            startDateLabel.TextColor = Color.White;
            // If the converter key is found nowhere, the cast yields null and the raw StartDate is
            // shown unconverted.
            startDateLabel.SetBinding(Label.TextProperty,
                new Binding("StartDate", converter: FindReportResource("ReportDateAndTime") as IValueConverter, converterParameter: "Date"));
            sessionGrid.Children.Add(startDateLabel);

            var sessionIdLabel = CreateReportLabel(1, 12);
            sessionIdLabel.TextColor = Color.White;
            sessionIdLabel.SetBinding(Label.TextProperty, new Binding("Sessionid"));
            sessionGrid.Children.Add(sessionIdLabel);

            var handsCountLabel = CreateReportLabel(2, 14);
            handsCountLabel.TextColor = Color.White;
            handsCountLabel.SetBinding(Label.TextProperty, new Binding("HandsCount"));
            sessionGrid.Children.Add(handsCountLabel);

            var balanceLabel = CreateReportLabel(3, 12);
            // The "n0" format adds group separators and rounds away decimals, so 12345.6 shows as
            // "12,346" in an en-US culture.
            balanceLabel.SetBinding(Label.TextProperty, new Binding("Balance", stringFormat: "{0:n0}"));
            // Unlike the other labels, this label's colour comes from the Balance value itself
            // through the converter.
            balanceLabel.SetBinding(Label.TextColorProperty,
                new Binding("Balance", converter: FindReportResource("ReportChipsColor") as IValueConverter));
            sessionGrid.Children.Add(balanceLabel);

            var sessionCell = new NativeViewCell
            {
                View = sessionGrid
            };
            return sessionCell;
        }

        /// <summary>
        /// Places a centred label in the single row and the given column.
        /// </summary>
        private static Label CreateReportLabel(int column, double fontSize)
        {
            var label = new Label
            {
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                FontSize = fontSize
            };
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            return label;
        }

        /// <summary>
        /// Page resources take precedence over application resources; null means the key exists in
        /// neither.
        /// </summary>
        private object FindReportResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            var application = Xamarin.Forms.Application.Current;
            if (application != null && application.Resources != null && application.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
