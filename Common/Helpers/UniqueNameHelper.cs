using System.Collections.Generic;

namespace Common
{
    public static class UniqueNameHelper
    {
        /// <summary>The name itself when no existing name takes it, else the name followed by the first number
        /// (1, 2, ...) that gives a free one, as the entities' new names are made.</summary>
        public static string CreateNewName(string name, ICollection<string> existingNames)
        {
            var result = name;
            for (var i = 1; existingNames.Contains(result); i++)
                result = name + i;
            return result;
        }
    }
}
