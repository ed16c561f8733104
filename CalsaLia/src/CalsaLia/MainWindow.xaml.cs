/*
 * Receives WM_COPYDATA messages from outside programs through a hook on the window's Win32 message
 * loop. It decodes each payload as text and routes it to a parser and the HUD manager. The dwData
 * tag picks which source a message came from and which text encoding is used. Messages are ignored
 * until five seconds after the window finishes loading, when the _saveTimes flag is set. Parsed
 * messages get a running overall index and, for repeated tables, a short per-table pause before
 * reaching the HUD.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Interop;
using Common;
using Gurock.SmartInspect;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Database;
using ZenreVex.Hud;
using ZenreVex.Import;
using static ZenreVex.Loader;
using ZenreVex.ParseAndProcess;
using ZenreVex.Properties;
using ZenreVex.Telemetry;
using ObteTia;

namespace CalsaLia
{
	/// <summary>
	///     Логика взаимодействия для MainWindow.xaml
	/// </summary>
	public partial class MainWindow : MaterialWindow
	{
		/// <summary>
		/// Mirrors the Win32 COPYDATASTRUCT so Marshal.PtrToStructure can read it from lParam, so
		/// the field order and types must stay as they are: the tag, the byte count, then the data
		/// pointer.
		/// </summary>
		public struct COPYDATASTRUCT
		{
			public IntPtr dwData;
			public int cbData;
			public IntPtr lpData;
		}

		/// <summary>
		/// Win32 message number for WM_COPYDATA, the only message WndProc acts on.
		/// </summary>
		public const int WM_COPYDATA = 0x004A;

		#region Members

		private readonly System.Timers.Timer _saveTimer;
		/// <summary>
		/// Stays false until SetUpdateSignal runs after the post-load delay; while false, WndProc
		/// drops every WM_COPYDATA.
		/// </summary>
		private bool _saveTimes;

		/// <summary>
		/// Value returned to the sender after a message whose tag equals _holdemEmulatorMessage is
		/// processed.
		/// </summary>
		private static IntPtr _messageRead = (IntPtr) 0x0101;
		private static IntPtr _holdemEmulatorMessage = (IntPtr) 0x0101;
		private const int MaxMessageSize = 4096;
		/// <summary>
		/// Shared copy target for every payload; a payload longer than MaxMessageSize bytes makes
		/// Marshal.Copy throw, so the exception is logged and the message is dropped.
		/// </summary>
		private readonly byte[] _readBuffer = new byte[MaxMessageSize];

		private IDynamicHandHelper _dynamicHandHelper;
		private IRegHelper _regHelper;

		private HudManager _hudManager;

		/// <summary>
		/// Static counters set to 1 by the static constructor; _incomingMessageIndex is incremented
		/// before use, so the first accepted message gets index 2.
		/// </summary>
		private static int _incomingMessageIndex;
		private static int _incomingPartyHandIndex;
		private DateTime _lastReceived = DateTime.MinValue;
		/// <summary>
		/// Last receive time per table window handle, used by OnMsgReceived to space out messages
		/// that arrive for the same table within a millisecond.
		/// </summary>
		private readonly Dictionary<IntPtr, DateTime> _receiveDateTimes = new Dictionary<IntPtr, DateTime>();

		#endregion


		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
		static MainWindow()
		{
			_incomingMessageIndex = 1;
			_incomingPartyHandIndex = 1;
		}

		#region Handlers

		/// <summary>
		/// Starts application shutdown unless it is already underway, so a close during shutdown
		/// does not call ShutDown again.
		/// </summary>
		private void OnClosing(object s, System.ComponentModel.CancelEventArgs e)
		{
			if (!ApplicationHelper.IsShuttingDown)
				ApplicationHelper.ShutDown();
		}

		private async void OnLoaded(object s, RoutedEventArgs e)
		{
			// Unsubscribes first so the load work runs only once even if Loaded fires again.
			Loaded -= OnLoaded;

			LoadingClock.Stop();
			// Sends the load time in seconds to telemetry, flushes it and publishes
			// ApplicationLoaded on a worker thread, so the UI thread is not blocked.
			await Task.Factory.StartNew(() =>
			                            {
				                            var ts = LoadingClock.Elapsed;

				                            Telemetric.TrackEvent(TeleEvents.MainWindowLoaded,
				                                                  new object[]
				                                                  {
					                                                  TeleMetrics.ApplicationLoadingTimeSec,
					                                                  ts.TotalSeconds
				                                                  });
				                            Telemetric.Main.Flush();

				                            Workflow.EventAggregator.GetEvent<ApplicationLoaded>().Publish(null);
			                            });

			// After a further 5000 ms, SetUpdateSignal sets _saveTimes, and from then on WndProc
			// starts processing WM_COPYDATA.
			await Task.Delay(5000).ContinueWith<bool>(SetUpdateSignal);

			LogSessions.Main.LogMessage("MAIN WINDOW LOADED");
		}

		#endregion

		#region Common

		/// <summary>
		/// Closes the window only on Yes; No and Cancel leave it open.
		/// </summary>
		private void ShowCloseAppDialog()
		{
			var userChoice =
				Workflow.Get<IMessageDialogService>().ShowYesNoCancelDialog(ZenreVex.Properties.MainWindow.AreYouSureYouWantCloseApp, false);

			if (userChoice == MessageBoxResult.Yes)
				Close();
		}

		/// <summary>
		/// Continuation for the post-load delay; it ignores the task and returns true after setting
		/// the flag.
		/// </summary>
		private bool SetUpdateSignal(Task _)
		{
			return _saveTimes = true;
		}

		/// <summary>
		/// The window's HwndSource exists only once the source is initialized, so the message hook
		/// is attached here rather than in the constructor.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			base.OnSourceInitialized(e);
			var source = PresentationSource.FromVisual(this) as HwndSource;
			source.AddHook(WndProc);
		}

		/// <summary>
		/// Runs for every Win32 message on the window's thread; only WM_COPYDATA after loading is
		/// examined, and any exception is logged and swallowed so the message loop keeps running.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability",
		                                                 "CA2000:DisposeObjectsBeforeLosingScope")]
		private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
		{
			try
			{
				if (msg == WM_COPYDATA && _saveTimes)
				{
					var data = (COPYDATASTRUCT) Marshal.PtrToStructure(lParam, typeof (COPYDATASTRUCT));

					if (data.dwData == (IntPtr) 66)
					{
						// cbData is a byte count and UTF-16 uses two bytes per char, so 10 bytes
						// become 5 characters.
						var text = Marshal.PtrToStringUni(data.lpData, data.cbData / 2);

						OnPartyCaptionMsgReceived(text);
					}
					else if (data.dwData == _holdemEmulatorMessage)
					{
						try
						{
							Marshal.Copy(data.lpData,
							             _readBuffer, 0, data.cbData);
							var message = Encoding.Unicode.GetString(_readBuffer, 0, data.cbData);

							OnMsgReceived(message, SideSoftware.StarsHelper);

							handled = true;
						}
						catch (Exception e)
						{
							LogSessions.Hud.LogExceptionUnique("in MainWindow.WndProc", e);
						}

						// This branch answers the sender with _messageRead even when decoding
						// failed, because the return sits outside the inner try.
						return _messageRead;
					}
					else if (data.dwData == (IntPtr) 81)
					{
						try
						{
							Marshal.Copy(data.lpData, _readBuffer, 0, data.cbData);
							var message = Encoding.Unicode.GetString(_readBuffer, 0, data.cbData);

							OnMsgReceived(message, SideSoftware.IPokerTools);

							handled = true;
						}
						catch (Exception e)
						{
							LogSessions.Hud.LogExceptionUnique("in MainWindow.WndProc", e);
						}

						// This branch answers with 82 even when decoding failed.
						return new IntPtr(82);
					}
					else if (data.dwData == (IntPtr) 2184)
					{
						// From here on, branches neither set handled nor return a custom value;
						// they fall through to IntPtr.Zero.
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						var message = Encoding.Unicode.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.PacificCaption);
					}
					else if (data.dwData == (IntPtr) 0x8882)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						var message = Encoding.Unicode.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.PacificCaption2);
					}
					else if (data.dwData == (IntPtr) 0xF117)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						var message = Encoding.Unicode.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.FullTiltCaption);
					}
					else if (data.dwData == (IntPtr) 102)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						// This tag and the two tags below are decoded as ASCII, one byte per
						// character, not as UTF-16.
						var message = Encoding.ASCII.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.SessionLord);
					}
					else if (data.dwData == (IntPtr) 258)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						var message = Encoding.Unicode.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.StarsCaption);
					}
					else if (data.dwData == (IntPtr) 274)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						var message = Encoding.ASCII.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.WPNTools);
					}
					else if (data.dwData == (IntPtr) 0x113)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);
						var message = Encoding.ASCII.GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(message, SideSoftware.MPNTools);
					}
					else if (data.dwData == (IntPtr) 0x200)
					{
						Marshal.Copy(data.lpData,
						             _readBuffer, 0, data.cbData);

						// Decoded with Windows code page 1252.
						var text = Encoding.GetEncoding(1252).GetString(_readBuffer, 0, data.cbData);

						OnMsgReceived(text, SideSoftware.TableOptimizer);
					}
				}
			}
			catch (Exception exception)
			{
				LogSessions.Hud.LogExceptionUnique("in MainWindow.WndProc", exception);
			}

			// Returned for unhandled messages and for all tags other than the two with custom
			// replies.
			return IntPtr.Zero;
		}

		#endregion

		/// <summary>
		/// Parses one message and, if it is accepted, wraps it with its early actions and indexes
		/// and passes it to the HUD manager; every exit path calls LeaveMethod to balance
		/// EnterMethod.
		/// </summary>
		public void OnMsgReceived(string msg, SideSoftware sideSoftware)
		{
			LogSessions.Hud.EnterMethod("OnMsgReceived");

			try
			{
				var messageData = DynamicMessageParser.Parse(msg, sideSoftware);

				// Unparseable text is logged and dropped before the overall index is advanced, so
				// rejected messages consume no index.
				if (messageData is null)
				{
					LogSessions.Hud.LogError($"Can't parse message {sideSoftware.ToAbbr()} = {msg}");
					LogSessions.Hud.LeaveMethod("OnMsgReceived");

					return;
				}

				_incomingMessageIndex++;

				LogSessions.Hud.LogString(sideSoftware.ToAbbr(), $"#{_incomingMessageIndex}, {messageData}");

				_lastReceived = DateTime.Now;

				// A false result drops the message after logging; earlyActions, when not null, are
				// carried into the sequence.
				if (!EarlyActionsManager.OnMessageReceived(messageData, out List<IDynamicMessageData> earlyActions))
				{
					LogSessions.Hud.LogMessage($"Action skipped because StartHand has not been received yet {messageData}");
					LogSessions.Hud.LeaveMethod("OnMsgReceived");

					return;
				}

				if (earlyActions != null)
				{
					LogSessions.Hud.LogMessage($"Early actions detected for gamenumber={messageData.GameNumber}\n" +
					                           earlyActions.AggregateToStr(x => x.ToString(), "\n"));
				}

				var sequence = new DynamicMessagesSequence(messageData,
				                                           earlyActions,
				                                           sideSoftware,
				                                           0,
				                                           0)
				               {
					               IndexOverall = _incomingMessageIndex,
					               IndexOnTable = DynamicMessagesIndexManager.GetIndexOnTable(messageData.TableHwnd)
				               };

				// The old time is read before being overwritten, so diff measures the gap from the
				// previous message on this table; a gap under 1 ms blocks the calling UI thread
				// for 10 ms before handing off.
				if (_receiveDateTimes.TryGetValue(sequence.TableHwnd, out var receiveDateTime))
				{
					_receiveDateTimes[sequence.TableHwnd] = DateTime.Now;

					var diff = (DateTime.Now - receiveDateTime);

					if (diff.TotalMilliseconds < 1)
					{
						Task.Delay(10).Wait();
					}
				}
				else
				{
					_receiveDateTimes.Add(sequence.TableHwnd, DateTime.Now);
				}

				_hudManager.OnDynamicMessagesReceived(sequence);
			}
			catch (Exception e)
			{
				LogSessions.Hud.LogException($"in MainWindow.OnMsgReceived\b{msg}", e);
			}

			LogSessions.Hud.LeaveMethod("OnMsgReceived");
		}

		/// <summary>
		/// Feeds raw text to the dynamic hand helper; only when it returns a hand is the overall
		/// index advanced and the hand passed on.
		/// </summary>
		public void OnPartyCaptionMsgReceived(string msg)
		{
			LogSessions.Hud.EnterMethod("OnPartyCaptionMsgReceived");

			try
			{
				var hand = _dynamicHandHelper.OnReceived(msg);

				if (hand != null)
				{
					_incomingMessageIndex++;
				}

				if (hand != null)
				{
					// Wraps the original text, game number and table handle into a sequence with
					// no early actions, so the HUD receives it in the same form as other sources.
					hand.DynamicMessage = new DynamicMessagesSequence(new DynamicHandHistoryMessageData { OriginalMessage = msg, 
					                                                      GameNumber = hand.GameNumber, 
					                                                      TableHwnd = hand.TableHwnd },
					                                                  null,
					                                                  SideSoftware.PartyCaption,
					                                                  0,
					                                                  0) { IndexOverall = _incomingMessageIndex };

					// The party index is passed before incrementing, so the first hand gets 1.
					_hudManager.OnPartyPokerDynamicHandReceived(hand, _incomingPartyHandIndex++);
				}
			}
			catch (Exception e)
			{
				LogSessions.Hud.LogExceptionUnique(string.Format("in MainWindow.OnPartyCaptionMsgReceived\n{0}", msg), e);
			}

			LogSessions.Hud.LeaveMethod("OnPartyCaptionMsgReceived");
		}
	}
}
