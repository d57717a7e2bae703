using DLToolkit.Forms.Controls;
using Newtonsoft.Json;
using FenneTra.Models.Cashier;
using FenneTra.Models.Common;
using FenneTra.Services.Dealer;
using FenneTra.Services.WebApi;
using FenneTra.Views.BuySell;
using FenneTra.Views.CommanPages;
using FenneTra.Views.Wallet;
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.Cashier
{
    /// <summary>
    /// Cashier dashboard.
    ///  It contains 2 toggle buttons, Cashin and Cashout,
    ///  toggle button Cashin is selected by default on load.
    ///  On clicking each toggle button list view is showing corresponding data of the toggle.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CashierHomePage : ContentPage
    {
        /// <summary>
        /// General constructor.
        /// </summary>
        public CashierHomePage()
        {
            InitializeComponent();

            // Set the row template of the transaction list
            CashinListView.ItemTemplate = new DataTemplate(() => LoadDataTemplate());
        }

        /// <summary>
        /// Method to load data template
        /// </summary>
        private ViewCell LoadDataTemplate()
        {
            // The star widths add up to 100, so each column takes that share of the row. On a
            // 360-unit-wide row the date column gets 72 units and the two 1-star edge columns get
            // 3.6 units each as margins.
            var grid = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 0,
                Padding = new Thickness(0),
                // Set common layout options for the grid
                ColumnDefinitions =
                {

                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(32, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(31, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition{ Height = new GridLength(60) }
                }
            };

            // Create a new image and set its properties
            var image = new Image
            {
                Source = "date_bg",
                // Set common layout options for the image
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 75,
                HeightRequest= 34,
            };

            var dateLabel = new Label
            {
                // Set common layout options for the label
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 10,
                TextColor = Color.White,                
            };
            // This factory runs for every row cell. The converter is looked up by key in this
            // page's Resources, and the indexer throws if the key is absent.
            dateLabel.SetBinding(Label.TextProperty, new Binding("TransDate", converter: (IValueConverter)Resources["dateTimeToDateConverter"]));
            var amountLabel = new Label
            {
                // Set common layout options for the label
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 12,
                TextColor = Color.White,                
            };
            // "n0" adds group separators and drops decimals with rounding. For example, 1234567.5
            // shows as "1,234,568" under an en-US culture.
            amountLabel.SetBinding(Label.TextProperty, new Binding("Amount", stringFormat: "{0:n0}"));

            var transmodeLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.White,                
            };
            transmodeLabel.SetBinding(Label.TextProperty, new Binding("TransMode"));

            var opponentLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontSize = 12,
                TextColor = Color.White,
            };
            // The opponent column shows the row's Source value. Its header text switches between
            // the in and out wording in the tab handlers.
            opponentLabel.SetBinding(Label.TextProperty, new Binding("Source"));

            // The image and the date label share column 1. The label is added after the image so
            // it draws on top of the date background.
            grid.Children.Add(image, 1, 0);
            grid.Children.Add(dateLabel, 1, 0);
            grid.Children.Add(amountLabel, 2, 0);
            grid.Children.Add(transmodeLabel, 3, 0);
            grid.Children.Add(opponentLabel, 4, 0);
            return new ViewCell { View = grid };
        }

        /// <summary>
        /// To get member details.
        /// </summary>
        /// <param name="cashierUserId">cashierUserId</param>
        /// <param name="memberCode">memberCode</param>
        /// <returns></returns>
        public async Task GetMemberDetails(int cashierUserId, string memberCode)
        {
            // With no connection, the details grid is hidden and no request is sent, so the page
            // keeps whatever the member label held before.
            if (!Common.CommonFunctions.CheckConnectivity())
            {
                // This grid is the page-level element. The local grid in LoadDataTemplate is
                // scoped to that method and is a different object.
                grid.IsVisible = false;
                Common.CommonFunctions.DisplayToast(Localize.label.error_mywallet_NoInternet);
                return;
            }

            var input = new GetMemberDetailsInput()
            {
                Command = "get_member",
                CashierUserId = cashierUserId,
                MemberCode = memberCode,
            };
            Common.CommonFunctions.ShowLoading();
            Answer getMemberDetailsAnswer = await CashierManageService.GetMemberDetails(input);
            Common.CommonFunctions.HideLoading();

            // A null answer is treated as a retrieval failure, separate from a server-reported
            // failure.
            if (getMemberDetailsAnswer == null)
            {
                grid.IsVisible = false;
                Common.CommonFunctions.DisplayToast(Localize.label.error_mywallet_dataRetrieveError);
            }
            else if (getMemberDetailsAnswer.RESULT == LorleNixAPI.True)
            {
                grid.IsVisible = true;
                // INFO is parsed from its string form. A JSON "null" payload yields null, which is
                // handled below as a format error.
                var getMemberDetailsOutput = JsonConvert.DeserializeObject<GetMemberDetailsOutput>(getMemberDetailsAnswer.INFO.ToString());
                if (getMemberDetailsOutput == null)
                {
                    grid.IsVisible = false;
                    Common.CommonFunctions.DisplayToast(Localize.label.error_mywallet_errorDataFormat);
                }
                else
                {
                    // This shows the member as "CODE (Name)", for example "M001 (Alex)".
                    MemberCodeNameLabel.Text = $"{getMemberDetailsOutput.MemberCode} ({getMemberDetailsOutput.MemberName})";
                }
            }
            else
            {
                grid.IsVisible = false;
                // On a non-true RESULT, INFO carries the text shown to the user instead of data.
                Common.CommonFunctions.DisplayToast(getMemberDetailsAnswer.INFO.ToString());
            }


        }

        /// <summary>
        /// Called when the Page becomes visible.
        /// </summary>
        protected override async void OnAppearing()
        {
            // base.OnAppearing runs only after the member lookup completes, including any loading
            // indicator and toast.
            await GetMemberDetails(CommonFunctions.LoggedInUserDetail.UserId, LoginResources.MemberCode);            
            base.OnAppearing();
        }

        /// <summary>
        /// Redirect to buy gold coin view.
        /// </summary>
        /// <param name="sender">Event generator</param>
        /// <param name="e">Event Arguments</param>
        async void Buy_Clicked(object sender, EventArgs e)
        {
            // These shared values are set before the buy page is constructed, so that page is
            // created after they hold the current source type and the typed member code.
            BuyGoldCoinResources.NavigationSource = TransferCoinPageType.Buy;
            BuyGoldCoinResources.MemberCodeFrom = MemberCodeEntry.Text;
            await Navigation.PushAsync(new BuyGoldCoinPage());
        }

        /// <summary>
        /// Method to Cashin tabbed.
        /// </summary>
        /// <param name="sender">Event generator</param>
        /// <param name="e">Event Arguments</param>
        void Cashin_Clicked(object sender, EventArgs e)
        {
            // With data available, the list is filtered to cash-in rows. Without data, only the
            // headers and button styles change, and the history labels stay hidden.
            if (_isListDataAvailable)
            {
                DateHeader.Text = Localize.label.cashierHomePage_Date;
                Opponent.Text = Localize.label.cashierHomePage_opponentIn;
                TransHeader.Text = Localize.label.cashierHomePage_transHeader;
                HistoryLabels.IsVisible = true;               
                // Only the last style assigned to each button takes effect, so Cashin ends white
                // and Cashout ends gray.
                Cashin.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                Cashout.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                Cashin.Style = Application.Current.Resources["whiteButtonStyle"] as Style;
                Cashout.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                // Rows flagged "B" are cash-in. Where is deferred, so the filter runs each time
                // the list enumerates transList.
                CashinListView.ItemsSource = transList.Where(x=>x.BuyCashFlag=="B");
                _isSelected = true;
            }
            else
            {
                // With no data, this branch flips _isSelected. Repeated taps alternate Cashout
                // between gray and white.
                if (_isSelected)
                {
                    Cashin.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                    Cashout.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                    _isSelected = false;
                    DateHeader.Text = Localize.label.cashierHomePage_Date;
                    Opponent.Text = Localize.label.cashierHomePage_opponentOut;
                    TransHeader.Text = Localize.label.cashierHomePage_transHeader;
                    HistoryLabels.IsVisible = false;
                }
                else
                {
                    Cashin.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                    Cashout.Style = Application.Current.Resources["whiteButtonStyle"] as Style;
                    _isSelected = true;
                    DateHeader.Text = Localize.label.cashierHomePage_Date;
                    Opponent.Text = Localize.label.cashierHomePage_opponentOut;
                    TransHeader.Text = Localize.label.cashierHomePage_transHeader;
                    HistoryLabels.IsVisible = false;
                }
            }
            // Pull-to-refresh is turned off after every tab switch, whichever branch ran.
            CashinListView.IsPullToRefreshEnabled = false;
        }

        /// <summary>
        /// Method to Cashout tabbed.
        /// </summary>
        /// <param name="sender">Event generator</param>
        /// <param name="e">Event Arguments</param>
        void Cashout_Clicked(object sender, EventArgs e)
        {
            if (_isListDataAvailable)
            {
                HistoryLabels.IsVisible = true;
                DateHeader.Text = Localize.label.cashierHomePage_Date;
                Opponent.Text = Localize.label.cashierHomePage_opponentOut;
                TransHeader.Text = Localize.label.cashierHomePage_transHeader;                
                // Only the last style assigned to each button takes effect, so Cashout ends white
                // and Cashin ends gray.
                Cashin.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                Cashout.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                Cashout.Style = Application.Current.Resources["whiteButtonStyle"] as Style;
                Cashin.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                // Rows flagged "S" are cash-out. Any flag other than "B" or "S" appears in neither
                // tab.
                CashinListView.ItemsSource = transList.Where(x => x.BuyCashFlag == "S");
                _isSelected = false;
            }

            else
            {
                // With no data, both buttons are set gray and the history labels are hidden.
                Cashout.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                Cashin.Style = Application.Current.Resources["grayButtonStyle"] as Style;
                _isSelected = true;
                DateHeader.Text = Localize.label.cashierHomePage_Date;
                Opponent.Text = Localize.label.cashierHomePage_opponentOut;
                TransHeader.Text = Localize.label.cashierHomePage_transHeader;
                HistoryLabels.IsVisible = false;
            }
            // Pull-to-refresh is disabled here too, matching the cash-in handler.
            CashinListView.IsPullToRefreshEnabled = false;
        }
    }
}
