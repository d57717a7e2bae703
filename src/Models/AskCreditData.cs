namespace FenneTra.Models
{
    // The server's buy-in offer for a reserved seat, or the player's top-up of his stack.
    public class AskCreditData
    {
        public double BigBlind { get; set; }
        public double Credit { get; set; }
        public double Min_Limit { get; set; }
        public double Max_Limit { get; set; }
        public double TableCredit { get; set; }
        public bool IsManually { get; set; }
        public int SeatNo { get; set; }
    }
}
