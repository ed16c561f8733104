/*
 * Keeps window placement strings keyed by window title in one protobuf-serialized dictionary,
 * reached through a shared instance that the getter creates and loads on first access.
 */
using System;
using System.Dynamic;
using System.Windows;
using Common;
using ZenreVex.Poker;
using ProtoBuf;

namespace ZenreVex.Common
{
    [Serializable]
    [ProtoContract]
    public class ConfigWindowsPositions : SingleFileObject<ConfigWindowsPositions>
    {
        static ConfigWindowsPositions _i;
        public static ConfigWindowsPositions I => _i ?? (_i = new ConfigWindowsPositions().Load());

        /// <summary>
        /// Protobuf field number 1; changing it breaks reading previously stored data.
        /// </summary>
        [ProtoMember(1)]
        public SerializableDictionary<string, string> Placements = new SerializableDictionary<string, string>();

        public string GetPlacement(string wndTitle)
        {
            return Placements.GetValue(wndTitle);
        }
        public void SetPlacement(string wndTitle, string placement)
        {
            Placements.AddOrSet(wndTitle, placement);
        }
    }
}
