/*
 * Gives shared WPF typefaces and the Arial font family through static properties, so callers reuse
 * one instance instead of building their own. The four typefaces are built once in the static
 * constructor, while the Arial FontFamily is created lazily on its first read.
 */
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace ZenreVex.Common
{
    public class FontProvider
    {
        static FontProvider()
        {
            _arialTypeface = new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
            _arialTypefaceBold = new Typeface(new FontFamily("Arial"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
            _tahomaTypefaceBold = new Typeface(new FontFamily("Tahoma"), FontStyles.Normal, FontWeights.Bold, FontStretches.Normal);
            _roboto = new Typeface(new FontFamily("Roboto"), FontStyles.Normal, FontWeights.Normal, FontStretches.Normal);
        }

        private static FontFamily _arial;
        private static Typeface _arialTypeface;
        private static Typeface _arialTypefaceBold;
        private static Typeface _tahomaTypefaceBold;
        /// <summary>
        /// Public, so outside code can assign it, and Roboto then returns whatever was assigned.
        /// </summary>
        public static Typeface _roboto;

        /// <summary>
        /// Created on first read and cached in _arial, so later reads return that same instance.
        /// </summary>
        public static FontFamily Arial => _arial ?? (_arial = new FontFamily("Arial"));
        public static Typeface ArialTypeface => _arialTypeface;
        public static Typeface ArialTypefaceBold => _arialTypefaceBold;
        public static Typeface TahomaTypefaceBold => _tahomaTypefaceBold;
        public static Typeface Roboto => _roboto;
    }
}
