using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.FilterEditor
{
    public partial class StreetDetailsViewModel
    {
        /// <summary>The players and pot ranges of a street's filter options; IsDefault starts as the model stands.</summary>
        public StreetDetailsViewModel(StreetDetails model, Streets street)
            : base(model, false)
        {
            Street = street;
            SetModel(model);

            var defaults = new StreetDetails();
            // The field is set rather than the property, so IsDefaultChanged does not fire during
            // construction.
            isDefault = InitialPlayersCountRange.GetModel().Equals(defaults.InitialPlayersCountRange) &&
                        InitialPotRange.GetModel().Equals(defaults.InitialPotRange);
        }
    }
}
