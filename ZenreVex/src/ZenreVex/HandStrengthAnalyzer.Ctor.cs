/*
 * Precomputes masks for each player of the hand: the hand value on the flop, turn and river, and
 * the board's kind on those streets. The masks are stored by nickname for later lookups.
 */
namespace ZenreVex
{
    using global::ZenreVex.Model;
    using global::ZenreVex.ParseAndProcess;
    using global::ZenreVex.Poker;

    public partial class HandStrengthAnalyzer
    {
        /// <summary>The hand strength of each player of the hand on each street it reached, with the board's kind.</summary>
        public HandStrengthAnalyzer(Hand hand)
        {
            var board = new Board(hand.Board);
            foreach (var player in hand.Players)
            {
                // The board masks depend only on the board, so every player gets the same three.
                _handMaskDict[player.Nickname] = new HandHsMask
                {
                    FlopHandValueMask = GetHandValueMaskIfReached(Streets.Flop, player, board),
                    TurnHandValueMask = GetHandValueMaskIfReached(Streets.Turn, player, board),
                    RiverHandValueMask = GetHandValueMaskIfReached(Streets.River, player, board),
                    FlopBoardMask = BoardToMaskConverter.GetFlopMask(board),
                    TurnBoardMask = BoardToMaskConverter.GetTurnMask(board),
                    RiverBoardMask = BoardToMaskConverter.GetRiverMask(board)
                };
            }
        }

        private HandValues GetHandValueMaskIfReached(Streets street, PlayerInHand player, Board board)
        {
            // A street the board never reached gives HandValues.None instead of an evaluated mask.
            // For example, a hand ended on the flop has None for turn and river.
            return board.IsEmptyOnStreet(street) ? HandValues.None : GetHandValueMask(street, player, board);
        }
    }
}
