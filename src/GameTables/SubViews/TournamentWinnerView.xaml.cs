/*
 * Shows an end-of-tournament message in a Xamarin.Forms content view and hides the view when it is
 * dismissed. AddMessage fills a greeting with the current user's email and a multi-colored
 * formatted message. It picks a winnings sentence or a consolation sentence from the amount. The
 * close touch handler and ClosePopup both end with IsVisible set to false. Errors are caught and
 * written to the trace log instead of being thrown.
 */
using FenneTra.UtilityClasses;
using System;
using TouchEffect.EventArgs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FenneTra.Views.GameTables.SubViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TournamentWinnerView : ContentView
    {
        public TournamentWinnerView()
        {
            InitializeComponent();
        }

        public void AddMessage(string Tourname , double WinningAmount, string MyRank)
        {
            // Label changes are queued onto the main thread, so the text is applied after
            // AddMessage returns, whichever thread called it.
            Device.BeginInvokeOnMainThread(() => 
            {
                
                try
                {
                    // The header is set before the message is built, so an exception later in the
                    // block leaves the new header beside the old message text.
                    lblMessageHeader.Text = "Dear " + App.objMainUserViewModel.UserEmail + ",";
                    FormattedString formattedString = new FormattedString();
                    formattedString.Spans.Add(new Span
                    {
                        Text = "Thank you for playing the ",
                        TextColor = Color.White,
                        FontSize = 16
                    });
                    formattedString.Spans.Add(new Span
                    {
                        Text = Tourname,
                        TextColor = Color.FromHex("#289FF2"),
                        FontSize = 16
                    });
                    formattedString.Spans.Add(new Span
                    {
                        Text = " Tournament.\n\nYou placed ",
                        TextColor = Color.White,
                        FontSize = 16
                    });
                    formattedString.Spans.Add(new Span
                    {
                        Text = MyRank,
                        TextColor = Color.FromHex("#289FF2"),
                        FontSize = 16
                    });

                    // A zero or negative amount takes the consolation branch; for example, rank
                    // "3rd" with 250 reads "You placed 3rd in the tournament and won 250 which has
                    // been deposited in your account."
                    if (WinningAmount > 0)
                    {
                        formattedString.Spans.Add(new Span
                        {
                            Text = " in the tournament and won ",
                            TextColor = Color.White,
                            FontSize = 16
                        });
                        // Default ToString formatting uses the current culture and adds no
                        // currency symbol or fixed decimals, so 12.5 shows as "12.5" under a
                        // culture that uses a dot.
                        formattedString.Spans.Add(new Span
                        {
                            Text = WinningAmount.ToString(),
                            TextColor = Color.FromHex("#289FF2"),
                            FontSize = 16
                        });
                        formattedString.Spans.Add(new Span
                        {
                            Text = " which has been deposited in your account.",
                            TextColor = Color.White,
                            FontSize = 16
                        });
                    }
                    else
                    {
                        formattedString.Spans.Add(new Span
                        {
                            Text = " in the tournament.\n\nWe wish you better luck next time.",
                            TextColor = Color.White,
                            FontSize = 16
                        });
                    }
                    lblMessage.FormattedText = formattedString;
                }
                catch (Exception ex)
                {
                    ModCommon.TraceLog("Error TournamentWinnerView-AddMessage " + ex.Message.ToString());
                }
            });
        }

        /// <summary>
        /// The handler's signature matches the TouchEffect touch-completed event, and it only
        /// delegates to ClosePopup.
        /// </summary>
        void OnBtnClosePopup(VisualElement sender, TouchCompletedEventArgs args)
        {
            try
            {
                ClosePopup();
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-OnBtnClosePopup " + ex.Message.ToString());
            }
        }

        public void ClosePopup()
        {
            try
            {
                // The animation runs from 0 to 1 over one millisecond, and each tick just sets
                // IsVisible to false, so the view disappears at once without a fade.
                this.Animate("HIDETOURNEYWINNERVIEW", new Animation((v) => 
                {
                    this.IsVisible = false;
                }, 0.0f, 1.0f), 1, 1, Easing.Linear, null, null);
            }
            catch (Exception ex)
            {
                ModCommon.TraceLog("Error TournamentWinnerView-ClosePopup " + ex.Message.ToString());
            }
        }
    }
}
