/*
 * Reads the next word from the shared reader and sets the action type when the word is raise,
 * call, fold, bet or check, in singular or plural form. It returns itself so calls can be chained.
 */
using System;
using Common;
using ZenreVex.ParseAndProcess.Parsers;
using ZenreVex.Poker;

namespace ZenreVex.ParseAndProcess
{
    public partial class ActionStrokeReader
    {
        public readonly PlayerParsedData Player;
        public ActionParsedData Action;

        private readonly StringReader _reader;
        public StringReader Reader => _reader;

        public ActionStrokeReader ReadActionType()
        {
			string type = _reader.ReadWord();
			// Any other word, including an empty one, leaves the type as it was, but the word has
			// still been consumed from the reader.
			if (type == "raise" || type == "raises")
				Action.Type = ActionTypes.Raise;
			else if (type == "call" || type == "calls")
				Action.Type = ActionTypes.Call;
			else if (type == "fold" || type == "folds")
				Action.Type = ActionTypes.Fold;
			else if (type == "bet" || type == "bets")
				Action.Type = ActionTypes.Bet;
			else if (type == "check" || type == "checks")
				Action.Type = ActionTypes.Check;
            return this;
        }
    }
}
