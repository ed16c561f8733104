using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Ручной остановка импорта рук
    /// </summary>
    public class ManualImportStopped : CompositePresentationEvent<object>
    {
    }
}
