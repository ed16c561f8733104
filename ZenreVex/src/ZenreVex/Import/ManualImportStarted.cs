using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Ручной запуск импорта рук
    /// </summary>
    public class ManualImportStarted : CompositePresentationEvent<object>
    {
    }
}
