/*
 * Groups each street's actions into keyed collections of action subsequences. BuildSubs walks the
 * streets and files every fold on its own under "F". For each ordered subset of non-fold action
 * indexes, it then gathers the nearby folds and passes them to BuildFoldsSubs, which adds the
 * subset combined with one fold or with several. Keys come from GetStreetStrAbbrByIndexes, which
 * joins short abbreviations in street order, and values come from GetActionsByIndexes.
 * IndexOnStreet values are used directly as positions in the street's action list, so the two must
 * agree.
 */
namespace ZenreVex
{
    using Common;
    using global::Common;
    using ParseAndProcess;
    using Poker;
    using PokerActionType = Poker.ActionTypes;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.CompilerServices;

    public class ActionSubsBuilder
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Dictionary<Poker.Streets, Dictionary<string, List<List<ActionInHand>>>> BuildSubs(List<StreetData> streetDatas)
        {
            Dictionary<Poker.Streets, Dictionary<string, List<List<ActionInHand>>>> dictionary = new Dictionary<Poker.Streets, Dictionary<string, List<List<ActionInHand>>>>();

            foreach (StreetData streetdata in streetDatas)
            {
                Poker.Streets street = streetdata.Street;
                List<ActionInHand> actions = streetdata.Actions;
                Dictionary<string, List<List<ActionInHand>>> hashTable = new Dictionary<string, List<List<ActionInHand>>>();
                              
                // Dictionary.Add throws if two StreetData entries name the same street.
                dictionary.Add(street, hashTable);

                // Positions of every non-fold action on the street; the ordered subsets below are
                // drawn from these.
                List<int> allAgIndexes = actions.Where(x => x.Type != PokerActionType.Fold).Select(a => a.IndexOnStreet).ToList();

                foreach (ActionInHand action in actions)
                {
                    if (action.Type == PokerActionType.Fold)
                    {
                        hashTable.AddOrAddToList("F", new List<ActionInHand> { action });
                    }
                }

                int firstNotFoldIndex = -1;

                for (int i = 0; i < actions.Count; i++)
                {
                    if (actions[i].Type != PokerActionType.Fold)
                    {
                        firstNotFoldIndex = i;
                        break;
                    }
                }

                // For each subset, folds from one position before its first action onward are
                // kept, and the scan stops at the first non-fold action past its last. With F0 R1
                // F2 C3 F4 R5 and subset [1,3], folds 0, 2 and 4 are kept and R5 ends the scan.
                foreach (List<int> sub in allAgIndexes.GetAllSubsOrdered())
                {
                    List<int> agToFoldIndexes = new List<int>();

                    foreach (ActionInHand action in actions)
                    {
                        if ((action.Type == PokerActionType.Fold) && (sub.First() - 1 <= action.IndexOnStreet))
                        {
                            agToFoldIndexes.Add(action.IndexOnStreet);
                        }
                        else if ((action.Type != PokerActionType.Fold) && (action.IndexOnStreet > sub.Last()))
                        {
                            break;
                        }
                    }

                    BuildFoldsSubs(agToFoldIndexes, sub, actions, hashTable);
                    // The subset's own entry, with no folds added.
                    hashTable.AddOrAddToList(GetStreetStrAbbrByIndexes(new List<int>(), sub, actions), GetActionsByIndexes(sub, actions));
                }
            }

            return dictionary;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void BuildFoldsSubs(List<int> foldIndexes, List<int> notFoldIndexes, List<ActionInHand> listActions, Dictionary<string, List<List<ActionInHand>>> hashTable)
        {
            // Each kept fold is first paired singly with the subset, then the fold combinations
            // from GetSubs2 are added.
            foreach (int foldIndex in foldIndexes)
            {
                List<int> sumIndexes = notFoldIndexes.ToList();
                sumIndexes.Add(foldIndex);
                hashTable.AddOrAddToList(GetStreetStrAbbrByIndexes(new List<int> { foldIndex }, notFoldIndexes, listActions), GetActionsByIndexes(sumIndexes, listActions));
            }

            foreach (List<int> foldSub in foldIndexes.GetSubs2())
            {
                // Union drops any index already in the subset before the actions are looked up.
                List<int> sumIndexes = notFoldIndexes.Union(foldSub).ToList();
                hashTable.AddOrAddToList(GetStreetStrAbbrByIndexes(foldSub, notFoldIndexes, listActions), GetActionsByIndexes(sumIndexes, listActions));
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetStreetStrAbbrByIndexes(List<int> foldIndexes, List<int> actionIndexes, List<ActionInHand> listActions)
        {
            // Starting from null means the key stays null when no action matches; otherwise
            // concatenation onto null yields just the abbreviations. The key follows listActions
            // order, not the order of the index lists.
            string key = null;

            foreach (ActionInHand action in listActions)
            {
                if (actionIndexes.Contains(action.IndexOnStreet) || foldIndexes.Contains(action.IndexOnStreet))
                {
                    key += action.ShortAbbr;
                }
            }

            return key;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static List<ActionInHand> GetActionsByIndexes(List<int> indexes, List<ActionInHand> actions)
        {
            // Sorting the indexes by their own value keeps the returned actions in street order,
            // whatever order the caller built the list in.
            return indexes.SortBy(x => x).Select(x => actions[x]).ToList();
        }
    }
}
