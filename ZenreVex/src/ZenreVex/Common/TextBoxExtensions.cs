/*
 * Applies a font description to a TextBox from either FontOptions or its view model, setting the
 * same properties in both.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Common;

namespace ZenreVex.Common
{
    public static class TextBoxExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFontOptions(this TextBox tb, FontOptions font)
        {
            tb.FontSize = font.FontSize;
            tb.Foreground = font.Foreground.ToBrush();
            // The caret reuses the text brush, so caret and text share one colour.
            tb.CaretBrush = tb.Foreground;
            tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if (font.IsUnderlined)
            {
                // Only the stock underline is used; any UnderlineOffset or UnderlineOpacity in
                // FontOptions has no effect here.
                tb.TextDecorations = TextDecorations.Underline;
            }
            else
                tb.TextDecorations = null;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFontOptions(this TextBox tb, FontOptionsViewModel font)
        {
            tb.FontSize = font.FontSize;
            // A new brush is built from the colour string on each call.
            tb.Foreground = font.Foreground.ToBrush();
            tb.CaretBrush = tb.Foreground;
            tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if (font.IsUnderlined)
            {
                tb.TextDecorations = TextDecorations.Underline;
            }
            else
                tb.TextDecorations = null;
        }
    }
}
