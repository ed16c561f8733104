using System.Collections.Generic;
using System.Linq;
using Xunit;
using ZenreVex.Common.UndoRedo.Zenmenia;
using ZenreVex.FilterEditor;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace CalsaLia.Tests.Editor
{
    /// <summary>The filter editor's actions tab, which tells (IsDefault) whether the filter holds any action: the OK of
    /// the editor opened as a dialog is enabled only for a filter that isn't empty.</summary>
    public class FilterActionTabTests
    {
        [Fact]
        public void TheTabIsDefaultAgainOnceItsLastActionIsRemoved()
        {
            var filter = new Filter();
            // One preflop raise makes the tab not default to begin with.
            filter.Streets.Add(new StreetFilterOptions(Streets.Preflop, new List<ActionInFilter> { new ActionInFilter(ActionTypes.Raise, true) }));
            var tab = new FilterActionTabViewModel(filter, new UndoRedoManager());
            Assert.False(tab.IsDefault);

            var row = tab.PreflopOptions.ActionRows.First();
            // This removes the only action of the first row, which leaves the filter with no
            // action at all.
            row.RemoveActionCommand.Execute(row.Actions.Single());

            Assert.True(tab.IsDefault);
        }

        // An action's pot-before-action range, read by the editor, is written back when the filter is saved.
        [Fact]
        public void AnActionKeepsItsPotBeforeActionRange()
        {
            var action = new ActionInFilter(ActionTypes.Bet, true, new Dictionary<ActionParameters, double> { { ActionParameters.PotBeforeActionLeft, 5 } });
            // GetModel builds a new ActionInFilter from the view model. The range must survive
            // that round trip.
            var model = new ActionInFilterViewModel(action, true, null).GetModel();
            Assert.Equal(5, model.Pars[ActionParameters.PotBeforeActionLeft]);
        }
    }
}
