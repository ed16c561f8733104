using System.Runtime.CompilerServices;

namespace ZenreVex.Config
{
    public partial class ConfigWindow
    {
        //-----------------------------------------------------------------------------
        // PUBLIC

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigWindow() : this(null)
        {
        }
    }
}
