/*
 * Editor view model for ConfigStatsBuilding that copies three settings between the model and
 * bindable properties. SetModel pulls AutoHeroIsFishOr1RegLeft, MaxBreakDuringSessionMin and
 * ExcludePlayMoneyHandsFromStats into properties whose setters raise change notifications.
 * GetModel writes the same three values back onto the model it is given and returns that model.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Common;

using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigStatsBuildingViewModel : ConfigViewModelBase<ConfigStatsBuilding>
    {
        public ConfigStatsBuildingViewModel(ConfigStatsBuilding model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {
        }

        #region Fields

        private List<int> availableSessionBreaks;
        private bool autoHeroIsFishOr1RegLeft;
        private int maxBreakDuringSessionMin;
        private bool excludePlayMoneyHandsFromStats;

        #endregion Fields

        #region Properties

        #region Public

        public List<int> AvailableSessionBreaks
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => availableSessionBreaks;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set => availableSessionBreaks = value;
        }

        public bool AutoHeroIsFishOr1RegLeft
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => autoHeroIsFishOr1RegLeft;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                autoHeroIsFishOr1RegLeft = value;
                // The name is passed as a literal, so renaming the property means changing this
                // string too.
                RaisePropertyChanged("AutoHeroIsFishOr1RegLeft");
            }
        }

        public int MaxBreakDuringSessionMin
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => maxBreakDuringSessionMin;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                maxBreakDuringSessionMin = value;
                // Assigned as is, with no range check, so any int the view supplies reaches the
                // model.
                RaisePropertyChanged("MaxBreakDuringSessionMin");
            }
        }

        public bool ExcludePlayMoneyHandsFromStats
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get => excludePlayMoneyHandsFromStats;
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                excludePlayMoneyHandsFromStats = value;
                // Same literal-name rule as the other notifying setters.
                RaisePropertyChanged("ExcludePlayMoneyHandsFromStats");
            }
        }

        #endregion Public

        #endregion Properties

        #region Methods

        #region Public

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void SetModel(ConfigStatsBuilding model)
        {
            // Assigning through the properties rather than the fields makes each copied value
            // raise its change notification.
            AutoHeroIsFishOr1RegLeft = model.AutoHeroIsFishOr1RegLeft;
            MaxBreakDuringSessionMin = model.MaxBreakDuringSessionMin;
            ExcludePlayMoneyHandsFromStats = model.ExcludePlayMoneyHandsFromStats;

            return;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override ConfigStatsBuilding GetModel(ConfigStatsBuilding model)
        {
            // Mutates the passed instance in place instead of building a new one, and the same
            // instance is returned.
            model.AutoHeroIsFishOr1RegLeft = AutoHeroIsFishOr1RegLeft;
            model.MaxBreakDuringSessionMin = MaxBreakDuringSessionMin;
            model.ExcludePlayMoneyHandsFromStats = ExcludePlayMoneyHandsFromStats;

            return model;
        }

        #endregion Public

        #endregion Methods
    }
}
