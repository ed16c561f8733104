namespace ConvertFrom2_0Lib;

using System;
using System.IO;
using Common;

/// <summary>
/// Converts the files of an object whose class was refactored since version 2.0: each file is read as the old class,
/// given to the conversion (which saves the new object) and then deleted, so that it is converted once.
/// </summary>
public static class RefactoredObjectConverter
{
    /// <summary>
    /// Converts every file with the extension in the folder (and its subfolders when includeSubDirectories); a file that
    /// cannot be read or converted is logged and left where it is. Nothing is done when the folder does not exist.
    /// Whether every file was converted (the folder may then be deleted: no file left in it is lost).
    /// </summary>
    public static bool ConvertAll<TOld>(
        string directory,
        string extension,
        Action<TOld> convert,
        bool includeSubDirectories,
        ISaveLoadObjectService loadObjectService
    )
    {
        if (!Directory.Exists(directory))
        {
            return true;
        }
        var allConverted = true;
        var files = Directory.GetFiles(
            directory,
            "*" + extension,
            includeSubDirectories ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly
        );
        foreach (var file in files)
        {
            // "*.cm" also finds "*.cm2" on Windows: the new files may lie beside the old ones
            if (!string.Equals(Path.GetExtension(file), extension, StringComparison.OrdinalIgnoreCase))
            {
                continue;
            }
            try
            {
                var oldObject = loadObjectService.LoadObject<TOld>(file);
                convert(oldObject);
                File.Delete(file);
            }
            catch (Exception e)
            {
                Logger.Main.LogException($"Error when convert {typeof(TOld)} from \n{file}", e);
                allConverted = false;
            }
        }
        return allConverted;
    }
}
