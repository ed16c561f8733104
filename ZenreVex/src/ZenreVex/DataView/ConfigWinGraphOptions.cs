using System;
using Common;
using ProtoBuf;

namespace ZenreVex.DataView
{
    /// <summary>
    /// The lines and amount units last chosen for the win graphs: one choice for the cash graphs, one for the
    /// tournament graphs; each graph's options menu saves its choice here.
    /// </summary>
    [Serializable]
    [ProtoContract]
    public class ConfigWinGraphOptions : SingleFileObject<ConfigWinGraphOptions>
    {
        static ConfigWinGraphOptions sI;

        /// <summary>
        /// Defaults fill only the sides still null after loading, so a saved cash choice survives
        /// even when no tournament choice was ever saved.
        /// </summary>
        public static ConfigWinGraphOptions I => sI ?? (sI = new ConfigWinGraphOptions().Load().WithDefaults());

        [ProtoMember(1)]
        public WinGraphOptions CashOptions;

        [ProtoMember(2)]
        public WinGraphOptions TournamentOptions;

        /// <summary>The options not saved yet: all cash lines in big blinds; the tournaments' net won in dollars.</summary>
        private ConfigWinGraphOptions WithDefaults()
        {
            CashOptions = CashOptions ?? new WinGraphOptions
            {
                IsNetWonShown = true,
                IsWonWithoutSdShown = true,
                IsWonAtSdShown = true,
                IsAllinEvShown = true,
                AmountUnits = AmountUnits.BigBlind
            };
            TournamentOptions = TournamentOptions ?? new WinGraphOptions
            {
                IsNetWonShown = true,
                AmountUnits = AmountUnits.USD
            };
            return this;
        }

        public WinGraphOptions GetOptions(bool isTourneysGraph) => isTourneysGraph ? TournamentOptions : CashOptions;

        /// <summary>
        /// Returns this so calls can be chained; this method only sets the field and writes nothing
        /// to the file.
        /// </summary>
        public ConfigWinGraphOptions SetOptions(WinGraphOptions options, bool isTourneysGraph)
        {
            if (isTourneysGraph)
                TournamentOptions = options;
            else
                CashOptions = options;
            return this;
        }
    }
}
