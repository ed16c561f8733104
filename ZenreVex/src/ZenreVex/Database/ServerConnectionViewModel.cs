/*
 * View model for editing and testing a database server connection. SetModel copies host, port,
 * user and password into bindable properties, and GetModel writes them back. ConnectCommand starts
 * a background connection attempt, which drives IsConnecting, IsConnected and ErrorMsg for the
 * view and raises Connected only on success.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Common;

namespace ZenreVex.Database
{
    public class ServerConnectionViewModel : ViewModelBase<ServerConnection>
    {
        /// <inheritdoc />
        public ServerConnectionViewModel(ServerConnection model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
            // An empty handler is attached so the event always has at least one subscriber.
            Connected += () => { };
        }

        /// <inheritdoc />
        public override void SetModel(ServerConnection model)
        {
            Host = model.Host;
            Port = model.Port;
            Username = model.User;
            Password = model.Password;
        }

        /// <inheritdoc />
        public override ServerConnection GetModel(ServerConnection model)
        {
            model.Host = Host;
            model.Port = Port;
            model.User = Username;
            model.Password = Password;
            return model;
        }

        public event Action Connected;

        private bool _isConnected;

        public bool IsConnected
        {
            get => _isConnected;
            set
            {
                _isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }

        private string _errorMsg;

        public string ErrorMsg
        {
            get => _errorMsg;
            set
            {
                _errorMsg = value;
                RaisePropertyChanged("ErrorMsg");
            }
        }

        private string _host;

        public string Host
        {
            get => _host;
            set
            {
                _host = value;
                RaisePropertyChanged("Host");
            }
        }

        private int _port;

        public int Port
        {
            get => _port;
            set
            {
                _port = value;
                RaisePropertyChanged("Port");
            }
        }

        private string _username;

        public string Username
        {
            get => _username;
            set
            {
                _username = value;
                RaisePropertyChanged("Username");
            }
        }

        private string _password;

        public string Password
        {
            get => _password;
            set
            {
                _password = value;
                RaisePropertyChanged("Password");
            }
        }

        private bool _isConnecting;

        public bool IsConnecting
        {
            get => _isConnecting;
            set
            {
                _isConnecting = value;
                RaisePropertyChanged("IsConnecting");
            }
        }

        private async void Connect()
        {
            try
            {
                IsConnecting = true;
                // TryConnect runs on a worker task so the calling thread is not blocked; any
                // exception from opening the connection is rethrown at this await and handled by
                // the catch below.
                var connected = await Task<bool>.Factory.StartNew(TryConnect);
                IsConnected = connected;
                IsConnecting = false;
                // This line runs only after TryConnect has returned, which it does only with true,
                // so any error from an earlier attempt is cleared.
                ErrorMsg = null;
                if (IsConnected)
                    Connected?.Invoke();
            }
            catch (Exception e)
            {
                IsConnected = false;
                IsConnecting = false;
                // Both flags are reset so the view leaves the connecting state even when opening
                // fails.
                ErrorMsg = e.Message;
            }
        }

        /// <summary>
        ///     Пытается соединиться с бд. При неудаче выбрасывает исключение.
        /// </summary>
        public bool TryConnect()
        {
            // Opening the connection and disposing it right away is the whole test; a failure
            // shows up as an exception, never as a false return.
            using (var connection = GetModel().Open())
            {
                return true;
            }
        }

        /// <summary>
        /// A new command is built on each read. It can run only when host, username and password
        /// are non-blank and the port is non-zero, so Port = 0 keeps it disabled even when the
        /// other fields are filled.
        /// </summary>
        public ICommand ConnectCommand => new RelayCommand(Connect, () =>
            !string.IsNullOrWhiteSpace(Host) &&
            !string.IsNullOrWhiteSpace(Username) &&
            !string.IsNullOrWhiteSpace(Password) &&
            Port != 0);
    }
}
