using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class AutoDescriptionView
    {
        /// <summary>The description of a filter (the short one when simpleDescription), made again when the filter is saved.</summary>
        public AutoDescriptionView(Filter filter, bool simpleDescription)
        {
            // The filter may be null. OnInitialized then leaves the content empty and subscribes
            // to nothing.
            _filter = filter;
            _simpleDescription = simpleDescription;
        }
    }
}
