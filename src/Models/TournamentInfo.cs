namespace FenneTra.Models
{
    // A tournament of the lobby.
    public class TournamentInfo
    {
        public string Tournamentid { get; set; }
        public string TournamentName { get; set; }
    }
}
