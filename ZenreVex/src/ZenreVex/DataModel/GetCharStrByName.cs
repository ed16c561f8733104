using Hand2NoteInterface;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Метод для объекта, у которого один ключ и можно его получить из системной функции object.GetType().Name
    /// </summary>
    public partial class GetCharStrByName : IGetCharacterticString
    {
    }
}
