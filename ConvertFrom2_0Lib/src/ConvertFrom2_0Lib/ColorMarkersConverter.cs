/*
 * Migrates per-player color markers from old XML .cm files into the new model. ConvertColorMarkers
 * feeds each loaded old marker to the private ConvertColorMarker overload. That overload maps the
 * marker, reconciles it with the shared ConfigColorMarkers list and saves one JSON file per
 * player.
 */
namespace ConvertFrom2_0Lib;

using System;
using System.Linq;
using Common;
using ZenreVex.Config;
using ZenreVex.Model;
using ZenreVex.Poker;

public class ColorMarkersConverter
{
    public void ConvertColorMarkers()
    {
        var colorMarkersPath = PathsProvider.GetAbsoluteDir<PlayerColorMarker>();
        DirectoryHelper.CreateIfNotExists(colorMarkersPath);
        // The method group resolves to the private overload taking Old.PlayerColorMarker, because
        // the type argument fixes the delegate's parameter type.
        RefactoredObjectConverter.ConvertAll<
            Old.PlayerColorMarker
        >(
            Environment.CurrentDirectory + "\\ColorMarkers",
            ".cm",
            ConvertColorMarker,
            false,
            new SaveLoadObjectXML()
        );
    }

    public PlayerColorMarker ConvertPlayerColorMarker(Old.PlayerColorMarker oldMarker)
    {
        var pcm = new PlayerColorMarker()
        {
            Player = new NicknameRoom()
            {
                Nickname = oldMarker.Player.Nickname,
                Room = oldMarker.Player.Room
            },
            ColorMarker = ConvertColorMarker(oldMarker.ColorMarker)
        };
        return pcm;
    }

    public ColorMarker ConvertColorMarker(Old.ColorMarker oldMarker)
    {
        var cm = new ColorMarker()
        {
            Color = oldMarker.Color,
            Description = oldMarker.Description,
            Id = oldMarker.Id,
            IsReg = oldMarker.IsReg
        };
        return cm;
    }

    public void ConvertColorMarkersConfig() { }

    private void ConvertColorMarker(Old.PlayerColorMarker oldMarker)
    {
        PlayerColorMarker pcm = ConvertPlayerColorMarker(oldMarker);
        // An existing marker matches on equal Id, or on equal Color together with equal IsReg,
        // since && binds tighter than ||.
        var cm = ConfigColorMarkers.I.ColorMarkers.FirstOrDefault(
            x =>
                x.Id.Equals(oldMarker.ColorMarker.Id)
                || x.Color == oldMarker.ColorMarker.Color
                    && x.IsReg == oldMarker.ColorMarker.IsReg
        );
        // On a match the player takes the configured marker's values, so no duplicate entry is
        // added to the config.
        if (cm != null)
        {
            pcm.ColorMarker.Id = cm.Id;
            pcm.ColorMarker.Color = cm.Color;
            pcm.ColorMarker.IsReg = cm.IsReg;
            pcm.ColorMarker.Description = cm.Description;
        }
        else
        {
            // An unknown marker is appended and the config is saved at once, so later players with
            // the same marker match this entry.
            ConfigColorMarkers.I.ColorMarkers.Add(pcm.ColorMarker);
            ConfigColorMarkers.I.Save();
        }
        // The file name is the sanitized nickname, a comma, the room abbreviation and the
        // PlayerColorMarker extension.
        new SaveLoadObjectJson().SaveObject(
            PathsProvider.GetAbsoluteDir<PlayerColorMarker>()
                + "\\"
                + FileHelper.ReplaceRestrictedCharsInFileName(pcm.Player.Nickname)
                + ","
                + pcm.Player.Room.ToAbbreviation()
                + PathsProvider.GetExtension<PlayerColorMarker>(),
            pcm
        );
    }
}
