using Common;
using ZenreVex;

namespace CalsaLia
{
    /// <summary>
    /// What the splash screen shows while the program loads: the loader's current step, and whether the server is
    /// not reached yet (or lost) and the loader waits for it.
    /// </summary>
    public class SplashScreenViewModel : ObservableObject, ILoadStatusObserver
    {
        /// <summary>
        /// Shown until the loader reports its first step.
        /// </summary>
        private string _status = "Loading...";
        private bool _isConnectionLost;

        public string Status
        {
            get => _status;
            private set
            {
                _status = value;
                // Raised on every set, even when the value is unchanged.
                RaisePropertyChanged();
            }
        }

        public bool IsConnectionLost
        {
            get => _isConnectionLost;
            private set
            {
                _isConnectionLost = value;
                RaisePropertyChanged();
            }
        }

        public void OnStatusChanged(string status)
        {
            Status = status;
        }

        /// <summary>
        /// Paired with OnReconnected by the sender's retry loops, so the flag is true only while a
        /// retry is under way.
        /// </summary>
        public void OnConnectionLost()
        {
            IsConnectionLost = true;
        }

        public void OnReconnected()
        {
            IsConnectionLost = false;
        }
    }
}
