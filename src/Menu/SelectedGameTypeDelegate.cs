namespace FenneTra.Views.Menu
{
    public delegate void SelectedGameTypeDelegate(string GameName, int GameID);
}
