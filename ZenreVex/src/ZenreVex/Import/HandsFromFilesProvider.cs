/*
 * Walks directory trees for .txt and .xml files and turns each file into a lazy stream of hand
 * histories, either light parse results or full Hand objects. Each per-file reader first asks
 * FileHelper whether the content is XML. XML files are split by GetHhFromIpokerFile into one
 * standalone document per game, while text files are read through HhFromFileEnumerator. All
 * sequences are built with yield, so no file is opened until the caller enumerates.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Common;
using ZenreVex.Common;
using ZenreVex.ParseAndProcess;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
	public class HandsFromFilesProvider
	{
		/// <summary>
		/// The observer is told about a file only after all of that file's hands have been yielded,
		/// so a caller that stops partway through a file never gets that file reported.
		/// </summary>
		public static IEnumerable<HandLightParseResult> GetHandsLightFromDirectory(string dirPath, IProcessedFileObserver iProcessedFileObserver = null)
		{
			foreach (var file in GetHhFiles(dirPath))
			{
				foreach (var hand in GetHandsLightFromFile(file))
				{
					yield return hand;
				}

				iProcessedFileObserver?.OnFileProcessed(file);
			}
		}

		public static IEnumerable<string> GetHhFiles(string dirPath)
		{
			try
			{
				// Directory.GetFiles builds the whole list inside the try, so any listing failure
				// is logged and gives an empty list. The extension test is case-sensitive, so
				// ".TXT" files are skipped.
				return !Directory.Exists(dirPath)
					? Enumerable.Empty<string>()
					: Directory.GetFiles(dirPath, "*", SearchOption.AllDirectories).Where((x) => x.EndsWith(".txt") || x.EndsWith(".xml"));
			}
			catch (Exception exc)
			{
				LogSessions.Import.LogException("in HandsFromFilesProvider.GetHhFiles", exc);
				return new List<string>();
			}
		}

		public static IEnumerable<Hand> GetHandsExludingTempData(string dir)
		{
			return GetHhFilesExcludingTempData(dir).SelectMany(GetHandsFromFile);
		}

		/// <summary>
		/// Excludes files in temp data directory
		/// </summary>
		public static IEnumerable<HandLightParseResult> GetHandsLightExludingTempData(string dirPath)
		{
			return GetHhFilesExcludingTempData(dirPath).SelectMany(GetHandsLightFromFile);
		}

		public static IEnumerable<string> GetHhFilesExcludingTempData(string dirPath)
		{
			// The filter is a plain substring test on the full path with backslash separators, so
			// it matches that folder at any depth.
			return GetHhFiles(dirPath).Where((x) => !x.Contains(@"\History\TempData\"));
		}

		public static IEnumerable<HandLightParseResult> GetHandsLightFromFile(string file)
		{
			bool isXmlFormat;
			// The format check has its own try because C# forbids yield return inside a try that
			// has a catch. Parse failures later on are absorbed by the parse helpers instead.
			try
			{
				isXmlFormat = FileHelper.IsInXmlFormat(file);
			}
			catch (Exception exc)
			{
				LogSessions.Main.LogExceptionUnique("in GetHandsLightFromFile", exc);
				yield break;
			}

			if (isXmlFormat)
			{
				// The room is fixed to IPoker for XML files, and NotNull drops games the light
				// parser returned null for.
				foreach (var hand in GetHhFromIpokerFile(file).Select(x => ParseLightHelper.ParseLightOrCatch(new StringBuilder(x), Rooms.IPoker)).NotNull())
				{
					yield return hand;
				}
			}
			else
			{
				using (var enumerator = new HhFromFileEnumerator(file))
				{
					while (enumerator.MoveNext())
					{
						var handLightParseResult = ParseLightHelper.ParseLightOrCatch(enumerator.Current, enumerator.CurrentHhStrokes);

						// A null result skips only that hand; the rest of the file is still read.
						if (handLightParseResult != null)
						{
							yield return handLightParseResult;
						}
					}
				}
			}
		}

		/// <summary>
		/// Unlike GetHhFiles, errors while listing the directory are not caught here and reach the
		/// caller.
		/// </summary>
		public static IEnumerable<Hand> GetHandsFromDirectory(string dir)
		{
			if (!Directory.Exists(dir))
			{
				return new List<Hand>();
			}

			return Directory.GetFiles(dir, "*", SearchOption.AllDirectories)
				.Where(x => x.EndsWith(".xml") || x.EndsWith(".txt"))
				.SelectMany(GetHandsFromFile);
		}

		/// <summary>
		/// Returns [] hhs if the file format can't be determined.
		/// Some files in txt format have xml history of tournament
		/// </summary>
		public static IEnumerable<Hand> GetHandsFromFile(string file)
		{
			bool isXmlFormat;
			try
			{
				isXmlFormat = FileHelper.IsInXmlFormat(file);
			}
			catch (Exception exc)
			{
				LogSessions.Main.LogExceptionUnique("in GetHandsFromFile", exc);
				yield break;
			}

			if (isXmlFormat)
			{
				foreach (var hand in GetHhFromIpokerFile(file).Select(x => Hand.FromHandHistory(x, null, null, Rooms.IPoker)).NotNull())
				{
					yield return hand;
				}
			}
			else
			{
				using (var enumerator = new HhFromFileEnumerator(file))
				{
					while (enumerator.MoveNext())
					{
						var hh = Hand.FromHandHistory(enumerator.Current, enumerator.CurrentHhStrokes);
						if (hh != null)
						{
							yield return hh;
						}
					}
				}
			}
		}

		/// <summary>
		/// throws exceptions
		/// </summary>
		public static IEnumerable<Hand> GetHandsFromFileOrThrow(string file)
		{
			bool isXmlFormat;
			try
			{
				isXmlFormat = FileHelper.IsInXmlFormat(file);
			}
			catch (Exception exc)
			{
				LogSessions.Main.LogExceptionUnique("in GetHandsFromFile", exc);
				yield break;
			}

			if (isXmlFormat)
			{
				foreach (var hand in GetHhFromIpokerFile(file).Select(x => Hand.FromHandHistoryOrThrow(x, null, null, Rooms.IPoker)).NotNull())
				{
					yield return hand;
				}
			}
			else
			{
				using (var enumerator = new HhFromFileEnumerator(file))
				{
					while (enumerator.MoveNext())
					{
						var hh = Hand.FromHandHistoryOrThrow(enumerator.Current, enumerator.CurrentHhStrokes);
						if (hh != null)
						{
							yield return hh;
						}
					}
				}
			}
		}

		public static IEnumerable<HhStrokes> GetHhFromFile(string filePath)
		{
			// With no try here, a failing format check throws to the caller on the first MoveNext.
			var isXmlFormat = FileHelper.IsInXmlFormat(filePath);

			if (isXmlFormat)
			{
				foreach (var hand in GetHhFromIpokerFile(filePath))
				{
					yield return new HhStrokes { Hh = new StringBuilder(hand), Strokes = hand.GetStrokes() };
				}
			}
			else
			{
				using (var enumerator = new HhFromFileEnumerator(filePath))
				{
					foreach (var hhStrokes in enumerator.ToHhStrokesEnumeration())
					{
						yield return hhStrokes;
					}
				}
			}
		}

		public static IEnumerable<string> GetHhFromIpokerFile(string filePath)
		{
			using (var fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
			using (var streamReader = new StreamReader(fileStream))
			{
				// The whole file is read into memory. The first <general> section is prepended to
				// every game, so each yielded string carries the shared header.
				var nextHhEnd = streamReader.ReadToEnd().Trim();
				var firstGame = nextHhEnd.BetweenFirstAndNext("<general>", "</general>");
				// A file without a <general>...</general> pair yields no games.
				if (firstGame == null)
				{
					yield break;
				}

				firstGame = firstGame.PackIntoXmlNode("general");
				var nextHhBegin = nextHhEnd.IndexOf("<game gamecode=", StringComparison.Ordinal);

				// Each search resumes at the previous </game>. For example, a header followed by
				// two games yields two strings, each holding the header node plus one game inside
				// a root node. A game with no closing tag ends the sequence.
				while (nextHhBegin > 0)
				{
					var nextHhBeginEnd = nextHhEnd.IndexOf("</game>", nextHhBegin, StringComparison.Ordinal);
					if (nextHhBeginEnd < 0)
					{
						yield break;
					}

					var hh = new StringBuilder(firstGame);
					hh.Append(nextHhEnd.Substring(nextHhBegin, nextHhBeginEnd - nextHhBegin) + "</game>");

					yield return hh.ToString().PackIntoRootNode();

					nextHhBegin = nextHhEnd.IndexOf("<game gamecode=", nextHhBeginEnd, StringComparison.Ordinal);
				}
			}
		}
	}
}
