using System;

namespace JalriVo.LiveActions
{
    /// <summary>
    /// Saves the text of live hands
    /// </summary>
    public interface ILiveHandsSaver
    {
        /// <summary>
        /// Takes the hand's text with the date, table and room it was played at.
        /// </summary>
        void SaveLiveHh(string hh, DateTime datePlayed, string tableName, string roomName);
    }
}
