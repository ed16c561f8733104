/*
 * Describes a TextBlock by its text and font options. GetRootView builds a new TextBlock, while
 * UpdateRootView refreshes a given view, which must be a TextBlock or the cast throws. Both finish
 * with the base SetProperties.
 */
using System.Windows;
using System.Windows.Controls;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    public class TextBlockLogical : FrameworkElementLogical
    {
        public string     Text;
        public FontOptions FontOptions;

        public TextBlockLogical()
        {
        }

        public override FrameworkElement UpdateRootView(FrameworkElement rootView)
        {
            var tb = (TextBlock)rootView;
            tb.Text = Text;
            return SetProperties(tb.WithFontOptions(FontOptions));
        }

        public override FrameworkElement GetRootView()
        {
            return SetProperties(new TextBlock{ Text = Text }.WithFontOptions(FontOptions));
        }
    }
}
