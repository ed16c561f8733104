/*
 * Caches, for each stat page item id, whether that item holds a stats table that is detected as a
 * preflop chart. Prepare rebuilds the cache under a lock from the popups of every HUD profile and
 * popup profile, resetting an event while it builds. Lookups first rebuild when Invalidate has
 * flagged the cache as stale, then wait on the event. ShowWarningOnce shows its dialog only the
 * first time it is called on an instance.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Common;
using ZenreVex.Common;
using ZenreVex.Properties;

namespace ZenreVex.Model
{
    public class PreflopChartsDetectionManager
    {
        #region Fields

        private readonly Dictionary<Guid, bool> _dictionary = new Dictionary<Guid, bool>();
        private readonly object _locker = new object();
        /// <summary>
        /// The event starts signaled, so lookups made before any Prepare do not block.
        /// </summary>
        private readonly ManualResetEvent _manualResetEvent = new ManualResetEvent(true);
        private bool _needsPreparation;
        private bool _warningShown;

        #endregion

        #region Methods

        public bool StatPageItemContainsPreflopChart(Guid statPageItemGuid)
        {
            lock (_locker)
            {
                if (this._needsPreparation)
                {
                    // Monitor locks are reentrant, so Prepare can take the same lock while this
                    // method holds it.
                    Prepare();
                }

                _manualResetEvent.WaitOne();
                if (_dictionary.TryGetValue(statPageItemGuid, out bool result))
                {
                    return result;
                }

                // An id that is not in any profile's popup reports false.
                return false;
            }
        }

        public void ShowWarningOnce()
        {
            if (!_warningShown)
            {
                Workflow.Get<IMessageDialogService>().ShowOkDialog(MainWindow.PreflopChartsWarning);
                _warningShown = true;
            }
        }

        public PreflopChartsDetectionManager Prepare()
        {
            LogSessions.Main.LogMessage("PreflopChartsDetectionManager.Prepare");
            Stopwatch sw = Stopwatch.StartNew();
            lock (_locker)
            {
                _manualResetEvent.Reset();
                _dictionary.Clear();

                // Union and Distinct scan a popup shared by a HUD profile and a popup profile only
                // once.
                foreach (Popup popup in Workflow.Get<Repository<HudProfile>>().ListObjects
                    .Select(x => x.Popup)
                    .Union(Workflow.Get<Repository<PopupProfile>>().ListObjects.Select(x => x.Popup))
                    .Distinct())
                {
                    foreach (StatPageItem statPageItem in popup.GetAllStatPageItems().Where(x => x.Content is StatsTable))
                    {
                        // If two items share an IdInPage, the first one stays. An ignored item is
                        // stored as false whatever the detection returns.
                        _dictionary.AddIfNotExists(statPageItem.IdInPage, 
                            (statPageItem.DisplayOptions == null || !statPageItem.DisplayOptions.IsIgnored)
                            && PreflopChartsDetectionHelper.DetectPreflopChart((StatsTable)statPageItem.Content));
                    }
                }

                _needsPreparation = false;
                _manualResetEvent.Set();
            }

            sw.Stop();
            LogSessions.Main.LeaveMethod(string.Format("PreflopChartsDetectionManager.Prepare ({0})", sw.Elapsed));
            // Returns the instance so a call can be chained after construction.
            return this;
        }

        private void Invalidate(Popup popup)
        {
            // This only sets a flag, so the rebuild waits until the next lookup.
            _needsPreparation = true;
        }

        private void OnPopupAdded(HudProfile obj)
        {
            Invalidate(obj.Popup);
        }

        private void OnPopupAdded(PopupProfile obj)
        {
            Invalidate(obj.Popup);
        }

        #endregion
    }
}
