/*
 * Holds the four-part client version sent in the header, read from dotted text and written back to
 * it.
 */
using ProtoBuf;

namespace ClientServerCommon
{
    /// <summary>The client's version, "Main.Major.Minor.Fix", as the header sends it.</summary>
    [ProtoContract]
    public class ClientVersionInfo
    {
        [ProtoMember(1)]
        public int Main { get; set; }

        [ProtoMember(2)]
        public int Major { get; set; }

        [ProtoMember(3)]
        public int Minor { get; set; }

        [ProtoMember(4)]
        public int Fix { get; set; }

        public static ClientVersionInfo Parse(string version)
        {
            string[] parts = version.Split('.');
            int Part(int index) => index < parts.Length ? int.Parse(parts[index]) : 0;
            return new ClientVersionInfo { Main = Part(0), Major = Part(1), Minor = Part(2), Fix = Part(3) };
        }

        public override string ToString()
        {
            return $"{Main}.{Major}.{Minor}.{Fix}";
        }
    }
}
