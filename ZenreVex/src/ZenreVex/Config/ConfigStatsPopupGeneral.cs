/*
 * Stores the stats popup settings. These cover whether a mouse click opens an assigned popup,
 * whether the default popup is hidden when one is assigned, and separate hover delays for popups
 * and the HUD. The settings class is serialized with protobuf and kept as a lazily loaded single
 * instance behind I. The view model copies the four fields in SetModel and writes them back in
 * GetModel for editing.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Common;

using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [ProtoContract]
    [ConfigAttribute]
    [ViewModel(typeof(ConfigStatsPopupGeneralViewModel))]
    public class ConfigStatsPopupGeneral : SingleFileObject<ConfigStatsPopupGeneral>
    {
        /// <summary>
        /// Cached after the first access to I, so later reads reuse the loaded settings instead of
        /// loading them again.
        /// </summary>
        private static ConfigStatsPopupGeneral instance;

        /// <summary>
        /// The ProtoMember numbers identify the fields in serialized data. Changing or reusing one
        /// would make stored values load into the wrong field or be lost.
        /// </summary>
        [ProtoMember(1)]
        public bool OpenAssignedPopupOnMouseClick;

        [ProtoMember(2)]
        public int StatsPopupOnHoverDelayInPopup;

        [ProtoMember(3)]
        public int StatsPopupOnHoverDelayInHud;

        [ProtoMember(4)]
        public bool HideDefaultPopupIfAssigned;

        /// <summary>
        /// The first read creates an instance, calls Load on it and caches whatever Load returns.
        /// </summary>
        public static ConfigStatsPopupGeneral I => instance ?? (instance = new ConfigStatsPopupGeneral().Load());

        /// <summary>
        /// Picks the delay for where the hover happens: true returns the HUD delay and false the
        /// in-popup delay. Both are read through I, so the settings load on first use.
        /// </summary>
        public static int HoverDelay(bool isHud)
        {
            if (isHud)
                return I.StatsPopupOnHoverDelayInHud;
            else
                return I.StatsPopupOnHoverDelayInPopup;
        }
    }

    public class ConfigStatsPopupGeneralViewModel : ConfigViewModelBase<ConfigStatsPopupGeneral>
    {
        private bool openAssignedPopupOnMouseClick;

        private int statsPopupOnHoverDelayInPopup;

        private int statsPopupOnHoverDelayInHud;

        private bool hideDefaultPopupIfAssigned;

        /// <summary>
        /// Nullable, so an unset value reads as false through CloseOnLeftClick. Neither SetModel
        /// nor GetModel copies it, so it exists only in this view model.
        /// </summary>
        private bool? closeOnLeftClick;

        public ConfigStatsPopupGeneralViewModel(ConfigStatsPopupGeneral model, bool setModel = true, object parent = null)
            : base(model, setModel, parent)
        {

        }

        public override void SetModel(ConfigStatsPopupGeneral model)
        {
            OpenAssignedPopupOnMouseClick = model.OpenAssignedPopupOnMouseClick;
            StatsPopupOnHoverDelayInHud = model.StatsPopupOnHoverDelayInHud;
            StatsPopupOnHoverDelayInPopup = model.StatsPopupOnHoverDelayInPopup;
            HideDefaultPopupIfAssigned = model.HideDefaultPopupIfAssigned;
        }

        /// <summary>
        /// Writes the four edited values into the passed instance and returns it. The order of the
        /// assignments has no effect.
        /// </summary>
        public override ConfigStatsPopupGeneral GetModel(ConfigStatsPopupGeneral model)
        {
            model.HideDefaultPopupIfAssigned = HideDefaultPopupIfAssigned;
            model.StatsPopupOnHoverDelayInHud = StatsPopupOnHoverDelayInHud;
            model.StatsPopupOnHoverDelayInPopup = StatsPopupOnHoverDelayInPopup;
            model.OpenAssignedPopupOnMouseClick = OpenAssignedPopupOnMouseClick;
            return model;
        }

        public bool OpenAssignedPopupOnMouseClick
        {
            get => openAssignedPopupOnMouseClick;
            set
            {
                openAssignedPopupOnMouseClick = value;
                RaisePropertyChanged("OpenAssignedPopupOnMouseClick");
            }
        }

        public int StatsPopupOnHoverDelayInPopup
        {
            get => statsPopupOnHoverDelayInPopup;
            set
            {
                statsPopupOnHoverDelayInPopup = value;
                RaisePropertyChanged("StatsPopupOnHoverDelayInPopup");
            }
        }

        public int StatsPopupOnHoverDelayInHud
        {
            get => statsPopupOnHoverDelayInHud;
            set
            {
                statsPopupOnHoverDelayInHud = value;
                RaisePropertyChanged("StatsPopupOnHoverDelayInHud");
            }
        }

        public bool HideDefaultPopupIfAssigned
        {
            get => hideDefaultPopupIfAssigned;
            set
            {
                hideDefaultPopupIfAssigned = value;
                RaisePropertyChanged("HideDefaultPopupIfAssigned");
            }
        }

        public bool CloseOnLeftClick
        {
            get => closeOnLeftClick ?? false;
            set
            {
                closeOnLeftClick = value;
                RaisePropertyChanged("CloseOnLeftClick");
            }
        }
    }
}
