using System.Collections.Generic;

namespace FenneTra.Models
{
    // The player's feedback messages as the server lists them.
    public class FeedBackData
    {
        public List<FeedBackRecord> ObjFeedBackList { get; set; } = new List<FeedBackRecord>();
    }

    public class FeedBackRecord
    {
        public string FeedbackTypeDetail { get; set; }
        public string Message { get; set; }
    }
}
