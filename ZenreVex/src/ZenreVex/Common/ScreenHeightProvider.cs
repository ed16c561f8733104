/*
 * XAML markup extension that returns the screen height times Ratio, read when the markup is
 * evaluated; Ratio 0.5 on a screen 1080 high gives 540, and an unset Ratio gives 0.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Markup;
using Common;

namespace ZenreVex.Common
{
    public class ScreenHeightProvider : MarkupExtension
    {
        public double Ratio { [MethodImpl(MethodImplOptions.NoInlining)] get; [MethodImpl(MethodImplOptions.NoInlining)] set; }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ScreenSizeProvider.GetScreenSize().Height * Ratio;
        }
    }
}
