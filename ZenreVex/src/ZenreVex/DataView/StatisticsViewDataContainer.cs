/*
 * Turns a StatisticsViewData and a StatisticsViewContext into a popup visual tree. It does this
 * either as a ContentControl that rebuilds its Content when either property changes, or as a
 * multi-value converter used in a binding. Both build a MainPopupLogical from the data, the
 * context and its PopupProfile, then render it with ManualTreeHelper.BuildVisualTree. A missing
 * profile gives a "No Popup Profile" message, and missing data or context gives nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZenreVex.DataView
{
    public class StatisticsViewDataContainer : ContentControl
    {
        /// <summary>
        /// Both properties share OnDataChanged. After Data is set, BuildView returns early until
        /// Context is also set.
        /// </summary>
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(StatisticsViewData), typeof(StatisticsViewDataContainer),
                                        new PropertyMetadata(null, OnDataChanged));
        public static readonly DependencyProperty ContextProperty =
            DependencyProperty.Register("Context", typeof(StatisticsViewContext), typeof(StatisticsViewDataContainer),
                                        new PropertyMetadata(null, OnDataChanged));

        public StatisticsViewData Data
        {
            get { return (StatisticsViewData)GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
        public StatisticsViewContext Context
        {
            get { return (StatisticsViewContext)GetValue(ContextProperty); }
            set { SetValue(ContextProperty, value); }
        }


        private static void OnDataChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((StatisticsViewDataContainer)d).OnDataChaged(e);
        }

        public void OnDataChaged(DependencyPropertyChangedEventArgs e)
        {
            // Each change before load adds a subscription, and each one removes only itself.
            // BuildView therefore runs once per change made before load.
            if (!IsLoaded)
            {
                Loaded += OnLoaded;
                return;
            }
            BuildView();
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= OnLoaded;
            BuildView();
        }


        private void BuildView()
        {
            // When data or context is missing, the previous Content is kept rather than cleared.
            if (Data == null)
            {
                return;
            }

            if (Context == null)
            {
                return;
            }

            if (Context.PopupProfile == null)
            {
                Content = new TextBlock() { Text = "No Popup Profile" };
                return;
            }

 
            var panel = new MainPopupLogical(Data, Context, Context.PopupProfile);
                
            Content = ManualTreeHelper.BuildVisualTree(null, panel);
        }
    }

    public class StatisticsViewDataConveter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            // Index 0 must be the data and index 1 the context. The as casts turn unset or wrongly
            // typed values into null, which yields a null result.
            var data = values[0] as StatisticsViewData;
            var context = values[1] as StatisticsViewContext;


            if (data == null)
            {
                return null;
            }

            if (context == null)
            {
                return null;
            }

            if (context.PopupProfile == null)
            {
                // This returns a plain string, where the container sets a TextBlock.
                return "No Popup Profile" ;
            }

            var panel = new MainPopupLogical(data, context, context.PopupProfile);

            return ManualTreeHelper.BuildVisualTree(null, panel);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            // The conversion is one-way; the popup tree is never mapped back to its inputs.
            throw new NotSupportedException();
        }
    }
}
