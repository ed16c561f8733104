/*
 * Appends hand histories to an XML archive file. The XML declaration and the first hand's general
 * block are written only when the file does not yet exist, and then each hand's game element is
 * appended as one line. Errors are logged and not rethrown, and the writer is always disposed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.Import
{
	public class IPokerArchiveHelper
	{
		public static void WriteHandsIntoFile(string fileName, IEnumerable<Hand> hands)
		{
			Hand firstHand = null;
			StreamWriter sr = null;

			try
			{
				foreach (Hand hand in hands)
				{
					// Only the first hand of a call is checked; once firstHand is set, later hands
					// never rewrite the header.
					if (firstHand == null && !File.Exists(fileName))
						Write_XML_Header(fileName, hand);

					firstHand = hand;

					// The append writer is opened after the header write, so the file already
					// holds the header when appending starts.
					if (sr == null)
						sr = File.AppendText(fileName);

					WtiteHand(sr, hand);
				}
			}
			catch (Exception ex)
			{
				Logger.Main.LogExceptionUnique("In WriteHandsIntoFile", ex, "writehands");
			}
			finally
			{
				if (sr != null)
					sr.Dispose();
			}
		}

		public static void WtiteHand(StreamWriter sw, Hand hand)
		{
			int begIndex;
			int endIndex;

			{
				begIndex = hand.HHString.IndexOf("<game gamecode=", StringComparison.Ordinal);
			}

			{
				// Searching from begIndex finds the closing tag of that same game, and adding the
				// tag length keeps the tag in the slice.
				endIndex = hand.HHString.IndexOf("</game>", begIndex, StringComparison.Ordinal) + "</game>".Length;
			}

			sw.WriteLine(hand.HHString.Substring(begIndex, endIndex - begIndex));
		}

		private static void Write_XML_Header(string fileName, Hand hand)
		{
			string text = "<?xml version=\"1.0\" encoding=\"utf-8\"?>";

			int begIndex = hand.HHString.IndexOf("<general>", StringComparison.Ordinal);
			int endIndex = hand.HHString.IndexOf("</general>", StringComparison.Ordinal) + "</general>".Length;

			text = (text + "\n") + hand.HHString.Substring(begIndex, endIndex - begIndex);

			File.WriteAllText(fileName, text);
		}
	}
}
