/*
 * Reads and changes files on the pen. It finds the pen by its settings file and remembers that
 * drive. It deletes old update files by extension and rewrites the image version line in
 * settings.ini. The last two methods build their paths from Constants.penDriveName, so IsPen must
 * have found a drive first.
 */
using System;
using System.IO;

namespace JalroVo
{
    /// <summary>
    /// Dateioperationen auf dem Hörstift
    /// </summary>
    class PenFileService
    {
        /// <summary>
        /// Replaced on each call that finds the settings file, so it holds the last such drive.
        /// </summary>
        public static DriveInfo penDrive;

        /// <summary>
        /// Gibt zurück, ob eine Datei auf dem Hörstift vorhanden ist
        /// </summary>
        /// <param name="driveName"></param>
        /// <returns></returns>
        public static bool IsPen(string driveName)
        {
            // For drive name "E:\" this checks "E:\/configure/settings.ini".
            if (File.Exists(driveName + Constants.configDirectory + Constants.settingsFileName))
            {
                penDrive = new DriveInfo(driveName);
                // The name is stored before IsReady is checked, so a drive that is not ready still
                // becomes the target path.
                Constants.penDriveName = penDrive.Name;
                return penDrive.IsReady;
            }
            return false;
        }

        /// <summary>
        /// Löscht interne Peltanex Archive
        /// </summary>
        /// <param name="fileExtension"></param>
        public static void deleteFile(string fileExtension)
        {
            DirectoryInfo directoryInfo = new DirectoryInfo(Constants.penDriveName + Constants.configDirectory);
            // Only the top level of the configure folder is scanned. A file matches by the end of
            // its full name, so ".iso" matches "imageisoV7.iso".
            foreach (FileInfo fileInfo in directoryInfo.GetFiles())
            {
                if (fileInfo.Name.EndsWith(fileExtension))
                {
                    fileInfo.Delete();
                }
            }
        }

        /// <summary>
        /// Ändert Peltanex Settings Datei settings.ini
        /// </summary>
        public static void changeSettingsIniFile()
        {
            string filePath = Constants.penDriveName + Constants.configDirectory + Constants.settingsFileName;
            if (File.Exists(filePath))
            {
                // Every line that starts with the prefix is replaced. With no such line, the file
                // is written back with the same lines. A missing file is left alone.
                string[] lines = File.ReadAllLines(filePath);
                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i].StartsWith(Constants.imageSettingsPrefix))
                    {
                        lines[i] = Constants.imageSettingsPrefix + Constants.imageSettingsValue;
                    }
                }
                File.WriteAllLines(filePath, lines);
            }
        }
    }
}
