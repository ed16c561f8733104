using System;
using Common;
using ZenreVex.Database;

namespace ZenreVex.DataView
{
	/// <summary>
	/// Holds totals across sessions. GetSessions adds each session's own length to TotalLength, so
	/// breaks between sessions are not counted, and it also adds each session's winnings.
	/// </summary>
	public class SessionsSummary
	{
		#region Public properties

		public DateTime DateStarts
		{
			get { return _dateStarts; }
			set { _dateStarts = value; }
		}

		public WinningsData WinningsData
		{
			get { return _winningsData; }
			set { _winningsData = value; }
		}

		public TimeSpan TotalLength
		{
			get { return _totalLength; }
			set { _totalLength = value; }
		}

		#endregion


		#region Private fields

		private DateTime _dateStarts;
		private WinningsData _winningsData;
		private TimeSpan _totalLength;

		#endregion
	}
}
