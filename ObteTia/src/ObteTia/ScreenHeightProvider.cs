/*
 * Returns the primary screen height times Ratio as a markup value; with Ratio 0.5 it gives half
 * the height.
 */
using System;
using System.Windows;
using System.Windows.Markup;

namespace ObteTia
{
    public class ScreenHeightProvider : MarkupExtension
    {
        public double Ratio { get; set; }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return SystemParameters.PrimaryScreenHeight * Ratio;
        }
    }
}
