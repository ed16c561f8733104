/*
 * Edits a GameType filter: limit kind, cash or tournament, straddle, zoom, cap, and three numeric
 * ranges. The setters keep two groups mutually exclusive. Setting any of IsNoLimit, IsLimit,
 * IsPotLimit or IsNoLimitOrPotLimit to true clears the other three. IsCash and IsTourney likewise
 * clear each other. Setting a flag to false clears nothing, so every flag in a group can be false
 * at once. SetModel loads the flags and ranges through these setters, and GetModel copies them
 * back into a GameType.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Poker;
using System.Windows;

namespace ZenreVex.Config
{
    public class GameTypeViewModel : ViewModelBase<GameType>
    {
        private bool _IsNoLimit;
        private bool _IsLimit;
        private bool _IsPotLimit;
        private bool _IsCash;
        private bool _IsTourney;
        private bool _HasStraddle;
        private bool _IsZoom;
        private bool _IsCap;

        private RangeViewModel _PlayersInHandRange;
        private RangeViewModel _TableSizeRange;
        private RangeViewModel _BBAmountRange;
        private bool _IsNoLimitOrPotLimit;

        public GameTypeViewModel(GameType model, bool setModel = true, object parent = null)
            :base(model, setModel, parent)
        {
        }

        /// <summary>
        /// Assigning through the exclusive setters means the last true flag loaded wins. Example: a
        /// model with IsNoLimit and IsPotLimit both true loads IsNoLimit=true, then IsPotLimit=true
        /// clears it, leaving only IsPotLimit. Likewise IsTourney is loaded after IsCash and wins
        /// if both are true.
        /// </summary>
        public override void SetModel(GameType model)
        {
            IsNoLimit = model.IsNoLimit;
            IsLimit = model.IsLimit;
            IsPotLimit = model.IsPotLimit;
            IsNoLimitOrPotLimit = model.IsNoLimitOrPotLimit;            
            IsCash = model.IsCash;
            IsTourney = model.IsTourney;
            IsZoom = model.IsZoom;
            IsCap = model.IsCap;
            HasStraddle = model.HasStraddlePoster;
            // Player count and table size get no open upper bound; the big-blind range keeps the
            // RangeViewModel default.
            PlayersInHandRange = new RangeViewModel(model.PlayersInHandRange) { IsRightInfinityPossible = false };
            TableSizeRange = new RangeViewModel(model.TableSizeRange) { IsRightInfinityPossible = false};
            BBAmountRange = new RangeViewModel(model.BBAmountRange);
        }

        /// <summary>
        /// Writes into and returns the given model instance. The three range properties must be
        /// non-null, as SetModel leaves them.
        /// </summary>
        public override GameType GetModel(GameType model)
        {
            model.IsNoLimit = IsNoLimit;
            model.IsLimit = IsLimit;
            model.IsPotLimit = IsPotLimit;
            model.IsCash = IsCash;
            model.IsTourney = IsTourney;
            model.IsZoom = IsZoom;
            model.IsCap = IsCap;
            model.PlayersInHandRange = PlayersInHandRange.GetModel();
            model.TableSizeRange = TableSizeRange.GetModel();
            model.BBAmountRange = BBAmountRange.GetModel();
            model.IsNoLimitOrPotLimit = IsNoLimitOrPotLimit;
            // The view-model name HasStraddle maps to the model's HasStraddlePoster.
            model.HasStraddlePoster = HasStraddle;

            return model;
        }


        public bool IsNoLimit
        {
            get { return _IsNoLimit; }
            set
            {
                // The others are cleared with false, which triggers no further clearing, so the
                // chain stops after one level. Example: with IsNoLimit true, setting IsLimit=true
                // runs IsNoLimit=false, which only stores false and raises its notification.
                if (value == true)
                {
                    IsPotLimit = false;
                    IsLimit = false;
                    IsNoLimitOrPotLimit = false;                                            
                }
                // Stored after the others are cleared, so a true value here is never overwritten
                // by the cascade.
                _IsNoLimit = value;

                RaisePropertyChanged("IsNoLimit");
            }
        }
        public bool IsLimit
        {
            get { return _IsLimit; }
            set
            {
                if (value == true)
                {
                    IsPotLimit = false;
                    IsNoLimit = false;
                    IsNoLimitOrPotLimit = false;                
                }
                _IsLimit = value;

                RaisePropertyChanged("IsLimit");
            }
        }
        public bool IsPotLimit
        {
            get{ return _IsPotLimit; }
            set
            {
                if (value == true)
                {
                    IsLimit = false;
                    IsNoLimit = false;
                    IsNoLimitOrPotLimit = false;                    
                }
                
                _IsPotLimit = value;

                RaisePropertyChanged("IsPotLimit");
            }
        }
        public bool IsCash
        {
            get { return _IsCash; }
            set
            {
                _IsCash = value;

                // The field is set before IsTourney is cleared. This order is harmless, because
                // IsTourney=false does not touch IsCash.
                if (value)
                {
                    IsTourney = false;
                }

                RaisePropertyChanged("IsCash");
            }
        }
        public bool IsTourney
        {
            get { return _IsTourney; }
            set
            {
                // The reverse order from IsCash gives the same result, because IsCash=false clears
                // nothing.
                if (value) { IsCash = false; }
                _IsTourney = value;

                RaisePropertyChanged("IsTourney");
            }
        }
        public bool HasStraddle
        {
            get { return _HasStraddle; }
            set
            {
                _HasStraddle = value;

                RaisePropertyChanged("HasStraddle");
            }
        }
        public bool IsZoom
        {
            get { return _IsZoom; }
            set
            {
                _IsZoom = value;

                RaisePropertyChanged("IsZoom");
            }
        }

        public bool IsCap
        {
            get { return _IsCap; }
            set
            {
                _IsCap = value;

                RaisePropertyChanged("IsCap");
            }
        }

        public RangeViewModel PlayersInHandRange
        {
            get { return _PlayersInHandRange; }
            set
            {
                _PlayersInHandRange = value;

                RaisePropertyChanged("PlayersInHandRange");
            }
        }
        public RangeViewModel TableSizeRange
        {
            get { return _TableSizeRange; }
            set
            {
                _TableSizeRange = value;

                RaisePropertyChanged("TableSizeRange");
            }
        }
        public RangeViewModel BBAmountRange
        {
            get { return _BBAmountRange; }
            set
            {
                _BBAmountRange = value;

                RaisePropertyChanged("BBAmountRange");
            }
        }

        /// <summary>
        /// Treated as a fourth choice alongside the three limit kinds, not as their combination.
        /// Setting it true clears IsNoLimit and IsPotLimit as well as IsLimit.
        /// </summary>
        public bool IsNoLimitOrPotLimit
        {
            get
            {
                return _IsNoLimitOrPotLimit;
            }

            set
            {
                // Assigned before the others are cleared. Their setters each write false back into
                // this field, which is safe only because the true value was already stored here.
                _IsNoLimitOrPotLimit = value;

                if (value == true)
                {
                    IsPotLimit = false;
                    IsLimit = false;
                    IsNoLimit = false;
                }
                
                RaisePropertyChanged("IsNoLimitOrPotLimit");
            }
        }
    }
}
