/*
 * Decides, for one room, whether dynamic hand messages are arriving alongside hands that are
 * auto-imported from history files. The constructor subscribes both handlers on the shared event
 * aggregator. A dynamic message records its game number in ReceivedGameNumbers and sets IsActive.
 * Each imported hero hand of that room either removes its matching number or, if no message came
 * for that hand, turns IsActive off. Both handlers compare against Room and take the same lock, so
 * the set and the flags are changed under one lock.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Import;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;
using System;
using System.Collections.Generic;

namespace ZenreVex.Hud
{
	public class ActionHelperIndicatorViewModel : ObservableObject
	{
		private bool isActive;

		private bool isHandsAutoImporting;

		/// <summary>
		/// Game numbers announced by dynamic messages that no imported hand has matched yet; a
		/// number is removed only when that same hand is imported.
		/// </summary>
		public HashSet<long> ReceivedGameNumbers = new HashSet<long>();

		private string programAbbreviation;

		private string programName;

		private Rooms room;

		private AutoImportWorker autoImportWorker = AutoImportWorker.Instance;

		/// <summary>
		/// Shared lock for both event handlers, guarding ReceivedGameNumbers and the two flags.
		/// </summary>
		private object syncRoot = new object();

		/// <summary>
		/// Whether the program that sends the room's actions to the HUD (its action helper) is at work: active from
		/// its first new hand, off when a hand of the room's hero is auto-imported that it never told of.
		/// </summary>
		public ActionHelperIndicatorViewModel()
		{
			Workflow.EventAggregator.GetEvent<HandAutoImported>().Subscribe(OnHandAutoImported);
			Workflow.EventAggregator.GetEvent<DynamicNewHandReceived>().Subscribe(OnDynamicMessagesSequenceProcessed);
		}

		public bool IsActive
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return isActive;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				isActive = value;
				// Raises PropertyChanged on every assignment, even when the value is unchanged.
				RaisePropertyChanged("IsActive");
			}
		}

		public bool IsHandsAutoImporting
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return isHandsAutoImporting;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				isHandsAutoImporting = value;
				RaisePropertyChanged("IsHandsAutoImporting");
			}
		}

		public string ProgramAbbreviation
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return programAbbreviation;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				// Unlike IsActive and IsHandsAutoImporting, this setter raises no change
				// notification.
				programAbbreviation = value;
			}
		}

		public string ProgramName
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return programName;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				programName = value;
			}
		}

		public Rooms Room
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			get
			{
				return room;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
			set
			{
				room = value;
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void OnHandAutoImported(Hand hand)
		{
			lock (syncRoot)
			{
				// Only hero hands of this room count, and only while the auto-import worker is
				// started.
				if (hand.Room != Room || !hand.HasHero || !AutoImportWorker.IsStarted)
				{
					return;
				}
				// Set on each qualifying import; nothing in this class sets it back to false.
				IsHandsAutoImporting = true;
				// Example: a message for game 1001 followed by the import of 1001 clears the entry
				// and keeps IsActive; an import of game 1002 with no message turns IsActive off.
				if (ReceivedGameNumbers.Contains(hand.GameNumber))
				{
					ReceivedGameNumbers.Remove(hand.GameNumber);
				}
				else if (IsActive)
				{
					LogSessions.Main.LogMessage("Turn off isActive for Room = " + Room);
					IsActive = false;
				}
			}
		}

		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void OnDynamicMessagesSequenceProcessed(DynamicHandData msg)
		{
			lock (syncRoot)
			{
				if (msg == null || msg.Room != Room)
				{
					return;
				}
				// Set on every message for the room, so one message after a deactivation switches
				// the indicator back on.
				IsActive = true;
				// A repeated message for the same game stores the number once, so a single import
				// clears it.
				if (!ReceivedGameNumbers.Contains(msg.GameNumber))
				{
					ReceivedGameNumbers.Add(msg.GameNumber);
				}
			}
		}
	}
}
