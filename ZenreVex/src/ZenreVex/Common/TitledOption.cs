/*
 * A ContentControl that carries a caption string and a width limit for that caption as dependency
 * properties, so both can be set in markup, styled or bound. Title defaults to null. MaxTitleWidth
 * defaults to double.MaxValue, which in effect means no limit. Both properties are registered
 * once, in the static constructor, before any instance uses them.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class TitledOption : ContentControl
    {
        #region Constructors

        /// <summary>
        /// The field declarations below have no initializers, so this is the only place the two
        /// readonly property fields receive their values.
        /// </summary>
        static TitledOption()
        {
            MaxTitleWidthProperty = DependencyProperty.Register("MaxTitleWidth", typeof(double),
                                                                typeof(TitledOption),
                                                                new PropertyMetadata(double.MaxValue));
            TitleProperty = DependencyProperty.Register("Title", typeof(string),
                                                        typeof(TitledOption),
                                                        new PropertyMetadata(null));
        }

        #endregion

        #region Properties

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public double MaxTitleWidth
        {
            get { return (double)GetValue(MaxTitleWidthProperty); }
            set { SetValue(MaxTitleWidthProperty, value); }
        }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty MaxTitleWidthProperty;
        public static readonly DependencyProperty TitleProperty;

        #endregion
    }
}
