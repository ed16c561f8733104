using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using Common.ObjectCopier;
using Xunit;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;

namespace CalsaLia.Tests.Editor
{
    /// <summary>The editor's mass clone of a table's, a page's or a tab's stats: each filter they show is cloned as the
    /// mass clone dialog says, into the filters' repository.</summary>
    public class MassCloneTests : IDisposable
    {
        /// <summary>
        /// A folder of its own for each test instance, so the filter files of one run never meet
        /// another's. Dispose deletes it.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "CalsaLia.Tests", Guid.NewGuid().ToString("N"));
        private readonly Repository<Filter> filters;
        /// <summary>
        /// The static repository is swapped for the test's own; this keeps the program's lazy one
        /// to put back in Dispose.
        /// </summary>
        private readonly Lazy<Repository<Filter>> earlierFilters = MultyEntityExtensions.FiltersRep;
        private readonly Filter pfr;

        public MassCloneTests()
        {
            Stats.ProtoUnderMono.AddSavedEntities();
            Directory.CreateDirectory(folder);
            // Filters are saved in the test folder as ".flt" files.
            filters = Workflow.RegisterInstance(new Repository<Filter>(new SaveLoadObjectProto(), folder, ".flt", folder));
            MultyEntityExtensions.FiltersRep = new Lazy<Repository<Filter>>(() => filters); // the program's one repository, kept at its first use
            Workflow.RegisterInstance(new Factory<Filter>(new ObjectCopierProto(), false));
            pfr = Filter.Create("PFR").PlayerRaises.Compile();
            // A fixed Id, set before the filter is added, which the dialog is given as its
            // selection.
            pfr.Id = 7001;
            filters.AddObject(pfr);
        }

        public void Dispose()
        {
            // Put back so later tests get the program's repository rather than this test's, which
            // is deleted next.
            MultyEntityExtensions.FiltersRep = earlierFilters;
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
        }

        // a filter shown in several cells of the selection is cloned once: the cells all get the same clone
        [Fact]
        public void AFilterMetTwiceInOneMassCloneIsClonedOnce()
        {
            var byPosition = new MassCloneDialogResult
            {
                CloneByParameters = true, PlayerPosition = Positions.BTN, EffStackOnFirstActionRange = Range.ZeroToInf, PlayersCount = new Range(2, 10)
            };
            var helper = new MassCloneHelper();

            var clone = helper.CloneFilter(pfr, byPosition);

            // The same filter with the same dialog result gives back the very same clone, and the
            // repository holds only the original and that one clone.
            Assert.Same(clone, helper.CloneFilter(pfr, byPosition));
            Assert.Equal(new[] { pfr, clone }, filters.ListObjects);
        }

        // the dialog as it opens limits nothing: a position checked clones the filter for that position alone
        [Fact]
        public void TheDialogsFirstOfferNarrowedByAPositionClonesForThatPositionAlone()
        {
            // A default MassCloneDialogResult limits no position, stack or player count.
            var dialog = new MassCloneDialogViewModel(new List<int> { pfr.Id }, new MassCloneDialogResult());
            dialog.PlayerPosition.IsBTN = true;

            var clone = new MassCloneHelper().CloneFilter(pfr, dialog.GetModel());

            Assert.Equal("PFR BTN", clone.Name);
            // The position is kept as a double holding the enum's integer value.
            Assert.Equal((double)(int)Positions.BTN, clone.HandOptions[HandOptionParameters.PlayersPosition]);
            // The unlimited player count adds no players-in-hand option.
            Assert.DoesNotContain(clone.HandOptions.Keys, x => x == HandOptionParameters.PlayersInHandLeft || x == HandOptionParameters.PlayersInHandRight);
            // The unlimited stack range adds no effective stack parameter to the player's first
            // actions.
            Assert.DoesNotContain(clone.GetFirstActions(x => x.IsPlayersAction).SelectMany(x => x.Pars.Keys), x => x.ToString().StartsWith("EffStacksize"));
        }
    }
}
