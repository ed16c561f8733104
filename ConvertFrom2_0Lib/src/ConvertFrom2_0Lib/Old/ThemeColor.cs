namespace ConvertFrom2_0Lib.Old;

using System;

/// <summary>
/// A color template of version 2.0 (Config\Colors\*.color, in XML): the cells that name its id take its color as
/// their background or their border's.
/// </summary>
[Serializable]
public class ThemeColor
{
    /// <summary>
    /// This is matched against TableCell.ThemeBackgroundId and ThemeBorderBrushId. One template may
    /// serve as both a background and a border.
    /// </summary>
    public int Id;

    public string Name;

    /// <summary>The color, as WPF writes it ("#FF353535", "Transparent").</summary>
    public string Color;
}

/// <summary>
/// A font template of version 2.0 (Config\Fonts\*.font, in XML): the cells that name its id take its font.
/// </summary>
[Serializable]
public class ThemeFont
{
    public int Id;

    public string Name;

    /// <summary>
    /// The initializer keeps this non-null when the XML holds no font.
    /// </summary>
    public FontOptions FontOptions = new FontOptions();
}
