using System;
using FenneTra.UtilityClasses;
using Xamarin.Forms;

namespace FenneTra.Views.GameTables
{
    public enum GameCardValues { CLEARIMAGE }

    // One card place of the board.
    public class TableCardView : Image
    {
        public void SetCardValue(GameCardValues value) => Source = null;
    }

    // The raise amount under the table's action buttons.
    public class BetBarView : StackLayout
    {
        public readonly Slider BetSlider = new Slider();
        public BetBarView() { Children.Add(BetSlider); }
        public void ResetBetbar() => BetSlider.Value = BetSlider.Minimum;
    }

    // The notices a table sends to its player seats: (seat or 0 for all, command, values).
    public class BaseGameTable
    {
        public readonly int TableId;
        public readonly string TableName;
        public event Action<int, string, string[]> PlayerControlNotified;
        public BaseGameTable(int tableId, string name) { TableId = tableId; TableName = name; }
        public void NotifyPlayerControl(int SeatNo, string Command, params string[] Values) => PlayerControlNotified?.Invoke(SeatNo, Command, Values);
    }

    // One seat: "Seat here" while empty, else the player's name and chips; a tap says which.
    public class PlayerSeatView : ContentView
    {
        public readonly int SeatNo;
        public string PlayerDisplayName, PlayerId, PlayerImageURL;
        public int PlayerEmojiCount, PlayerTimeBankCount;
        public event Action<int, string> OnSeatHereClicked;
        readonly Button SeatButton = new Button();

        public PlayerSeatView(int seatNo, BaseGameTable table)
        {
            SeatNo = seatNo;
            SeatButton.Clicked += (s, e) => OnSeatHereClicked?.Invoke(SeatNo, PlayerId == null ? "SEATONTABLE" : "EMOJIBOX");
            Content = SeatButton;
            table.PlayerControlNotified += (seat, command, values) =>
            {
                if (seat == SeatNo && command == "SEAT") SetPlayer(values);
                else if (seat == SeatNo && command == "EMPTY" || seat == 0 && command == "CLEARSEATS") SetPlayer(null);
            };
            SetPlayer(null);
        }

        // values: userId, nick name, chips, image URL, emojis left, time bank left, the last emoji the player sent.
        void SetPlayer(string[] values)
        {
            PlayerId = values?[0];
            PlayerDisplayName = values?[1];
            PlayerImageURL = values?[3];
            PlayerEmojiCount = values == null ? 0 : Convert.ToInt32(values[4]);
            PlayerTimeBankCount = values == null ? 0 : Convert.ToInt32(values[5]);
            SeatButton.Text = values == null ? "Seat here" : values[1] + " " + values[2];
            SeatButton.ImageSource = values == null || values[6] == "" ? null : AnimationCLS.objOwnEmojiSpriteBtn[values[6]];
        }
    }
}
