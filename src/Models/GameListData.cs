using System.Collections.Generic;

namespace FenneTra.Models
{
    // The game types the server offers (ModCommon.ObjGameTypeList).
    public class GameListData
    {
        public List<GameListDetails> ObjGameListDetails { get; set; }
    }

    public class GameListDetails
    {
        public string GameName { get; set; }
        public int GameID { get; set; }
    }
}
