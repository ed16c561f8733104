/*
 * Migrates saved poker filters from the old 2.0 model to the current ZenreVex model.
 * ConvertFilters reads each old .filter file through RefactoredObjectConverter, turns it into a
 * new Filter with ConvertFilter, and saves it under the Filter directory, using a matching .f
 * marker under Editor\FilterList to choose a subfolder. ConvertFilter hands each part to its own
 * converter: streets, actions, ranges, bet sizing and hand strength. The hand-strength part parses
 * the old text expression of numbered cells joined by &, | and ! into a tree of HandStrengthCard
 * items, looking each number up in the old cell dictionary. Old enum members map by name first,
 * with renamed or merged members handled case by case, and unmatched members throw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenreVex;
using System.IO;
using Common;
using System.Runtime.CompilerServices;

using Filter = ZenreVex.Model.Filter;
using StreetFilterOptions = ZenreVex.Model.StreetFilterOptions;
using HandStrengthFilter = ZenreVex.Model.HandStrengthFilter;
using ConfigBetSizing = ZenreVex.Config.ConfigBetSizing;
using HandStrengthCard = ZenreVex.Model.HandStrengthCard;
using HandStrengthCardCell = ZenreVex.Model.HandStrengthCardCell;
using RiverBoard = ZenreVex.Model.RiverBoard;
using TurnBoard = ZenreVex.Model.TurnBoard;
using FlopBoard = ZenreVex.Model.FlopBoard;
using HandOptionParameters = ZenreVex.Model.HandOptionParameters;
using Range = ZenreVex.Common.Range;
using ActionInFilter = ZenreVex.Model.ActionInFilter;
using FilterStatRange = ZenreVex.Model.FilterStatRange;
using ActionRow = ZenreVex.Model.ActionRow;
using Streets = ZenreVex.Poker.Streets;
using HandStrengthCardOperator = ZenreVex.Model.HandStrengthCardOperator;
using StreetDetails = ZenreVex.Model.StreetDetails;
using BetSizingOption = ZenreVex.Model.BetSizingOption;
using HandStrengthOperators = ZenreVex.Model.HandStrengthOperators;
using ActionParameters = ZenreVex.Model.ActionParameters;
using HandValues = ZenreVex.Model.HandValues;
using ZenreVex.Model;

namespace ConvertFrom2_0Lib
{
	public static class FilterConverter
	{
		/// <summary>
		/// Markers are gathered once, before any filter is loaded, so each filter's callback can
		/// look up its own tree position.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void ConvertFilters()
		{
			// Stays empty when the editor folder is missing, so every filter then lands directly
			// in the Filter directory.
			var filterTreeMarkers = new List<string>();
			if (Directory.Exists(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList"))
				filterTreeMarkers = Directory.GetFiles(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList", "*.f", SearchOption.AllDirectories).ToList();

			// The old protobuf model is handed to the loader so 2.0-format .filter files can be
			// read; the callback runs once per loaded filter, and the returned flag gates the
			// cleanup at the end.
			var allConverted = RefactoredObjectConverter.ConvertAll<ConvertFrom2_0Lib.Old.Filter>(Environment.CurrentDirectory + "\\Config\\Filters\\", ".filter", oldFilter =>
			{
				var filter = ConvertFilter(oldFilter);
				// The first marker whose path contains the filter name followed by ".f" decides
				// the subfolder; with no match the filter stays in the root Filter directory.
				string filterTreeMarker = filterTreeMarkers.FirstOrDefault(x => x.Contains(oldFilter.Name + ".f"));
				string dir = PathsProvider.GetAbsoluteDir<Filter>();
				if (filterTreeMarker != null)
				{
					// Once used, the marker file is deleted. Its path is then reduced by removing
					// the FilterList root, the file name and any "%" characters, and the remainder
					// is appended to the target directory.
					File.Delete(filterTreeMarker);
					filterTreeMarker = filterTreeMarker.Remove(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList").Remove(oldFilter.Name + ".f").Remove("%");
				}

				if (filterTreeMarker != null)
				{
					filterTreeMarker.RemoveLast(1);
					// An empty remainder means the marker sat directly in FilterList, so no
					// subfolder is added.
					if (filterTreeMarker.Length > 0)
						dir += filterTreeMarker;
				}

				// The target folder may be new when it mirrors a marker subfolder, so it is
				// created before saving.
				DirectoryHelper.CreateIfNotExists(dir);

				(new SaveLoadObjectProto()).SaveObject<Filter>(dir + "\\" + ZenreVex.Common.MultyEntityExtensions.GetFileName(filter, null), filter);
			}, false, new Common.SaveLoadObjectProto(ConvertFrom2_0Lib.Old.ProtobufOldModel.Model));

			// FilterList is deleted only when the converter reports that every filter converted,
			// so markers for unconverted filters survive for another run.
			if (allConverted)
				DirectoryHelper.DeleteIfExists(Environment.CurrentDirectory + "\\Config\\Editor\\FilterList");
		}

		/// <summary>
		/// Each IsXxxDefault flag replaces the stored data with an empty list or a fresh
		/// ConfigBetSizing. BuildSecondDiagram is the inverse of the old DoNotBuildSecondDiagram
		/// flag. HandOptions keys are mapped by name and their values carry over unchanged.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Filter ConvertFilter(ConvertFrom2_0Lib.Old.Filter oldFilter)
		{
			Filter filter = new ZenreVex.Model.Filter()
			{
				Id = oldFilter.Id,
				Name = oldFilter.Name,
				IsBase = oldFilter.IsBase,
				Streets = oldFilter.Streets.Select(x => ConvertStreetFilterOptions(x)).ToList(),
				GroupsIds = oldFilter.IsPostflopDiagramGroupsDefault ? new List<int>() : oldFilter.GroupsIds,
				HandStregth = ConvertHandStrengthFilter(oldFilter.HandStregth),

				HandOptions = oldFilter.HandOptions.ToDictionary(kv => ConvertHandOptionParameter(kv.Key), kv => kv.Value),

				BoardGroupsIds = oldFilter.IsBoardGroupsDefault ? new List<int>() : oldFilter.BoardGroupsIds,
				BetSizing = oldFilter.IsBetSizingGroupsDefault ? new ConfigBetSizing() : ConvertConfigBetSizing(oldFilter.BetSizing),
				BuildSecondDiagram = !oldFilter.BuildStatRules.DoNotBuildSecondDiagram
			};
			return filter;
		}

		/// <summary>
		/// Matches the old member name against the new enum, ignoring case; Enum.Parse throws
		/// ArgumentException when no new member has that name.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HandOptionParameters ConvertHandOptionParameter(ConvertFrom2_0Lib.Old.HandOptionParameters oldPar)
		{
			return (HandOptionParameters)Enum.Parse(typeof(HandOptionParameters), oldPar.ToString(), true);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ConvertFrom2_0Lib.Old.BuildStatRules ConvertBuildStatRules(ConvertFrom2_0Lib.Old.BuildStatRules oldRules)
		{
			var part = Common.ProtoHelper.SerializeToString(oldRules, ConvertFrom2_0Lib.Old.ProtobufOldModel.Model);
			return Common.ProtoHelper.Deserialize<ConvertFrom2_0Lib.Old.BuildStatRules>(part);
		}

		/// <summary>
		/// Each bet sizing option is serialized with the old protobuf model and read back as the
		/// new BetSizingOption, so its fields transfer through their serialized form rather than
		/// one by one.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ConfigBetSizing ConvertConfigBetSizing(ConvertFrom2_0Lib.Old.ConfigBetSizing oldConfigBetSizing)
		{
			var configBetSizing = new ConfigBetSizing()
			{
				DoNotCalculateBetSizingStats = oldConfigBetSizing.DoNotCalculateBetSizingStats,
				BetSizingOptions = oldConfigBetSizing.BetSizingOptions.Select(x => Common.ProtoHelper.Deserialize<BetSizingOption>(Common.ProtoHelper.SerializeToString(x,
				ConvertFrom2_0Lib.Old.ProtobufOldModel.Model))).ToList(),
			};

			return configBetSizing;
		}

		/// <summary>
		/// Starts with an empty Pars dictionary that the loop fills, because parameter keys need
		/// renaming and values need the -1 rewrite; IsHerosAction fills IsPlayersAction.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionInFilter ConvertActionInFilter(ConvertFrom2_0Lib.Old.ActionInFilter oldAction)
		{
			ActionInFilter actionInFilter = new ZenreVex.Model.ActionInFilter()
			{
				Type = oldAction.Type,
				IsPlayersAction = oldAction.IsHerosAction,
				Pars = new Dictionary<ActionParameters, double>(),
				Positions = oldAction.Positions,
				StatRanges = oldAction.StatRanges.Select(ConvertFilterStatRange).ToList(),
				IsStatRangesAppliedToLeftVillains = oldAction.IsStatRangesAppliedToLeftVillains,
			};

			// A value of -1 (within IsAlmostEqual tolerance) is stored as positive infinity,
			// matching ConvertRange's rule; 2.5 stays 2.5. Add throws if two old keys convert to
			// the same new key.
			foreach (KeyValuePair<ConvertFrom2_0Lib.Old.ActionParameters, double> kv in oldAction.Pars)
				actionInFilter.Pars.Add(ConvertActionParameter(kv.Key), kv.Value.IsAlmostEqual(-1.0) ? double.PositiveInfinity : kv.Value);
			return actionInFilter;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static FilterStatRange ConvertFilterStatRange(ConvertFrom2_0Lib.Old.FilterStatRange oldFilterStatRange)
		{
			// The range goes through ConvertRange, so an open-ended old bound becomes infinite;
			// the id and minimum count are copied.
			return new FilterStatRange()
			{
				FilterId = oldFilterStatRange.FilterId,
				Range = ConvertRange(oldFilterStatRange.Range),
				MinOpportuniesCount = oldFilterStatRange.MinOpportuniesCount
			};
		}

		/// <summary>
		/// Names present in both enums (matched case-sensitively) map directly. Only renamed
		/// members reach the switch: first/last-on-street flags gain the non-fold wording, and hero
		/// flags become player flags. Any other member throws NotImplementedException naming it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static ActionParameters ConvertActionParameter(ConvertFrom2_0Lib.Old.ActionParameters par)
		{
			ActionParameters p;
			if (Enum.TryParse(par.ToString(), out p))
				return p;
			switch (par)
			{
				case ConvertFrom2_0Lib.Old.ActionParameters.IsFirstOnStreet: return ActionParameters.IsFirstNonFoldActionOnStreet;
				case ConvertFrom2_0Lib.Old.ActionParameters.IsLastOnStreet: return ActionParameters.IsLastNonFoldActionOnStreet;
				case ConvertFrom2_0Lib.Old.ActionParameters.IsLastInRoundOnStreet: return ActionParameters.IsLastInRoundActionOnStreet;
				case ConvertFrom2_0Lib.Old.ActionParameters.IsFirstHerosActionOnStreet: return ActionParameters.IsFirstPlayersActionOnStreet;
				case ConvertFrom2_0Lib.Old.ActionParameters.IsLastHerosActionOnStreet: return ActionParameters.IsLastPlayersActionOnStreet;
				default: throw new System.NotImplementedException("Should convert " + par.ToString());
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static StreetFilterOptions ConvertStreetFilterOptions(ConvertFrom2_0Lib.Old.StreetFilterOptions oldStreetOptions)
		{
			var streetOptions = new StreetFilterOptions()
			{
				Street = oldStreetOptions.Street,
				StreetDetails = ConvertStreetDetails(oldStreetOptions.StreetDetails),
				ActionRows = new List<ActionRow>()
			};
			// Each old action list becomes one ActionRow, in the same order, with every action in
			// it converted by ConvertActionInFilter.
			foreach (var actList in oldStreetOptions.Actions)
			{
				var r = new ActionRow();
				streetOptions.ActionRows.Add(r);

				r.Actions = actList.List.Select(ConvertActionInFilter).ToList();
			}

			return streetOptions;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static StreetDetails ConvertStreetDetails(ConvertFrom2_0Lib.Old.StreetDetails oldStreetDetails)
		{
			// A missing or default details block yields null, so the new options then carry no
			// street details.
			if (oldStreetDetails == null || oldStreetDetails.IsDefault)
				return null;

			return new StreetDetails()
			{
				InitialPlayersCountRange = new ConvertFrom2_0Lib.Old.Range(oldStreetDetails.PlayersLeft, oldStreetDetails.PlayersRight).ConvertRange(),
				InitialPotRange = new ConvertFrom2_0Lib.Old.Range(oldStreetDetails.InitialPotLeft, oldStreetDetails.InitialPotRight).ConvertRange()
			};
		}

		/// <summary>
		/// The left bound is copied. A right bound of -1 or double.MaxValue becomes positive
		/// infinity, so 3..-1 becomes 3..∞ while 3..10 stays 3..10.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static Range ConvertRange(this ConvertFrom2_0Lib.Old.Range oldRange)
		{
			return new Range(oldRange.Left, oldRange.Right.IsAlmostEqual(-1.0) || oldRange.Right.IsAlmostEqual(double.MaxValue) ? double.PositiveInfinity : oldRange.Right);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HandStrengthFilter ConvertHandStrengthFilter(ConvertFrom2_0Lib.Old.HandStrengthFilter oldHs)
		{
			HandStrengthFilter handStrengthFilter = null;
			// IsFullPreflopRange is true when every preflop entry is set, including an empty
			// range, because All returns true on no elements. A blank SystemStr gives an empty
			// card.
			handStrengthFilter = new HandStrengthFilter()
			{
				PreflopRange = oldHs.PreflopRange,
				IsFullPreflopRange = oldHs.PreflopRange.All(x => x),
				Card = !string.IsNullOrWhiteSpace(oldHs.SystemStr) ? ConvertExpressionToCard(oldHs.SystemStr, oldHs.DicId_HandStrengthCell) :
															new HandStrengthCard()
			};

			// When the parsed card holds a single item that is itself a card, the wrapper is
			// dropped. For example, "(1&2)" parses to an outer card holding one inner card (cell
			// 1, And, cell 2), and that inner card becomes the filter's card.
			if (handStrengthFilter.Card != null
				&& handStrengthFilter.Card.Items.Count == 1 && handStrengthFilter.Card.Items.First() is HandStrengthCard)
			{
				handStrengthFilter.Card = handStrengthFilter.Card.Items[0] as HandStrengthCard;
			}

			return handStrengthFilter;
		}

		/// <summary>
		/// Builds a flat item list from left to right: &amp;, ! and | become operator items, and a
		/// digit run becomes the dicCells entry with that key. A bracketed part becomes a nested
		/// card if it holds &amp; or |, a negated cell if it holds only !, and otherwise a plain
		/// cell. For example, "1&amp;!2" gives cell 1, And, Not, cell 2.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HandStrengthCard ConvertExpressionToCard(string expression, Dictionary<int, ConvertFrom2_0Lib.Old.HandStrengthFilterCell> dicCells)
		{
			expression = expression.Replace(" ", "");
			expression = AddScopesForOr(expression);

			var card = new HandStrengthCard();

			for (int i = 0; i < expression.Length; i++)
			{
				string ch = expression[i].ToString();

				if (ch == "(")
				{
					string exInScope = GetExpressionInScopes(expression, i);

					// Jumps to the closing bracket, which the loop increment then steps past. For
					// "(12)&3" at i=0 the inner text is "12", i becomes 3, and the next pass reads
					// "&".
					i += exInScope.Length + 1;

					if (IsExpressionConvertableToCard(exInScope))
					{
						card.Items.Add(ConvertExpressionToCard(exInScope, dicCells));
						continue;
					}

					// A bracketed negation merges into the preceding operator: And becomes AndNot
					// and Or becomes OrNot. A preceding Not is removed, so the two negations
					// cancel. With no operator before it, a Not item is added.
					if (IsEpressionNotAndSingleCell(exInScope))
					{
						if (card.Items.LastOrDefault() is HandStrengthCardOperator)
						{
							var hsOp = card.Items.Last().Cast<HandStrengthCardOperator>();
							if (hsOp.Operator == HandStrengthOperators.And)
								hsOp.Operator = HandStrengthOperators.AndNot;
							else if (hsOp.Operator == HandStrengthOperators.Or)
								hsOp.Operator = HandStrengthOperators.OrNot;
							else if (hsOp.Operator == HandStrengthOperators.Not)
								card.Items.Remove(hsOp);
						}
						else
							card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.Not });

						card.Items.Add(ConvertExpressionToCell(exInScope.Remove("!"), dicCells));
						continue;
					}

					// Brackets holding only a number, such as "(4)", become that cell with no
					// nesting.
					card.Items.Add(ConvertExpressionToCell(exInScope, dicCells));
				}
				else if (ch == "&")
				{
					card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.And });
				}
				else if (ch == "!")
				{
					card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.Not });
				}
				else if (ch == "|")
				{
					card.Items.Add(new HandStrengthCardOperator() { Operator = HandStrengthOperators.Or });
				}
				else
				{
					// ReadInt returns the whole digit run, so i moves to the run's last digit. For
					// "12&3" at i=0 the number is 12, i becomes 1, and the loop steps onto "&". A
					// number absent from dicCells makes the indexer throw KeyNotFoundException.
					int numOfCell = ReadInt(expression, i);
					i += numOfCell.ToString().Length - 1;
					card.Items.Add(ConvertHandStrengthCell(dicCells[numOfCell]));
				}
			}

			return card;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HandStrengthCardCell ConvertExpressionToCell(string expression, Dictionary<int, ConvertFrom2_0Lib.Old.HandStrengthFilterCell> dicCells)
		{
			// ReadInt skips leading non-digits such as "!", so the first number in the text
			// selects the cell.
			return ConvertHandStrengthCell(dicCells[ReadInt(expression, 0)]);
		}

		/// <summary>
		/// Skips characters up to the first digit, collects the digits that follow, and stops at
		/// the next non-digit; for "!!25&amp;3" from index 0 it returns 25. With no digit, str
		/// stays null and int.Parse throws ArgumentNullException.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static int ReadInt(string systemStr, int index)
		{
			string digits = "0123456789";
			string str = null;
			bool flag = false;
			for (int i = index; i < systemStr.Length; i++)
			{
				if (digits.Contains(systemStr[i]))
				{
					str += systemStr[i].ToString();
					flag = true;
				}
				else if (flag)
					break;
			}
			return int.Parse(str);
		}

		/// <summary>
		/// Returns the text between the bracket at openScopeIndex and its matching close, tracking
		/// nesting with counter and keeping inner brackets. For "(1&amp;(2|3))&amp;4" from 0 it
		/// returns "1&amp;(2|3)". "()" returns null, and an unmatched bracket returns the rest of
		/// the string.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetExpressionInScopes(string systemStr, int openScopeIndex)
		{
			int counter = 0;
			string str = null;
			for (int i = openScopeIndex + 1; i < systemStr.Length; i++)
			{
				if(systemStr[i] == '(')
					counter += 1;
				else if(systemStr[i] == ')')
				{
					if(counter == 0)
						return str;
					else
						counter -= 1;
				}
				str += systemStr[i].ToString();
			}

			return str;
		}

		/// <summary>
		/// Works on a copy. At each '|' it inserts "(" just after it and ")" one position before
		/// it, then scans both ways to add a matching bracket on each side.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string AddScopesForOr(string systemStr)
		{
			string str = systemStr;
			for (int indOr = 0; indOr < str.Length; indOr++)
			{
				if (str[indOr] == '|')
				{
					str = str.Insert(indOr + 1, "(");
					str = str.Insert(indOr - 1, ")");
					bool pairOp = false;
					// Scans right, using a single flag to pair a "(" with the next ")". It inserts
					// ")" at the first unpaired ")" or, on reaching the final character, at that
					// position.
					for (int indStar = indOr + 2; indStar < str.Length; indStar++)
					{
						if (str[indStar] == '(')
						{
							pairOp = true;
						}
						else if (str[indStar] == ')')
						{
							if (pairOp)
							{
								pairOp = false;
							}
							else
							{
								str = str.Insert(indStar, ")");
								break;
							}
						}
						if (indStar == str.Length - 1)
						{
							str = str.Insert(indStar, ")");
							break;
						}
					}

					bool pairCl = false;
					// Scans left with the same single-flag pairing. It inserts "(" at the first
					// unpaired "(" or at the start of the string.
					for (int indClose = indOr - 1; indClose >= 0; indClose--)
					{
						if (str[indClose] == ')')
							pairCl = true;
						else if (str[indClose] == '(')
						{
							if (!pairCl)
							{
								str = str.Insert(indClose, "(");
								// Two characters now sit ahead of the '|', the ")" and this "(",
								// so indOr moves by two to stay on it.
								indOr += 2;
								break;
							}
							else
								pairCl = false;
						}
						if (indClose == 0)
						{
							str = str.Insert(indClose, "(");
							indOr += 2;
							break;
						}
					}
				}
			}

			return str;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsExpressionConvertableToCard(string expression)
		{
			// Bracketed text holding & or | needs its own nested card rather than a single cell.
			return expression.Contains("|") || expression.Contains("&");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static bool IsEpressionNotAndSingleCell(string expression)
		{
			// Matches bracketed text with ! but no & or |, such as "!7", which the caller folds
			// into the preceding operator.
			return !expression.Contains("|") && !expression.Contains("&") && expression.Contains("!");
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static HandStrengthCardCell ConvertHandStrengthCell(ConvertFrom2_0Lib.Old.HandStrengthFilterCell oldCell)
		{
			// The board masks are always converted.
			var cell = new HandStrengthCardCell()
			{
				FlopBoardMask = oldCell.FlopBoardMask.ConvertFlopBoard(),
				TurnBoardMask = oldCell.TurnBoardMask.ConvertTurnBoard(),
				RiverBoardMask = oldCell.RiverBoardMask.ConvertRiverBoard()
			};

			// The single old hand value mask goes to the flop, turn or river mask according to
			// HandValueStreet. With no street, or any other street value, no hand value mask is
			// set.
			if (oldCell.HandValueStreet.HasValue)
			{
				if (oldCell.HandValueStreet.Value == Streets.Flop)
					cell.FlopHandValueMask = oldCell.HandValueMask.ConvertHandValues();
				else if (oldCell.HandValueStreet.Value == Streets.Turn)
					cell.TurnHandValueMask = oldCell.HandValueMask.ConvertHandValues();
				else if (oldCell.HandValueStreet.Value == Streets.River)
					cell.RiverHandValueMask = oldCell.HandValueMask.ConvertHandValues();
			}

			return cell;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static HandValues ConvertHandValues(this ConvertFrom2_0Lib.Old.HandValues a)
		{
			var result = new HandValues();
			// Each flag from EnumHelper.GetFlags is matched by name and ORed into a result that
			// starts at the zero value. The merged TwoPairOrTrips flag expands to TwoPairs, Trips
			// and Set, and any other unmatched flag throws.
			foreach (ConvertFrom2_0Lib.Old.HandValues x in ZenreVex.Common.EnumHelper.GetFlags(a))
			{
				HandValues hv;
				if (Enum.TryParse(x.ToString(), out hv))
					result |= hv;
				else if (x == ConvertFrom2_0Lib.Old.HandValues.TwoPairOrTrips)
				{
					result |= HandValues.TwoPairs;
					result |= HandValues.Trips;
					result |= HandValues.Set;
				}
				else
					throw new System.NotImplementedException("Should convert " + x);
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static FlopBoard ConvertFlopBoard(this ConvertFrom2_0Lib.Old.FlopBoard a)
		{
			var result = new FlopBoard();
			// Uses the same name-first mapping, with grouped ranks split into one flag per rank;
			// for example, HighCardT8 becomes HighCardT, HighCard9 and HighCard8. When overlapping
			// groups such as HighCardT8 and HighCard98 are both set, the repeated OR leaves shared
			// flags set once.
			foreach (var x in ZenreVex.Common.EnumHelper.GetFlags(a))
			{
				FlopBoard hv;
				if (Enum.TryParse(x.ToString(), out hv))
					result |= hv;
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.HighCardQJ)
				{
					result |= FlopBoard.HighCardQ;
					result |= FlopBoard.HighCardJ;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.SecondCardQJ)
				{
					result |= FlopBoard.SecondCardQ;
					result |= FlopBoard.SecondCardJ;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.ThirdCardQJ)
				{
					result |= FlopBoard.ThirdCardQ;
					result |= FlopBoard.ThirdCardJ;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.HighCardT8)
				{
					result |= FlopBoard.HighCardT;
					result |= FlopBoard.HighCard9;
					result |= FlopBoard.HighCard8;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.HighCard98)
				{
					result |= FlopBoard.HighCard9;
					result |= FlopBoard.HighCard8;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.SecondCardT8)
				{
					result |= FlopBoard.SecondCardT;
					result |= FlopBoard.SecondCard9;
					result |= FlopBoard.SecondCard8;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.SecondCard98)
				{
					result |= FlopBoard.SecondCard9;
					result |= FlopBoard.SecondCard8;
				}
				else if (x == ConvertFrom2_0Lib.Old.FlopBoard.ThirdCardT8)
				{
					result |= FlopBoard.ThirdCardT;
					result |= FlopBoard.ThirdCard9;
					result |= FlopBoard.ThirdCard8;
				}
				else
					throw new System.NotImplementedException("Should convert " + x);
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static TurnBoard ConvertTurnBoard(this ConvertFrom2_0Lib.Old.TurnBoard a)
		{
			var result = new TurnBoard();
			// Old A maps to TurnCardA, KJ to the K, Q and J flags, and TLower to T, 9, 8 and
			// TurnCard72; other unmatched flags throw.
			foreach (var x in ZenreVex.Common.EnumHelper.GetFlags(a))
			{
				TurnBoard hv;
				if (Enum.TryParse(x.ToString(), out hv))
					result |= hv;
				else if (x == ConvertFrom2_0Lib.Old.TurnBoard.A)
					result |= TurnBoard.TurnCardA;
				else if (x == ConvertFrom2_0Lib.Old.TurnBoard.KJ)
				{
					result |= TurnBoard.TurnCardK;
					result |= TurnBoard.TurnCardQ;
					result |= TurnBoard.TurnCardJ;
				}
				else if (x == ConvertFrom2_0Lib.Old.TurnBoard.TLower)
				{
					result |= TurnBoard.TurnCardT;
					result |= TurnBoard.TurnCard9;
					result |= TurnBoard.TurnCard8;
					result |= TurnBoard.TurnCard72;
				}
				else
					throw new System.NotImplementedException("Should convert " + x);
			}

			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private static RiverBoard ConvertRiverBoard(this ConvertFrom2_0Lib.Old.RiverBoard a)
		{
			var result = new RiverBoard();
			// Handles the river card the same way as the turn: A, KJ and TLower expand into
			// RiverCard flags, and any other flag maps by name or throws.
			foreach (var x in ZenreVex.Common.EnumHelper.GetFlags(a))
			{
				RiverBoard hv;
				if (Enum.TryParse(x.ToString(), out hv))
					result |= hv;
				else if (x == ConvertFrom2_0Lib.Old.RiverBoard.A)
					result |= RiverBoard.RiverCardA;
				else if (x == ConvertFrom2_0Lib.Old.RiverBoard.KJ)
				{
					result |= RiverBoard.RiverCardK;
					result |= RiverBoard.RiverCardQ;
					result |= RiverBoard.RiverCardJ;
				}
				else if (x == ConvertFrom2_0Lib.Old.RiverBoard.TLower)
				{
					result |= RiverBoard.RiverCardT;
					result |= RiverBoard.RiverCard9;
					result |= RiverBoard.RiverCard8;
					result |= RiverBoard.RiverCard72;
				}
				else
					throw new System.NotImplementedException("Should convert " + x);

			}

			return result;
		}
	}
}
