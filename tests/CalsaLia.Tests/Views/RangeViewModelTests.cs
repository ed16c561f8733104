/*
 * Exercises RangeViewModel over a Range. An edited bound is reported to an IRangeChangedObserver
 * and written to the model. IsDefault compares the current bounds with a default range. Each bound
 * edit goes onto an UndoRedoManager.
 */
using System.Collections.Generic;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Xunit;

namespace CalsaLia.Tests.Views
{
    /// <summary>The range boxes of the report filters and the filter editor (stack sizes, table size, VPIP...).</summary>
    public class RangeViewModelTests
    {
        /// <summary>
        /// Stores a copy of each range reported, so later changes to the instance passed in cannot
        /// alter what was recorded.
        /// </summary>
        private class RecordingObserver : IRangeChangedObserver
        {
            public readonly List<Range> Ranges = new List<Range>();

            public void OnRangeChanged(Range range)
            {
                Ranges.Add(new Range(range.Left, range.Right));
            }
        }

        [Fact]
        public void AnEditedBoundReachesTheReportFilterAndTheModel()
        {
            var observer = new RecordingObserver();
            var model = new Range(5, 20);
            var vm = new RangeViewModel(model, observer);

            vm.Right = 30;

            Assert.NotEmpty(observer.Ranges);
            // Only the last report is checked; the test does not fix how many reports one edit
            // makes.
            Assert.Equal(5, observer.Ranges[observer.Ranges.Count - 1].Left);
            Assert.Equal(30, observer.Ranges[observer.Ranges.Count - 1].Right);
            Assert.Equal(30, vm.GetModel().Right);
        }

        [Fact]
        public void IsDefaultFollowsTheDefaultRange()
        {
            // The same range is both the model and the default, so the view model starts as
            // default. Moving Left to 3 and back to 0 shows that IsDefault is recomputed from the
            // bounds.
            var vm = new RangeViewModel(Range.ZeroToInf, Range.ZeroToInf);
            Assert.True(vm.IsDefault);

            vm.Left = 3;
            Assert.False(vm.IsDefault);

            vm.Left = 0;
            Assert.True(vm.IsDefault);
        }

        [Fact]
        public void AnEditIsUndone()
        {
            var undo = new UndoRedoManager();
            // No observer is given here. The two edits are undone in reverse order: Right goes
            // back to 2 first, then Left to 1.
            var vm = new RangeViewModel(new Range(1, 2), null, undo);

            vm.Left = 1.5;
            vm.Right = 8;
            undo.Undo();
            Assert.Equal(2, vm.Right);
            undo.Undo();
            Assert.Equal(1, vm.Left);
        }
    }
}
