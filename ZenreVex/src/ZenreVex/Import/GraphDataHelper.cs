/*
 * Declares a public class in the import namespace that has no members.
 */
using Common;
using Npgsql;
using ZenreVex.Poker;

namespace ZenreVex.Import
{
    public class GraphDataHelper
    {

    }
}
