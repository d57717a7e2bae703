using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FenneTra.NativeControls;
using Rg.Plugins.Popup.Extensions;
using FenneTra.Views.Announcement;
using FenneTra.Views.Account;
using Plugin.Settings.Abstractions;
using Plugin.Settings;
using FenneTra.ViewModels;
using FenneTra.UtilityClasses;
using FenneTra.IPhoneViewModels;
using FenneTra.Views.Menu;
using FenneTra.LanguageHelpers;
using System.Net.Http;
using Newtonsoft.Json;
using SkiaSharp.Views.Forms;
using TouchEffect.Controls;

namespace FenneTra.Views.Home
{
    public partial class HomeLobby : ContentPage
    {
        /// <summary>
        /// Looks up a converter by key in the page's own resources first, then in the application's
        /// resources. A key found in neither place makes the application lookup throw, and a
        /// resource of another type fails the cast.
        /// </summary>
        IValueConverter ResourceConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return (IValueConverter)value;
            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the cell for one tournament row. Each bound property is resolved against the
        /// row's binding context, so the names must match that item's properties.
        /// </summary>
        internal object LoadDataTemplate()
        {
            RippleViewCell viewCell = new RippleViewCell();

            Grid mainLayout = new Grid { RowSpacing = 1, ColumnSpacing = 0 };
            // The four star columns take 45, 25, 15 and 15 shares of the width. On a 400-wide cell
            // that gives 180, 100, 60 and 60.
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45, GridUnitType.Star) });
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            mainLayout.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(15, GridUnitType.Star) });
            // Row 0 has zero height, so content placed by row index begins at row 1. Rows 1 and 2
            // are the two 30-unit text lines.
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0, GridUnitType.Absolute) });
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            mainLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30, GridUnitType.Absolute) });
            // The highlight background spans both visible rows and all four columns. It is added
            // before the labels so it draws beneath them.
            Image blinkImg = new Image { Source = AnimationCLS.newrowbg, Aspect = Aspect.Fill, Opacity = 0.5 };
            mainLayout.Children.Add(blinkImg, 0, 1);
            Grid.SetRowSpan(blinkImg, 2);
            Grid.SetColumnSpan(blinkImg, 4);
            blinkImg.Aspect = Aspect.Fill;
            blinkImg.HorizontalOptions = blinkImg.VerticalOptions = LayoutOptions.FillAndExpand;

            Label tourNameLbl = new Label { FontSize = 15, HorizontalTextAlignment = TextAlignment.Start, LineBreakMode = LineBreakMode.TailTruncation, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(5, 5, 0, 0) };
            tourNameLbl.SetBinding(Label.TextProperty, new Binding("TourName"));
            tourNameLbl.SetBinding(Label.TextColorProperty, new Binding("ColorCode", BindingMode.Default, ResourceConverter("TourneyNameColor")));
            mainLayout.Children.Add(tourNameLbl, 0, 1);
            tourNameLbl.Margin = new Thickness(5, 5, 0, 0);
            tourNameLbl.LineBreakMode = LineBreakMode.TailTruncation;

            StackLayout stLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Margin = new Thickness(5, 0, 0, 0) };
            // The game-type image is bound directly from ShowGameType. The badges that follow are
            // shown or hidden by boolean properties, and a hidden badge takes no space in the
            // horizontal stack.
            Image flightIcon = new Image { WidthRequest = 35, VerticalOptions = LayoutOptions.Center, Margin = new Thickness(0, -5, 0, 5) };
            flightIcon.SetBinding(Image.SourceProperty, new Binding("ShowGameType"));
            stLayout.Children.Add(flightIcon);

            Image lateRegIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_LateReg, Margin = new Thickness(0, -5, 0, 5) };
            lateRegIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsLateReg"));

            stLayout.Children.Add(lateRegIcon);

            Image PrivateIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Private, Margin = new Thickness(0, -5, 0, 5) };
            PrivateIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsPassword"));

            stLayout.Children.Add(PrivateIcon);

            Image TurboIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Turbo, Margin = new Thickness(0, -5, 0, 5) };
            TurboIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsTourbo"));
            stLayout.Children.Add(TurboIcon);

            Image FastIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Fast, Margin = new Thickness(0, -5, 0, 5) };
            FastIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsFast"));
            stLayout.Children.Add(FastIcon);

            Image ReEntryIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Reentry, Margin = new Thickness(0, -5, 0, 5) };
            ReEntryIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsReEntry"));
            stLayout.Children.Add(ReEntryIcon);

            Image BountyIcon = new Image { WidthRequest = 15, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Bounty, Margin = new Thickness(0, -5, 0, 5) };
            BountyIcon.SetBinding(Image.IsVisibleProperty, new Binding("IsBounty"));
            stLayout.Children.Add(BountyIcon);

            mainLayout.Children.Add(stLayout, 0, 2);

            Label startAndTimeLbl = new Label { TextColor = Color.White, FontSize = 11, HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.Center, LineBreakMode = LineBreakMode.NoWrap, Margin = new Thickness(0, 5, 0, -5) };
            // The start time passes through the UTCTimeConverter resource. It spans columns 2 and
            // 3 on the first line.
            startAndTimeLbl.SetBinding(Label.TextProperty, new Binding("StartAndTime", BindingMode.Default, ResourceConverter("UTCTimeConverter")));
            mainLayout.Children.Add(startAndTimeLbl, 2, 1);
            startAndTimeLbl.SetValue(Grid.ColumnSpanProperty, 2);
            // The cup icon and the winnings label share cell (1,1). The label's left margin of 16
            // moves its text past the 15-wide icon, and the right margin of -16 gives that width
            // back.
            Image statusIcon = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_Cup, Margin = new Thickness(0, 5, 0, -5) };
            mainLayout.Children.Add(statusIcon, 1, 1);

            Label walletValue = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(16, 5, -16, -5) };
            walletValue.SetBinding(Label.TextProperty, new Binding("WinningAmt"));
            mainLayout.Children.Add(walletValue, 1, 1);

            // The buy-in label sits under the winnings in column 1. Its margins of -5 top and 5
            // bottom mirror the first line's 5 and -5, which pulls the two lines toward each
            // other.
            Label txtBuyIn = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(16, -5, -16, 5) };
            txtBuyIn.SetBinding(Label.TextProperty, new Binding("BuyInPts"));
            mainLayout.Children.Add(txtBuyIn, 1, 2);

            // The user icon and the player count overlap in cell (2,2) and use the same 16-unit
            // offset as the winnings label.
            Image FriendsIcon = new Image { WidthRequest = 15, HorizontalOptions = LayoutOptions.Start, VerticalOptions = LayoutOptions.Center, Source = AnimationCLS.Image_User, Margin = new Thickness(0, -5, 0, 5) };
            mainLayout.Children.Add(FriendsIcon, 2, 2);
            Label FriendsCountLbl = new Label { TextColor = Color.White, FontSize = 11, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, Margin = new Thickness(16, -5, -16, 5) };
            FriendsCountLbl.SetBinding(Label.TextProperty, new Binding("Players"));
            mainLayout.Children.Add(FriendsCountLbl, 2, 2);

            // The status image spans both rows of the last column. Its source comes from binding
            // Status through the InverseBoolConverter resource, so that converter must return
            // something usable as an image source.
            Image StatusImg = new Image { WidthRequest = 22, HeightRequest = 22, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.End, Margin = new Thickness(5, -10, 5, 10) };
            StatusImg.SetBinding(Image.SourceProperty, new Binding("Status", BindingMode.Default, ResourceConverter("InverseBoolConverter")));
            mainLayout.Children.Add(StatusImg, 3, 1);
            Grid.SetRowSpan(StatusImg, 2);

            viewCell.View = mainLayout;
            return viewCell;
        }
    }
}
