// Stand-in for the TouchEffect package, which the registry does not serve: what a finished touch on a touch-effect view reports.
namespace TouchEffect.EventArgs
{
    public class TouchCompletedEventArgs : System.EventArgs
    {
        public TouchCompletedEventArgs(object parameter) => Parameter = parameter;

        public object Parameter { get; }
    }
}
