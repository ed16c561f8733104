/*
 * Shows a HandView built from the HandViewProps dependency property once the control's template is
 * applied. Content is left unchanged when the props or their hand are null.
 */
using System.Windows;
using System.Windows.Controls;
using ZenreVex.ParseAndProcess;

namespace ZenreVex.DataView
{
    public class HandViewContainer : ContentControl
    {
        /// <summary>
        /// There is no change callback, so setting the props after the template is applied does not
        /// rebuild the view.
        /// </summary>
        public static readonly DependencyProperty HandViewPropsProperty =
            DependencyProperty.Register(nameof(HandViewProps), typeof(HandViewProps),
                typeof(HandViewContainer),
                new PropertyMetadata(null));

        public HandViewProps HandViewProps
        {
            get => (HandViewProps) GetValue(HandViewPropsProperty);
            set => SetValue(HandViewPropsProperty, value);
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            var ht = HandViewProps?.Hand;

            // Each template application creates a new HandView, which replaces any earlier
            // Content.
            if (ht != null)
                Content = new HandView(HandViewProps);
        }

        private void OnApplyTemplate(object sender, RoutedEventArgs e)
        {
            if (Content != null)
                return;

            var ht = HandViewProps?.Hand;

            if (ht != null)
                Content = new HandView(HandViewProps);
        }
    }
}
