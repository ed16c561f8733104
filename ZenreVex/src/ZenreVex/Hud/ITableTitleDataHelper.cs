/*
 * Turns a table window title into a TableTitleData value.
 */
using ClientServerCommon;

namespace ZenreVex.Hud
{
    public interface ITableTitleDataHelper
    {
        TableTitleData GetData(string tableTitle);
    }
}
