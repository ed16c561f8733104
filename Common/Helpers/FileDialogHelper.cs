namespace Common
{
    public static class FileDialogHelper
    {
        /// <summary>The file dialog filter of the picture files the program can show.</summary>
        public const string ImageFilter = "Images (*.png;*.jpg;*.jpeg;*.bmp;*.gif)|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
    }
}
