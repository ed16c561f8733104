/*
 * Fluent helpers that copy a font description onto TextBlock and Run elements and return the
 * element for chaining. The overloads differ by source. FontOptions overloads take an optional
 * BrushCache. A view-model variant supports only a plain underline. A FontOptions Run overload
 * without a cache converts the colour directly. Factory methods build a TextBlock or Run from a
 * string and apply the same styling.
 */
using System;
using Common;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public static class TextBlockExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock WithFontOptions(this TextBlock tb, FontOptions font, BrushCache brushCache = null)
        {
            // Without a passed cache, the shared BrushCache.Default supplies the brush, so brushes
            // come from a cache rather than being built here.
            tb.Foreground = brushCache == null ? BrushCache.Default.GetBrush(font.Foreground) : brushCache.GetBrush(font.Foreground);
            tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if (font.IsUnderlined)
            {
                // An offset near zero uses the stock underline. Otherwise a custom decoration
                // draws a 1-unit pen at that offset, using the foreground dimmed by
                // UnderlineOpacity, or the full foreground when that opacity is near zero.
                if (font.UnderlineOffset.IsAlmostZero())
                {
                    tb.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    tb.TextDecorations = new TextDecorationCollection {
                        new TextDecoration {
                            Pen = new Pen(font.UnderlineOpacity.IsAlmostZero() ? tb.Foreground : tb.Foreground.Opacity(font.UnderlineOpacity), 1),
                            PenOffset = font.UnderlineOffset
                        }
                    };
                }
            }
            else
                tb.TextDecorations = null;

            tb.FontSize = font.FontSize;
            return tb;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Run WithFontOptions(this Run run, FontOptions font, BrushCache brushCache = null)
        {
            run.FontSize = font.FontSize;
            run.Foreground = brushCache == null ? BrushCache.Default.GetBrush(font.Foreground) : brushCache.GetBrush(font.Foreground);
            run.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if (font.IsUnderlined)
            {
                if (font.UnderlineOffset.IsAlmostZero())
                {
                    run.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    run.TextDecorations = new TextDecorationCollection {
                        new TextDecoration {
                            Pen = new Pen(font.UnderlineOpacity.IsAlmostZero() ? run.Foreground : run.Foreground.Opacity(font.UnderlineOpacity), 1),
                            PenOffset = font.UnderlineOffset
                        }
                    };
                }
            }
            else
                run.TextDecorations = null;

            return run;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock WithFontOptions(this TextBlock tb, FontOptionsViewModel font)
        {
            tb.FontSize = font.FontSize;
            // Decorations are cleared first, so a non-underlined font removes any underline left
            // from earlier styling.
            tb.TextDecorations = null;

            // This variant builds a fresh brush from the colour string and ignores any offset or
            // opacity, always drawing the stock underline.
            tb.Foreground = font.Foreground.ToBrush();
            tb.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if (font.IsUnderlined)
            {
                tb.TextDecorations = TextDecorations.Underline;
            }

            return tb;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Run WithFontOptions(this Run run, FontOptions font)
        {
            run.FontSize = font.FontSize;
            // Same clearing as the TextBlock view-model overload; the underline logic below
            // matches the cached Run overload.
            run.TextDecorations = null;

            run.Foreground = font.Foreground.ToBrush();
            run.FontWeight = font.IsBold ? FontWeights.Bold : FontWeights.Normal;
            if (font.IsUnderlined)
            {
                if (font.UnderlineOffset.IsAlmostZero())
                {
                    run.TextDecorations = TextDecorations.Underline;
                }
                else
                {
                    run.TextDecorations = new TextDecorationCollection {
                        new TextDecoration {
                            Pen = new Pen(font.UnderlineOpacity.IsAlmostZero() ? run.Foreground : run.Foreground.Opacity(font.UnderlineOpacity), 1),
                            PenOffset = font.UnderlineOffset
                        }
                    };
                }
            }

            return run;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Run WithForegroundOpacity(this Run run, double opacity)
        {
            // An opacity of 1 (within tolerance) or a missing brush leaves the run untouched.
            // Otherwise the brush's string form is turned back into a brush with the opacity
            // applied, which relies on ToString yielding a parsable colour.
            if (run.Foreground != null && !opacity.IsAlmostEqual(1))
                run.Foreground = (run.Foreground.ToString()).ToBrush(opacity);
            return run;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock WithForeground(this TextBlock tb, string foreground)
        {
            if (foreground == null)
                throw new ArgumentNullException(nameof(foreground));

            tb.Foreground = foreground.ToBrush();
            return tb;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock ToTextBlock(this string str, FontOptions fontOptions, BrushCache brushCache = null)
        {
            var textBox = new TextBlock { Text = str };
            return textBox.WithFontOptions(fontOptions, brushCache);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TextBlock WithInlines(this TextBlock textBlock, params Inline[] inlines)
        {
            // Inlines are appended in argument order after any existing ones.
            inlines.ForEach(x => textBlock.Inlines.Add(x));
            return textBlock;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Run ToRun(this string str, FontOptions fontOptions, BrushCache brushCache = null)
        {
            var run = new Run { Text = str };
            // Passing brushCache, even when null, selects the cached overload rather than the
            // cache-free Run overload.
            return run.WithFontOptions(fontOptions, brushCache);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Run AddRun(this TextBlock tb, string text, FontOptions font)
        {
            // With no cache argument, this call resolves to the cache-free overload, which builds
            // the brush through ToBrush.
            var run = new Run {Text = text}.WithFontOptions(font);
            tb.Inlines.Add(run);
            return run;
        }
    }
}
