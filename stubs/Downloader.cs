// Replacement for the third-party Downloader.FileDownloader: downloads a URL over HTTP in the background,
// through the framework's WebClient, to the file that Form2 deletes afterwards ("/" and the URL's file name).
using System;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Threading;

namespace Downloader
{
    public delegate void DownloadProgressHandler(object sender, DownloadEventArgs e);

    public class DownloadEventArgs : EventArgs
    {
    }

    public class FileDownloader
    {
        readonly WebClient _Client = new WebClient();

        public FileDownloader()
        {
            _Client.DownloadProgressChanged += new DownloadProgressChangedEventHandler(Client_DownloadProgressChanged);
            _Client.DownloadFileCompleted += new AsyncCompletedEventHandler(Client_DownloadFileCompleted);
        }

        public event EventHandler DownloadComplete;

        public event DownloadProgressHandler ProgressChanged;

        // Downloads on the thread pool, so that the download goes on while the form's thread is busy.
        public void AsyncDownload(string url)
        {
            SynchronizationContext caller = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(null);
            _Client.DownloadFileAsync(new Uri(url), "/" + Path.GetFileName(url));
            SynchronizationContext.SetSynchronizationContext(caller);
        }

        public void Cancel()
        {
            _Client.CancelAsync();
        }

        private void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            if (ProgressChanged != null)
                ProgressChanged(this, new DownloadEventArgs());
        }

        // A download that failed or was cancelled ends here without a word.
        private void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            if (e.Error == null && !e.Cancelled && DownloadComplete != null)
                DownloadComplete(this, EventArgs.Empty);
        }
    }
}
