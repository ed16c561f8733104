using Common;

namespace ZenreVex.Common
{
    /// <summary>Names the file of a saved entity after its name and its id, so that entities of one name stay apart.</summary>
    public static class SavingByNameIdService
    {
        public static string GetFileName(this string name, int id, string extension)
        {
            // For example, "Main", 7 and ".json" give "Main_7.json". The extension is appended
            // unchanged, so it must include its dot. Only name and id go through the character
            // replacement.
            return FileHelper.ReplaceRestrictedCharsInFileName($"{name}_{id}") + extension;
        }
    }
}
