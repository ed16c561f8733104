/*
 * Puts the standard Windows message box, folder picker and open and save file dialogs behind the
 * program's dialog interfaces. Each method blocks until the user answers. A cancelled file or
 * folder choice gives null. The message boxes take the main window's title as their caption, or an
 * empty caption when there is no main window.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Microsoft.Win32;

namespace Common
{
    /// <summary>The message boxes of Windows, the default <see cref="IMessageDialogService"/> (registered by CommonModule).</summary>
    public class MessageBoxDialogService : IMessageDialogService
    {
        public void ShowOkDialog(string message)
        {
            MessageBox.Show(message, Application.Current?.MainWindow?.Title ?? string.Empty, MessageBoxButton.OK);
        }

        public MessageBoxResult ShowYesNoCancelDialog(string message, bool withCancel = true)
        {
            // With withCancel false the box offers only Yes and No.
            return MessageBox.Show(message, Application.Current?.MainWindow?.Title ?? string.Empty,
                withCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, MessageBoxImage.Question);
        }
    }

    /// <summary>The file and folder dialogs of Windows, the default <see cref="IFileDialogs"/> (registered by CommonModule).</summary>
    public class FileDialogs : IFileDialogs
    {
        public string ChooseDirectory(string initialDirectory = null)
        {
            // A null initial directory becomes an empty path, and the WinForms dialog is disposed
            // when the choice is made.
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = initialDirectory ?? string.Empty })
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
        }

        public string ChooseFileToSave(string initialPath, string extension)
        {
            var dialog = new SaveFileDialog
            {
                FileName = initialPath ?? string.Empty,
                DefaultExt = extension,
                Filter = string.IsNullOrEmpty(extension) ? string.Empty : $"*{extension}|*{extension}"
            };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public List<string> ChooseFiles(bool multiselect, string filter = null)
        {
            var dialog = new OpenFileDialog { Multiselect = multiselect, Filter = filter ?? string.Empty };
            // null, not an empty list, tells the caller that the user cancelled.
            return dialog.ShowDialog() == true ? dialog.FileNames.ToList() : null;
        }
    }
}
