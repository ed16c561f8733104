/*
 * PositionsDialogViewModel turns a Positions flags value into one checkbox per position and
 * rebuilds the flags from them in GetModel. IsAllPositionsSelected follows the checkboxes, and
 * CheckAll and UncheckAll set all of them, Straddle included.
 */
using Xunit;
using ZenreVex.Poker;
using ZenreVex.PopupHudEditor;

namespace CalsaLia.Tests.Hud
{
    public class PositionsDialogViewModelTests
    {
        [Fact]
        public void TheCheckedPositionsGoBackIntoTheModel()
        {
            // BTN | CO checks those two boxes and leaves the rest unchecked.
            var viewModel = new PositionsDialogViewModel(Positions.BTN | Positions.CO);

            Assert.True(viewModel.IsBTN);
            Assert.True(viewModel.IsCO);
            Assert.False(viewModel.IsSB);

            viewModel.IsSB = true;
            viewModel.IsCO = false;

            // BTN kept, CO unchecked, SB added: the flags come back as BTN | SB.
            Assert.Equal(Positions.BTN | Positions.SB, viewModel.GetModel());
        }

        [Fact]
        public void AllPositionsSelectedFollowsCheckAllAndUncheckAll()
        {
            var viewModel = new PositionsDialogViewModel();
            Assert.False(viewModel.IsAllPositionsSelected);

            viewModel.CheckAllCommand.Execute(null);
            Assert.True(viewModel.IsAllPositionsSelected);
            // Check all covers Straddle too.
            Assert.True(viewModel.IsStraddle);

            viewModel.IsUTG = false;
            Assert.False(viewModel.IsAllPositionsSelected);

            viewModel.UncheckAllCommand.Execute(null);
            // With every box unchecked, the model is the zero flags value.
            Assert.Equal((Positions)0, viewModel.GetModel());
        }
    }
}
