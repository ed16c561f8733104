using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Import
{
    /// <summary>
    /// При автоимпорте после первого запуска завершена первая итерация проверки файлов для импорта
    /// </summary>
    public class InitialAutoImportIterationCompleted : CompositePresentationEvent<int> //Передается int финального прогресса, такой же как в вызове Finish
    {
    }
}
