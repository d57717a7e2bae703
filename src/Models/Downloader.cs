using System;

namespace FenneTra.Models
{
    // Implemented by the platform head: downloads the new app version, reporting progress and the saved file.
    public interface IDownloader
    {
        event EventHandler<DownloadEventArgs> OnFileDownloaded;
        event EventHandler<ProgressEventArgs> OnProgressValueChanged;
    }

    public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved { get; set; }
    }

    public class ProgressEventArgs : EventArgs
    {
        public double ProgressP { get; set; }
    }
}
