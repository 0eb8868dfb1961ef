/*
 * Talks to the update servers and runs the two downloads to the pen. The synchronous calls check
 * connectivity, fetch a version string and fetch a file size. downloadNewIso and downloadFirmware
 * each start their own WebClient that saves straight into the pen's configure folder. The progress
 * and completion handlers write to TextBlocks that the window assigns beforehand. The two static
 * completion flags let whichever download ends last show the final message. Because the flags are
 * never reset, a second run in the same process would see the old values.
 */
using System;
using System.Windows.Controls;
using System.Net;
using System.ComponentModel;
using System.IO;
using System.Windows;

namespace JalroVo
{
    /// <summary>
    /// Serverkommunikation
    /// </summary>
    class ServerCommunicationService
    {
        /// <summary>
        /// Held in static fields so each client stays referenced while its async download runs.
        /// </summary>
        private static WebClient webClientWindows;
        private static WebClient webClientFirmware;
        public static TextBlock IsoProgressText;
        public static TextBlock IsoFinishedText;
        public static TextBlock FirmwareProgressText;
        public static TextBlock FirmwareFinishedText;
        public static TextBlock AllFinishedText;
        /// <summary>
        /// These sizes are shown as the total in progress text. They stay 0 when the size request
        /// fails.
        /// </summary>
        private static int isoFileSize;
        private static int firmwareFileSize;
        private static Boolean isoDownloadComplete = false;
        private static Boolean firmwareDownloadComplete = false;

        /// <summary>
        /// Überprüft, ob ein Webserver verfügbar ist
        /// </summary>
        /// <returns></returns>
        public static bool CheckForInternetConnection()
        {
            // Any exception, including a timeout or an HTTP error status, is treated as no
            // connection.
            try
            {
                using (var client = new WebClient())
                using (client.OpenRead("http://clients3.google.com/generate_204"))
                    return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Gibt die neueste Version einer Software von Server als String zurück
        /// </summary>
        /// <param name="softwareName"></param>
        /// <returns></returns>
        public static string getNewVersion(string softwareName)
        {
            try
            {
                // The software name "firmware" gives mediaServerUrl +
                // "software/firmware/version/".
                WebRequest request = WebRequest.Create(Constants.mediaServerUrl + "software/" + softwareName + "/version/");
                WebResponse requestResponse = request.GetResponse();
                StreamReader reader = new StreamReader(requestResponse.GetResponseStream());
                string returnValue = reader.ReadToEnd();
                reader.Close();
                requestResponse.Close();
                return returnValue;
            }
            catch(Exception e)
            {
                // The caller tells success from failure only by whether the returned text parses
                // as an integer.
                return e.Message;
            }
        }

        /// <summary>
        /// Gibt die Größe einer Datei auf dem Server als Integerzurück, 0 wenn sie nicht abgefragt werden kann
        /// </summary>
        /// <param name="softwareName"></param>
        /// <returns></returns>
        private static int getFileSize(string softwareName)
        {
            try
            {
                // This request is built from the full file name, for example
                // "software/imageisoV7.iso/size". A body that is not an integer fails int.Parse
                // and also returns 0.
                WebRequest request = WebRequest.Create(Constants.mediaServerUrl + "software/" + softwareName + "/size");
                WebResponse requestResponse = request.GetResponse();
                StreamReader reader = new StreamReader(requestResponse.GetResponseStream());
                int returnValue = int.Parse(reader.ReadToEnd());
                requestResponse.Close();
                reader.Close();
                return returnValue;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Lädt neue Windows Update Software vom Server herunter
        /// </summary>
        /// <param name="newVersion"></param>
        public static void downloadNewIso(int newVersion)
        {
            // With version 7 the file name is "imageisoV7.iso". The same name is used for the size
            // request, the download URL and the target path on the pen.
            var fileName = Constants.isoFileName + newVersion.ToString() + Constants.isoFileExtension;
            isoFileSize = getFileSize(fileName);
            webClientWindows = new WebClient();
            Uri url = new Uri(Constants.streamingServerUrl + "software/" + fileName);
            webClientWindows.DownloadFileCompleted += new AsyncCompletedEventHandler(CompletedWindows);
            webClientWindows.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChangedWindows);
            // DownloadFileAsync returns at once. The version is passed as the user token, and the
            // handlers run as the transfer goes on.
            webClientWindows.DownloadFileAsync(url, Constants.penDriveName + Constants.configDirectory + fileName, newVersion);
        }

        /// <summary>
        /// Update der Fortschrittsanzeige bei Windows Update
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ProgressChangedWindows(object sender, DownloadProgressChangedEventArgs e)
        {
            // With a failed size request this reads, for example, "5000 Bytes von 0 Bytes".
            IsoProgressText.Text = e.BytesReceived.ToString() + " Bytes von " + isoFileSize.ToString() + " Bytes";
            Console.WriteLine("ISO: " + e.BytesReceived.ToString());
        }

        /// <summary>
        /// Wird nach dem Download von Windows Update aufgerufen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CompletedWindows(object sender, AsyncCompletedEventArgs e)
        {
            // A cancelled or failed download only writes the interrupted message. The completion
            // flag stays false, so the final message never appears.
            if (!e.Cancelled && e.Error == null)
            {
                IsoFinishedText.Text += "Windows Software wurde erfolgreich heruntergeladen";
                isoDownloadComplete = true;
                // Only true when the firmware download has already finished, so the final text is
                // set by whichever of the two handlers runs last.
                if (isoDownloadComplete && firmwareDownloadComplete)
                {
                    AllFinishedText.Text = Constants.allFinishedText;
                }
            }
            else
            {
                IsoFinishedText.Text += "Download von Windows Software wurde unterbrochen";
            }
        }

        /// <summary>
        /// Lädt Firmware vom Server herunter
        /// </summary>
        /// <param name="newVersion"></param>
        public static void downloadFirmware(int newVersion)
        {
            // With version 3 the file name is "firmwareV3.bin", saved beside the ISO in the
            // configure folder.
            var fileName = Constants.firmwareFileName + newVersion.ToString() + Constants.firmwareFileExtension;
            firmwareFileSize = getFileSize(fileName);
            Uri url = new Uri(Constants.streamingServerUrl + "software/" + fileName);
            webClientFirmware = new WebClient();
            webClientFirmware.DownloadFileCompleted += new AsyncCompletedEventHandler(CompletedFirmware);
            webClientFirmware.DownloadProgressChanged += new DownloadProgressChangedEventHandler(ProgressChangedFirmware);
            webClientFirmware.DownloadFileAsync(url, Constants.penDriveName + Constants.configDirectory + fileName, newVersion);
        }

        /// <summary>
        /// Aktualisiert Fortschrittsanzeige bei Firmware
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void ProgressChangedFirmware(object sender, DownloadProgressChangedEventArgs e)
        {
            // Unlike the ISO handler, this one does not also log to the console.
            FirmwareProgressText.Text = e.BytesReceived.ToString() + " Bytes von " + firmwareFileSize.ToString() + " Bytes";
        }

        /// <summary>
        /// Wird nach dem Download der Firmware aufgerufen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CompletedFirmware(object sender, AsyncCompletedEventArgs e)
        {
            // Same as CompletedWindows. A failure leaves firmwareDownloadComplete false and blocks
            // the final message.
            if (!e.Cancelled && e.Error == null)
            {
                FirmwareFinishedText.Text += "Firmware wurde erfolgreich heruntergeladen";
                firmwareDownloadComplete = true;
                // Matches the check in CompletedWindows, so the final text appears once both flags
                // are true, whichever download ends last.
                if (isoDownloadComplete && firmwareDownloadComplete)
                {
                    AllFinishedText.Text = Constants.allFinishedText;
                }
            }
            else
            {
                FirmwareFinishedText.Text += "Download von Firmware wurde unterbrochen";
            }
        }
    }
}
