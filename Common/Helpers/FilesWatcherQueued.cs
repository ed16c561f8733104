/*
 * Watches one or more folder trees and gathers the paths of files that are created, written to or
 * renamed into a batch, which a one-shot timer hands to FilesChanged once per interval. File
 * events arrive on the watchers' threads and land in a shared queue; the timer thread takes the
 * whole queue under the same lock and raises the event. Enabled switches every watcher and the
 * timer together, and the timer re-arms itself after each batch only while Enabled is still true.
 * Folders can be added at any time; new watchers take on the current Enabled state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Timers;
using Gurock.SmartInspect;

namespace Common
{
    /// <summary>
    /// Watches folders (and their subfolders) for files of the given extensions that are made or written to; the
    /// files changed are queued and handed on together, once an interval, by FilesChanged.
    /// </summary>
    public class FilesWatcherQueued : IDisposable
    {
        /// <summary>
        /// Ends of file names to keep; an empty list lets every file through.
        /// </summary>
        private readonly string[] extensions;
        private readonly Session log;
        /// <summary>
        /// Keyed by full path, ignoring case, so "C:\Logs" and "c:\logs\..\logs" share one watcher.
        /// </summary>
        private readonly Dictionary<string, FileSystemWatcher> watchers = new Dictionary<string, FileSystemWatcher>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Written by watcher threads and drained by the timer thread, so every access holds
        /// lock(queue).
        /// </summary>
        private readonly List<string> queue = new List<string>();
        private readonly Timer timer;
        private bool enabled;

        public event Action<List<string>> FilesChanged;

        public FilesWatcherQueued(IEnumerable<string> directories, int intervalMs, Session log, params string[] extensions)
        {
            this.extensions = extensions;
            this.log = log;
            // AutoReset is false: the next tick is armed only after OnTimer finishes, so two
            // batches are never handed out at once.
            timer = new Timer(intervalMs) { AutoReset = false };
            timer.Elapsed += (s, e) => OnTimer();
            foreach (var directory in directories)
                AddDirectoryToMonitor(directory);
        }

        public bool Enabled
        {
            get => enabled;
            set
            {
                enabled = value;
                lock (watchers)
                    foreach (var watcher in watchers.Values)
                        watcher.EnableRaisingEvents = value;
                if (value) timer.Start(); else timer.Stop();
            }
        }

        public bool IsDirectoryMonitored(string directory)
        {
            lock (watchers)
                return watchers.ContainsKey(Path.GetFullPath(directory));
        }

        public void AddDirectoryToMonitor(string directory)
        {
            var path = Path.GetFullPath(directory);
            lock (watchers)
            {
                // A folder already watched is left alone rather than watched twice, which would
                // queue each event twice.
                if (watchers.ContainsKey(path))
                    return;
                var watcher = new FileSystemWatcher(path)
                {
                    IncludeSubdirectories = true,
                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.LastWrite | NotifyFilters.Size
                };
                watcher.Created += OnFileEvent;
                watcher.Changed += OnFileEvent;
                watcher.Renamed += OnFileEvent;
                watcher.Error += (s, e) => log?.LogException("FilesWatcherQueued: " + path, e.GetException());
                // Starts in the current state, so a folder added while disabled stays quiet until
                // Enabled is set.
                watcher.EnableRaisingEvents = enabled;
                watchers.Add(path, watcher);
            }
        }

        private void OnFileEvent(object sender, FileSystemEventArgs e)
        {
            // With extensions {".txt"}, "a.TXT" passes and "a.txt.tmp" does not. For a rename,
            // FullPath is the new name.
            if (extensions.Length > 0 && !extensions.Any(x => e.FullPath.EndsWith(x, StringComparison.OrdinalIgnoreCase)))
                return;
            // A file written many times in one interval is queued once.
            lock (queue)
                if (!queue.Contains(e.FullPath, StringComparer.OrdinalIgnoreCase))
                    queue.Add(e.FullPath);
        }

        private void OnTimer()
        {
            List<string> files;
            lock (queue)
            {
                // The batch is copied and the queue cleared under the lock, so events arriving
                // while handlers run go to the next batch.
                files = queue.ToList();
                queue.Clear();
            }
            try
            {
                if (files.Count > 0)
                    FilesChanged?.Invoke(files);
            }
            catch (Exception e)
            {
                log?.LogException("in FilesWatcherQueued.FilesChanged", e);
            }
            finally
            {
                // Setting Enabled to false, or Dispose, ends the tick chain here.
                if (enabled)
                    timer.Start();
            }
        }

        public void Dispose()
        {
            enabled = false;
            timer.Dispose();
            lock (watchers)
            {
                foreach (var watcher in watchers.Values)
                    watcher.Dispose();
                watchers.Clear();
            }
        }
    }
}
