/*
 * Holds the selection state that stat building works from: profiles, a stat page, a table, player
 * and villain positions, and a base filter and expression stat. A fluent builder fills that state
 * one step at a time. Create starts from an empty context, while Refactor wraps an existing one so
 * the builder changes that same instance. Steps must run in order: a profile must be set before
 * stat pages are looked up by name, and a stat page must be set before a table is chosen. Build
 * returns the context, and GetBuilder hands it to PopupStatBuilder.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;
using ZenreVex.Poker;

namespace ZenreVex.Packages
{
    public class StatBuilderContext
    {
        public PopupProfile PopupProfile;
        public HudProfile   HudProfile;
        public StatPage     StatPage;
        public StatsTable   Table;

        public Positions PlayerPositions;
        public Positions VillainPositions;

        public Filter         BaseFilter;
        public ExpressionStat BaseExpressionStat; 

        public StatPageItem StatPageItem
        {
            // Resolved on every access from whatever StatPage and Table hold at that moment, so it
            // follows later builder calls.
            [MethodImpl( MethodImplOptions.NoInlining )]
            get => StatPage.GetStatPageItem(Table);
        }
        public Popup        Popup
        {
            [MethodImpl( MethodImplOptions.NoInlining )]
            get
            {
                // The popup profile takes precedence over the HUD profile. The result is null when
                // neither profile is set.
                return PopupProfile?.Popup ?? HudProfile?.Popup;
            }
        }

        /// <summary>
        /// Callers that need a base filter fail here with a clear message instead of failing later
        /// on a null.
        /// </summary>
        [MethodImpl( MethodImplOptions.NoInlining )]
        public Filter GetBaseFilterOrThrow()
        {
            if (BaseFilter == null)
                throw new InvalidOperationException("BaseFilter is not defined");

            return BaseFilter;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public ExpressionStat GetBaseExpressionStatOrThrow()
        {
            if (BaseExpressionStat == null)
                throw new InvalidOperationException("BaseExpressionStat is not defined");

            return BaseExpressionStat;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public static StatBuilderContextBuilder Create()
        {
            return new StatBuilderContextBuilder(new StatBuilderContext());
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder Refactor()
        {
            // No copy is made, so builder calls change this context for everyone who already holds
            // it.
            return new StatBuilderContextBuilder(this);
        }
    }

    public partial class StatBuilderContextBuilder
    {
        private readonly StatBuilderContext _context;

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder PopupProfile(string profileName)
        {
            // GetByName can yield null, so the check below turns a missing profile into an
            // exception. The HUD overload relies on FindOrThrow for the same purpose.
            _context.PopupProfile = Workflow.GetOrThrow<Repository<PopupProfile>>().GetByName(profileName);
            if (_context.PopupProfile == null) throw new InvalidOperationException($"Profile {profileName} was not loaded");
            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder HudProfile(string profileName)
        {
            _context.HudProfile = Workflow.GetOrThrow<Repository<HudProfile>>().FindOrThrow(profileName);
            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder HudProfile(HudProfile profile)
        {
            _context.HudProfile = profile;
            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder StatPage(StatPage statPage)
        {
            _context.StatPage = statPage;

            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder StatPage(string name)
        {
            // With no profile set but a page already chosen, the lookup goes through the first
            // child popup of the current page. With neither set, this line throws.
            _context.StatPage = (_context.Popup ?? _context.StatPage.GetChildPopups().First()).GetStatPage(name);

            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder StatPage(string tab, string innertab)
        {
            _context.StatPage = _context.Popup.GetStatPage(tab, innertab);

            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder FirstTable()
        {
            _context.Table = _context.StatPage.FirstTable;

            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContextBuilder Table(string tableName)
        {
            // Picks the first table that has any text cell equal to the name, ignoring case and
            // surrounding spaces. For example, a cell reading " Preflop " matches "preflop".
            _context.Table = _context.StatPage
                .GetStatsTables()
                .FirstOrDefault(x => x.Cells.Any(cell => cell.IsTextual && (cell.TextContent?.Text?.Trim()?.ToLower() == tableName.Trim().ToLower())));
            if (_context.Table is null)
                throw new InvalidOperationException($"{tableName} table not found");

            return this;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public StatBuilderContext Build()
        {
            // Returns the live context, not a snapshot, so later calls on this builder still
            // modify it.
            return _context;
        }

        [MethodImpl( MethodImplOptions.NoInlining )]
        public PopupStatBuilder GetBuilder()
        {
            return new PopupStatBuilder(_context);
        }
    }
}
