using FenneTra.LanguageHelpers;
using FenneTra.Views.ActionButton;
using Xamarin.Forms;
using FenneTra.UtilityClasses;
using Xamarin.Forms.Xaml;
using FenneTra.ViewModels;
using FenneTra.Models.GlobalTournaments;
using System.Net.Http.Headers;
using FenneTra.Models.GlobalModels;
using FenneTra.Services.GlobalTournaments;
using FenneTra.Services;

namespace FenneTra.Views.GlobalTournaments
{
    public partial class TournamentGameDetails : ContentPage
    {
        /// <summary>
        /// Builds the row template for the tournament table list; every visual is created in code
        /// and bound by property name, so renaming TableID, IsPlayerSeated, Cnt, TTChips or
        /// CurrentLevel on the item type silently blanks that part of the row.
        /// </summary>
        public DataTemplate LoadDataTemplate()
        {
            // The factory runs once per realized row, so each row gets its own grid and controls;
            // nothing here may be shared between rows.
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
                // Ten star columns sum to 105 shares, so a 2* column gets 2/105 of the row width;
                // with a 315 px row that is 6 px for each edge gutter and 75 px for the 25* table
                // column.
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

                // Two fixed 30-unit rows give a 60-unit row body; chip total sits in the top row
                // and blind level in the bottom row, while the other items span both.
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
                outerGrid.RowDefinitions.Add(new RowDefinition { Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("30") });
                Image dealer = new Image();
				// The table image, seated marker and table number all sit in column 1 spanning
				// both rows, so they stack in the order added; the number label is added after the
				// image so it draws on top of it.
				dealer.SetValue(Grid.RowProperty, 0);
                dealer.SetValue(Grid.RowSpanProperty, 2);
                dealer.SetValue(Grid.ColumnProperty, 1);
                dealer.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("Tournamenttable");
                dealer.HorizontalOptions = LayoutOptions.CenterAndExpand;
                dealer.VerticalOptions = LayoutOptions.CenterAndExpand;
                outerGrid.Children.Add(dealer);

                Image resumeIcon = new Image();
                resumeIcon.SetValue(Grid.RowProperty, 0);
                resumeIcon.SetValue(Grid.RowSpanProperty, 2);
                resumeIcon.SetValue(Grid.ColumnProperty, 1);
                resumeIcon.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("RunningTurney");
                // End/Start places the marker in the top-right corner of the table image rather
                // than over the number.
                resumeIcon.HorizontalOptions = LayoutOptions.End;
                resumeIcon.VerticalOptions = LayoutOptions.Start;
				// Visibility follows IsPlayerSeated, so the marker only appears when that value is
				// true.
				resumeIcon.SetBinding(Image.IsVisibleProperty, "IsPlayerSeated");
                resumeIcon.WidthRequest = 15;
                resumeIcon.HeightRequest = 15;
                outerGrid.Children.Add(resumeIcon);

                Label tableno = new Label();
                tableno.SetValue(Grid.RowProperty, 0);
                tableno.SetValue(Grid.RowSpanProperty, 2);
                tableno.SetValue(Grid.ColumnProperty, 1);
                tableno.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("10");
                tableno.SetBinding(Label.TextProperty, "TableID");
                tableno.TextColor = Color.White;
                tableno.VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                tableno.HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center");
                // The small left and bottom margin nudges the number off exact centre within the
                // same cell as the image.
                tableno.Margin = new Thickness(3, 0, 0, 5);
                outerGrid.Children.Add(tableno);

                Image dealerLeft = new Image();
                dealerLeft.SetValue(Grid.RowProperty, 0);
                dealerLeft.SetValue(Grid.RowSpanProperty, 2);
                dealerLeft.SetValue(Grid.ColumnProperty, 2);
                dealerLeft.Source = (ImageSource)new ImageSourceConverter().ConvertFromInvariantString("ProfileTourney");
                dealerLeft.HorizontalOptions = LayoutOptions.StartAndExpand;
                dealerLeft.VerticalOptions = LayoutOptions.CenterAndExpand;
                outerGrid.Children.Add(dealerLeft);

                Label users = new Label();
                users.SetValue(Grid.RowProperty, 0);
                users.SetValue(Grid.RowSpanProperty, 2);
                users.SetValue(Grid.ColumnProperty, 3);
                // Spanning columns 3 and 4 gives the count 16 of the 105 shares.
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
                // Chip icon and chip label share the same +2/-2 vertical offset so they stay
                // aligned with each other; the level label below uses the opposite offset to pull
                // the two lines together.
                chipsImage.Margin = new Thickness(0, 2, 0, -2);
                outerGrid.Children.Add(chipsImage);

                Label chipsLabel = new Label();
                chipsLabel.SetValue(Grid.RowProperty, 0);
                chipsLabel.SetValue(Grid.ColumnProperty, 6);
                // Columns 6 and 7 give the chip total 45 shares; NoWrap keeps a long total on one
                // line inside the 30-unit row.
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
                // The level spans columns 5 to 7, starting under the chip icon because it has no
                // icon of its own.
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
                // Column 8 holds the arrow; column 9 is only a right-edge gutter matching column
                // 0.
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
