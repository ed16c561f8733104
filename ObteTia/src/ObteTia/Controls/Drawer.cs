using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace ObteTia.Controls
{
    /// <summary>
    /// The navigation drawer of <see cref="MaterialWindow"/> (PART_NavigationDrawer): a panel that slides in from the
    /// left edge when IsOpened is set and slides out when it is cleared. Closed it is hidden, not collapsed, so that its
    /// content is laid out and loaded while it is closed (the navigation menu hooks its window's keys when loaded).
    /// OutsideMouseDown tells of a mouse press in its window outside it while it is opened.
    /// </summary>
    public class Drawer : ContentControl
    {
        public static readonly DependencyProperty IsOpenedProperty = DependencyProperty.Register(
            "IsOpened", typeof(bool), typeof(Drawer),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnIsOpenedChanged));

        public static readonly DependencyProperty AnimationDurationMsProperty = DependencyProperty.Register(
            "AnimationDurationMs", typeof(int), typeof(Drawer), new PropertyMetadata(250));

        private readonly TranslateTransform translate = new TranslateTransform();
        private Window window;

        public Drawer()
        {
            RenderTransform = translate;
            Visibility = Visibility.Hidden;
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        public event MouseButtonEventHandler OutsideMouseDown;

        public bool IsOpened
        {
            get { return (bool)GetValue(IsOpenedProperty); }
            set { SetValue(IsOpenedProperty, value); }
        }

        public int AnimationDurationMs
        {
            get { return (int)GetValue(AnimationDurationMsProperty); }
            set { SetValue(AnimationDurationMsProperty, value); }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            OnUnloaded(sender, e);
            window = Window.GetWindow(this);
            if (window != null)
                window.PreviewMouseDown += Window_PreviewMouseDown;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (window != null)
                window.PreviewMouseDown -= Window_PreviewMouseDown;
            window = null;
        }

        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (IsOpened && !IsMouseOver)
                OutsideMouseDown?.Invoke(this, e);
        }

        private static void OnIsOpenedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Drawer)d).Slide((bool)e.NewValue);
        }

        private void Slide(bool open)
        {
            if (open)
                Visibility = Visibility.Visible;

            var width = ActualWidth > 0 ? ActualWidth : (double.IsNaN(Width) ? 0 : Width);
            var animation = new DoubleAnimation
            {
                From = open ? -width : 0,
                To = open ? 0 : -width,
                Duration = TimeSpan.FromMilliseconds(AnimationDurationMs),
                EasingFunction = new ExponentialEase { EasingMode = open ? EasingMode.EaseOut : EasingMode.EaseIn }
            };
            if (!open)
                animation.Completed += (s, e) =>
                {
                    if (!IsOpened) Visibility = Visibility.Hidden;
                };
            translate.BeginAnimation(TranslateTransform.XProperty, animation);
        }
    }
}
