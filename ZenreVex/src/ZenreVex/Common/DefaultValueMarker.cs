using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class DefaultValueMarker : Control
    {
        /// <summary>
        /// The registered name must match the wrapper property for XAML to resolve it; both values
        /// default to null.
        /// </summary>
        public static readonly DependencyProperty CurrentValueProperty =
            DependencyProperty.Register("CurrentValue", typeof(object), typeof(DefaultValueMarker), new PropertyMetadata(null));

        public static readonly DependencyProperty DefaultValueProperty =
            DependencyProperty.Register("DefaultValue", typeof(object), typeof(DefaultValueMarker), new PropertyMetadata(null));
       
        /// <summary>
        /// Current value that will be compared to default value
        /// </summary>
        public object CurrentValue
        {
            // Bindings and styles set the value without calling these accessors, so logic added
            // here would not run for them.
            get => GetValue(CurrentValueProperty);
            set => SetValue(CurrentValueProperty, value);
        }

        /// <summary>
        /// This value serves as a reference for binding <see cref="CurrentValue"/>
        /// value should be set manually
        /// </summary>
        public object DefaultValue
        {
            get => GetValue(DefaultValueProperty);
            set => SetValue(DefaultValueProperty, value);
        }
    }
}
