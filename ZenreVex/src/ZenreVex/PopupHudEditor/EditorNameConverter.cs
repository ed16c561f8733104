/*
 * Maps an editor view model to its localized title: popup editors, custom or not, get one title
 * and the HUD editor another; null yields null, and any other type throws NotImplementedException.
 */
using System;
using System.Globalization;

using Common;

using ZenreVex.Properties;

namespace ZenreVex.PopupHudEditor
{
    public class EditorNameConverter : MarkupConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is PopupEditorViewModel || value is CustomPopupEditorViewModel)
                return Properties.PopupHudEditor.PopupEditor;

            if (value is HudEditorViewModel)
                return Properties.PopupHudEditor.HudEditor;

            if (value != null)
                throw new NotImplementedException();

            return null;
        }
    }
}
