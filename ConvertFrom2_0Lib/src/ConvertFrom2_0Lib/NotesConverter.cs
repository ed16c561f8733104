/*
 * Migrates player notes from the "*.h2nnote" XML files under the working directory's Notes folder
 * into the PlayerNotesSaveLoad store, deleting each file once its note is saved.
 */
namespace ConvertFrom2_0Lib;

using System;
using System.IO;
using Common;
using ZenreVex.Database;

public class NotesConverter
{
    public static void ConvertAllNotes()
    {
        var folder = Environment.CurrentDirectory + @"\Notes";
        if (Directory.Exists(folder))
        {
            var noteFiles = Directory.GetFiles(folder, "*.h2nnote", SearchOption.AllDirectories);
            for (var i = 0; i < noteFiles.Length; i++)
            {
                var oldFile = noteFiles[i];

                var oldNote = new SaveLoadObjectXML().TryLoadObject<ZenreVex.DataModel.PlayerNotes>(
                    oldFile
                );
                // Files that fail to load stay on disk, so a later run tries them again.
                if (oldNote != null)
                {
                    new PlayerNotesSaveLoad().SaveNotes(oldNote);
                    // Deleting only after SaveNotes returns keeps the old file if saving throws.
                    File.Delete(oldFile);
                }
            }
        }
    }
}
