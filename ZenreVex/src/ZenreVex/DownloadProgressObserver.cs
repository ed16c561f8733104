/*
 * Tracks one download for two kinds of readers. The downloader drives it in order:
 * OnDownloadStarted, OnDownloadSizeKnown, then repeated OnBytesReceived calls, and finally
 * OnDownloadCompleted. Progress readers use the byte counters, the shared stopwatch and the
 * derived properties. Each received chunk raises CurrentOperationChanged and Changed, while start
 * and completion raise Started and Completed.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;

namespace ZenreVex
{
    public class DownloadProgressObserver : IDownloadProgressObserver, IProgressProvider
    {
        public bool IsDownloading;
        public int BytesToDownload;
        public int DownloadedBytes;
        /// <summary>
        /// Created only in OnDownloadStarted, so ElapsedTime and OnDownloadCompleted need that call
        /// to have happened first.
        /// </summary>
        Stopwatch m_CurrentOperationStartedAt;
        event Action m_CurrentOperationChanged;
        /// <summary>
        /// Started and Completed start as empty delegates, so they can be invoked without a null
        /// check; the other two events start null and are raised with ?.Invoke.
        /// </summary>
        Action m_StartedEvent = () => { };
        Action m_CompletedEvent = () => { };
        event Action m_ProgressChangedEvent;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadStarted()
        {
            IsDownloading = true;
            m_CurrentOperationStartedAt = Stopwatch.StartNew();

            m_StartedEvent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadSizeKnown(int bytesToDownloadCount)
        {
            BytesToDownload = bytesToDownloadCount;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnBytesReceived(int bytesCount)
        {
            // The total only grows here and is not reset by OnDownloadStarted, so a reused
            // instance keeps counting from its earlier total.
            DownloadedBytes += bytesCount;
            m_CurrentOperationChanged?.Invoke();
            m_ProgressChangedEvent?.Invoke();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnDownloadCompleted()
        {
            IsDownloading = false;
            // Stopping the watch freezes ElapsedTime at the length of the finished download.
            m_CurrentOperationStartedAt.Stop();

            m_CompletedEvent();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        double ConvertBytesToMb(int bytesCount)
        {
            // For example, 1572864 bytes divided by 1024 twice gives 1.5, and the result is
            // rounded to two decimals.
            return Math.Round(bytesCount / 1024.0 / 1024.0, 2);
        }

        public string ProgressDetails
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return string.Format("{0}/{1} Mb", ConvertBytesToMb(DownloadedBytes), ConvertBytesToMb(BytesToDownload));
            }
        }

        public string CurrentOperationDescription
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return "Downloading...";
            }
        }

        public TimeSpan ElapsedTime
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return m_CurrentOperationStartedAt.Elapsed;
            }
        }

        public double ProgressPercents
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // BytesToDownload is 0 until the size is known, so the floating-point division
                // yields NaN or infinity instead of throwing. For example, 524288 of 2097152 bytes
                // gives 25.
                return (DownloadedBytes / (double)BytesToDownload) * 100;
            }
        }

        public bool PerformingProgresslessOperation
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                // This is true while a download runs but the received amount, rounded to two
                // megabyte decimals, is still about zero, which means under roughly 5 KB.
                return IsDownloading && ConvertBytesToMb(DownloadedBytes).IsAlmostZero(1e-05);
            }
        }


        public event Action CurrentOperationChanged
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Delegate.Combine returns the new handler alone when the field is null, and the
                // cast turns the result back into an Action.
                m_CurrentOperationChanged = Delegate.Combine(m_CurrentOperationChanged, value) as Action;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                m_CurrentOperationChanged = Delegate.Remove(m_CurrentOperationChanged, value) as Action;
            }

        }

        public event Action Started
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                m_StartedEvent = Delegate.Combine(m_StartedEvent, value) as Action;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                m_StartedEvent = Delegate.Remove(m_StartedEvent, value) as Action;
            }
        }

        public event Action Completed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                m_CompletedEvent = Delegate.Combine(m_CompletedEvent, value) as Action;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                m_CompletedEvent = Delegate.Remove(m_CompletedEvent, value) as Action;
            }
        }

        public event Action Changed
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                m_ProgressChangedEvent = Delegate.Combine(m_ProgressChangedEvent, value) as Action;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                m_ProgressChangedEvent = Delegate.Remove(m_ProgressChangedEvent, value) as Action;
            }
        }
    }
}
