/*
 * Holds the state and actions of a WPF export/import window in dependency properties, moving
 * terminal data between a SQL Server database and a removable drive. The constructor loads the
 * settings and fills the list of ready removable drives. When the settings ask for it, it also
 * calls Connect. Connect opens a connection, reads the authorized terminals and the customer ID
 * into TerminalList and terminalClass, closes the connection and saves the auto-connect flag.
 * Export needs a chosen drive, at least one entry in ChosenTerminalList and the customer ID from a
 * successful Connect, while Import needs only a chosen drive. Both first write the current drive
 * choice to the settings file and report failures through the log and message dialogs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using IXSALIA.Industrial.Timemaster.Common;
using IXSALIA.Logging;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using TMDatabasePCLib;

namespace IXSALIA.Industrial.Timemaster.DataExport
{
    /// <summary>
    /// As a DependencyObject it has thread affinity: GetValue and SetValue on its properties must
    /// run on the thread that created the instance.
    /// </summary>
    public class ExportWindowViewModel : DependencyObject
    {
        /// <summary>
        /// The registered defaults apply until something is set: IsNotBusy starts true, Connected
        /// and Exporting false, UseUSBStick true, and the list, drive and settings properties null
        /// until the constructor assigns them.
        /// </summary>
        public static readonly DependencyProperty SettingProperty =
            DependencyProperty.Register("Setting", typeof(Settings), typeof(ExportWindowViewModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty TerminalListProperty =
            DependencyProperty.Register("TerminalList", typeof(List<DeviceTerminalIDItem>), typeof(ExportWindowViewModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ChosenTerminalListProperty =
            DependencyProperty.Register("ChosenTerminalList", typeof(List<DeviceTerminalIDItem>), typeof(ExportWindowViewModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty IsNotBusyProperty =
            DependencyProperty.Register("IsNotBusy", typeof(bool), typeof(ExportWindowViewModel), new UIPropertyMetadata(true));
        public static readonly DependencyProperty ConnectedProperty =
            DependencyProperty.Register("Connected", typeof(bool), typeof(ExportWindowViewModel), new UIPropertyMetadata(false));
        public static readonly DependencyProperty UseUSBStickProperty =
            DependencyProperty.Register("UseUSBStick", typeof(bool), typeof(ExportWindowViewModel), new UIPropertyMetadata(true));
        public static readonly DependencyProperty DeviceListProperty =
            DependencyProperty.Register("DeviceList", typeof(ObservableCollection<DriveInfo>), typeof(ExportWindowViewModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty SelectedDeviceProperty =
            DependencyProperty.Register("SelectedDevice", typeof(DriveInfo), typeof(ExportWindowViewModel), new UIPropertyMetadata(null));
        public static readonly DependencyProperty ExportingProperty =
            DependencyProperty.Register("Exporting", typeof(bool), typeof(ExportWindowViewModel), new UIPropertyMetadata(false));

        /// <summary>
        /// Fixed SQL login that GetConnectionString puts, together with Password, into every
        /// connection string, so the login is not read from the settings file.
        /// </summary>
        private const string UserID = "timemaster";
        private const string Password = "<db-password>";

        /// <summary>
        /// A new instance is made on each Connect attempt that gets a connection string, and
        /// Connect closes it again before returning.
        /// </summary>
        private SqlConnection sqlConnection;
        /// <summary>
        /// Holds the customer ID and authorized terminals from the last successful Connect. Export
        /// copies its CustomerID, and connection errors reset it to null.
        /// </summary>
        private DeviceTerminalIDClass terminalClass;

        public ExportWindowViewModel()
        {
            // Einstellungsdatei laden
            Setting = Settings.LoadSettings();
            // The lists are created before Connect can run, because loading terminals clears
            // ChosenTerminalList, and TerminalList too when no terminal is found, in place.
            ChosenTerminalList = new List<DeviceTerminalIDItem>();
            DeviceList = new ObservableCollection<DriveInfo>();
            this.TerminalList = new List<DeviceTerminalIDItem>();
            // Restores the saved transfer mode. Export and Import write UseUSBStick back to
            // Setting.UseUSB.
            this.UseUSBStick = this.Setting.UseUSB;
            // Needs Setting to be loaded already, because the refresh falls back to the saved
            // DriveName when no earlier selection is found among the drives.
            this.RefreshDriveList();

            // Automatisch Verbinden
            if (this.Setting.AutoConnect)
            {
                // SetConnectionStatus stores true in AutoConnect after a successful connect, so a
                // window opened later reconnects here without user action.
                Connect();
            }
        }

        #region Properties

        /// <summary>
        /// Gibt den Status wieder, ob gerade exportiert oder importiert wird
        /// </summary>
        public bool Exporting
        {
            get { return (bool)GetValue(ExportingProperty); }
            set { SetValue(ExportingProperty, value); }
        }

        /// <summary>
        /// Setting Klasse der Exportdatei
        /// </summary>
        public Settings Setting
        {
            get { return (Settings)GetValue(SettingProperty); }
            set { SetValue(SettingProperty, value); }
        }

        /// <summary>
        /// List of all terminals authorized in the database
        /// </summary>
        public List<DeviceTerminalIDItem> TerminalList
        {
            get { return (List<DeviceTerminalIDItem>)GetValue(TerminalListProperty); }
            set { SetValue(TerminalListProperty, value); }
        }

        /// <summary>
        /// List of all chosen terminals
        /// </summary>
        public List<DeviceTerminalIDItem> ChosenTerminalList
        {
            get { return (List<DeviceTerminalIDItem>)GetValue(ChosenTerminalListProperty); }
            set { SetValue(ChosenTerminalListProperty, value); }
        }

        /// <summary>
        /// Property for determining if no operation is currently running
        /// </summary>
        public bool IsNotBusy
        {
            get { return (bool)GetValue(IsNotBusyProperty); }
            set { SetValue(IsNotBusyProperty, value); }
        }

        /// <summary>
        /// Property for determining if the tmwTermsync application is connected with the database
        /// </summary>
        public bool Connected
        {
            get { return (bool)GetValue(ConnectedProperty); }
            set { SetValue(ConnectedProperty, value); }
        }

        /// <summary>
        /// Gibt an ob TmwTermSync für Datenaustausch den USB-Stick verwendet.
        /// </summary>
        public bool UseUSBStick
        {
            get
            {
                return true;
            }
            set { SetValue(UseUSBStickProperty, value); }
        }

        /// <summary>
        /// Liste der in Frage kommenden USB-Sticks.
        /// </summary>
        public ObservableCollection<DriveInfo> DeviceList
        {
            get { return (ObservableCollection<DriveInfo>)GetValue(DeviceListProperty); }
            set { SetValue(DeviceListProperty, value); }
        }
        
        /// <summary>
        /// Der ausgewählte USB-Stick
        /// </summary>
        public DriveInfo SelectedDevice
        {
            get { return (DriveInfo)GetValue(SelectedDeviceProperty); }
            set { SetValue(SelectedDeviceProperty, value); }
        }
        #endregion



        #region public Methods

        /// <summary>
        /// Refreshes the drive list.
        /// </summary>
        public void RefreshDriveList()
        {
            // GetDrives returns new DriveInfo objects on every call. The old selection is
            // therefore matched by root path and swapped for the new instance, so that the
            // Contains check further down can find it. The saved drive is taken only while the
            // old selection has not been found among the listed drives.
            DriveInfo driveBeforeRefreshing = this.SelectedDevice;

            ObservableCollection<DriveInfo> NewDriveList = new ObservableCollection<DriveInfo>();
            DriveInfo[] availableDrives = DriveInfo.GetDrives();

            foreach (DriveInfo drive in availableDrives)
            {
                // Only drives that are both removable and ready are offered, so fixed, network and
                // optical drives never show up in the list.
                if (drive.DriveType == DriveType.Removable && drive.IsReady)
                {
                    NewDriveList.Add(drive);
                    if (this.SelectedDevice != null && drive.RootDirectory.FullName == this.SelectedDevice.RootDirectory.FullName)
                    {
                        driveBeforeRefreshing = drive;
                    }
                    else if (drive.RootDirectory.FullName == this.Setting.DriveName && !NewDriveList.Contains(driveBeforeRefreshing))
                    {
                        driveBeforeRefreshing = drive;
                    }
                }
            }
            this.DeviceList = NewDriveList;
            // Contains compares references, so it is true only when driveBeforeRefreshing was
            // swapped for an instance from this refresh. An unmatched old instance or null falls
            // through to the first listed drive, or to no selection when the list is empty.
            if (this.DeviceList.Contains(driveBeforeRefreshing))
            {
                this.SelectedDevice = driveBeforeRefreshing;
            }
            else
            {
                if (this.DeviceList.Count > 0)
                {
                    this.SelectedDevice = this.DeviceList[0];
                }
                else
                {
                    this.SelectedDevice = null;
                }

            }

        }

        /// <summary>
        /// Stellt die Verbindung zur Datenbank her.
        /// </summary>
        public void Connect()
        {
            try
            {
                // Both flags are lowered before any work. The finally below restores IsNotBusy
                // however this block ends, including the early return on an empty connection
                // string.
                this.Connected = false;
                this.IsNotBusy = false;
                string connectionString = this.GetConnectionString();
                // An empty string means GetConnectionString has already shown a message about a
                // missing server. Connect then stops with Connected false and terminalClass
                // unchanged.
                if (connectionString != string.Empty)
                {
                    this.sqlConnection = new SqlConnection(connectionString);
                    this.sqlConnection.Open();
                }
                else
                {
                    return;
                }
            }
            catch (SqlException sqlex)
            {
                // SQL errors, such as an unreachable host or a rejected login, get a dialog
                // listing likely setup causes, and any other exception gets a generic message.
                // Both paths reset the connection state and return before terminals are read.
                Logger.AddExceptionToLog(sqlex);
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.AppendLine("Mögliche Ursachen: ");
                stringBuilder.AppendLine();
                stringBuilder.AppendLine("- IP-Adresse bzw. Rechnername falsch angegeben");
                stringBuilder.AppendLine("- Port falsch angegeben");
                stringBuilder.AppendLine("- SQL Server nicht korrekt konfiguriert (Systemmanager -> Extras -> Erfassungsserver konfigurieren)");
                stringBuilder.AppendLine("- SQL Server nach Konfiguration noch nicht neu gestartet");
                MessageDialog.ShowMessageDetailDialog("Verbindungsaufbau fehlgeschlagen", stringBuilder.ToString());
                if (sqlConnection != null)
                {
                    this.sqlConnection.Close();
                }
                this.Connected = false;
                this.terminalClass = null;
                return;
            }
            catch (Exception ex)
            {
                Logger.AddExceptionToLog(ex);
                MessageDialog.ShowMessageDialog("Es ist ein Fehler aufgetreten", MessageDialog.ModeOk);
                // sqlConnection is null here only when no earlier Connect created one and this
                // attempt threw before assigning it, for instance an ArgumentException from a
                // malformed connection string.
                if (this.sqlConnection != null)
                {
                    this.sqlConnection.Close();
                }
                this.Connected = false;
                this.terminalClass = null;
                return;
            }
            finally
            {
                this.IsNotBusy = true;
            }

            // Runs only after the connection opened. Reading terminals and the customer ID needs
            // the open connection, and the finally closes it either way.
            try
            {
                this.terminalClass = this.GetAuthorizedTerminalsAndCustomerIdFromDB();
                // Connected becomes true only after the terminal query succeeded. An exception
                // returns before SetConnectionStatus, so the saved AutoConnect flag keeps its old
                // value.
                this.Connected = true;

            }
            catch (Exception ex)
            {
                Logger.AddExceptionToLog(ex);
                MessageDialog.ShowMessageDialog(ex.Message, MessageDialog.ModeOk);
                sqlConnection.Close();
                return;
            }
            finally
            {
                this.sqlConnection.Close();
            }
            // Persists the result: on this path Connected is true, so AutoConnect is saved as
            // true.
            this.SetConnectionStatus(this.Connected);
        }


        /// <summary>
        /// Schreibt den Connection Status in die Einstellungen
        /// </summary>
        /// <param name="status">Connection Status</param>
        public void SetConnectionStatus(bool status)
        {
            this.Connected = status;
            // AutoConnect mirrors the status passed here, and the constructor reads it to decide
            // whether to connect at startup.
            this.Setting.AutoConnect = this.Connected;
            this.Setting.WriteToXML();
        }


        /// <summary>
        /// Holt sich die freigegeben Terminals und die Kundennummer aus der Datenbank
        /// </summary>
        /// <returns>Freigegebene Terminals und Kundennummer</returns>
        public DeviceTerminalIDClass GetAuthorizedTerminalsAndCustomerIdFromDB()
        {
            List<DeviceTerminalIDItem> terminalList = new List<DeviceTerminalIDItem>();
            DeviceTerminalIDClass deviceTerminalIDClass = new DeviceTerminalIDClass();
            // Uses the connection that Connect opened and that must still be open. The schema name
            // comes from DatabasePCConnection.
            SqlCommand dbCommand = this.sqlConnection.CreateCommand();
            dbCommand.CommandText = "SELECT * FROM " + DatabasePCConnection.ServerSchemaName + ".tTerminal";
            // ExecuteReader runs outside the try, so a failing query propagates to the caller with
            // no reader to close. In Connect that ends in the error dialog.
            SqlDataReader dbReader = dbCommand.ExecuteReader();

            try
            {
                while (dbReader.Read())
                {
                    // The direct casts need non-null int and string columns. A NULL value arrives
                    // as DBNull, the cast throws InvalidCastException, the finally still closes
                    // the reader, and the exception reaches Connect.
                    int terminalId = (int)dbReader["TerminalID"];
                    int uniqueDeviceId = (int)dbReader["uniqueDeviceID"];
                    string terminalEnableString = (string)dbReader["TerminalEnableString"];
                    DeviceTerminalIDItem terminalItem = new DeviceTerminalIDItem();
                    terminalItem.TerminalEnableString = terminalEnableString;
                    terminalItem.TerminalID = terminalId;
                    // The device ID is kept as its decimal text, e.g. 4711 becomes "4711".
                    terminalItem.UniqueDeviceId = uniqueDeviceId.ToString();
                    terminalList.Add(terminalItem);
                }
            }
            finally
            {
                dbReader.Close();
            }

            if (terminalList.Count > 0)
            {
                // Sorts by ascending TerminalID, e.g. IDs read as 7, 2, 5 become 2, 5, 7, so both
                // TerminalList and AssignedIds are ordered whatever row order the database
                // returns.
                terminalList.Sort(delegate(DeviceTerminalIDItem firstItem, DeviceTerminalIDItem secondItem) { return firstItem.TerminalID.CompareTo(secondItem.TerminalID); });
                deviceTerminalIDClass.AssignedIds = terminalList.ToArray();
                this.TerminalList = terminalList;
                // ChosenTerminalList is emptied after every successful read, so any earlier
                // selection has to be made again after each connect.
                this.ChosenTerminalList.Clear();
            }
            else
            {
                // With no rows, AssignedIds keeps whatever DeviceTerminalIDClass sets by default
                // and the lists are emptied in place. Connect still counts this as a successful
                // connection because no exception is thrown.
                this.TerminalList.Clear();
                this.ChosenTerminalList.Clear();
                MessageDialog.ShowMessageDialog("Keine Terminals freigegeben", MessageDialog.ModeOk);
            }
            try
            {
                // GetCustomerIDFromDatabase catches its own errors and returns an empty string, so
                // exceptions caught here come from the assignment or from WriteToXML. The
                // terminals read above are returned either way.
                deviceTerminalIDClass.CustomerID = this.GetCustomerIDFromDatabase();
                this.Setting.WriteToXML();
            }
            catch (Exception ex)
            {

                Logger.AddExceptionToLog(ex);
            }

            return deviceTerminalIDClass;
        }


        /// <summary>
        /// Export
        /// </summary>
        public void Export()
        {
            //Ausgewähltes Laufwerk in die Einstellungen speichern
            Setting.UseUSB = this.UseUSBStick;
            // The drive name is saved only while a drive is selected. Otherwise the previous
            // DriveName stays in the settings.
            if (this.SelectedDevice != null)
            {
                this.Setting.DriveName = this.SelectedDevice.RootDirectory.FullName;
            }
            this.Setting.WriteToXML();


            // The finally below runs on every exit from this try, including the early return when
            // no drive is usable, and sets Connected and IsNotBusy to true and Exporting to false.
            try
            {
                string drive = string.Empty;
                if (UseUSBStick)
                {
                    drive = GetChosenDrive();   // Ermittle das ausgewählte Laufwerk
                    if(drive == string.Empty)   // Kein gültiges Laufwerk ausgewählt, dann mache nichts.
                    {
                        return;
                    }
                    // The remove folder is checked before the update folder, and each gets its own
                    // prompt. Answering No leaves that folder as it is, and the export continues.
                    if (FilesAreExistingInSyncFolderOnUSBStick(drive, true))    // Gibt es noch nicht verarbeitete Dateien zum Löschen auf dem USB-Stick, dann frage ob diese gelöscht werden sollen.
                    {
                        if (MessageDialog.ShowMessageDialog("Es existieren Dateien auf dem USB-Stick, die dazu führen würden, dass Dateien auf dem Terminal gelöscht werden! Sollen diese auf dem USB-Stick gelöscht werden? ", MessageDialog.ModeYesNo))
                        {
                            DeleteSpecialFolderOnStick(drive, true);    // Ordner REMOVE auf dem USB-Stick löschen.
                        }
                    }
                    if (FilesAreExistingInSyncFolderOnUSBStick(drive, false))    // Gibt es noch nicht verarbeitete Dateien zum Hinzufügen/Aktualisieren auf dem USB-Stick, dann frage ob diese gelöscht werden sollen.
                    {
                        if (MessageDialog.ShowMessageDialog("Es existieren Dateien auf dem USB-Stick, die auf dem Terminal überschrieben werden würden! Sollen diese auf dem USB-Stick gelöscht werden? ", MessageDialog.ModeYesNo))
                        {
                            DeleteSpecialFolderOnStick(drive, false);    // Ordner UPDATE auf dem USB-Stick löschen.
                        }
                    }
                }
                else
                {
                    drive = PathUtilities.GetTempFilePath();
                }

                // Nothing is exported without a selection. The CustomerID comes from
                // terminalClass, which a successful Connect must have set beforehand.
                if (this.ChosenTerminalList.Count > 0)
                {
                    DeviceTerminalIDClass deviceTerminalIDClass = new DeviceTerminalIDClass();
                    deviceTerminalIDClass.CustomerID = this.terminalClass.CustomerID;
                    deviceTerminalIDClass.AssignedIds = this.ChosenTerminalList.ToArray();

                    // The chosen terminals are saved before the export starts, so they stay in the
                    // settings file even if the export fails.
                    this.Setting.TerminalIds = deviceTerminalIDClass.AssignedIds;
                    this.Setting.WriteToXML();
                    if (deviceTerminalIDClass.AssignedIds != null && deviceTerminalIDClass.AssignedIds.Length > 0)
                    {
                        // Both flags stay lowered while the command runs, and the finally raises
                        // them again once Execute returns.
                        this.Connected = false;
                        this.IsNotBusy = false;
                        // ExportCommand receives this view model, its Dispatcher, and an Export
                        // built from the customer ID, chosen terminals and target path. It also
                        // gets the server and port from the settings.
                        ExportCommand exportCommand = new ExportCommand(this, this.Dispatcher,
                            new Export(deviceTerminalIDClass, drive), Setting.Server, Setting.ServerPort);
                        exportCommand.Execute(null);
                    }
                    else
                    {
                        MessageDialog.ShowMessageDialog("Es wurden keine Terminals ausgewählt!", MessageDialog.ModeOk);
                    }
                }
                else
                {
                    MessageDialog.ShowMessageDialog("Es wurden keine Terminals ausgewählt!", MessageDialog.ModeOk);
                }
            }
            catch (Exception ex)
            {
                Logger.AddExceptionToLog(ex);
                MessageDialog.ShowMessageDialog(ex.Message, MessageDialog.ModeOk);
            }
            finally
            {
                this.sqlConnection.Close();
                this.Connected = true;
                this.IsNotBusy = true;
                this.Exporting = false;
            }
        }


        /// <summary>
        /// Import
        /// </summary>
        public void Import()
        {
            //Ausgewähltes Laufwerk in die Einstellungen speichern
            Setting.UseUSB = this.UseUSBStick;
            if (this.SelectedDevice != null)
            {
                this.Setting.DriveName = this.SelectedDevice.RootDirectory.FullName;
            }
            this.Setting.WriteToXML();

            // Import always reads from the selected drive. An empty result means GetChosenDrive
            // has already shown a message, and nothing else happens.
            string drive = this.GetChosenDrive();
            if (drive == string.Empty)
            {
                return;
            }

            // Unlike Export, the flags are restored after the try rather than in a finally.
            // Exceptions from the import are caught, logged and shown before the flags are set
            // again.
            this.Connected = false;
            this.IsNotBusy = false;
            try
            {
                // Import gets only the drive path. Server and port come from the settings and are
                // passed to DoImport.
                Import import = new Import(drive);
                import.DoImport(Setting.Server, Setting.ServerPort);
            }
            catch (Exception ex)
            {
                Logger.AddExceptionToLog(ex);
                MessageDialog.ShowMessageDialog(ex.Message, MessageDialog.ModeOk);
            }
            this.Connected = true;
            this.IsNotBusy = true;
        }

        #endregion


        #region private Methods

        /// <summary>
        /// Reads the client ID setting from tSettings over the open connection. ExecuteScalar
        /// returns null when no row matches, so the result is then null. A NULL Value comes back as
        /// DBNull, whose cast throws and is caught here, giving an empty string like any other
        /// failure.
        /// </summary>
        string GetCustomerIDFromDatabase()
        {

            try
            {
                SqlCommand dbCommand = this.sqlConnection.CreateCommand();
                // The enum value is cast to int and appended as a number literal to the WHERE
                // clause.
                dbCommand.CommandText = "SELECT Value FROM " + DatabasePCConnection.ServerSchemaName + ".tSettings WHERE ValueKey = " + (int)EnumTimeMasterSettings.TmwClientID;

                return (string)dbCommand.ExecuteScalar();
            }
            catch (Exception ex)
            {

                Logger.AddExceptionToLog(ex);
                return string.Empty;
            }
        }





        /// <summary>
        /// Den Connection String erstellen
        /// </summary>
        /// <returns>ConnectionString</returns>
        private string GetConnectionString()
        {
            string server = Setting.Server;
            // Only one trailing backslash is removed: "srv\" becomes "srv" and "srv\inst\" becomes
            // "srv\inst".
            if (server != null && server.EndsWith("\\"))
            {
                server = server.Substring(0, server.Length - 1);
            }
            // For a missing or empty server, the message is shown here and an empty string is
            // returned, which Connect treats as the signal to stop.
            if (server == null || server == string.Empty)
            {
                MessageDialog.ShowMessageDialog("Kein Server angegeben! Überprüfen Sie die Einstellungen", MessageDialog.ModeOk);
                return string.Empty;
            }

            // 1433 is the SQL Server default port. A port that fails to parse, such as null, "abc"
            // or a number beyond int range, is logged and reported, and the default is kept, so
            // connecting still proceeds.
            int serverPort = 1433;
            try
            {
                serverPort = int.Parse(this.Setting.ServerPort);
            }
            catch (Exception ex)
            {
                Logger.AddExceptionToLog(ex);
                MessageDialog.ShowMessageDialog("Fehlerhafte Eingabe des Ports!", MessageDialog.ModeOk);
            }

            // Example: server "srv\" and port "1500" give "Data Source= srv,1500;...". DBMSSOCN
            // selects the TCP/IP network library.
            string connectionString = "Data Source= " + server + "," + serverPort + ";" +
                                      "Network Library=DBMSSOCN;" +
                                      "Initial Catalog=" + Setting.DatabaseName + ";" +
                                      "User ID=" + UserID + ";"
                                      + "Password=" + Password;

            return connectionString;
        }


        /// <summary>
        /// Ermittelt das ausgewählte Laufwerk  
        /// </summary>
        /// <returns></returns>
        private string GetChosenDrive()
        {
            // A missing selection or an empty root name gives the empty string that Export and
            // Import treat as "do nothing". The message is shown here, not by the callers.
            if (this.SelectedDevice == null || this.SelectedDevice.RootDirectory.Name == null || this.SelectedDevice.RootDirectory.Name == string.Empty)
            {
                MessageDialog.ShowMessageDialog("Bitte wählen sie vor dem Export oder Import ein Speichermedium aus", MessageDialog.ModeOk);
                return string.Empty;
            }

            // For a drive root, RootDirectory.Name is the root path itself, e.g. "E:\".
            string drive = this.SelectedDevice.RootDirectory.Name;
            // The stick may have been removed since the last refresh. The drive list is then
            // rebuilt so the window shows only drives still present.
            if (!Directory.Exists(drive))
            {
                MessageDialog.ShowMessageDialog("Der USB-Stick wurde zu früh entfernt oder das Laufwerk ist nicht bereit.", MessageDialog.ModeOk);
                this.RefreshDriveList();
                return string.Empty;
            }

            return drive;
        }

        /// <summary>
        /// Gibt es Dateien im Ordner "remove" / "update" ?
        /// </summary>
        /// <param name="drive">Auf dem auf dem zu durchsuchenden Laufwerk</param>
        /// <param name="removeFolder">Zu durschuchender Ordner</param>
        /// <returns>true: Es gibt Dateien false: Es gibts keine Dateien</returns>
        private bool FilesAreExistingInSyncFolderOnUSBStick(string drive, bool removeFolder)
        {
            string folderName;
            if (removeFolder)
            {
                folderName = "remove";
            }
            else
            {
                folderName = "update";
            }

            string path = Path.Combine(drive, folderName);

            if (Directory.Exists(path) == true)       // Existiert der Ordner auf dem USB-Stick?
            {
                // GetFiles lists only files directly in the folder, so a folder that holds only
                // subfolders counts as empty.
                string[] files = Directory.GetFiles(path);
                if( files == null || files.Length == 0)      // Keine Dateien -> false
                {
                    return false;
                }
                return true;
            }
            return false;
        }


        /// <summary>
        /// Löscht den Ordner "update" bzw "remove" auf dem USB-Stick.
        /// </summary>
        /// <param name="drive">Laufwerk auf dem er USB-Stick</param>
        /// <param name="removeFolder">Zu löschender Ordner</param>
        private void DeleteSpecialFolderOnStick(string drive, bool removeFolder)
        {
            string folderName;
            if (removeFolder)
            {
                folderName = "remove";
            }
            else
            {
                folderName = "update";
            }

            string path = Path.Combine(drive, folderName);

            // Deletes the folder and all of its contents recursively. Export calls this only after
            // finding files there, so the folder exists. A deletion error, such as a file in use,
            // propagates to Export's catch.
            Directory.Delete(path, true);

        }


        #endregion

    }
}
