using Common;
using Common.Helpers;

namespace ZenreVex.Replayer
{
    public partial class HandHistoryWindowViewModel
    {
        /// <summary>A hand's history as text, with the command that copies it to the clipboard.</summary>
        public HandHistoryWindowViewModel(string handHistory)
        {
            HandHistory = handHistory;
            // The command reads HandHistory when it runs, so it copies the current value, not the
            // one passed in here.
            CopyCommand = new RelayCommand(() => ClipboardHelper.Copy(HandHistory));
        }
    }
}
