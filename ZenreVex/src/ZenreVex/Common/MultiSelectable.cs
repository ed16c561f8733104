/*
 * Attached behavior that lets a Ctrl+click toggle elements in and out of a named selection group.
 * Enabling it hooks the element's preview left mouse down, whose handler flips the IsSelected
 * attached property and keeps a static per-group list of selected elements in step. A click
 * without exactly the Control modifier deselects every recorded element in the clicked element's
 * group. Group defaults to the empty string, so elements with no group set all share one group.
 */
namespace ZenreVex.Common
{
	using System.Collections.Generic;
	using System.Windows;
	using System.Windows.Input;
	using global::Common;

    public class MultiSelectable
    {
        public static readonly DependencyProperty EnabledProperty = 
            DependencyProperty.RegisterAttached("Enabled", typeof(bool), typeof(MultiSelectable), new PropertyMetadata(false, OnEnabledChanged));
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(MultiSelectable), new PropertyMetadata(false));
        public static readonly DependencyProperty GroupProperty = 
            DependencyProperty.RegisterAttached("Group", typeof(string), typeof(MultiSelectable), new PropertyMetadata(string.Empty));



        /// <summary>
        /// Enabledプロパティ得る
        /// </summary>
        public static bool GetEnabled(DependencyObject obj)
        {
            return (bool) obj.GetValue(EnabledProperty);
        }

        /// <summary>
        /// Enabledプロパティ設定
        /// </summary>
        public static void SetEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(EnabledProperty, value);
        }



        /// <summary>
        /// IsSelectedプロパティ得る
        /// </summary>
        public static bool GetIsSelected(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsSelectedProperty);
        }
        /// <summary>
        /// IsSelectedプロパティ設定
        /// </summary>
        public static void SetIsSelected(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectedProperty, value);
        }

        /// <summary>
        /// Groupプロパティ得る
        /// </summary>
        public static string GetGroup(DependencyObject obj)
        {
            return (string) obj.GetValue(GroupProperty);
        }
        /// <summary>
        /// Groupプロパティ設定
        /// </summary>
        public static void SetGroup(DependencyObject obj, string value)
        {
            obj.SetValue(GroupProperty, value);
        }





        /// <summary>
        /// Only a true value attaches the handler; setting Enabled to false detaches nothing.
        /// </summary>
        private static void OnEnabledChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            FrameworkElement element = obj as FrameworkElement;

            if ((bool)e.NewValue == true)
            {
                element.PreviewMouseLeftButtonDown += new MouseButtonEventHandler(OnPreviewMouseLeftButtonDown);
            }
        }

        /// <summary>
        /// Maps a group name to the elements recorded as selected in it; it is static, so groups
        /// with the same name in different windows share one list.
        /// </summary>
        private static Dictionary<string, List<FrameworkElement>> selectedByGroup = new Dictionary<string, List<FrameworkElement>>();

        private static void OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            FrameworkElement element = sender as FrameworkElement;

            // Equality rather than a flag test means Control must be the only modifier held, so
            // Ctrl+Shift+click falls through to the clearing branch.
            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (GetIsSelected(element) == true)
                {
                    Unselect(element);
                }
                else
                {
                    Select(element);
                }
            }
            else
            {
                // A plain click clears the group but does not select the clicked element itself,
                // and the event is not marked handled, so the click still reaches the element.
                ClearSelection(GetGroup(element));
            }
        }

        private static void Select(FrameworkElement element)
        {
            SetIsSelected(element, true);
            // The element is filed under its current Group value, so Unselect and ClearSelection
            // find it only while that group name is unchanged.
            selectedByGroup.AddOrAddToList(GetGroup(element), element);
        }
        private static void Unselect(FrameworkElement element)
        {
            var gr = GetGroup(element);
            SetIsSelected(element, false);
            // A null list is treated as nothing to remove, and the Contains check skips elements
            // not recorded in the group.
            var l = selectedByGroup.GetValue(gr);
            if (l != null)
            {
                if (l.Contains(element))
                {
                    l.Remove(element);
                }
            }
        }

        private static void ClearSelection(string group)
        {
            var l = selectedByGroup.GetValue(group);
            if (l != null)
            {
                // Each element's IsSelected is reset before the list is emptied, so bindings to
                // IsSelected see the deselection; the emptied list stays in the dictionary for
                // reuse.
                l.ForEach(x => SetIsSelected(x, false));
                l.Clear();
            }
        }
    }
}
