/*
 * Gets a room from a table name whose text before the first underscore is a known room
 * abbreviation. A null name, a name with no underscore or an unknown prefix gives null.
 */
using System;

namespace ZenreVex.ParseAndProcess
{
    public class PlanetConverterHelper
    {
        public static Poker.Rooms? ReadRoomConvertedFrom(string tableName)
        {
            if (tableName == null) return null;

            int firstIndexOfUnderscore = tableName.IndexOf('_');

            if (firstIndexOfUnderscore == -1) return null;

            string firstPart = tableName.Substring(0, firstIndexOfUnderscore);

            if (Poker.RoomsHelper.IsRoomAbbreviation(firstPart))
            {
                return Poker.RoomsHelper.RoomFromAbbreviation(firstPart);
            }

            return null;
        }
    }
}
