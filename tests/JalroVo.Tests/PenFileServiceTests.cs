/*
 * Exercises pen detection and pen preparation on a throwaway folder that xUnit creates per test in
 * the constructor and removes in Dispose. The second test points the static Constants.penDriveName
 * at this folder, so PenFileService works on it.
 */
using System;
using System.IO;
using Xunit;

namespace JalroVo.Tests
{
    /// <summary>
    /// Tests der Dateioperationen auf einem Stift-Ordner im Temp-Verzeichnis;
    /// alle Tests, die Constants.penDriveName setzen, stehen in dieser Klasse
    /// </summary>
    public class PenFileServiceTests : IDisposable
    {
        /// <summary>
        /// The GUID suffix keeps repeated or parallel runs from sharing a folder.
        /// </summary>
        private readonly string pen = Path.Combine(Path.GetTempPath(), "JalroVoPen" + Guid.NewGuid().ToString("N"));
        private readonly string configure;
        private readonly string settingsPath;

        public PenFileServiceTests()
        {
            // Plain concatenation means the constants must carry their own path separators.
            configure = pen + Constants.configDirectory;
            settingsPath = configure + Constants.settingsFileName;
            Directory.CreateDirectory(configure);
        }

        public void Dispose()
        {
            Directory.Delete(pen, true);
        }

        [Fact]
        public void IsPenFindsOnlyAFolderWithSettingsIni()
        {
            // The configuration folder alone, without the settings file, is not a pen.
            Assert.False(PenFileService.IsPen(pen));

            File.WriteAllText(settingsPath, "ImageVersion=0\n");
            Assert.True(PenFileService.IsPen(pen));
        }

        [Fact]
        public void PreparingThePenDeletesOldIsoAndRewritesImageVersion()
        {
            File.WriteAllLines(settingsPath, new[] { "Language=de", "ImageVersion=7", "Volume=5" });
            File.WriteAllText(configure + "imageisoV7.iso", "alt");
            File.WriteAllText(configure + "firmwareV3.bin", "alt");
            Constants.penDriveName = pen;

            // The .bin file checks that only files with the ISO extension are deleted.
            PenFileService.deleteFile(Constants.isoFileExtension);
            PenFileService.changeSettingsIniFile();

            Assert.False(File.Exists(configure + "imageisoV7.iso"));
            Assert.True(File.Exists(configure + "firmwareV3.bin"));
            // Only the middle line is rewritten; the others keep their text and order.
            Assert.Equal(new[] { "Language=de", Constants.imageSettingsPrefix + Constants.imageSettingsValue, "Volume=5" },
                         File.ReadAllLines(settingsPath));
        }
    }
}
