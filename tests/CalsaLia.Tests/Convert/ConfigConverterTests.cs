/*
 * Tests converters for old-format files: color markers, notes and hand strength filter cells. Each
 * test gets a new temporary folder, set as the current directory, with a Settings folder under it
 * used as the settings directory. Dispose puts both back and deletes the folder, so saved settings
 * and converted files do not leak between tests.
 */
using System;
using System.IO;
using Common;
using ConvertFrom2_0Lib;
using Xunit;
using ZenreVex.Config;

namespace CalsaLia.Tests.Convert
{
    [Collection("Settings")] // sets the settings directory and the current directory, where the 2.0 files are looked for
    public class ConfigConverterTests : IDisposable
    {
        /// <summary>
        /// Id of the first marker, compared after the round trip to show that ids survive
        /// conversion.
        /// </summary>
        private const string RegId = "3f2504e0-4f89-11d3-9a0c-0305e82c3301";

        // Config\colorMarkers.cg as version 2.0 wrote it (XML)
        private const string OldColorMarkers =
            "<?xml version=\"1.0\"?>\n" +
            "<ConfigColorMarkers xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n" +
            "  <ColorMarkers>\n" +
            "    <ColorMarker>\n" +
            "      <Id>" + RegId + "</Id>\n" +
            "      <Color>#FFA30407</Color>\n" +
            "      <Description>Reg</Description>\n" +
            "      <IsReg>true</IsReg>\n" +
            "    </ColorMarker>\n" +
            "    <ColorMarker>\n" +
            "      <Id>00000000-0000-0000-0000-000000000000</Id>\n" +
            "      <Color>#FF029B02</Color>\n" +
            "      <Description>Whale</Description>\n" +
            "      <IsReg>false</IsReg>\n" +
            "    </ColorMarker>\n" +
            "  </ColorMarkers>\n" +
            "</ConfigColorMarkers>\n";

        /// <summary>
        /// These values are captured before the constructor changes them, so Dispose can restore
        /// what other tests expect.
        /// </summary>
        private readonly string previousSettingsDirectory = SingleFileObject.Directory;
        private readonly string previousCurrentDirectory = Environment.CurrentDirectory;
        private readonly string directory = Path.Combine(Path.GetTempPath(), "calsalia-convert-" + Guid.NewGuid().ToString("N"));

        public ConfigConverterTests()
        {
            Directory.CreateDirectory(directory);
            SingleFileObject.Directory = Path.Combine(directory, "Settings");
            Environment.CurrentDirectory = directory;
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = previousCurrentDirectory;
            SingleFileObject.Directory = previousSettingsDirectory;
            // Recursive delete removes the settings and any converted files together.
            if (Directory.Exists(directory)) Directory.Delete(directory, true);
        }

        [Fact]
        public void TheColorMarkersOfVersion2AreSavedInTheNewSettingsAndTheOldFileIsRemoved()
        {
            // the converter names the file by a Windows path under the current directory
            var oldFile = Environment.CurrentDirectory + @"\Config\colorMarkers.cg";
            // The converter reads from a Config folder under the current directory, so the folder
            // must exist before the file is written.
            Directory.CreateDirectory(Path.GetDirectoryName(oldFile));
            File.WriteAllText(oldFile, OldColorMarkers);

            try
            {
                var converted = ConfigConverter.ConvertConfigColorMarkers();

                Assert.NotNull(converted);
                // A new instance reads back what was saved, so the checks cover the stored
                // settings rather than the returned object.
                var saved = new ConfigColorMarkers().Load();
                // Both markers come back in their original order with all their fields, and the
                // old file is gone afterwards.
                Assert.Equal(2, saved.ColorMarkers.Count);
                Assert.Equal(Guid.Parse(RegId), saved.ColorMarkers[0].Id);
                Assert.Equal("#FFA30407", saved.ColorMarkers[0].Color);
                Assert.Equal("Reg", saved.ColorMarkers[0].Description);
                Assert.True(saved.ColorMarkers[0].IsReg);
                Assert.Equal("Whale", saved.ColorMarkers[1].Description);
                Assert.False(saved.ColorMarkers[1].IsReg);
                Assert.False(File.Exists(oldFile));
            }
            finally
            {
                // Removes the old file if conversion failed before deleting it.
                if (File.Exists(oldFile)) File.Delete(oldFile);
            }
        }

        // A note file of version 2.0 that cannot be read is not converted, so it stays where it is.
        [Fact]
        public void ANoteFileThatCannotBeReadIsKept()
        {
            // the converter's folder, by a Windows path under the current directory
            var folder = Environment.CurrentDirectory + @"\Notes";
            var oldFile = Path.Combine(folder, "Villain.h2nnote");
            Directory.CreateDirectory(folder);
            // Plain text that is not a note file in the expected form, so conversion cannot read
            // it.
            File.WriteAllText(oldFile, "Villain: calls too much");

            try
            {
                NotesConverter.ConvertAllNotes();

                Assert.True(File.Exists(oldFile));
            }
            finally
            {
                // Deletes the whole Notes folder, including anything the converter may have
                // written there.
                Directory.Delete(folder, true);
            }
        }

        // A hand strength cell of version 2.0 on "two pairs or trips" becomes two pairs, trips and sets.
        [Fact]
        public void TwoPairsOrTripsOfVersion2AreConvertedToTwoPairsTripsAndSets()
        {
            // A flop cell with the old combined two-pair-or-trips mask must come out as a flop
            // mask holding all three new flags.
            var cell = FilterConverter.ConvertHandStrengthCell(new ConvertFrom2_0Lib.Old.HandStrengthFilterCell
            {
                HandValueStreet = ZenreVex.Poker.Streets.Flop,
                HandValueMask = ConvertFrom2_0Lib.Old.HandValues.TwoPairOrTrips
            });

            Assert.Equal(ZenreVex.Model.HandValues.TwoPairs | ZenreVex.Model.HandValues.Trips | ZenreVex.Model.HandValues.Set, cell.FlopHandValueMask);
        }
    }
}
