/*
 * Runs the whole update when the window loads. It finds the pen and checks that the internet can
 * be reached, then clears old files and edits settings.ini on the pen. It asks the server for the
 * newest ISO and firmware versions and starts both downloads. Each check that fails writes to
 * ErrorText and stops the run. A version that fails only adds an error, and the other part still
 * runs. The downloads finish later in ServerCommunicationService, which reports progress through
 * the TextBlocks handed over here.
 */
using System.Windows;
using System.IO;

namespace JalroVo
{
    /// <summary>
    /// Interaktionslogik für MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wird ausgeführt, wenn das Programm geladen wird
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void OnLoad(object sender, RoutedEventArgs e)
        {
            bool penConnected = false;
            //searching a pen on each drive
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                // The loop never breaks, so it checks every drive, and Constants.penDriveName ends
                // up as the last drive that had the settings file.
                if (PenFileService.IsPen(drive.Name))
                {
                    penConnected = true;
                }
            }
            if (!penConnected)
            {
                ErrorText.Text += Constants.noPenConnectionText;
                return;
            }

            if (!ServerCommunicationService.CheckForInternetConnection())
            {
                ErrorText.Text += Constants.noInternetConnectionText;
                return;
            }

            //Verknüpft ursprüngliche Textfelder mit denen im Server Communication Service
            ServerCommunicationService.IsoProgressText = this.IsoProgressText;
            ServerCommunicationService.IsoFinishedText = this.IsoFinishedText;

            // These fields must be set before any download starts, because the progress and
            // completion handlers write to them with no null check.
            ServerCommunicationService.FirmwareProgressText = this.FirmwareProgressText;
            ServerCommunicationService.FirmwareFinishedText = this.FirmwareFinishedText;
            ServerCommunicationService.AllFinishedText = this.AllFinishedText;

            //Löscht alte ISO Datei auf dem Stift
            PenFileService.deleteFile(Constants.isoFileExtension);
            //Ändert Settings.ini Datei
            PenFileService.changeSettingsIniFile();

            //Windows Software
            string newVersionWindows = ServerCommunicationService.getNewVersion(Constants.isoRestParameter);

            int parsedNewVersionWindows;
            // The server returns the version as text, such as "7", which parses to 7. If the
            // request failed, the text is an exception message, parsing fails, and that message
            // ends up in ErrorText.
            if (int.TryParse(newVersionWindows, out parsedNewVersionWindows))
            {
                IsoStartText.Text += "Windows Software wird heruntergeladen";
                ServerCommunicationService.downloadNewIso(parsedNewVersionWindows);
            }
            else
            {
                ErrorText.Text += "\n" + "Fehler beim Download der Windows Software! " + newVersionWindows;
                ErrorText.Text += "\n" + "Bitte kontaktieren Sie den Support!";
            }

            //Firmware
            PenFileService.deleteFile(Constants.firmwareFileExtension);

            // The old .bin files were deleted before the firmware download started. Deleting them
            // afterwards would remove the file being written.
            string newVersionFirmware = ServerCommunicationService.getNewVersion(Constants.firmwareRestParameter);

            int parsedNewVersionFirmware;
            if (int.TryParse(newVersionFirmware, out parsedNewVersionFirmware))
            {
                FirmwareStartText.Text += "Firmware wird heruntergeladen";
                // Both downloads now run at the same time, and OnLoad returns before either one
                // ends.
                ServerCommunicationService.downloadFirmware(parsedNewVersionFirmware);
            }
            else
            {
                ErrorText.Text += "\n" + "Fehler beim Download der Firmware Software! " + newVersionFirmware;
                ErrorText.Text += "\n" + "Bitte kontaktieren Sie den Support!";
            }
        }
    }
}
