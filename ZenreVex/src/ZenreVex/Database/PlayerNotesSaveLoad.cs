/*
 * Loads and saves one player's notes as a single file named from the nickname and room
 * abbreviation, with restricted characters replaced. Saving with empty notes deletes the file
 * instead of writing one. A static lock shared by every instance serializes saves and deletes,
 * while loads take no lock.
 */
using Common;
using ZenreVex.DataModel;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Database
{
  public class PlayerNotesSaveLoad : IItemLoader<NicknameRoom, PlayerNotes>
  {
    private static readonly object m_saveLock = new object();

    public PlayerNotes LoadItem(NicknameRoom player)
    {
      return new SaveLoadObjectProto().TryLoadObject<PlayerNotes>(GetPath(player));
    }

    public void SaveNotes(PlayerNotes notes)
    {
      lock (m_saveLock)
      {
        if (notes.IsEmpty())
        {
          FileHelper.RemoveIfExists(GetPath(notes.Player));
          return;
        }

        new SaveLoadObjectProto().SaveObject(GetPath(notes.Player), notes);
      }
    }

    public string GetPath(NicknameRoom player)
    {
      return PathsProvider.GetAbsoluteDir<PlayerNotes>() + @"\" + GetFileName(player) + PathsProvider.GetExtension<PlayerNotes>();
    }

    public string GetFileName(NicknameRoom player)
    {
      return FileHelper.ReplaceRestrictedCharsInFileName(player.Nickname + "," + player.Room.ToAbbreviation());
    }
  }
}
