using Xunit;
using ZenreVex.Model;

namespace CalsaLia.Tests.Stats
{
    /// <summary>
    /// Each stat name lists the built stat's actions, then its positions in brackets.
    /// </summary>
    public class StatBuilderNamingTests
    {
        // A stat built with auto naming takes its actions and positions into its name (an action after an action
        // name after a dash; the player's positions, or the villain's after "vs"), as the packages' stats are named.
        [Fact]
        public void AutoNamedStatNamesItsActionsAndPositions()
        {
            // FromBtnCo puts both positions into the name, CO first and BTN second.
            Assert.Equal("OpenRaise [CO,BTN]", StatBuilder.Create().To("Open", true).PlayerRaises.FromBtnCo.Compile().Name);
            // The villain's raise from CO shows only in the brackets, as "vs CO". The player's
            // call follows "Raise" after the dash.
            Assert.Equal("Raise-Call [vs CO]", StatBuilder.Create().To("Raise", true).VillainRaises.FromCO.PlayerCalls.Compile().Name);
        }
    }
}
