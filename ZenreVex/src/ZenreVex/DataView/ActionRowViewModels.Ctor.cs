using ZenreVex.Poker;

namespace ZenreVex.DataView
{
    public partial class PreflopActionFacingViewModel
    {
        /// <summary>A preflop action faced, as the report's action filter offers it; selected when the filter holds it.</summary>
        public PreflopActionFacingViewModel(PreflopActionFacing action, bool isSelected)
        {
            Action = action;
            IsSelected = isSelected;
        }
    }

    public partial class PreflopActionRowViewModel
    {
        /// <summary>A preflop action row of the report's action filter; selected when the filter holds it.</summary>
        public PreflopActionRowViewModel(PreflopActionRows row, bool isSelected)
        {
            Row = row;
            IsSelected = isSelected;
        }
    }

    public partial class PostflopActionRowViewModel
    {
        /// <summary>A postflop action row of the report's action filter on one street; selected when the filter holds it.</summary>
        public PostflopActionRowViewModel(PostflopActionRows row, bool isSelected)
        {
            Row = row;
            IsSelected = isSelected;
        }
    }
}
