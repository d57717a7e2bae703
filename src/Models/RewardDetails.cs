namespace FenneTra.Models
{
    // The rewards page the gift icon opens, and its version.
    public class RewardDetails
    {
        public string Title { get; set; }
        public string PageLink { get; set; }
        public string Version { get; set; }
    }
}
