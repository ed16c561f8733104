using System;
using System.Globalization;

namespace Common.Entities
{
    /// <summary>The program's version as its four numbers: Main.Major.Minor.Fix.</summary>
    public class ClientVersionInfo
    {
        public int Main { get; set; }

        public int Major { get; set; }

        public int Minor { get; set; }

        public int Fix { get; set; }

        /// <summary>Reads "1.2.3.4" (missing numbers are 0); throws FormatException for any other text.</summary>
        public static ClientVersionInfo Parse(string version)
        {
            if (version == null) throw new ArgumentNullException(nameof(version));
            var parts = version.Trim().Split('.');
            if (parts.Length == 0 || parts.Length > 4)
                throw new FormatException($"\"{version}\" is not a version number.");
            var numbers = new int[4];
            for (var i = 0; i < parts.Length; i++)
                numbers[i] = int.Parse(parts[i], NumberStyles.None, CultureInfo.InvariantCulture);
            return new ClientVersionInfo { Main = numbers[0], Major = numbers[1], Minor = numbers[2], Fix = numbers[3] };
        }

        public override string ToString()
        {
            return $"{Main}.{Major}.{Minor}.{Fix}";
        }
    }
}
