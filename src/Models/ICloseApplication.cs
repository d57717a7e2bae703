namespace FenneTra.Models
{
    // Implemented by the platform head: ends the app.
    public interface ICloseApplication
    {
        void closeApplication();
    }
}
