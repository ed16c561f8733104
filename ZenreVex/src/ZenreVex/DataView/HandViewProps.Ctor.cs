using ZenreVex.DataView.Controls;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public partial class HandViewProps
    {
        /// <summary>Props with empty options and context, which the builder and the initializers fill.</summary>
        public HandViewProps()
        {
            // Options and Context are always set here, so the builder and object initializers can
            // write into them without null checks.
            Options = new HandViewOptions();
            Context = new HandViewContext();
        }
    }

    public partial class HandViewPropsBuilder
    {
        /// <summary>
        /// Props start with only the hand; every other field stays at its default until a builder
        /// call sets it.
        /// </summary>
        public HandViewPropsBuilder(Hand hand)
        {
            _props = new HandViewProps { Hand = hand };
        }
    }
}
