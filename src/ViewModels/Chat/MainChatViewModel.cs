using System.Collections.ObjectModel;
using System.ComponentModel;
using FenneTra.Models;

namespace FenneTra.ViewModels.Chat
{
    // The table chat: player lines, dealer lines and the line being typed.
    public class MainChatViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        string outGoingText = string.Empty;

        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
        public ObservableCollection<Message> Messages { get; } = new ObservableCollection<Message>();
        public ObservableCollection<AdminMessage> AdminMessages { get; } = new ObservableCollection<AdminMessage>();
        public string OutGoingText
        {
            get => outGoingText;
            set { outGoingText = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(OutGoingText))); }
        }
    }
}
