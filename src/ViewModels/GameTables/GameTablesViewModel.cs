/*
 * Wraps one open table. The constructor copies the lobby table's settings from a dynamic object
 * and subscribes to the socket client shared through the signed-in player's view model.
 * OnTableMessage drops lines for other tables, keeps the player's seat and credit current, and
 * raises one event per kind of line for the page to draw. Close must be called when the table goes
 * away, because until then the shared client keeps calling this instance.
 */
using System;
using FenneTra.Services;

namespace FenneTra.ViewModels.GameTables
{
    public delegate void GameTableCommandDelegate(string[] command);

    // One open table: its settings from the lobby, the player's seat, and the server's lines for this table.
    public class GameTablesViewModel
    {
        public readonly AsyncSocketClient objAsyncSocketClient = App.objMainUserViewModel.objAsyncSocketClient;
        public readonly dynamic objTable;
        public readonly string tableid, TableName, MoneyType;
        public readonly int GameID;
        public readonly double MinStake, MaxStake, Min_Limit, Max_Limit, BigBlind;
        public int SeatNoForReserve { get; set; }
        /// <summary>
        /// -1 means the player has no seat at this table; TABLESEATS and SetClearTableAction both
        /// put it back to -1.
        /// </summary>
        public int MySeatNo { get; set; } = -1;
        public double MyTableCredit;
        public bool isStandup;
        public int AnimationDuration;
        public event GameTableCommandDelegate UpdateGameTable, UpdateGameTableMove, UpdateGameTableAllCommands, UpdateGameTablePlayerCommands, UpdateChat;
        public event Action NoInternetConnection, IsTourneyWatcher, SetDefaultSponserSize;
        public Action SetClearTableAction;

        public GameTablesViewModel(dynamic table)
        {
            objTable = table;
            tableid = Convert.ToString(table.tableid);
            TableName = table.TableName;
            MoneyType = table.MoneyType;
            GameID = table.GameID;
            MinStake = table.SmallBlind;
            // Both MaxStake and BigBlind take the table's big blind, while MinStake takes the
            // small blind.
            MaxStake = BigBlind = table.BigBlind;
            Min_Limit = table.Min_Limit;
            Max_Limit = table.Max_Limit;
            SetClearTableAction = () => { SeatNoForReserve = 0; MySeatNo = -1; };
            objAsyncSocketClient.MessageReceived += OnTableMessage;
            objAsyncSocketClient.Disconnected += OnDisconnected;
        }

        void OnDisconnected() => NoInternetConnection?.Invoke();

        // TABLESEATS, CHAT, ASKCREDIT / RESERVEFAIL and a tournament's TOURNEYWINNER / TOURNEYBREAK lines whose second field is this table.
        void OnTableMessage(string[] msg)
        {
            // Lines with fewer than two fields, or tagged with another table's id, are ignored, so
            // every table instance can share one socket client.
            if (msg.Length < 2 || msg[1] != tableid) return;
            switch (msg[0])
            {
                case "TABLESEATS":
                    // Seat state is reset first, so if the player's id is missing from every seat
                    // field, the player ends up with no seat.
                    SeatNoForReserve = 0;
                    MySeatNo = -1;
                    for (int i = 2; i < msg.Length; i++)
                    {
                        // A seat field is comma-separated, with the seat number first, the user id
                        // second and the credit fourth. For player 17, the field "4,17,a,250"
                        // gives MySeatNo 4 and MyTableCredit 250.
                        var seat = msg[i].Split(',');
                        if (seat[1] == App.objMainUserViewModel.UserId.ToString()) { MySeatNo = Convert.ToInt32(seat[0]); MyTableCredit = Convert.ToDouble(seat[3]); }
                    }
                    UpdateGameTable?.Invoke(msg);
                    break;
                case "CHAT":
                    UpdateChat?.Invoke(msg);
                    break;
                case "ASKCREDIT":
                case "RESERVEFAIL":
                    // A credit request or a failed reservation ends the pending reservation before
                    // the page is told.
                    SeatNoForReserve = 0;
                    UpdateGameTableAllCommands?.Invoke(msg);
                    break;
                case "TOURNEYWINNER":
                    UpdateGameTableMove?.Invoke(msg);
                    break;
                case "TOURNEYBREAK":
                    UpdateGameTablePlayerCommands?.Invoke(msg);
                    break;
            }
        }

        public void SetAnimationDuration(bool IsFast) => AnimationDuration = IsFast ? 100 : 300;

        public void Send(string line) => objAsyncSocketClient?.SendCommand.Execute(line);

        public void Close()
        {
            objAsyncSocketClient.MessageReceived -= OnTableMessage;
            objAsyncSocketClient.Disconnected -= OnDisconnected;
        }
    }
}
