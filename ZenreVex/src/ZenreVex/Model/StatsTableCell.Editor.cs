using System;

namespace ZenreVex.Model
{
    public partial class StatsTableCell
    {
        /// <summary>Names the cell for as long as the program runs (not saved): the editor finds the view model of a model's cell by it.</summary>
        [NonSerialized]
        public Guid LinkGuid = Guid.NewGuid();

        /// <summary>The cell is made for the hero's own HUD (shown only on the hero).</summary>
        public bool IsSourceHero => ShowOnlyOnHero;

        /// <summary>The cell reads the opponents' stacks (the effective stack against them), which the hero's HUD shows too.</summary>
        public bool IsSourceOpponent => Content is EffStacksizeCellContent;

        /// <summary>The cell reads the player's stack against the hero's.</summary>
        public bool IsSourceOppHero => Content is EffStacksizeVsHeroCellContent;
    }
}
