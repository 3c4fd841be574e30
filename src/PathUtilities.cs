/*
 * Builds the folder paths for the export tool's settings and temporary files under the
 * machine-wide common application data folder. Each folder is created on demand so callers can
 * write to it right away.
 */
using System;
using System.IO;
using IXSALIA.Logging;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    public class PathUtilities
    {
        public static string GetSettingsFilePath()
        {
            string filename = "settings.xml";

            string path = "MIROTOR" + Path.DirectorySeparatorChar + "TMplus6" + Path.DirectorySeparatorChar + "Export";

            string filepath = Path.Combine(GetCommonApplicationDataFolder(), path);
            if (!Directory.Exists(filepath))
            {
                Logger.AddToLog("Settings-Verzeichnis existiert nicht");
                Directory.CreateDirectory(filepath);
                Logger.AddToLog("Verzeichnis erstellt");
            }

            // Returns the full path of settings.xml; only its folder is created here, not the
            // file.
            filepath = Path.Combine(filepath, filename);
            return filepath;
        }

        public static string GetTempFilePath()
        {
            string path = "MIROTOR" + Path.DirectorySeparatorChar + "TMplus6" + Path.DirectorySeparatorChar + "Export" + Path.DirectorySeparatorChar + "Temp";
            string filepath = Path.Combine(GetCommonApplicationDataFolder(), path);

            
            if (!Directory.Exists(filepath))
            {
                // Unlike the settings folder, this creation is not logged; CreateDirectory also
                // creates any missing parent folders such as Export. The method returns the folder
                // path, not a file path.
                Directory.CreateDirectory(filepath);
            }

            return filepath;
        }

        private static string GetCommonApplicationDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }
    }
}
