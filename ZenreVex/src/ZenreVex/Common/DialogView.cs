/*
 * Content control that exposes a second bindable slot, DialogContent, holding any FrameworkElement
 * and defaulting to null.
 */
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.Common
{
    public class DialogView : ContentControl
    {
        public static readonly DependencyProperty DialogContentProperty = DependencyProperty.Register(
            nameof(DialogContent),
            typeof(FrameworkElement),
            typeof(DialogView),
            new PropertyMetadata(null));


        public FrameworkElement DialogContent
        {
            get => (FrameworkElement) GetValue(DialogContentProperty);
            set => SetValue(DialogContentProperty, value);
        }
    }
}
