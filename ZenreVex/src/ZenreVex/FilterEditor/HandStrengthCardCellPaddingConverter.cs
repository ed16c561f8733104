/*
 * Gives a hand-strength card cell a left-only margin so cells line up in a tree: the margin is the
 * deepest card level minus the parent card's level, times IndentPerTreeLevel.
 */
using System;
using System.Windows;
using Common;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthCardCellPaddingConverter : MarkupConverter
    {
        public double IndentPerTreeLevel { get; set; }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var cell = (HandStrengthCardCellViewModel)value;
            var operatorViewModel = cell.FindRootParent<HandStrengthExpressionPanelViewModel>();
            if (operatorViewModel != null && cell.ParentCard != null)
            {
                // Example: deepest level 3, parent card at level 1, IndentPerTreeLevel 10 gives a
                // left margin of 20.
                return new Thickness((operatorViewModel.MaxCardsTreeLevel - cell.ParentCard.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            }
            // With no expression panel above, the deepest level comes from all cards under the
            // root card view model.
            if (cell.ParentCard != null && operatorViewModel == null && cell.FindRootParent<HandStrengthCardViewModel>() != null)
            {
                return new Thickness((cell.FindRootParent<HandStrengthCardViewModel>().GetAllCards().MaxOrDefault(x => x.TreeLevel) - cell.ParentCard.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            }
            // A cell with no parent card or neither root gets zero padding.
            return new Thickness();
        }
    }
}
