/*
 * Holds the shared settings for updating the pen over USB: file and folder names on the pen, the
 * REST parameters and server base URLs, file name prefixes and extensions, and the German messages
 * shown in the window. All members are static fields, and penDriveName is the only one assigned at
 * run time.
 */
using System;

namespace JalroVo
{
    /// <summary>
    /// Konstanten
    /// </summary>
    class Constants
    {
        /// <summary>
        /// Assigned by PenFileService.IsPen when a drive carries the settings file, then used as
        /// the root for every path on the pen.
        /// </summary>
        public static String penDriveName;

        public Constants()
        {

        }

        //Parameterwerte
        public static string isoRestParameter = "imageiso";
        public static string firmwareRestParameter = "firmware";

        //Konfigurationsordner
        public static string configDirectory = "/configure/";

        //Konfigurationsdatei
        public static string settingsFileName = "settings.ini";
        public static string imageSettingsPrefix = "ImageVersion=";
        /// <summary>
        /// Written after imageSettingsPrefix, so the line becomes "ImageVersion=" followed by "1"
        /// and three null characters.
        /// </summary>
        public static string imageSettingsValue = "1" + "\0" + "\0" + "\0";

        //URLs
        public static string mediaServerUrl = "https://www.medienservice.example/Medienserver-1.0/api/";
        public static string streamingServerUrl = "https://www.streamingservice.example/files/";

        //Software Dateinamen 
        public static string isoFileName = "imageisoV"; // version anhängen
        /// <summary>
        /// Version 7 gives "imageisoV7.iso" or "firmwareV7.bin" once the version and extension are
        /// added.
        /// </summary>
        public static string firmwareFileName = "firmwareV"; // version anhängen

        //Software Dateiendungen
        public static string isoFileExtension = ".iso";
        public static string firmwareFileExtension = ".bin";

        //Fehlermeldungen
        public static string noPenConnectionText = "\n" + "Bitte einen PeltaNex Stift anschließen, um die Software zu aktualisieren.";
        public static string noInternetConnectionText = "\n" + " Sie benötigen eine Internetverbindung, um die Softwares herunterzuladen!";

        //Ausgabetext
        public static string allFinishedText = "Die Daten wurden erfolgreich auf den Hörstift kopiert." + "\n\n" +
                                                "Bitte werfen Sie den PeltaNex Hörstift aus und schalten Sie ihn ein." + "\n\n" +
                                                "Der PeltaNex Hörstift installiert nun das Update. Dies dauert ca. sechs bis acht Minuten." + "\n" +
                                                "Der PeltaNex Hörstift schaltet sich nach erfolgreichen Update aus, während des Updates den PeltaNex nicht mit dem USB Kabel verbinden." + "\n\n" +
                                                "Ihr Hörstift ist nun auf dem aktuellsten Stand." + "\n\n" +
                                                "Sie können dieses Fenster schließen.";
    }
}
