/*
 * Edits one bet sizing option: SetModel copies a BetSizingOption into bindable properties and new
 * RangeViewModel wrappers, and GetModel writes them back onto a model passed in. The four unit
 * flags ToPot, InM, InBB and ToPrevAction act like radio buttons: setting one to true clears the
 * other three, unless skipPropagation is on. SetModel toggles that flag, so a loaded model ends
 * with at most one unit flag set. IsAllin and IsNotAllin are separate from these flags and do not
 * clear each other.
 */
using Common;
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    public class BetSizingOptionViewModel : ViewModelBase<BetSizingOption>
    {
        /// <summary>
        /// While true, setting a unit flag to true leaves the other unit flags alone; only SetModel
        /// turns it on, and it is false at every other time.
        /// </summary>
        bool skipPropagation;

        List<ActionTypes> availableActionTypes;
        public List<ActionTypes> AvailableActionTypes
        {
            get { return availableActionTypes; }
            set { availableActionTypes = value; }
        }

        List<HandStage> availableHandStages;
        public List<HandStage> AvailableHandStages
        {
            get { return availableHandStages; }
            set { availableHandStages = value; }
        }

        string description;
        public string Description
        {
            get { return description; }
            set
            {
                description = value;
                RaisePropertyChanged("Description");
            }
        }

        ActionTypes actionType;
        public ActionTypes ActionType
        {
            get { return actionType; }
            set
            {
                actionType = value;
                RaisePropertyChanged("ActionType");
            }
        }

        HandStage handStage;
        public HandStage HandStage
        {
            get { return handStage; }
            set
            {
                handStage = value;
                RaisePropertyChanged("HandStage");
            }
        }

        RangeViewModel amountRange;
        public RangeViewModel AmountToXRange
        {
            get { return amountRange; }
            set
            {
                amountRange = value;
                RaisePropertyChanged("AmountToXRange");
            }
        }

        RangeViewModel xToEffStacksizeRange;
        public RangeViewModel EffStacksizeToXRange
        {
            get { return xToEffStacksizeRange; }
            set
            {
                xToEffStacksizeRange = value;
                RaisePropertyChanged("EffStacksizeToXRange");
            }
        }

        bool isAllin;
        public bool IsAllin
        {
            get { return isAllin; }
            set
            {
                isAllin = value;

                RaisePropertyChanged("IsAllin");
            }
        }

        bool isNotAllin;
        public bool IsNotAllin
        {
            get { return isNotAllin; }
            set
            {
                isNotAllin = value;

                RaisePropertyChanged("IsNotAllin");
            }
        }

        bool toPot;
        public bool ToPot
        {
            get { return toPot; }
            set
            {
                toPot = value;

                // Only a true value clears the other flags; setting false leaves them as they are.
                // The cleared flags are written straight to their fields, so PropertyChanged is
                // raised only for ToPot itself, and the same holds in the other three unit
                // setters.
                if (!skipPropagation && value == true)
                {
                    inBB = false;
                    inM = false;
                    toPrevAction = false;
                }
                RaisePropertyChanged("ToPot");
            }
        }

        bool inM;
        public bool InM
        {
            get { return inM; }
            set
            {
                inM = value;
                if (!skipPropagation && value == true)
                {
                    inBB = false;
                    toPot = false;
                    toPrevAction = false;
                }
                RaisePropertyChanged("InM");
            }
        }

        bool inBB;
        public bool InBB
        {
            get { return inBB; }
            set
            {
                inBB = value;
                if (!skipPropagation && value == true)
                {
                    inM = false;
                    toPot = false;
                    toPrevAction = false;
                }
                RaisePropertyChanged("InBB");
            }
        }

        bool toPrevAction;
        public bool ToPrevAction
        {
            get { return toPrevAction; }
            set
            {
                toPrevAction = value;
                if (!skipPropagation && value == true)
                {
                    inM = false;
                    toPot = false;
                    inBB = false;
                }
                RaisePropertyChanged("ToPrevAction");
            }
        }

        public BetSizingOptionViewModel()
            : base(null)
        { }

        public BetSizingOptionViewModel(BetSizingOption model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        { }

        /// <summary>
        /// Unit flags are written twice, first with clearing off and then with it on, so the
        /// model's flags are reduced to a single winner.
        /// </summary>
        public override void SetModel(BetSizingOption model)
        {
            // Suppresses the mutual clearing so the first pass copies the stored flag values
            // unchanged.
            skipPropagation = true;
            Description = model.Description;
            ActionType = model.ActionType;
            HandStage = model.HandStage;
            // Each call wraps the model's ranges in new RangeViewModel instances and replaces any
            // earlier wrappers.
            AmountToXRange = new RangeViewModel(model.AmountRange);
            EffStacksizeToXRange = new RangeViewModel(model.StacksizeToXRange);
            IsAllin = model.IsAllin;
            IsNotAllin = model.NotAllin;
            
            InM = model.InM;
            ToPot = model.ToPot;
            ToPrevAction = model.ToPrevAction;
            // From here, each flag set to true clears the others, so the writes that follow decide
            // the final unit.
            skipPropagation = false;            
            InBB = model.InBB;

            // Rewriting these after InBB lets a true InM, ToPot or ToPrevAction override InBB, and
            // the last true one wins. For example, a model with InM and ToPot both true ends with
            // only ToPot true, because setting ToPot clears inM.
            InM = model.InM;
            ToPot = model.ToPot;
            ToPrevAction = model.ToPrevAction;
        }

        /// <summary>
        /// Writes every property onto the given model and returns that same instance. The ranges
        /// are converted back through their RangeViewModel GetModel calls.
        /// </summary>
        public override BetSizingOption GetModel(BetSizingOption model)
        {
            model.Description = Description;
            model.ActionType = ActionType;
            model.HandStage = HandStage;
            model.AmountRange = AmountToXRange.GetModel();
            model.StacksizeToXRange = EffStacksizeToXRange.GetModel();
            model.IsAllin = IsAllin;
            model.NotAllin = IsNotAllin;
            model.InBB = InBB;
            model.InM = InM;
            model.ToPot = ToPot;
            model.ToPrevAction = ToPrevAction;

            return model;
        }
    }
}
