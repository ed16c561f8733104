namespace ZenreVex.ParseAndProcess
{
    public partial class ActionInHand
    {
        /// <summary>
        /// What the parser read of the action; null for an action that comes otherwise (live, HUD messages).
        /// </summary>
        public ActionParsedData ParsedData;

        /// <summary>
        /// In a hand read while played: the player whose turn it is after this action.
        /// </summary>
        public PlayerInHand NextPlayerToAct;

        /// <summary>
        /// Leaves ParsedData null, for actions that are not parsed.
        /// </summary>
        public ActionInHand()
        {
        }

        /// <summary>
        /// The action as parsed; a type the history leaves out (an all-in only) is found by Hand.Process.
        /// </summary>
        public ActionInHand(ActionParsedData parsedData)
        {
            ParsedData = parsedData;
            Nickname = parsedData.Nickname;
            // A missing type falls to the default ActionTypes value, a missing amount to 0, and a
            // missing all-in flag to false.
            Type = parsedData.Type ?? default(Poker.ActionTypes);
            Amount = parsedData.Amount ?? 0;
            Street = parsedData.Street;
            IsAllin = parsedData.IsAllin ?? false;
        }
    }
}
