namespace IXSALIA.Industrial.Timemaster.DataExport {
    using IXSALIA.Logging;
    using IXSALIA.Industrial.Timemaster.Common;
    using System;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Container for the configuration parameters.
    /// </summary>
    public class Settings {
        private string filePath;

        ///<summary>
        /// Default constructor.
        ///</summary>
        public Settings() {
        }

        ///<summary>
        /// Creates default settings that are stored in the given file.
        ///</summary>
        ///<param name="filePath">The path of the settings file.</param>
        public Settings(string filePath) {
            this.filePath = filePath;
        }

        /// <summary>
        /// Default used when no file exists or it cannot be read. Server, ServerPort and DriveName
        /// default to null and AutoConnect to false.
        /// </summary>
        string databaseName = "TmwIPTerm";

        ///<summary>
        /// Gets or sets the name of the database without the path.
        ///</summary>
        public string DatabaseName {
            get { return databaseName; }
            set { databaseName = value; }
        }

        ///<summary>
        /// Gets or sets the path of the settings file.
        ///</summary>
        public string FilePath {
            get { return filePath; }
            set { filePath = value; }
        }

        ///<summary>
        /// Gets or sets the name of the server.
        ///</summary>
        public string Server {
            get;
            set;
        }

        ///<summary>
        /// Gets or sets the port for the server.
        ///</summary>
        public string ServerPort {
            get;
            set;
        }
        ///<summary>
        /// Gets or sets if the data should be automatically be sent to the server.
        ///</summary>
        public bool AutoConnect {
            get;
            set;
        }

        ///<summary>
        /// Gets or sets the drive name of the USB drive.
        ///</summary>
        public string DriveName {
            get;
            set;
        }

        /// <summary>
        /// USB use is on by default, so settings built without a file read it as true.
        /// </summary>
        bool useUSB = true;
        /// <summary>
        /// Gets or sets wether to use USB.
        /// </summary>
        public bool UseUSB {
            get { return useUSB; }
            set { useUSB = value; }
        }

        ///<summary>
        /// Gets or sets the terminal IDs.
        /// </summary>
        public DeviceTerminalIDItem[] TerminalIds {
            // Never returns null. A missing or null terminal list reads as an empty array, so
            // callers can enumerate it without a null check.
            get {
                if (terminals != null)
                    return terminals;
                else
                    return new DeviceTerminalIDItem[0];
            }
            set {
                terminals = value;
            }
        }

        /// <summary>
        /// the collection of terminal ids.
        /// </summary>
        DeviceTerminalIDItem[] terminals;

        /// <summary>
        /// Reads the configuration parameters from an xml file and returns the values.
        /// </summary>
        /// <returns>Settings if the file can be read else the default settings.</returns>
        public static Settings ReadFromXML(string filePath) {
            try  {
                if (File.Exists(filePath)) {
                    FileStream fs = null;
                    try {
                        // XmlSerializer builds the result through the parameterless constructor,
                        // so FilePath comes from the file's own FilePath element rather than from
                        // the filePath argument.
                        XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                        fs = new FileStream(filePath, FileMode.Open, FileAccess.Read);
                        return (Settings)serializer.Deserialize(fs);
                    } catch (Exception ex) {
                        // A file that cannot be parsed falls back to defaults bound to the same
                        // path, so a later WriteToXML overwrites the unreadable file.
                        Logger.AddExceptionToLog(ex);
                        return new Settings(filePath);
                    } finally {
                        if (fs != null) {
                            fs.Close();
                        }
                    }

                } else {
                    return new Settings(filePath);
                }
            } catch (Exception ex) {
                Logger.AddExceptionToLog(ex);
                return new Settings(filePath);
            }
        }


        /// <summary>
        /// Reads the configuration parameters from the storage device on which this app is running and returns the values.
        /// </summary>
        /// <returns>Settings if the file can be read else the default settings.</returns>
        public static Settings LoadSettings() {
            try {
                var settingsFilePath = PathUtilities.GetSettingsFilePath();
                var settings = Settings.ReadFromXML(settingsFilePath);
                return settings;
            } catch (Exception ex) {
                Logger.AddExceptionToLog(ex);
                // This fallback has no file path, unlike the defaults from ReadFromXML, so saving
                // it later fails in WriteToXML and returns false.
                return new Settings();
            }
        }

        /// <summary>
        /// Writes the configuration parameters to an xml file.
        /// </summary>
        /// <returns>true if writing the file succeeded else false.</returns>
        public bool WriteToXML() {
            // The directory is only created when the file is missing. If CreateDirectory fails,
            // nothing is written.
            if (!File.Exists(filePath)) {
                var dir = Path.GetDirectoryName(filePath);
                try {
                    Directory.CreateDirectory(dir);
                } catch (Exception ex) {
                    Logger.AddExceptionToLog(ex);
                    return false;
                }
            }
            StreamWriter writer = null;
            try {
                XmlSerializer serializer = new XmlSerializer(typeof(Settings));
                // This replaces any existing file. If serialization throws partway, the file may
                // be left truncated.
                writer = new StreamWriter(this.filePath);
                serializer.Serialize(writer, this);
                return true;
            } catch (Exception ex) {
                Logger.AddExceptionToLog(ex);
                return false;
            } finally {
                // The writer is closed on every path, including after a failed Serialize, so the
                // file handle is not kept open.
                if (writer != null) {
                    writer.Close();
                }
            }
        }
    }
}
