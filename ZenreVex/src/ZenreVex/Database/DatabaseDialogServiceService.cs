/*
 * Shows a modal database window backed by a view model and returns the view model's result only
 * when the user confirms. The view model's success and cancel events record a result on the window
 * and close it. After the modal call returns, that recorded result decides between the view
 * model's result and null.
 */
using Common;
using ZenreVex.PopupHudEditor;
using System.Runtime.CompilerServices;
using System.Windows;

namespace ZenreVex.Database
{
  public class DatabaseDialogServiceService : IDatabaseDialogService
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public DatabaseDialogResult ShowDialog(ServerConnection initialServerConnection, DatabaseTypes allowedDatabaseTypes, string initialDatabase, bool isStartupDialog = false, bool allowCreateDatabse = false, IDatabaseFilter iDatabaseFilter = null)
    {
      DatabaseDialogViewModel dataContext = new DatabaseDialogViewModel(initialServerConnection, initialDatabase, allowedDatabaseTypes, allowCreateDatabse, isStartupDialog, iDatabaseFilter);
      DatabaseDialogWindow databaseDialogWindow = new DatabaseDialogWindow();
      databaseDialogWindow.DataContext = dataContext;
      // Startup dialogs are centred on screen, while other dialogs open near the mouse and are
      // fitted to its monitor.
      if (isStartupDialog)
        databaseDialogWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
      else
        WindowPositionHelper.SetToOpenNearMouseToFitMonitor((Window) databaseDialogWindow, 0.0, 0.0);
      dataContext.DialogSuccess += () =>
      {
        DialogService.SetDialogResult(databaseDialogWindow, new bool?(true));
        databaseDialogWindow.Close();
      };
      dataContext.DialogCanceled += () =>
      {
        DialogService.SetDialogResult(databaseDialogWindow, new bool?(false));
        databaseDialogWindow.Close();
      };
      databaseDialogWindow.ShowDialog();
      bool? dialogResult = DialogService.GetDialogResult(databaseDialogWindow);
      // A result that was never recorded is handled the same as a cancel.
      if (!dialogResult.HasValue || !dialogResult.Value)
        return null;
      return dataContext.DialogResult;
    }
  }
}
