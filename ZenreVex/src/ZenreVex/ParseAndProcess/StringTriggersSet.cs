/*
 * Matches trigger strings against text fed one character at a time through Check. Each trigger
 * fires its action once and is then removed. Triggers stay sorted by first character so
 * ContainsFirst can stop early. mightBeTrigger means no partial match is in progress; otherwise
 * trigger holds the partial match and its HitLength. Triggers must be added and Reset called
 * before the first Check, since trigger starts null and mightBeTrigger false.
 */
using System;
using System.Collections.Generic;
using Common;

namespace ZenreVex.ParseAndProcess
{
	public class StringTriggersSet
	{
		public bool HasTriggers => Triggers?.Count > 0;

		private char[] TriggerFirstChars;
		private bool mightBeTrigger;
		private StringTrigger trigger;

		private List<StringTrigger> Triggers;
		private int maxRelevantLength;

		/// <summary>
		/// Highest first character, used to reject characters above every trigger without scanning.
		/// </summary>
		public char MaxChar;

		/// <summary> NOTE: Triggers should not have same first chars!!! </summary>
		public void AddTriggers(List<StringTrigger> triggers)
		{
			Triggers = triggers;
			Triggers.SortBy(x => (IComparable)x.FirstChar);

			CalcTriggerChars();
		}

		/// <summary> NOTE: Triggers should not have same first chars!!! </summary>
		public void AddTrigger(string triggerString, int initialIndex, int? maxLengthToCheck, Action action)
		{
			if (Triggers == null)
			{
				Triggers = new List<StringTrigger>();
			}

			Triggers.Add(new StringTrigger
			{
				InitialIndex = initialIndex,
				MaxLengthToCheck = maxLengthToCheck,
				OnTrigged = action,
				TriggerString = triggerString
			});

			Triggers.SortBy(x => (IComparable) x.FirstChar);

			CalcTriggerChars();
		}

		public void Check(char c, int currentIndex)
		{
			if (mightBeTrigger)
			{
				if (!ContainsFirst(c))
				{
					CheckLength(currentIndex);

					return;
				}

				mightBeTrigger = false;
				// IndexOf picks the first trigger with this first character, which is why first
				// characters must be distinct.
				trigger = Triggers[TriggerFirstChars.IndexOf(c)];

				if (trigger.TriggerString.Length == 1)
				{
					// Removal happens before the action runs and re-arms matching at the start of
					// a trigger.
					RemoveTrigger(trigger);
					trigger.OnTrigged();

					CheckLength(currentIndex);

					return;
				}

				trigger.HitLength = 1;
				CheckLength(currentIndex);

				return;
			}

			// On a mismatch the same character is checked again as a possible new start. For
			// trigger "ab" and input "aab", the second 'a' fails against 'b', restarts with
			// HitLength 1, and then 'b' completes the match.
			if (trigger.TriggerString[trigger.HitLength] != c)
			{
				trigger.HitLength = 0;
				trigger = null;

				mightBeTrigger = true;

				Check(c, currentIndex);

				return;
			}

			trigger.HitLength++;

			if (trigger.HitLength == trigger.TriggerString.Length)
			{
				RemoveTrigger(trigger);
				trigger.OnTrigged();
			}

			CheckLength(currentIndex);
		}

		public void RemoveTrigger(StringTrigger trigger)
		{
			Triggers.Remove(trigger);

			mightBeTrigger = true;

			CalcTriggerChars();
		}

		public void CheckLength(int currentIndex)
		{
			// maxRelevantLength is the earliest InitialIndex + MaxLengthToCheck, so the scan only
			// runs once some window can have expired. With InitialIndex 10 and limit 5, the
			// trigger is dropped at index 15. A null limit never satisfies the comparison, so such
			// triggers stay.
			if (currentIndex >= maxRelevantLength)
			{
				var removed = Triggers.RemoveAll(x => currentIndex - x.InitialIndex >= x.MaxLengthToCheck);
				if (removed > 0)
				{
					CalcTriggerChars();
				}
			}
		}

		public bool ContainsFirst(char c)
		{
			if (c <= MaxChar)
			{
				var triggers = TriggerFirstChars;
				for (int i = 0; i < triggers.Length; i++)
				{
					// The sorted order means any later first character is larger, so the scan
					// stops here.
					if (c < triggers[i])
						return false;

					if (triggers[i] == c)
						return true;
				}
				
				return false;
			}

			return false;
		}

		private void CalcTriggerChars()
		{
			if (Triggers.Count == 0)
			{
				TriggerFirstChars = null;

				return;
			}
			
			TriggerFirstChars = new char[Triggers.Count];
			// Rebuilt together with the first-character array whenever the trigger list changes.
			maxRelevantLength = int.MaxValue;

			for (int i = 0; i < Triggers.Count; i++)
			{
				var trigger = Triggers[i];

				TriggerFirstChars[i] = trigger.FirstChar;

				if (trigger.MaxLengthToCheck != null)
				{
					if (trigger.InitialIndex + trigger.MaxLengthToCheck.Value < maxRelevantLength)
					{
						maxRelevantLength = trigger.InitialIndex + trigger.MaxLengthToCheck.Value;
					}
				}
			}

			MaxChar = TriggerFirstChars[TriggerFirstChars.Length - 1];
		}

		public void Reset()
		{
			mightBeTrigger = true;
			CalcTriggerChars();

			foreach (var trigger in Triggers)
			{
				// Clears partial progress so every trigger matches from its first character again.
				trigger.HitLength = 0;
			}
		}
	}

	public class StringTrigger
	{
		/// <summary>
		/// Throws on an empty TriggerString; sorting calls this, so empty triggers cannot be added.
		/// </summary>
		public char FirstChar => TriggerString[0];

		public Action OnTrigged;
		public string TriggerString;

		public int InitialIndex;
		public int? MaxLengthToCheck;
		/// <summary>
		/// Number of leading characters matched so far in the current partial match.
		/// </summary>
		public int HitLength;
	}
}
