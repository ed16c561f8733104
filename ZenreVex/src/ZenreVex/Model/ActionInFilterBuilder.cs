/*
 * Assembles one ActionInFilter through chained calls: each property getter or method changes the
 * single filter held by the builder and returns the builder, so a chain such as
 * Villain.Raise.With(par, 1).PlayerId(3) sets the side, the type, a parameter and the player in
 * turn. Build hands back that same instance rather than a copy.
 */
using Common;
using ZenreVex.Poker;

namespace ZenreVex.Model
{
    public class ActionInFilterBuilder
    {
        /// <summary>
        /// There is one instance per builder, so any call made on this builder after Build still
        /// changes the object Build already returned.
        /// </summary>
        private ActionInFilter _filter = new ActionInFilter();

        public ActionInFilterBuilder Villain
        {
            get
            {
                _filter.IsPlayersAction = false;
                return this;
            }
        }

        public ActionInFilterBuilder Player
        {
            get
            {
                _filter.IsPlayersAction = true;
                return this;
            }
        }

        public ActionInFilterBuilder With(ActionParameters par, double value)
        {
            _filter.Pars.AddOrSet(par, value);
            return this;
        }

        public ActionInFilterBuilder Raise
        {
            get
            {
                // Reading any of the five type properties overwrites Type, so in a chain the last
                // one read wins: Raise.Call leaves Type as Call.
                _filter.Type = ActionTypes.Raise;
                return this;
            }
        }

        public ActionInFilterBuilder Call
        {
            get
            {
                _filter.Type = ActionTypes.Call;
                return this;
            }
        }

        public ActionInFilterBuilder Fold
        {
            get
            {
                _filter.Type = ActionTypes.Fold;
                return this;
            }
        }

        public ActionInFilterBuilder Bet
        {
            get
            {
                _filter.Type = ActionTypes.Bet;
                return this;
            }
        }

        public ActionInFilterBuilder Check
        {
            get
            {
                _filter.Type = ActionTypes.Check;
                return this;
            }
        }

        public ActionInFilterBuilder PlayerId(int id)
        {
            _filter.PlayerId = id;
            return this;
        }

        public ActionInFilter Build()
        {
            return _filter;
        }
    }
}
