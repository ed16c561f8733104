/*
 * Builds the view for one notes container. The root view is a manual view given the container's
 * title and id, the notes picked for that container, the player, the stored graph width and
 * positive infinity as the last argument.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ZenreVex.DataModel;
using ZenreVex.Model;

namespace ZenreVex.DataView
{
    public partial class NotesContainerViewLogical : FrameworkElementLogical
    {
        private readonly NotesContainer _container;
        private readonly StatisticsViewData _data;
        private readonly StatisticsViewContext _context;
        private readonly double _graphWidth;
     
        public override FrameworkElement GetRootView()
        {
            // When the player has no notes object, an empty list is passed, so the view is still
            // built with nothing to show.
            return new NotesContainerManualView(_container.NoteGroupTitle, _container.Id, _data.PlayerNotes != null ?
                NotesHelper.GetNotesToShow(_container.NoteGroupTitle, _container.Id, _data.PlayerNotes.Notes, _context)
                    .ToList() : new List<Note>(), _data.Player, _graphWidth, double.PositiveInfinity);
        }
    }
}
