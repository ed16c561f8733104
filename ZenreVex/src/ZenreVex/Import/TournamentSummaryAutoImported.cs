using ZenreVex.ParseAndProcess.Entities;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Турнирная сводка автоматом импортнулась в базу
    /// </summary>
    public class TournamentSummaryAutoImported : CompositePresentationEvent<TournamentSummaryParseData>
    {
    }
}
