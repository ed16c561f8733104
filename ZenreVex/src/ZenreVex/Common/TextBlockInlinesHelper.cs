/*
 * Lets a TextBlock take its content from a string of inline XAML markup through an attached
 * property. Each change wraps the string in a Span, parses it with XamlReader and replaces the
 * TextBlock's inlines with the parsed Span.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using System.Runtime.CompilerServices;

namespace ZenreVex.Common
{
    public class TextBlockInlinesHelper
    {
        /// <summary>
        /// The default is an empty string, and AffectsMeasure makes the TextBlock measure again
        /// when the markup changes.
        /// </summary>
        public static readonly DependencyProperty FormattedTextProperty = 
            DependencyProperty.RegisterAttached("FormattedText",
                typeof(string),
                typeof(TextBlockInlinesHelper),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure, FormattedTextChanged));

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetFormattedText(DependencyObject textBlock, string value)
        {
            textBlock.SetValue(FormattedTextProperty, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string GetFormattedText(DependencyObject textBlock)
        {
            return (string)textBlock.GetValue(FormattedTextProperty);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FormattedTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var textBlock = d as TextBlock;
            // On any element other than a TextBlock, the value is stored but has no effect.
            if (textBlock == null) return;

            var xaml = (string)e.NewValue;
            if (xaml == null) xaml = string.Empty;

            // The wrapper supplies the WPF presentation namespace so that bare tags such as Bold
            // parse, and xml:space keeps spaces between runs. For "a <Bold>b</Bold>" the Span
            // holds a Run and a Bold.
            xaml = string.Format("<Span xml:space=\"preserve\" xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">{0}</Span>", xaml);

            // Clearing happens before parsing, so markup that makes Load throw leaves the
            // TextBlock empty.
            textBlock.Inlines.Clear();

            using (var reader = XmlReader.Create(new System.IO.StringReader(xaml)))
            {
                var inlines = (Span)XamlReader.Load(reader);
                textBlock.Inlines.Add(inlines);
            }
        }
    }
}
