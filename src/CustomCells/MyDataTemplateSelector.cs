/*
 * Picks one of two chat-row templates for each Message by IsIncoming and builds the rows in code.
 * Both templates are created once per selector and reused for every item. Incoming rows are
 * left-aligned with a 30×30 avatar before the text; outgoing rows are right-aligned without one.
 * Time and sender, text, font size and colour are bound to Message properties.
 */
using FenneTra.Models;
using Xamarin.Forms;

namespace FenneTra.CustomCells
{
    // Chat rows: other players' lines on the left with their avatar, the player's own lines on the right.
    public class MyDataTemplateSelector : DataTemplateSelector
    {
        readonly DataTemplate incoming = new DataTemplate(() => MessageCell(true)), outgoing = new DataTemplate(() => MessageCell(false));

        /// <summary>
        /// The cast throws if the list holds anything other than a Message.
        /// </summary>
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container) => ((Message)item).IsIncoming ? incoming : outgoing;

        static ViewCell MessageCell(bool isIncoming)
        {
            var align = isIncoming ? LayoutOptions.Start : LayoutOptions.End;
            var time = new Label { FontSize = 11, TextColor = Color.Gray, HorizontalOptions = align };
            time.SetBinding(Label.TextProperty, nameof(Message.TimeNPlayerName));
            var text = new Label { HorizontalOptions = align, LineBreakMode = LineBreakMode.WordWrap };
            text.SetBinding(Label.TextProperty, nameof(Message.Text));
            text.SetBinding(Label.FontSizeProperty, nameof(Message.ChatFontSize));
            text.SetBinding(Label.TextColorProperty, nameof(Message.PlayerChatColor));
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = align, Padding = new Thickness(8, 2) };
            if (isIncoming)
            {
                var avatar = new Image { WidthRequest = 30, HeightRequest = 30 };
                avatar.SetBinding(Image.SourceProperty, nameof(Message.PlayerAvatar));
                row.Children.Add(avatar);
            }
            row.Children.Add(new StackLayout { Spacing = 0, Children = { time, text } });
            return new ViewCell { View = row };
        }
    }
}
