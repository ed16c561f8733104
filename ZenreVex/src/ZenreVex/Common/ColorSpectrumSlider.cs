/*
 * A slider whose Value picks a hue and publishes the matching fully saturated, full-brightness
 * color through SelectedColor, beside a vertical gradient drawn into the templated rectangle. Once
 * the template is applied, the rectangle part is fetched, the gradient is built from ColorHelper's
 * HSV spectrum, and the value handler runs once so SelectedColor matches the starting Value before
 * any drag.
 */
using Common;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace ZenreVex.Common
{
    [TemplatePart(Name = "PART_SpectrumDisplay", Type = typeof(Rectangle))]
    public class ColorSpectrumSlider : Slider
    {
        private const string PART_SpectrumDisplay = "PART_SpectrumDisplay";

        private Rectangle spectrumDisplay;

        private LinearGradientBrush spectrum;

        public static readonly DependencyProperty SelectedColorProperty;

        public Color SelectedColor
        {
            get => (Color)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        static ColorSpectrumSlider()
        {
            FrameworkElement.DefaultStyleKeyProperty
                .OverrideMetadata(typeof(ColorSpectrumSlider), new FrameworkPropertyMetadata(typeof(ColorSpectrumSlider)));
            ColorSpectrumSlider.SelectedColorProperty =
                DependencyProperty.Register("SelectedColor", typeof(Color), typeof(ColorSpectrumSlider),
                    new PropertyMetadata(Colors.Transparent));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            this.spectrumDisplay = (Rectangle)this.GetTemplateChild("PART_SpectrumDisplay");
            this.GenerateSpectrum();
            // NaN is passed as the old value because no earlier value exists; only the new value
            // is used below.
            this.OnValueChanged(0.0 / 0.0, Value);
        }

        protected override void OnValueChanged(double oldValue, double newValue)
        {
            base.OnValueChanged(oldValue, newValue);
            // The hue is 360 minus Value, with saturation and brightness fixed at 1; for example,
            // Value 90 gives hue 270 and Value 0 gives hue 360.
            Color color = ColorHelper.ConvertHsvToRgb((360.0 - newValue), 1.0, 1.0);
            this.SelectedColor = color;
        }

        private void GenerateSpectrum()
        {
            this.spectrum = new LinearGradientBrush();
            // The start and end points run from top to bottom, so the gradient is vertical.
            this.spectrum.StartPoint = new Point(0.5, 0.0);
            this.spectrum.EndPoint = new Point(0.5, 1.0);
            this.spectrum.ColorInterpolationMode = ColorInterpolationMode.SRgbLinearInterpolation;
            List<Color> colorsCollection = ColorHelper.GenerateHsvSpectrum();
            // With 10 colors, the stops fall at 0, 0.1 and so on up to 0.9.
            double stopOffset = 1.0 / colorsCollection.Count;
            int index;
            for (index = 0; index < colorsCollection.Count; ++index)
                this.spectrum.GradientStops.Add(new GradientStop(colorsCollection[index], index * stopOffset));
            // The last stop is moved to 1.0 so the gradient reaches the bottom edge.
            this.spectrum.GradientStops[index - 1].Offset = 1.0;
            this.spectrumDisplay.Fill = spectrum;
        }
    }
}
