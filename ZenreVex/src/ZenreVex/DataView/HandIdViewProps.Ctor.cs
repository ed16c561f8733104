using ZenreVex.DataView.Controls;

namespace ZenreVex.DataView
{
    public partial class HandIdViewProps
    {
        /// <summary>Props of a hand known by its id, with empty options and context, which the builder and the initializers fill.</summary>
        public HandIdViewProps()
        {
            // Options and Context are set here, so builder methods can write Context members
            // straight away.
            Options = new HandViewOptions();
            Context = new HandViewContext();
        }
    }

    public partial class HandIdViewPropsBuilder
    {
        public HandIdViewPropsBuilder(int handId)
        {
            _props = new HandIdViewProps { HandId = handId };
        }
    }
}
