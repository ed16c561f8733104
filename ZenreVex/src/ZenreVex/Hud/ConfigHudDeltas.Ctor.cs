namespace ZenreVex.Hud
{
    using System.Collections.Generic;

    public partial class ConfigHudDeltas
    {
        /// <summary>No HUD element moved yet; the lock its loading and moves take (kept in the saved file too).</summary>
        public ConfigHudDeltas()
        {
            // Set only here because it is readonly. Load, GetDelta, ShiftDelta and
            // RemoveUnusedDeltas all lock on it.
            _lock = new object();
            HudUserDeltas = new List<HudUserDelta>();
        }
    }
}
