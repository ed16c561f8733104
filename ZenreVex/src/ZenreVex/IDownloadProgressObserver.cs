namespace ZenreVex
{
    /// <summary>Follows the download of an update: its start, its size once known, the bytes received, its end.</summary>
    public interface IDownloadProgressObserver
    {
        void OnDownloadStarted();

        void OnDownloadSizeKnown(int bytesToDownloadCount);

        void OnBytesReceived(int bytesCount);

        void OnDownloadCompleted();
    }
}
