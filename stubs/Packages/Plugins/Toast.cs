// Stand-in for the Plugin.Toast package, which the registry does not serve: a short message over the screen; the last one is kept for whoever draws the screen.
namespace Plugin.Toast.Abstractions
{
    public enum ToastLength { Short, Long }
}

namespace Plugin.Toast
{
    public class CrossToastPopUp
    {
        public static CrossToastPopUp Current { get; } = new CrossToastPopUp();

        public string LastMessage { get; set; }

        public void ShowToastMessage(string message, Abstractions.ToastLength length) => LastMessage = message;

        public void ShowToastError(string message, Abstractions.ToastLength length) => LastMessage = message;
    }
}
