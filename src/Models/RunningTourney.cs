using System.ComponentModel;

namespace FenneTra.Models
{
    // A running tournament the player is in, as the running-tournaments popup lists it; the tick is the player's choice.
    public class RunningTourney : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        string tournamentCheckBoxImage = "Tourney_TickOff";
        public string TournamentId { get; set; }
        public string TournamentName { get; set; }
        public string TournamentGameType { get; set; }
        public bool IsTourneyChecked { get; set; }
        public string TournamentCheckBoxImage
        {
            get => tournamentCheckBoxImage;
            set { tournamentCheckBoxImage = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TournamentCheckBoxImage))); }
        }
    }
}
