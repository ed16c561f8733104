using System.Windows;

namespace Common
{
    /// <summary>Asks the user with a message box.</summary>
    public interface IMessageDialogService
    {
        void ShowOkDialog(string message);

        /// <summary>Yes or No, and Cancel as well when showCancel is set.</summary>
        MessageBoxResult ShowYesNoCancelDialog(string message, bool showCancel = true);
    }

    /// <summary>IMessageDialogService through the WPF message box.</summary>
    public class MessageBoxDialogService : IMessageDialogService
    {
        public void ShowOkDialog(string message)
        {
            MessageBox.Show(message, Caption, MessageBoxButton.OK);
        }

        public MessageBoxResult ShowYesNoCancelDialog(string message, bool showCancel = true)
        {
            return MessageBox.Show(message, Caption, showCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo, MessageBoxImage.Question);
        }

        private static string Caption => Application.Current?.MainWindow?.Title ?? string.Empty;
    }
}
