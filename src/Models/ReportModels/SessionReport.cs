namespace FenneTra.Models.ReportModels
{
    // One playing session of the player's career, as the server reports it.
    public class SessionReport
    {
        public string StartDate { get; set; }
        public string Sessionid { get; set; }
        public int HandsCount { get; set; }
        public double Balance { get; set; }
    }
}
