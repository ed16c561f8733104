/*
 * Tracks a download for data binding. The downloader calls OnDownloadSizeKnown, OnDownloadStarted,
 * OnBytesReceived and OnDownloadCompleted, which only store counts in public int fields. A
 * DispatcherTimer created at start runs UpdateProgress every 200 ms to turn those counts into a
 * percentage and an "x/y Mb" text. When the size is still 0 at start,
 * PerformingProgresslessOperation stays true until the received bytes round to more than 0 MB.
 * OnDownloadCompleted stops the timer created by OnDownloadStarted, so it must come after that
 * call.
 */
#region

using System;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Common;

#endregion

namespace ZenreVex.Common
{
    public class DownloadProgressViewModel : ObservableObject, IDownloadProgressObserver
    {
        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void _updateProgressTimer_Tick(object sender, EventArgs e)
        {
            this.UpdateProgress();
        }

        #endregion

        #region Properties

        public double ProgressPercents
        {
            get { return this.progressPercents; }
            set
            {
                this.progressPercents = value;
                this.RaisePropertyChanged("ProgressPercents");
            }
        }

        public string ProrgessDescription
        {
            get { return this.prorgessDescription; }
            set
            {
                this.prorgessDescription = value;
                this.RaisePropertyChanged("ProrgessDescription");
            }
        }

        public bool PerformingProgresslessOperation
        {
            get { return this.performingProgresslessOperation; }
            set
            {
                this.performingProgresslessOperation = value;
                this.RaisePropertyChanged("PerformingProgresslessOperation");
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void UpdateProgress()
        {
            // A size of 0 means the size is unknown. The percentage is then left unchanged, which
            // also avoids dividing by zero. For example, 5 242 880 of 10 485 760 bytes gives 50.
            if (this.BytesToDownload != 0)
            {
                this.ProgressPercents = (double) this.DownloadedBytes / this.BytesToDownload * 100;
            }

            // The test uses the rounded MB value, so a few kilobytes must arrive before the
            // indeterminate state is cleared. Nothing here sets it back to true.
            if (this.ConvertBytesToMb(this.DownloadedBytes) > 0)
            {
                this.PerformingProgresslessOperation = false;
            }

            // For example, 1 572 864 of 10 485 760 bytes shows "1.5/10 Mb". The number format
            // follows the current culture.
            this.ProrgessDescription = string.Format(
                "{0}/{1} Mb",
                this.ConvertBytesToMb(this.DownloadedBytes),
                this.ConvertBytesToMb(this.BytesToDownload));
        }


        /// <summary>
        /// Counts are int, so sizes are bounded by int.MaxValue bytes. OnBytesReceived writes these
        /// from the downloader and the timer reads them on each tick.
        /// </summary>
        public int BytesToDownload;

        public int DownloadedBytes;

        public DispatcherTimer _updateProgressTimer;
        #region Backing Fields

        private double progressPercents;

        private string prorgessDescription;

        private bool performingProgresslessOperation;

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadStarted()
        {
            // Entering indeterminate mode here only works if OnDownloadSizeKnown has not yet
            // supplied a size. Calling it first gives a determinate bar from the start.
            if (this.BytesToDownload == 0)
            {
                this.PerformingProgresslessOperation = true;
            }

            this._updateProgressTimer = new DispatcherTimer
                                        {
                                            Interval = TimeSpan.FromMilliseconds(200)
                                        };
            this._updateProgressTimer.Tick += this._updateProgressTimer_Tick;
            this._updateProgressTimer.Start();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double ConvertBytesToMb(int bytes)
        {
            // Uses 1024 × 1024 bytes per MB and two decimals; for example, 1 048 576 bytes gives
            // 1.
            return Math.Round(bytes/1024.0/1024.0, 2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadSizeKnown(int bytesToDownloadCount)
        {
            this.BytesToDownload = bytesToDownloadCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnBytesReceived(int bytesCount)
        {
            // Adds to a running total that nothing in this class resets, so a reused instance
            // keeps the earlier total.
            this.DownloadedBytes += bytesCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadCompleted()
        {
            this._updateProgressTimer.Stop();
        }
    }
}
