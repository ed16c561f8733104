/*
 * Attribute that holds a list of SideSoftware values copied from the given array; with no
 * AttributeUsage it can be applied to any target.
 */
using System;
using System.Collections.Generic;
using ZenreVex.Hud;

namespace ZenreVex.Common {
    public class SideSoftwareAttribute : Attribute {
        public readonly List<SideSoftware> SideSoftwares;
        public SideSoftwareAttribute(SideSoftware[] sideSoftwares) { SideSoftwares = new List<SideSoftware>(sideSoftwares); }
    }
}
