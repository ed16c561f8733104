using System.Runtime.CompilerServices;
using Hand2NoteInterface;

namespace ZenreVex.DataModel
{
    /// <summary>
    /// Метод получения ключа для объекта, у которого одно ключевое поле и указывается для получения ключа
    /// </summary>
    public class GetCharStrByToString : IGetCharacterticString
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string GetCharString(object obj)
        {
            // The key is whatever the object's ToString returns; a null object throws
            // NullReferenceException.
            return obj.ToString();
        }
    }
}
