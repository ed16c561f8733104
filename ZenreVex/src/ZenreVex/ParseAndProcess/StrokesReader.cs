/*
 * Walks a list of text lines (strokes) one at a time, keeping a cursor Index and a StringReader
 * Current built for the stroke under it. ReadStroke is the one place the cursor moves. Every skip,
 * search and enumeration method calls it, and it also checks the registered triggers against the
 * stroke being left. Player methods need BindPlayers first, which fills the nickname lists used to
 * tell which player a stroke starts with. The enumerators are lazy and share the cursor, so the
 * reader advances only as the caller pulls items and stays on the stroke where the loop stopped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common;
using ZenreVex.ParseAndProcess.Parsers;

namespace ZenreVex.ParseAndProcess
{
    public class StrokesReader
    {
        #region Text
        private readonly IList<string> strokes;
        public int Index { get; private set; }
        public string CurrentStroke => this.strokes[this.Index];
        public bool HasCurrentStroke => this.strokes.Count > this.Index;
        public bool HasNextStroke => this.strokes.Count > this.Index + 1;
        public string NextStroke => this.strokes[this.Index + 1];
        /// <summary>
        /// The strokes list must not be empty, because Current is built from index 0 here and the
        /// indexer throws otherwise.
        /// </summary>
        public StrokesReader(IList<string> strokes, HandParseResult handParseResult)
        {
            this.Triggers = new List<IParseTrigger>();
            this.HandParseResult = handParseResult;
            this.strokes = strokes;
            this.Current = new StringReader(this.CurrentStroke, handParseResult);
        }

        /// <summary>
        /// HandParseResult stays unset here, so the readers that ReadStroke builds later get none
        /// either.
        /// </summary>
        public StrokesReader(IList<string> strokes)
        {
            this.Triggers = new List<IParseTrigger>();
            this.strokes = strokes;
            this.Current = new StringReader(this.CurrentStroke);
        }

        public StringReader First => new StringReader(this.strokes[0]);
        public StringReader Current { get; private set; } 

        public StringReader Next()
        {
            ReadStroke();
            return Current;
        }

        public StrokesReader MoveNext()
        {
            this.ReadStroke();
            return this;
        }

        /// <summary>
        /// Yields the current stroke and each following one while they start with s, moving on only
        /// when the caller asks for the next item. For ["a1","a2","b"] and "a" it yields a1 and a2
        /// and leaves Index at 2; if the last stroke matches, Index ends at Count.
        /// </summary>
        public IEnumerable<StringReader> StartedWith(string s)
        {
            if (!this.HasCurrentStroke)
                yield break;

            while (this.CurrentStroke.StartsWith(s))
            {
                yield return this.Current;
                if (!this.ReadStroke())
                    yield break;
            }
        }

        /// <summary>
        /// Unlike StartedWith, this advances before testing, so the stroke that is current at the
        /// call is never yielded.
        /// </summary>
        public IEnumerable<StringReader> NextStartedWith(string s)
        {
            while (this.ReadStroke() && this.CurrentStroke.StartsWith(s))
            {
                yield return this.Current;
            }
        }

        public StringReader ReadUntil(string s)
        {
            while (this.CurrentStroke != s && this.ReadStroke())
                ;
            return this.Current;
        }

        public StrokesReader Skip(int count)
        {
            for (var i = 0; i < count; i++)
            {
                this.ReadStroke();
            }
            return this;
        }

        /// <summary>
        /// Stops one stroke past the first match, whereas SkipUntil stops on the match itself. With
        /// ["x","stop","y"], SkipAfter leaves "y" current and SkipUntil leaves "stop".
        /// </summary>
        public StrokesReader SkipAfter(Func<string, bool> toStop)
        {
            do
            {
                if (toStop(CurrentStroke))
                {
                    this.ReadStroke();
                    break;
                }
            }
            while (this.ReadStroke());
            return this;
        }

        public StrokesReader SkipUntil(Func<string, bool> toStop)
        {
            while (this.HasCurrentStroke && !toStop(CurrentStroke) && this.ReadStroke())
                ;
            return this;
        }

        public StrokesReader BindPlayers(List<PlayerParsedData> players)
        {
            this.Players = players;
            this.PlayersSorted = players.ToList(x => x);
            // Negating the length puts longer nicknames first, and ReadPlayer takes the first
            // match in this order. If both "Bob" and "Bobby" would match a stroke, "Bobby" is
            // tried and returned first.
            this.PlayersSorted.SortBy(x => -x.Nickname.Length);
            return this;
        }

        public PlayerParsedData ReadPlayer(StringReader reader)
        {
            return reader.ReadPlayer(PlayersSorted);
        }

        private List<PlayerParsedData> Players;

        private List<IParseTrigger> Triggers;

        /// <summary>
        /// Advances before testing, so the current stroke is not considered; the inner while
        /// returns on its first pass. The returned reader starts after the nickname, and null means
        /// the end was reached without a player stroke.
        /// </summary>
        public PlayerStrokeReader NextPlayerStroke()
        {
            PlayerParsedData player = null;
            while (ReadStroke())
            {
                while ((player = ReadPlayer()) != null) 
                    return new PlayerStrokeReader(player, Current.Skip(player.Nickname.Length));
            }
            return null;
        }

        public IEnumerable<PlayerStrokeReader> PlayersStrokesUntilEnd()
        {
            return PlayersStrokesUntil(x => false);
        }

        /// <summary>
        /// toBreak is checked before each stroke, the current one included, and strokes that begin
        /// with no known player are passed over without yielding.
        /// </summary>
        public IEnumerable<PlayerStrokeReader> PlayersStrokesUntil(Func<StringReader, bool> toBreak)
        {
            while (!toBreak(Current))
            {
                PlayerParsedData player;
                if ((player = ReadPlayer()) != null)
                {
                    yield return new PlayerStrokeReader(player, Current.Skip(player.Nickname.Length));
                }
                if (!ReadStroke())
                    yield break;
            }
        }

        /// <summary>
        /// The HasCurrentStroke check covers a reader that is already past the end, which then
        /// yields nothing.
        /// </summary>
        public IEnumerable<StringReader> NextStrokesUntilEnd()
        {
            while (true)
            {
                if (HasCurrentStroke)
                    yield return Current;
                if (!ReadStroke())
                    yield break;
            }
        }

        public IEnumerable<StringReader> NextStrokesUntil(Func<StringReader, bool> toBreak)
        {
            while (!toBreak(Current))
            {
                if (HasCurrentStroke)
                    yield return Current;
                if (!ReadStroke())
                    yield break;
            }
        }

        public IEnumerable<ActionStrokeReader> ActionStrokesUntilEnd()
        {
            return ActionStrokesUntil(x => false);
        }

        public IEnumerable<ActionStrokeReader> ActionStrokesUntil(Func<StringReader, bool> toBreak)
        {
            while (!toBreak(Current))
            {
                var player = ReadPlayer();
                if (player != null)
                {
                    yield return new ActionStrokeReader(player, Current.Skip(player.Nickname.Length));
                }
                if (!ReadStroke())
                    yield break;
            }
        }

        public StrokesReader ReadToEnd()
        {
            while (ReadStroke())
                ;
            return this;
        }

        /// <summary>
        /// Once Index reaches Count it stays there, every later call returns false, and Current
        /// keeps the last stroke's reader. Triggers are checked against the stroke being left,
        /// before Index moves, and any whose Check returns true is removed from the list.
        /// </summary>
        public bool ReadStroke()
        {
            if (!HasCurrentStroke)
                return false;
            this.Triggers.RemoveAll(x => x.Check());
            Index++;
            if (!HasCurrentStroke)
                return false;
            Current = new StringReader(CurrentStroke, HandParseResult);
            return true;
        }

        protected HandParseResult HandParseResult;

        public virtual PlayerParsedData ReadPlayer()
        {
            return PlayersSorted.FirstOrDefault(a => Current.Next(a.Nickname));
        }

        public List<PlayerParsedData> PlayersSorted;

        /// <summary>
        /// The condition reads CurrentStroke when ReadStroke checks it, not at registration, so it
        /// is first tested against the stroke that is current at the next ReadStroke call.
        /// </summary>
        public StrokesReader OnStartsWith(string s, Action<StrokesReader> action)
        {
            Triggers.Add(new ParseTrigger(() => CurrentStroke.StartsWith(s), () => action(this)));
            return this;
        }

        /// <summary>
        /// Players is only set by BindPlayers, so that call must come first.
        /// </summary>
        public void RemoveSitoutedPlayers()
        {
            Players.ToList(x => x.IsSittingOut == true).ForEach(a =>
            {
                Players.Remove(a);
                PlayersSorted.Remove(a);
            });
        }
        #endregion
    }
}
