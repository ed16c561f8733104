using Common;

namespace ZenreVex.Database
{
  public partial class QuickNotesService
  {
    /// <summary>Quick notes go to the players' notes of the one PlayerNotesProvider (DatabaseModule registers it first).</summary>
    public QuickNotesService()
    {
      // Resolved once here, so the PlayerNotesProvider must be registered before this service is
      // made.
      m_playerNotesProvider = Workflow.Get<PlayerNotesProvider>();
    }
  }
}
