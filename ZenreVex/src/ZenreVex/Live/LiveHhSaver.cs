/*
 * Appends a hand history text to a text file named after the table, in folders for room, year,
 * month and day under Directory, creating the folders first.
 */
using System;
using System.IO;
using Common;
using JalriVo.LiveActions;

namespace ZenreVex.Live
{
    public class LiveHhSaver : ILiveHandsSaver
    {
        public string Directory;

        private static string GetLogFileName(string hh, DateTime date, string tableName, string roomName)
        {
            // The path is relative with backslash separators; month and day are not zero-padded,
            // so the third month gives folder "3".
            return string.Format(
                "{0}\\{1}\\{2}\\{3}\\{4}.txt", roomName, date.Year, date.Month, date.Day, tableName);
        }

        public void SaveLiveHh(string hh, DateTime datePlayer, string tableName, string roomName)
        {
            string path = string.Format("{0}\\{1}", Directory, GetLogFileName(hh, datePlayer, tableName, roomName));
            DirectoryHelper.CreateIfNotExists(FileHelper.GetDirFromPath(path));
            // Existing files get two newlines before the new hand, so hands are separated by a
            // blank line and a new file does not start with one.
            if (File.Exists(path))
            {
                File.AppendAllText(path, Environment.NewLine + Environment.NewLine + hh);
            }
            else
            {
                File.AppendAllText(path, hh);
            }
        }
    }
}
