/*
 * Plays the opening animation of a popup of add buttons. The popup content first widens from half
 * width, then slides up into place. After that the close button and caption fade in, and the ten
 * add buttons fade in and rise one after another at 50 ms intervals. The popupClosing flag is set
 * when the sequence starts and cleared when it ends, or when the popup turns out to be closed.
 * While the flag is set, a click on the add button does not toggle the popup.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Common;
using ZenreVex.Properties;

namespace ZenreVex.FilterEditor
{
    /// <summary>
    /// Логика взаимодействия для FilterActionAddButton.xaml
    /// </summary>
    public partial class FilterActionAddButton : UserControl
    {
        /// <summary>
        /// Duration in ms of the horizontal scale-up from 0.5 to 1 in AddButtonClick.
        /// </summary>
        private const int ANIMATION_END = 50;

        /// <summary>
        /// Duration in ms of the slide into place that follows the scale-up.
        /// </summary>
        private const int ANIMATION_START = 100;
        /// <summary>
        /// True while an open sequence is running; AddButton_OnClick ignores clicks until it is
        /// cleared.
        /// </summary>
        private bool popupClosing;

        public FilterActionAddButton()
        {
            InitializeComponent();
        }

        private void AddButtonClick(object sender, EventArgs e)
        {
            // Set before anything animates, so clicks during the sequence cannot toggle the popup.
            popupClosing = true;

            // Hides the close button, caption and every add button so they can fade in later; the
            // popup's own opacity is restored on the next line.
            ResetPopup(0);

            Popup.Opacity = 1;

            // Starts the content shifted down by the border height minus 20; a border 120 high
            // gives 100, so the later animation to 0 moves it up by that much.
            var tMove = new TranslateTransform(0, RootBorder.ActualHeight - 20);

            var tgMove = new TransformGroup();

            tgMove.Children.Add(tMove);

            // Starts at half width and scales around the horizontal centre, so it grows evenly on
            // both sides.
            var tScale = new ScaleTransform(0.5, 1)
                         {
                             CenterX = RootGrid.ActualWidth / 2
                         };

            tgMove.Children.Add(tScale);

            RootGrid.RenderTransform = tgMove;

            var a1 = new DoubleAnimation(1, TimeSpan.FromMilliseconds(ANIMATION_END))
                     {
                         EasingFunction = new ExponentialEase
                                          {
                                              EasingMode = EasingMode.EaseInOut
                                          }
                     };

            a1.Completed += delegate
                            {
                                // If the popup was closed during the scale-up, the slide is
                                // skipped and the flag is cleared here, because Popup_Opened will
                                // not be reached.
                                if (Popup.IsOpen)
                                {
                                    var a2 = new DoubleAnimation(0, TimeSpan.FromMilliseconds(ANIMATION_START))
                                             {
                                                 EasingFunction = new ExponentialEase
                                                                  {
                                                                      EasingMode = EasingMode.EaseInOut
                                                                  }
                                             };

                                    // Popup_Opened continues the sequence once the content has
                                    // slid into place.
                                    a2.Completed += Popup_Opened;

                                    tMove.BeginAnimation(TranslateTransform.YProperty, a2);
                                }
                                else
                                {
                                    popupClosing = false;
                                }
                            };

            tScale.BeginAnimation(ScaleTransform.ScaleXProperty, a1);
        }

        /// <summary>
        /// Slides an element up 20 units and fades it from 0 to 1, both delayed by step ms and
        /// lasting speed ms. It returns the opacity animation so the caller can react to its end.
        /// </summary>
        private DoubleAnimation AnimatePopup(UIElement el, int speed, int step)
        {
            var tr = new TranslateTransform();

            // Replaces any earlier transform so each run starts again from offset 0.
            el.RenderTransform = tr;

            var da1 = new DoubleAnimation(0, -20, TimeSpan.FromMilliseconds(speed))
                      {
                          BeginTime = TimeSpan.FromMilliseconds(step),
                          EasingFunction = new ExponentialEase
                                           {
                                               EasingMode = EasingMode.EaseOut
                                           }
                      };

            tr.BeginAnimation(TranslateTransform.YProperty, da1);

            // FillBehavior.Stop lets opacity fall back to its local value after the animation, and
            // the Completed handler sets that value to 1 or 0 depending on whether the popup is
            // open.
            var da2 = new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(speed), FillBehavior.Stop);

            da2.Completed += delegate
                             {
                                 el.Opacity = Popup.IsOpen ? 1 : 0;
                             };

            da2.BeginTime = TimeSpan.FromMilliseconds(step);
            da1.EasingFunction = new ExponentialEase
                                 {
                                     EasingMode = EasingMode.EaseOut
                                 };

            el.BeginAnimation(OpacityProperty, da2);

            return da2;
        }

        /// <summary>
        /// Toggles the popup only when no open sequence is in progress.
        /// </summary>
        private void AddButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (!popupClosing)
            {
                Popup.IsOpen = !Popup.IsOpen;
            }
        }

        private void
            btnClose_Click(
                object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
        }

        private void AddButtonsGrid_Initialized(object sender, EventArgs e)
        {
            ResetPopup(0);
        }

        /// <summary>
        /// Applies val to the close button, caption and popup but always sets the add buttons to 0,
        /// since they fade in one by one in Popup_Opened.
        /// </summary>
        private void ResetPopup(int val)
        {
            CloseButton.Opacity = val;
            CreateTextBlock.Opacity = val;

            foreach (FrameworkElement el in AddButtonsGrid.Children)
            {
                el.Opacity = 0;
            }

            Popup.Opacity = val;
        }

        private void ClosePopup(object sender, RoutedEventArgs e)
        {
            Popup.IsOpen = false;
        }

        /// <summary>
        /// Runs after the slide-in; if the popup was closed in the meantime, it only clears the
        /// flag.
        /// </summary>
        private void Popup_Opened(object sender, EventArgs e)
        {
            if (!Popup.IsOpen)
            {
                popupClosing = false;
                return;
            }

            // The closing lambda sets the lasting opacity to 1 or 0, depending on whether the
            // popup is still open.
            CloseButton.AnimateOpacity(1, 50, new ExponentialEase
                                              {
                                                  EasingMode = EasingMode.EaseOut
                                              }, FillBehavior.Stop, () => CloseButton.Opacity = Popup.IsOpen ? 1 : 0);

            CreateTextBlock.AnimateOpacity(1, 50, new ExponentialEase
                                                  {
                                                      EasingMode = EasingMode.EaseOut
                                                  }, FillBehavior.Stop, () => CreateTextBlock.Opacity = Popup.IsOpen ? 1 : 0);

            // Start times step by 50 ms, from 50 for AddButton1 to 500 for AddButton10, and each
            // lasts 100 ms, so the cascade ends about 600 ms after this call.
            AnimatePopup(AddButton1, 100, 50);

            AnimatePopup(AddButton2, 100, 100);
            AnimatePopup(AddButton3, 100, 150);
            AnimatePopup(AddButton4, 100, 200);
            AnimatePopup(AddButton5, 100, 250);
            AnimatePopup(AddButton6, 100, 300);
            AnimatePopup(AddButton7, 100, 350);
            AnimatePopup(AddButton8, 100, 400);
            AnimatePopup(AddButton9, 100, 450);

            // The last button's fade finishes latest, so its end clears the flag and lets clicks
            // toggle the popup again.
            AnimatePopup(AddButton10, 100, 500).Completed += delegate
                                                              {
                                                                  popupClosing = false;
                                                              };
        }
    }
}
