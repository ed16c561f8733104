/*
 * Holds a font setting (size, colour name, bold, underline) that serializes through protobuf-net
 * and [Serializable], builds and compares against a default, and can be copied or cloned. The
 * attached property Value carries a FontOptionsViewModel rather than this type. Assigning it to a
 * TextBlock or TextBox applies the view model's font at once, and again on every PropertyChanged
 * the view model raises.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;
using ProtoBuf;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public partial class FontOptions : ICloneable<FontOptions>, IHasDefault<FontOptions>, IHasIsDefault, IEquatable<FontOptions>
    {
        #region Static Fields

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.RegisterAttached("Value", typeof(FontOptionsViewModel),
                typeof(FontOptions), new PropertyMetadata(null, OnValueChanged));

        #endregion

        #region Fields

        /// <summary>
        /// Protobuf tags 1 to 6 identify members in serialized data; renumbering them breaks
        /// reading data written under the old numbers.
        /// </summary>
        [ProtoMember(5)]
        public double UnderlineOffset;

        [ProtoMember(6)]
        public double UnderlineOpacity;

        #endregion

        #region Properties

        /// <summary>
        /// IsRequired makes protobuf-net always write FontSize, even when it is zero.
        /// </summary>
        [ProtoMember(1, IsRequired = true)]
        public double FontSize { get; set; }

        [ProtoMember(2)]
        public string Foreground { get; set; }

        [ProtoMember(3)]
        public bool IsBold { get; set; }

        [ProtoMember(4)]
        public bool IsUnderlined { get; set; }

        public static FontOptions Default
        {
            // Built fresh on each read, so a caller can modify the returned object without
            // changing later defaults.
            get { return new FontOptions { FontSize = 14, Foreground = "LightGray", IsBold = false, IsUnderlined = false }; }
        }

        #endregion

        #region Public Methods and Operators

        public static FontOptionsViewModel GetValue(DependencyObject obj)
        {
            return (FontOptionsViewModel)obj.GetValue(ValueProperty);
        }

        public static void SetValue(DependencyObject obj, FontOptionsViewModel value)
        {
            obj.SetValue(ValueProperty, value);
        }

        public FontOptions Clone()
        {
            return new FontOptions
            {
                FontSize = FontSize,
                Foreground = Foreground,
                IsBold = IsBold,
                IsUnderlined = IsUnderlined
            };
        }

        FontOptions IHasDefault<FontOptions>.Default()
        {
            return Default;
        }

        public bool IsDefault()
        {
            // Compares against size 14, LightGray, not bold, not underlined.
            return Default.Equals(this);
        }

        public bool Equals(FontOptions other)
        {
            // FontSize is compared through IsAlmostEqual with a 1e-06 tolerance and the other
            // three members exactly; UnderlineOffset and UnderlineOpacity are not compared.
            return FontSize.IsAlmostEqual(other.FontSize, 1e-06) && Foreground == other.Foreground && IsBold == other.IsBold && IsUnderlined == other.IsUnderlined;
        }

        public void CopyTo(FontOptions other)
        {
            other.CopyFrom(this);
        }

        public void CopyFrom(FontOptions other)
        {
            FontSize = other.FontSize;
            Foreground = other.Foreground;
            IsBold = other.IsBold;
            IsUnderlined = other.IsUnderlined;
        }

        public override string ToString()
        {
            // Null arguments format as empty. For example, LightGray at 14, bold and not
            // underlined gives "LightGray; 14; bold;".
            return string.Format("{0}; {1};{2}{3}", Foreground, FontSize, IsBold ? " bold;" : null, IsUnderlined ? "underlined;" : null);
        }

        #endregion

        #region Methods

        #region Static Methods

        private static void OnValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var fontOptions = e.NewValue as FontOptionsViewModel;

            if (fontOptions == null)
            {
                return;
            }

            // A sender that is neither a TextBlock nor a TextBox is left unchanged.
            var textBlock = sender as TextBlock;

            if (textBlock != null)
            {
                ApplyFontOptions(fontOptions, textBlock);
                // Each change of Value adds another handler to the new view model, and a change to
                // any property reapplies all four settings.
                fontOptions.PropertyChanged += (s, args) => ApplyFontOptions(fontOptions, textBlock);
            }

            var textBox = sender as TextBox;

            if (textBox != null)
            {
                textBox.SetFontOptions(fontOptions);
                fontOptions.PropertyChanged += (sender1, args) => textBox.SetFontOptions(fontOptions);
            }
        }

        private static void ApplyFontOptions(FontOptionsViewModel fontOptions, TextBlock textBlock)
        {
            if (textBlock == null)
            {
                return;
            }

            if (fontOptions == null)
            {
                return;
            }

            textBlock.FontSize = fontOptions.FontSize;
            // A null Foreground falls back to the default colour name. BrushConverter parses a
            // named colour or hex string and throws on text it cannot parse.
            textBlock.Foreground = (Brush)new BrushConverter().ConvertFromString(fontOptions.Foreground ?? Default.Foreground);
            textBlock.FontWeight = fontOptions.IsBold ? FontWeights.Bold : FontWeights.Normal;
            // True adds the underline decoration; false clears every decoration on the TextBlock,
            // not only the underline.
            if (fontOptions.IsUnderlined)
            {
                textBlock.TextDecorations.Add(TextDecorations.Underline);
            }
            else
            {
                textBlock.TextDecorations.Clear();
            }
        }

        #endregion

        #endregion
    }
}
