/*
 * Prism events that hand strength cells and cards publish when their selection, emptiness or items
 * change, each carrying the view model concerned.
 */
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.FilterEditor
{
    public class HandStrengthCellIsSelectedChanged : CompositePresentationEvent<HandStrengthCardCellViewModel> { }
    public class HandStrengthCellIsEmptyChanged : CompositePresentationEvent<HandStrengthCardCellViewModel> { }
    public class HandStrengthCardIsEmptyChanged : CompositePresentationEvent<HandStrengthCardViewModel> { }
    public class HandStrengthCardItemsChanged : CompositePresentationEvent<HandStrengthCardViewModel> { }
}
