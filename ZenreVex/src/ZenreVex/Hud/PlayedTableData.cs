/*
 * Holds a table window's open and close times and tests whether a moment falls within them, with
 * 10 ms trimmed from each end; a default ClosedDate counts as still open.
 */
using System;

namespace ZenreVex.Hud
{
    public class PlayedTableData
    {
        public IntPtr Hwnd;
        public TableTelemetryData TelemetryData;
        public DateTime OpenedDate;
        public DateTime ClosedDate;

        public bool WasOpened(DateTime dateTime)
        {
            if (OpenedDate.AddMilliseconds(10.0) <= dateTime)
            {
                return ClosedDate == default(DateTime) || dateTime < ClosedDate.AddMilliseconds(-10.0);
            }
            return false;
        }
    }
}
