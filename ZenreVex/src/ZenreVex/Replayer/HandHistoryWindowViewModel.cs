/*
 * Holds the hand-history text and copy command for the hand-history window to bind to; the plain
 * setters raise no property-change notification.
 */
using System.Windows.Input;
using Common;
using Common.Helpers;

namespace ZenreVex.Replayer
{
    public partial class HandHistoryWindowViewModel : ObservableObject
    {
        string _handHistory;
        public string HandHistory
        {
            get { return _handHistory; }
            set { _handHistory = value; }
        }

        ICommand _copyCommand;
        public ICommand CopyCommand
        {
            get { return _copyCommand; }
            set { _copyCommand = value; }
        }
    }
}
