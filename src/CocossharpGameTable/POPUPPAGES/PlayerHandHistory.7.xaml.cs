using System;
using FenneTra.CustomControls;
using FenneTra.NativeControls;
using FenneTra.Services;
using FenneTra.UtilityClasses;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.CocossharpGameTable.POPUPPAGES
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerHandHistory : Rg.Plugins.Popup.Pages.PopupPage, IDisposable
    {
        /// <summary>
        /// Builds the per-row template in code, but only on Android; on any other platform BtmSheet
        /// keeps whatever template the XAML gives it.
        /// </summary>
        public PlayerHandHistory()
        {
            InitializeComponent();
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                // The factory runs once per row the list creates, so every control and binding
                // here is fresh per row and binds to that row's item.
                BtmSheet.DataTemplate = new DataTemplate(() =>
                {
                    // Ten star columns summing to 104 share the row width; columns 1 and 2 hold
                    // the overlapping hole cards and 4 to 8 hold one community card each. Changing
                    // a weight shifts every card, so the per-image margins below must be retuned
                    // with it.
                    Grid ClubGrid = new Grid
                    {
                        StyleId = "ClubGrid",
                        ColumnSpacing = 0,
                        RowSpacing = 0,
                        Padding = new Thickness(0),
                        ColumnDefinitions =
                    {
                        new ColumnDefinition{Width=new GridLength(1,GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(15,GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(20,GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(5, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(12, GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(3, GridUnitType.Star) }
                    },
                        RowDefinitions =
                    {
                        new RowDefinition{Height=new GridLength(82) },
                        new RowDefinition{Height=new GridLength(3, GridUnitType.Absolute) }
                    }

                    };
                    // Background art spans all ten columns and is added first so that every card
                    // and label drawn after it sits on top.
                    Image image_ = new Image
                    {
                        Aspect = Aspect.Fill,
                        Source = "HandCardsBG",
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.StartAndExpand,
                        Margin = new Thickness(5, 5, 5, 5),
                    };
                    Grid.SetRow(image_, 0);
                    Grid.SetColumnSpan(image_, 10);
                    Grid.SetColumn(image_, 0);
                    // Hole cards 1 to 3 share column 1 and fan out by equal left and negative
                    // right margins, which slide the image without shrinking it: offsets 0, 13 and
                    // 26 points right of the column centre.
                    Image image1 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(2, 0, -2, 0),

                    };
                    Grid.SetRow(image1, 0);
                    Grid.SetColumn(image1, 1);
                    // Hole-card bindings take the source value as is, with no converter, unlike
                    // the community cards below.
                    image1.SetBinding(Image.SourceProperty, new Binding("MyCard1"));
                    Image image2 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(15, 0, -15, 0),
                        IsVisible = true
                    };
                    Grid.SetRow(image2, 0);
                    Grid.SetColumn(image2, 1);
                    image2.SetBinding(Image.SourceProperty, new Binding("MyCard2"));
                    Image image3 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(28, 0, -28, 0),
                        IsVisible = true
                    };
                    Grid.SetRow(image3, 0);
                    Grid.SetColumn(image3, 1);
                    image3.SetBinding(Image.SourceProperty, new Binding("MyCard3"));
                    // Cards 4 and 5 continue the fan in column 2; TranslationX pulls them 12
                    // points left after layout so they close the gap to card 3 without changing
                    // the space the grid reserves.
                    Image image4 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(1.5, 0, -1.5, 0),
                        TranslationX = -12
                    };
                    Grid.SetRow(image4, 0);
                    Grid.SetColumn(image4, 2);
                    image4.SetBinding(Image.SourceProperty, new Binding("MyCard4"));
                    Image image5 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(14.5, 0, -14.5, 0),
                        TranslationX = -12
                    };
                    Grid.SetRow(image5, 0);
                    Grid.SetColumn(image5, 2);
                    image5.SetBinding(Image.SourceProperty, new Binding("MyCard5"));
                    // Cards 6 and 7 have no TranslationX and unequal margins, so their offsets are
                    // not part of the even step used by cards 4 and 5; check them on a device
                    // after any change.
                    Image image6 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(18.5, 0, -14.5, 0)
                    };
                    Grid.SetRow(image6, 0);
                    Grid.SetColumn(image6, 2);
                    image6.SetBinding(Image.SourceProperty, new Binding("MyCard6"));
                    Image image7 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                        Margin = new Thickness(22, 0, -35, 0),
                    };
                    Grid.SetRow(image7, 0);
                    Grid.SetColumn(image7, 2);
                    image7.SetBinding(Image.SourceProperty, new Binding("MyCard7"));
                    // Community cards sit one per column, 4 through 8, centred without offsets.
                    Image image8 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image8, 0);
                    Grid.SetColumn(image8, 4);
                    // The converter is looked up in application resources on every row; if no
                    // "cardConverter" key exists the indexer throws when a row is built, and a
                    // resource that is not an IValueConverter gives a null converter.
                    image8.SetBinding(Image.SourceProperty, new Binding("OpenCard1", converter: Application.Current.Resources["cardConverter"] as IValueConverter));
                    Image image9 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image9, 0);
                    Grid.SetColumn(image9, 5);
                    image9.SetBinding(Image.SourceProperty, new Binding("OpenCard2", converter: Application.Current.Resources["cardConverter"] as IValueConverter));
                    Image image10 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image10, 0);
                    Grid.SetColumn(image10, 6);
                    image10.SetBinding(Image.SourceProperty, new Binding("OpenCard3", converter: Application.Current.Resources["cardConverter"] as IValueConverter));
                    Image image11 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image11, 0);
                    Grid.SetColumn(image11, 7);
                    image11.SetBinding(Image.SourceProperty, new Binding("OpenCard4", converter: Application.Current.Resources["cardConverter"] as IValueConverter));
                    Image image12 = new Image
                    {
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        WidthRequest = 33,
                        HeightRequest = 46,
                    };
                    Grid.SetRow(image12, 0);
                    Grid.SetColumn(image12, 8);
                    image12.SetBinding(Image.SourceProperty, new Binding("OpenCard5", converter: Application.Current.Resources["cardConverter"] as IValueConverter));

                    // Hand number sits top-left over the full row width; the 10-point left margin
                    // matches the player name so both line up.
                    Label HandNo = new Label
                    {
                        TextColor = Color.White,
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.Start,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 5, 0, 0)
                    };
                    Grid.SetRow(HandNo, 0);
                    Grid.SetColumn(HandNo, 0);
                    Grid.SetColumnSpan(HandNo, 10);
                    // Renders as "Hands ID: 42" when HandNumber is 42.
                    HandNo.SetBinding(Label.TextProperty, new Binding("HandNumber", BindingMode.Default, stringFormat: "Hands ID: {0}"));
                    // Player name is limited to columns 0 to 5 so a long name is clipped before
                    // reaching the community-card area.
                    Label playerName = new Label
                    {
                        TextColor = Color.White,
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Start,
                        Margin = new Thickness(10, 0, 0, 6)
                    };
                    Grid.SetRow(playerName, 0);
                    Grid.SetColumn(playerName, 0);
                    Grid.SetColumnSpan(playerName, 6);
                    playerName.SetBinding(Label.TextProperty, new Binding("PlayerName"));
                    // Best-hand name and win amount have fixed empty text and no binding, so they
                    // always stay blank until something sets their Text.
                    Label bestHandRolName = new Label
                    {
                        Text = "",
                        TextColor = Color.White,
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.Center,
                        Margin = new Thickness(0, 0, 0, 5)
                    };
                    Grid.SetRow(bestHandRolName, 0);
                    Grid.SetColumn(bestHandRolName, 0);
                    Grid.SetColumnSpan(bestHandRolName, 10);
                    // The win amount is right-aligned across the whole row and drawn in its own
                    // fixed red colour.
                    Label winAmt = new Label
                    {
                        Text = "",
                        TextColor = Color.FromRgba(245, 99, 96, 255),
                        FontSize = 8,
                        VerticalOptions = LayoutOptions.End,
                        HorizontalOptions = LayoutOptions.End,
                        Margin = new Thickness(0, 0, 10, 5)
                    };
                    Grid.SetRow(winAmt, 0);
                    Grid.SetColumn(winAmt, 0);
                    Grid.SetColumnSpan(winAmt, 10);
                    // Children are added in z-order: background first, then cards, then labels, so
                    // later items draw over earlier ones where they overlap.
                    ClubGrid.Children.Add(image_);
                    ClubGrid.Children.Add(image1);
                    ClubGrid.Children.Add(image2);
                    ClubGrid.Children.Add(image3);
                    ClubGrid.Children.Add(image4);
                    ClubGrid.Children.Add(image5);
                    ClubGrid.Children.Add(image6);
                    ClubGrid.Children.Add(image7);
                    ClubGrid.Children.Add(image8);
                    ClubGrid.Children.Add(image9);
                    ClubGrid.Children.Add(image10);
                    ClubGrid.Children.Add(image11);
                    ClubGrid.Children.Add(image12);
                    ClubGrid.Children.Add(HandNo);
                    ClubGrid.Children.Add(playerName);
                    ClubGrid.Children.Add(bestHandRolName);
                    ClubGrid.Children.Add(winAmt);
                    // Rows are wrapped in NativeViewCell rather than a plain ViewCell; keep that
                    // type if the list depends on it.
                    return new NativeViewCell { View = ClubGrid };
                });
            }
        }

    }
}
