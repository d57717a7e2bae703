namespace FenneTra.Views.GlobalTournaments
{
    // Raised by the registration popups when they are done, so the page behind them can reload.
    public delegate void RegisterCommandDelegate();
}
