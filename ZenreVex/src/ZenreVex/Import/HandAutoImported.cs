using ZenreVex.ParseAndProcess;
using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// Рука автоматом импортнулась в базу
    /// </summary>
    public class HandAutoImported : CompositePresentationEvent<Hand>
    {
    }
}
