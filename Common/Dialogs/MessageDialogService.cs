using System.Windows;

namespace Common
{
    /// <summary>IMessageDialogService through the WPF message box.</summary>
    public class MessageBoxDialogService : IMessageDialogService
    {
        public void ShowOkDialog(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButton.OK);
        }

        public MessageBoxResult ShowYesNoCancelDialog(string message, bool withCancel = true)
        {
            return MessageBox.Show(message, Caption, withCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        private static string Caption => Application.Current?.MainWindow?.Title ?? string.Empty;
    }
}
