/*
 * Reports used memory as a telemetry metric, tagged with whether a manual import is running. Start
 * creates the timer and subscribes to the import start and stop events, which set the flag the
 * timer callback reads.
 */
using System.Collections.Generic;
using ZenreVex.Import;
using ZenreVex.Telemetry;
using Common;
using static Common.Workflow;

namespace ZenreVex.Common
{

    public class MemoryTelemetry
    {
        System.Timers.Timer _timer;
        private readonly MemoryProvider _provider = new MemoryProvider();
        private bool _isImporting;

        public MemoryTelemetry Start()
        {
            // The interval is in milliseconds: 10 * 60 * 1000 = 600000, which is ten minutes.
            _timer = new System.Timers.Timer(10 * 60 * 1000);
            _timer.Elapsed += OnTimedEvent;
            _timer.Start();
            EventAggregator.GetEvent<ManualImportStarted>().Subscribe(e => _isImporting = true);
            EventAggregator.GetEvent<ManualImportStopped>().Subscribe(e => _isImporting = false);
            return this;
        }

        void OnTimedEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            Telemetric.Main.TrackMetric(TeleMetrics.UsedMemoryMb,
                _provider.GetUsedMemory(), new Dictionary<string, string>() { { TeleProperties.IsImporting, _isImporting.ToString() }
            });
        }

    }
}
