/*
 * Gives a hand-strength operator a left-only margin matching its card's depth: the deepest card
 * level minus the level of the nearest enclosing card, times IndentPerTreeLevel.
 */
using System;
using System.Windows;
using Common;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthOperatorPaddingConverter : MarkupConverter
    {
        public double IndentPerTreeLevel { get; set; }

        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var operatorViewModel =
                (HandStrengthCardOperatorViewModel)value;
            var operatorParent = operatorViewModel.FindRootParent<HandStrengthExpressionPanelViewModel>();

            // FindParent is used here, not FindRootParent, so the indent follows the card that
            // directly holds the operator.
            var cardViewModel = operatorViewModel.FindParent<HandStrengthCardViewModel>();
            if (operatorParent != null && cardViewModel != null)
                return new Thickness((operatorParent.MaxCardsTreeLevel - cardViewModel.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            // With no expression panel above, the deepest level comes from all cards under the
            // root card view model.
            if (cardViewModel != null && operatorParent == null && operatorViewModel.FindRootParent<HandStrengthCardViewModel>() != null)
                return new Thickness((operatorViewModel.FindRootParent<HandStrengthCardViewModel>().GetAllCards().MaxOrDefault(x => x.TreeLevel) - cardViewModel.TreeLevel) * IndentPerTreeLevel, 0, 0, 0);
            // An operator outside any card, or with neither root, gets zero padding.
            return new Thickness();
        }
    }
}
