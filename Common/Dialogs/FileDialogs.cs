using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Win32;

namespace Common
{
    /// <summary>IFileDialogs through the system's dialogs.</summary>
    public class FileDialogs : IFileDialogs
    {
        public string ChooseDirectory(string initialDirectory = null)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (!string.IsNullOrEmpty(initialDirectory) && Directory.Exists(initialDirectory))
                    dialog.SelectedPath = initialDirectory;
                return dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK ? dialog.SelectedPath : null;
            }
        }

        public List<string> ChooseFiles(bool multiselect, string filter = null)
        {
            var dialog = new OpenFileDialog { Multiselect = multiselect };
            if (filter != null)
                dialog.Filter = filter;
            return dialog.ShowDialog() == true ? dialog.FileNames.ToList() : null;
        }

        public string ChooseFileToSave(string initialPath, string defaultExtension)
        {
            var dialog = new SaveFileDialog { DefaultExt = defaultExtension, AddExtension = true };
            if (!string.IsNullOrEmpty(defaultExtension))
                dialog.Filter = $"*{defaultExtension}|*{defaultExtension}";
            if (!string.IsNullOrEmpty(initialPath))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(initialPath);
                dialog.FileName = Path.GetFileName(initialPath);
            }
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }
    }
}
