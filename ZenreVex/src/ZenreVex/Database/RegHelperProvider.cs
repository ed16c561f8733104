/*
 * Lazily resolves and caches one shared IRegHelper instance from the workflow container.
 */
using static Common.Workflow;

namespace ZenreVex.Database
{
    public class RegHelperProvider
    {
        private static IRegHelper instance;
        public static IRegHelper Current => instance ?? (instance = Get<IRegHelper>());
    }
}
