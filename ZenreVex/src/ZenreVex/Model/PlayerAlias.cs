/*
 * Groups nickname-and-room entries under one serializable alias, builds hand filters through
 * chained calls, and tests hand numbers against a preflop range. The builder edits the Filter it
 * is given in place, so each call's effect depends on the calls made before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Model
{
    [ProtoContract]
    public class PlayerAlias : MultiEntity, IPlayersProvider, IEquatable<PlayerAlias>
    {
        [ProtoMember(1)] public List<NicknameRoom> Players = new List<NicknameRoom>();

        /// <summary>
        /// Aliases match on Id alone, whatever their player lists hold.
        /// </summary>
        public bool Equals(PlayerAlias other)
        {
            return other.Id == Id;
        }

        public bool Contains(NicknameRoom player)
        {
            return Players.Contains(player);
        }

        public override string ToString()
        {
            // The count is of the raw list, so duplicates are counted here even though GetPlayers
            // removes them.
            if (Players.Count() == 1)
            {
                return Name;
            }

            return $"{Name} ({Players.Count})";
        }

        public IEnumerable<NicknameRoom> GetPlayers()
        {
            return Players.Distinct();
        }
    }

    public class FilterBuilder
    {
        /// <summary>
        /// Must be assigned before any builder method is called, since every method edits it
        /// directly and returns the builder for chaining.
        /// </summary>
        public Filter Filter;

        public FilterBuilder WithPreflopActions(params ActionInFilter[] actions)
        {
            return WithActions(Streets.Preflop, actions);
        }

        public FilterBuilder WithActions(Streets street, params ActionInFilter[] actions)
        {
            // Drops any earlier options for this street, so the street ends up with exactly one
            // action row.
            Filter.Streets.Remove(x => x.Street == street);
            Filter.Streets.Add(new StreetFilterOptions { Street = street, ActionRows = new List<ActionRow> { new ActionRow { Actions = actions.ToList() } } });
            return this;
        }

        public FilterBuilder OrActions(Streets street, params ActionInFilter[] actions)
        {
            // Appends an alternative row, and throws if WithActions has not yet added this street.
            Filter.Streets.First(x => x.Street == street).ActionRows.Add(new ActionRow { Actions = actions.ToList() });
            return this;
        }

        public FilterBuilder WithHandDetails(params object[] options)
        {
            // Options are read as key-then-value pairs, so (option, 2) maps option to 2.0, and an
            // odd count reads past the array end.
            for (int i = 0; i < options.Length; i += 2)
            {
                Filter.HandOptions.Add(options[i].Cast<HandOptionParameters>(), Convert.ToDouble(options[i + 1]));

            }
            return this;
        }
    }

    [ProtoContract]
    public partial class PreflopRangeGroup
    {
        [ProtoMember(1)] public bool[] PreflopRange;
        [ProtoMember(3)]
        public string Name;

        public bool HitsHand(int handNumber)
        {
            // A group with no range matches no hand.
            if (PreflopRange == null)
            {
                return false;
            }
            if(PreflopRange.Length <= handNumber)
            {
                throw new InvalidOperationException($"HandNumber {handNumber} out of PreflopRange array with length {PreflopRange.Length}");
            }
            return PreflopRange[handNumber];
        }
    }
}
