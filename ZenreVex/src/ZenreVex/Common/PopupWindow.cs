/*
 * Defines a popup window with two dependency properties, a brush for hovered title elements and a
 * root scroll viewer flag that defaults to true, plus factory methods that wrap given content.
 * When the template is applied, a templated close button, if there is one, is wired to close the
 * window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Common;

namespace ZenreVex.Common
{
    public partial class PopupWindow : Window
    {
        static PopupWindow()
        {

            // Registered with null metadata, so the brush defaults to null until a style or caller
            // sets it.
            TitleHoveredElementsBackgroundBrushProperty =
                DependencyProperty.Register("TitleHoveredElementsBackgroundBrush", typeof(Brush), typeof(PopupWindow),
                    null);

            EnableRootScrollViewerProperty =
                DependencyProperty.Register("EnableRootScrollViewer", typeof(bool), typeof(PopupWindow), new PropertyMetadata(true));
        }

        public Brush TitleHoveredElementsBackgroundBrush
        {
            get { return (Brush) GetValue(TitleHoveredElementsBackgroundBrushProperty); }
            set { SetValue(TitleHoveredElementsBackgroundBrushProperty, value); }
        }

        public bool EnableRootScrollViewer
        {
            get { return (bool) GetValue(EnableRootScrollViewerProperty); }
            set { SetValue(EnableRootScrollViewerProperty, value); }
        }

        public static readonly DependencyProperty TitleHoveredElementsBackgroundBrushProperty;
        public static readonly DependencyProperty EnableRootScrollViewerProperty;

        public static PopupWindow CreateHandsListPopup(UIElement handListView)
        {

            // Same as Create except the root scroll viewer is turned off.
            return new PopupWindow(5, 5) { Content = handListView, EnableRootScrollViewer = false };
        }

        public static PopupWindow Create(UIElement content)
        {

            return new PopupWindow(5, 5) { Content = content };
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            DependencyObject closeButton;

            // A template without PART_CloseButton is allowed; the window then gets no close
            // handler here.
            if (((closeButton = GetTemplateChild("PART_CloseButton")) != null))
            {

                closeButton.Cast<Button>().Click += OnCloseButtonClick;
            }
        }

        private void OnCloseButtonClick(object sender, RoutedEventArgs e)
        {

            Close();
        }
    }
}
