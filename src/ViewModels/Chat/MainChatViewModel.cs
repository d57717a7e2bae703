/*
 * Holds the chat panel's bindable state: player and dealer message lists, font size and colour
 * settings, and the outgoing line. Only OutGoingText raises a change notification, through Set.
 */
using System.Collections.ObjectModel;
using FenneTra.Models;

namespace FenneTra.ViewModels.Chat
{
    // The table chat: player lines, dealer lines and the line being typed.
    public class MainChatViewModel : BaseViewModel
    {
        string outGoingText = string.Empty;

        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();
        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();
        public string OutGoingText { get => outGoingText; set => Set(ref outGoingText, value); }
    }
}
