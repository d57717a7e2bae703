namespace FenneTra.Models
{
    // A player's chat line at the table.
    public class Message
    {
        public string Text { get; set; }
        public bool IsIncoming { get; set; }
        public string TimeNPlayerName { get; set; }
        public string PlayerAvatar { get; set; }
        public string ChatFontSize { get; set; }
        public string PlayerChatColor { get; set; }
    }

    // A line of the dealer tab: the dealer's own lines and a copy of each player line.
    public class AdminMessage
    {
        public string TimeNPlayerName { get; set; }
        public string Text { get; set; }
        public string AdminText { get; set; }
        public bool IsAdminMessage { get; set; }
        public string MessageColor { get; set; }
        public string AdminMessageFontSize { get; set; }
    }
}
