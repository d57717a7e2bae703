// Stand-in for the SAAPILib library, which neither the repo nor the registry has: a log line from a page, written to the trace listeners.
namespace SAAPILib.Helper
{
    public static class DBQueryHelper
    {
        public static void WriteToLog(string page, string method, string message, string detail) =>
            System.Diagnostics.Trace.WriteLine(page + "." + method + ": " + message + (string.IsNullOrEmpty(detail) ? "" : " " + detail));
    }
}
