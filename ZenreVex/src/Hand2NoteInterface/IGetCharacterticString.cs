namespace Hand2NoteInterface
{
    /// <summary>
    /// Gives the characteristic string (the key) of an object
    /// </summary>
    public interface IGetCharacterticString
    {
        /// <summary>
        /// Takes any object, so each implementation decides which types it handles.
        /// </summary>
        string GetCharString(object obj);
    }
}
