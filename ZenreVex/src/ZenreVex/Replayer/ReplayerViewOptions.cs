/*
 * Plain mutable bag of replayer display choices, filled in through ReplayerViewPropsBuilder and
 * read by the view. The fields raise no change notifications, so values should be final before the
 * view reads them.
 */
using ZenreVex.Model;

namespace ZenreVex.Replayer
{
    public class ReplayerViewOptions
    {
        #region Attributes

        /// <summary>
        /// Every flag starts false and hudProfile starts null until set.
        /// </summary>
        private bool autoPlay;
        private bool showNavigation;
        private bool showHandList;
        private bool showHud;
        private HudProfile hudProfile;
        private bool isMini;

        #endregion

        #region Properties

        public bool AutoPlay
        {
            get { return autoPlay; }
            set { autoPlay = value; }
        }

        public bool ShowNavigation
        {
            get { return showNavigation; }
            set { showNavigation = value; }
        }

        /// <summary>
        /// The builder sets this only from Hand, true when the context lists at least one hand.
        /// </summary>
        public bool ShowHandList
        {
            get { return showHandList; }
            set { showHandList = value; }
        }

        public bool ShowHud
        {
            get { return showHud; }
            set
            {
                showHud = value;
            }
        }

        public HudProfile HudProfile
        {
            get { return hudProfile; }
            set { hudProfile = value; }
        }

        public bool IsMini
        {
            get { return isMini; }
            set { isMini = value; }
        }

        #endregion
    }
}
