/*
 * View model for the four logging switches of ConfigLogging. SetModel copies each flag from the
 * model into a property, and GetModel copies them back into the passed model and returns it. The
 * two methods mirror each other field for field, so a flag added to one must be added to the other
 * or it is lost on a load-save round trip.
 */
using System.Runtime.CompilerServices;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigLogginViewModel : ConfigViewModelBase<ConfigLogging>
    {
        /// <summary>
        /// Hands model, setModel and parent unchanged to ConfigViewModelBase and adds no
        /// construction logic of its own.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public ConfigLogginViewModel(ConfigLogging model, bool setModel = true, object parent = null) :
            base(model, setModel, parent) { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigLogging model)
        {
            // Copies only these four flags, and no base implementation is called.
            EnableHudLogging = model.EnableHudLogging;
            EnableAutoImportLogging = model.EnableAutoImportLogging;
            EnableDatabaseLogging = model.EnableDatabaseLogging;
            IsPokerMasterLoggingEnabled = model.IsPokerMasterLoggingEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigLogging GetModel(ConfigLogging model)
        {
            // Writes into the caller's instance, so the other fields of that ConfigLogging keep
            // whatever values they already had.
            model.EnableHudLogging = EnableHudLogging;
            model.EnableAutoImportLogging = EnableAutoImportLogging;
            model.EnableDatabaseLogging = EnableDatabaseLogging;
            model.IsPokerMasterLoggingEnabled = IsPokerMasterLoggingEnabled;
            return model;
        }

        private bool enableHudLogging;

        /// <summary>
        /// Each property here stores its field and then raises PropertyChanged with its own name,
        /// even when the value is unchanged.
        /// </summary>
        public bool EnableHudLogging
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return enableHudLogging; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enableHudLogging = value;
                RaisePropertyChanged(nameof(EnableHudLogging));
            }
        }

        private bool enableAutoImportLogging;

        public bool EnableAutoImportLogging
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return enableAutoImportLogging; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enableAutoImportLogging = value;
                RaisePropertyChanged(nameof(EnableAutoImportLogging));
            }
        }

        private bool enableDatabaseLogging;

        public bool EnableDatabaseLogging
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return enableDatabaseLogging; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                enableDatabaseLogging = value;
                RaisePropertyChanged(nameof(EnableDatabaseLogging));
            }
        }

        private bool isPokerMasterLoggingEnabled;

        public bool IsPokerMasterLoggingEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return isPokerMasterLoggingEnabled; }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isPokerMasterLoggingEnabled = value;
                RaisePropertyChanged(nameof(IsPokerMasterLoggingEnabled));
            }
        }
    }
}
