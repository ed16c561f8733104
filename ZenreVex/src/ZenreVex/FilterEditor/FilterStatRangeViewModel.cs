/*
 * Wraps a FilterStatRange for editing. SetModel copies the model into a bindable range, a minimum
 * opportunities count and a selectable filter, and GetModel writes these back into the model it is
 * given. Each property setter raises PropertyChanged with its name as a literal string, which must
 * stay equal to the property name.
 */
using Common;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.Model;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
    public class FilterStatRangeViewModel : ViewModelBase<FilterStatRange>
    {
        private RangeViewModel mRange;

        public FilterStatRangeViewModel(FilterStatRange model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(FilterStatRange model)
        {
            // The Range of a newly constructed FilterStatRange is passed as the second argument,
            // next to the model's own range.
            Range = new RangeViewModel(model.Range, new FilterStatRange().Range)
                    {
                        IsRightInfinityPossible = false
                    };
            MinOpportuniesCount = model.MinOpportuniesCount;
            // The selected filter is looked up from the stored FilterId.
            Filter = new SelectableMultiEntityViewModel<Filter>(model.FilterId.GetEntity<Filter>(), true, null);
        }

        public override FilterStatRange GetModel(FilterStatRange model)
        {
            model.Range = Range.GetModel();
            model.MinOpportuniesCount = MinOpportuniesCount;
            // When no filter is selected, the id is stored as 0.
            model.FilterId = Filter.GetModel() != null ? Filter.GetModel().Id : 0;

            return model;
        }

        public RangeViewModel Range
        {
            get
            {
                return mRange;
            }

            set
            {
                mRange = value;
                RaisePropertyChanged("Range");
            }
        }

        private int mMinOpportuniesCount;

        public int MinOpportuniesCount
        {
            get
            {
                return mMinOpportuniesCount;
            }
            set
            {
                mMinOpportuniesCount = value;
                RaisePropertyChanged("MinOpportuniesCount");
            }
        }

        private Common.SelectableMultiEntityViewModel<Filter> mFilter;

        public SelectableMultiEntityViewModel<Filter> Filter
        {
            get
            {
                return mFilter;
            }
            set
            {
                mFilter = value;
                RaisePropertyChanged("Filter");
            }
        }
    }
}
