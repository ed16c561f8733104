/*
 * Declares ArrayPush, an internal class with no members.
 */
using System.Runtime.CompilerServices;
using Npgsql;

namespace ZenreVex.DatabaseUpdater.UpdateScripts
{
    internal class ArrayPush
    {
    }
}
