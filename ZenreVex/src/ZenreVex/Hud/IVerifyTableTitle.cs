namespace ZenreVex.Hud
{
    /// <summary>
    /// Checks a window title before it is used as a table title.
    /// </summary>
    public interface IVerifyTableTitle
    {
        /// <summary>
        /// Верификация заголовка окна
        /// </summary>
        /// <param name="tableTitle">Заголовок</param>
        /// <returns>true - заголовок корректный, иначе false</returns>
        bool Verify(string tableTitle);
    }
}
