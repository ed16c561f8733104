/*
 * Chooses the row style in a WPF list by whether an ActionRowViewModel holds any actions,
 * returning one of two styles that are set through its properties. Either style may be left unset,
 * in which case null is returned for that case.
 */
using Common;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.FilterEditor
{
    public class ActionRowStyleSelector : StyleSelector
    {
        private Style emptyActionsStyle;
        private Style nonEmptyActionsStyle;

        public Style EmptyActionsStyle
        {
            get
            {
                return emptyActionsStyle;
            }
            set
            {
                emptyActionsStyle = value;
            }
        }
        public Style NonEmptyActionsStyle
        {
            get
            {
                return nonEmptyActionsStyle;
            }
            set
            {
                nonEmptyActionsStyle = value;
            }
        }
        
        /// <summary>
        /// The item is cast to ActionRowViewModel, so this selector only fits lists whose items are
        /// action rows; the style is picked each time the selector is asked for that item.
        /// </summary>
        public override Style SelectStyle(object item, DependencyObject container)
        {
            ActionRowViewModel model = item.Cast<ActionRowViewModel>();

            if (model.Actions.Count == 0)
            {
                return EmptyActionsStyle;
            }
            else
            {
                return NonEmptyActionsStyle;
            }
        }
    }
}
