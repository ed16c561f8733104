namespace ConvertFrom2_0Lib;

using System;
using System.IO;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

/// <summary>
/// Converts the color and font templates of version 2.0 (the themes whose ids the table cells name) into templates of
/// the current version, keeping their ids, so that the cells converted with those ids find them.
/// </summary>
public class TemplatesConverter
{
    /// <summary>
    /// Converts the font templates (Config\Fonts\*.font, in XML) and deletes their folder, unless a file failed to convert.
    /// </summary>
    public void ConvertFonts()
    {
        var path = Environment.CurrentDirectory + @"\Config\Fonts";
        if (!Directory.Exists(path))
            return;

        var dir = PathsProvider.GetAbsoluteDir<Template<FontOptions>>();
        DirectoryHelper.CreateIfNotExists(dir);
        var allConverted = RefactoredObjectConverter.ConvertAll<Old.ThemeFont>(path, ".font", oldFont =>
        {
            var font = ConvertThemeFont(oldFont);
            new SaveLoadObjectProto().SaveObject(dir + @"\" + font.GetFileName(), font);
        }, false, new SaveLoadObjectXML());

        if (allConverted)
            DirectoryHelper.DeleteIfExists(path);
    }

    public Template<FontOptions> ConvertThemeFont(Old.ThemeFont oldFont)
    {
        return new Template<FontOptions>(new PopupConverter().ConvertFontOptions(oldFont.FontOptions))
        {
            Id = oldFont.Id,
            Name = oldFont.Name
        };
    }

    /// <summary>
    /// The background template of the color template's color.
    /// </summary>
    public Template<CellBackground> ConvertColorThemeToBackground(Old.ThemeColor colorTemplate)
    {
        return new Template<CellBackground>(new CellBackground { Background = colorTemplate.Color })
        {
            Id = colorTemplate.Id,
            Name = colorTemplate.Name
        };
    }

    /// <summary>
    /// The border template of the color template's color (a border of one pixel, as the cells of 2.0 had).
    /// </summary>
    public Template<BorderOptions> ConvertColorThemeToTemplatedBorder(Old.ThemeColor colorTemplate)
    {
        return new Template<BorderOptions>(new BorderOptions { Brush = colorTemplate.Color, EdgeValue = 1 })
        {
            Id = colorTemplate.Id,
            Name = colorTemplate.Name
        };
    }
}
