/*
 * Generic one-shot migration of a single config file: it loads the old object, converts it through
 * IOldConvert, saves the new config and then deletes the old file.
 */
namespace ConvertFrom2_0Lib;

using System;
using System.IO;
using Common;
using ZenreVex.Config;

public class ConfigConverter
{
    public static TNew ConvertConfig<TOld, TNew>(
        string relativePath,
        ISaveLoadObjectService iLoadObjectService = null
    )
        where TNew : SingleFileObject<TNew>, new()
        where TOld : Old.IOldConvert<TNew>
    {
        try
        {
            // A missing old file returns default, which is null for these class types, so calling
            // this again after a migration is harmless.
            if (!File.Exists(Environment.CurrentDirectory + relativePath))
            {
                return default;
            }
            iLoadObjectService ??= new SaveLoadObjectXML();
            var oldColorMarkers = iLoadObjectService.LoadObject<TOld>(
                Environment.CurrentDirectory + relativePath
            );
            var colorMarkers = oldColorMarkers.Convert();
            colorMarkers.Save();
            // The old file is removed only after Save succeeds; any exception skips the removal,
            // is logged and yields default.
            Common.FileHelper.RemoveIfExists(Environment.CurrentDirectory + relativePath);
            return colorMarkers;
        }
        catch (Exception e)
        {
            Logger.Main.LogException(
                $"Error when convert {typeof(TOld)} to {typeof(TNew)} from \n{relativePath}",
                e
            );
            return default;
        }
    }

    public static ConfigColorMarkers ConvertConfigColorMarkers()
    {
        return ConvertConfig<Old.ConfigColorMarkers, ConfigColorMarkers>(
            @"\Config\colorMarkers.cg"
        );
    }
}
