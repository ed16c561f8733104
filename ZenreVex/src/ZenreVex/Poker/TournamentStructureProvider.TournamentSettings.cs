namespace ZenreVex.Poker
{
    public partial class TournamentStructureProvider
    {
        private partial class TournamentSettings
        {
            /// <summary>
            /// Share of the prize pool paid for place on a table of tableSize players
            /// </summary>
            public TournamentSettings(int tableSize, int place, double percentage)
            {
                // All three values are stored as given, with no range check. There is one settings
                // object per (tableSize, place) pair.
                TableSize = tableSize;
                Place = place;
                Percentage = percentage;
            }
        }
    }
}
