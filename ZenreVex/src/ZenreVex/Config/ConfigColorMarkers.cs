/*
 * Stores the user's colour markers as one lazily loaded shared instance, and Default supplies two
 * starting markers, one with IsReg true and one with IsReg false.
 */
using System;
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using ProtoBuf;

namespace ZenreVex.Config
{
    [Serializable]
    [Config, ViewModel(typeof(ConfigColorMarkersViewModel))]
    [ProtoContract]
    public class ConfigColorMarkers : SingleFileObject<ConfigColorMarkers>, IHasDefault<ConfigColorMarkers>
    {
        static ConfigColorMarkers sI;

        public static ConfigColorMarkers I => sI ?? (sI = new ConfigColorMarkers().Load());

        [ProtoMember(1)]
        public List<ColorMarker> ColorMarkers = new List<ColorMarker>();
        /// <summary>
        /// A static shared marker that carries only a colour; it has no ProtoMember and is not in
        /// ColorMarkers, so it is never saved with them.
        /// </summary>
        public static ColorMarker EmptyColorMarker = new ColorMarker {Color = "#353535"};

        public ConfigColorMarkers Default()
        {
            ConfigColorMarkers config = new ConfigColorMarkers();
            // The colours are ARGB hex strings with a fully opaque FF alpha prefix.
            config.ColorMarkers = new List<ColorMarker>
            {
                new ColorMarker {Color = "#FFA30407", Description = "Reg", IsReg = true},
                new ColorMarker {Color = "#FF029B02", Description = "Fish", IsReg = false}
            };

            return config;
        }
    }
}
