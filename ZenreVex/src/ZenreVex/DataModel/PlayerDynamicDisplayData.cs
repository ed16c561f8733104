/*
 * Holds a player's situation in the current hand and compares two such records value by value.
 * That situation covers the street, players left, preflop raise and call flags, effective stacks
 * and the ids of display filters the player hit. Equality ignores Player, treats the filter ids as
 * a set and compares the stack values through IsAlmostEqual. Log writes every public field by
 * reflection into the given InspectorViewerContext, then lists the name of each hit filter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using Newtonsoft.Json;

namespace ZenreVex.DataModel
{
    public class PlayerDynamicDisplayData : IEquatable<PlayerDynamicDisplayData>
    {
        /// <summary>
        /// Параметры, задающие видимую комбинацию квадратиков (не параметры квадратиков)
        /// </summary>
        public NicknameRoom Player;
        public Streets CurrentStreet;
        public int PlayersLeftCount;
        public bool IsFolded;
        public bool IsHeroFolded;
        public bool OpenRaisedPreflop;
        public bool CalledOpenRaisePreflop;
        public bool Did3betPreflop;
        public bool Called3betPreflop;
        public bool IsHeadsUpOnFlop;
        public HashSet<int> HitedDisplayFiltersIds;

        public double? EffStackOnFirstActionInBB;
        public double? EffStackOnFirstActionInM;
        public double? EffStackOnFirstActionAmongVpipedInBB;
        public double? EffStackOnFirstActionAmongVpipedInM;

        /// <summary>
        /// Records for different players can be equal, since Player is not compared; a null other
        /// is not handled.
        /// </summary>
        public bool Equals(PlayerDynamicDisplayData other)
        {
            // Equal counts plus containment both ways make this a set comparison: {1,2} and {2,1}
            // match, {1,2} and {1,3} do not.
            if (CurrentStreet != other.CurrentStreet ||
                PlayersLeftCount != other.PlayersLeftCount ||
                IsFolded != other.IsFolded ||
                IsHeroFolded != other.IsHeroFolded ||
                OpenRaisedPreflop != other.OpenRaisedPreflop ||
                CalledOpenRaisePreflop != other.CalledOpenRaisePreflop ||
                Did3betPreflop != other.Did3betPreflop ||
                Called3betPreflop != other.Called3betPreflop ||
                IsHeadsUpOnFlop != other.IsHeadsUpOnFlop ||
                HitedDisplayFiltersIds.Count != other.HitedDisplayFiltersIds.Count ||
                !HitedDisplayFiltersIds.All(x=>other.HitedDisplayFiltersIds.Contains(x)) ||
                !other.HitedDisplayFiltersIds.All(HitedDisplayFiltersIds.Contains))
            {
                return false;
            }

            // Nullable stack values are compared with the IsAlmostEqual extension instead of ==,
            // and only after all flags and filter ids match.
            if (!EffStackOnFirstActionInBB.IsAlmostEqual(other.EffStackOnFirstActionInBB) ||
                !EffStackOnFirstActionInM.IsAlmostEqual(other.EffStackOnFirstActionInM) ||
                !EffStackOnFirstActionAmongVpipedInBB.IsAlmostEqual(other.EffStackOnFirstActionAmongVpipedInBB) ||
                !EffStackOnFirstActionAmongVpipedInM.IsAlmostEqual(other.EffStackOnFirstActionAmongVpipedInM))
            {
                return false;
            }

            return true;
        }

        public void Log(InspectorViewerContext context)
        {
            context.StartGroup(Player.Nickname);
            // GetFields returns only public fields, which here is every declared field, including
            // Player and the four nullable stacks.
            var fields = typeof (PlayerDynamicDisplayData).GetFields();
            for (int i = 0; i < fields.Length; i++)
            {
                var fieldInfo = fields[i];
                // The filter id set is left out here and listed afterwards under its own group,
                // each id resolved to a name through GetEntity<Filter>().
                if (fieldInfo.FieldType == typeof (HashSet<int>))
                    continue;

                context.AppendKeyValue(fieldInfo.Name, fieldInfo.GetValue(this));
            }
            // An empty set is written as a single line, and the method returns without opening the
            // filter group.
            if (HitedDisplayFiltersIds.Count == 0)
            {
                context.AppendLine("HitedDisplayFiltersIds is empty");
                return;
            }
            context.StartGroup("HitedDisplayFiltersIds");
            HitedDisplayFiltersIds.ForEach(
                x => context.AppendLine(x.GetEntity<Filter>().Name));
        }
    }
}
