/*
 * Holds shared AFS settings and the jobs that send local data out. One job reads serial numbers
 * from the AFS database over ODBC and posts each one through the WordPress API client. Another
 * uploads a local picture folder over FTP. Smaller helpers check extra-field mappings in the INI,
 * append lines to export files, and rebuild the AFS INI file. Each job reads its configuration
 * through MyFunctions.Get_InI and returns quietly when a required value is empty. The long-running
 * jobs poll an optional ManualResetEvent so a shutdown can stop them, and failures are logged
 * through MyFunctions.LogError rather than thrown.
 */
using Garlevex.Klassen;
using System;
using System.CodeDom;
using System.Data;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Computed once when the class is initialised, so later changes to
        /// MyFunctions.SettingsFolder do not move this path.
        /// </summary>
        public static string AFS_Ini_File = Path.Combine(MyFunctions.SettingsFolder, "AFS.ini");

        public static string DatabaseConnectionString = "";
        public static string SourceDatabaseConnectionString = "";
        public static string ZusatzFeldName1 = "";
        public static string ZusatzFeldName2 = "";
        /// <summary>
        /// Rates are stored as whole percentages (19 and 7), not as fractions such as 0.19.
        /// </summary>
        public static double MWST19 = 19;
        public static double MWST7 = 7;

        public class ColumnDetail
        {
            public string ColumnName { get; set; }
            public Type ColumnType { get; set; }
        }

        public delegate void CounterChangedEventHandler(object sender, int newCount);

        public static void Export_SerienNummern_to_Internet(System.Threading.ManualResetEvent shutdownEvent = null)
        {
            // Stored in the shared static field, so other AFS members see the connection string
            // built by the last run; an empty result ends the export without any message.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString == "" || string.IsNullOrEmpty(DatabaseConnectionString)) return;

            string wooCommerceUsername = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Username", "", ""); ;
            string wooCommercePassword = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Passwort", "", "");
            string wooCommerceStoreUrl = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "URL", "https://shop.example", "");
            // int.Parse throws on a non-numeric Type value, and this happens outside the try
            // block, so the exception reaches the caller instead of the log.
            int IstEKontorDB = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

            // Any missing credential or URL stops the export before the start message is written.
            if (string.IsNullOrEmpty(wooCommerceUsername) || string.IsNullOrEmpty(wooCommercePassword) || string.IsNullOrEmpty(wooCommerceStoreUrl)) return;

            MyFunctions.AddPurMessage("Starte den Export von Fachhandelspartnern");
            try
            {

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    connection.Open();


                    string query;
                    if (IstEKontorDB == 0)
                    {
                        // COALESCE turns a NULL Artikel into 0, so only rows with a positive
                        // article value remain, and DISTINCT sends each serial number once.
                        query = "SELECT DISTINCT Seriennummer FROM seriennummer WHERE COALESCE(Artikel , 0) > 0";
                    }
                    else
                    {
                        query = "SELECT DISTINCT Seriennummer FROM seriennummer WHERE COALESCE(Artikel , 0) > 0";
                    }

                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    using (OdbcDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string serialNumber = reader["Seriennummer"].ToString();
                            // The async call is blocked on, so serials are sent one at a time in
                            // reader order; an exception from one serial ends the loop and lands
                            // in the catch below.
                            PRIVEMEXWordpressApiClient.InsertACFDataAsync(serialNumber).GetAwaiter().GetResult();
                            // WaitOne(0) only polls the event and never waits. The check runs
                            // after each serial, so a shutdown lets the current serial finish, and
                            // returning here skips the closing message.
                            if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                return;
                        }
                    }
                    if (connection.State == ConnectionState.Open) connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the closing message below is still written.
                MyFunctions.LogError(ex.Message, "Export_SerienNummern_to_Internet");
            }
            MyFunctions.AddPurMessage("Export von Fachhandelspartnern beendet");
        }

        public static void Upload_LocalPictureFolder_to_Internet(System.Threading.ManualResetEvent shutdownEvent = null)
        {
            string ftpServer = MyFunctions.Get_InI("FTP", "Server", "", "");
            string ftpUsername = MyFunctions.Get_InI("FTP", "Username", "", "");
            string ftpPassword = MyFunctions.Get_InI("FTP", "Passwort", "", "");
            string localDirectoryPath = MyFunctions.Get_InI("Extra", "LokalDirectory", "", "");
            string remoteDirectoryPath = MyFunctions.Get_InI("Extra", "remoteDirectoryPicture", "", "");

            // All five settings are required; if any is empty, the upload is skipped without a
            // message.
            if (string.IsNullOrEmpty(ftpServer) || string.IsNullOrEmpty(ftpUsername) ||
            string.IsNullOrEmpty(ftpPassword) || string.IsNullOrEmpty(localDirectoryPath) ||
            string.IsNullOrEmpty(remoteDirectoryPath))
                return;

            MyFunctions.AddPurMessage("Starte den FTP-Upload der Bilder in das Internetverzeichnis");

            try
            {
                // Checked before any connection is made, so a pending shutdown costs no FTP round
                // trip.
                if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                    return;

                // The INI stores the FTP password encrypted, so it is decrypted just before it is
                // handed to the uploader.
                var ftpUploader = new FtpUploader(ftpServer, ftpUsername, MyFunctions.Decrypt(ftpPassword), "");
                // Test connection before attempting upload
                if (ftpUploader.TestConnection())
                {
                    // The shutdown event is passed on so the uploader can stop between files. When
                    // the connection test fails, nothing is uploaded and no error is logged here.
                    ftpUploader.UploadDirectory(localDirectoryPath, remoteDirectoryPath, shutdownEvent);
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError($"Fehler beim Upload: {ex.Message}", "Upload_LocalPictureFolder_to_Internet");
            }

            MyFunctions.AddPurMessage("FTP-Upload der Bilder in das Internetverzeichnis beendet");
        }


        /// <summary>
        /// Returns the INI value stored under section AFS and key Title only when it contains
        /// "ZusatzFeld" (case-sensitive). Otherwise it returns an empty string. For example,
        /// "ZusatzFeld1" is returned unchanged, and "Text1" gives "".
        /// </summary>
        public static string Verify_Zusatz_Felder(string Title)
        {
            string ContractType = "";
            //Prüfung für Zusatzfeld TEXT1 und TEXT2
            string DataRowContract = MyFunctions.Get_InI("AFS", Title, "", "");
            if (DataRowContract.Contains("ZusatzFeld"))
            {
                ContractType = DataRowContract;
            }
            return ContractType;
        }

        /// <summary>
        /// Appends strLog plus a line break to FileName inside the program folder under
        /// CommonApplicationData. CreateDirectory does nothing if the folder already exists, and
        /// File.AppendText creates the file on first use.
        /// </summary>
        public static void WriteExportFile(string strLog, string FileName)
        {
            string Fileplace_PRIVEMEX = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), MyFunctions.PKtFolderName);
            string Filename_PRIVEMEX = System.IO.Path.Combine(Fileplace_PRIVEMEX, FileName);

            Directory.CreateDirectory(Fileplace_PRIVEMEX);



            using (StreamWriter sw = File.AppendText(Filename_PRIVEMEX))
            {
                sw.WriteLine(strLog);
            }
        }


        /// <summary>
        /// Gets all config settings and write it to an ini file
        /// </summary>
        /// <returns> Wheather or not the sucessful</returns>
        public static bool Write_AFS_Settings_To_INI()
        {
            // Returns false, leaving the old file untouched, when Get_AFS_Settings yields nothing.
            // It also returns false when the old file cannot be deleted.
            bool successful = false;
            string strOutputContent = Get_AFS_Settings();
            if (strOutputContent != "")
            {
                // The old file is deleted first, so the append-mode writer below produces a file
                // that holds only the new content.
                if (FileSystem.SafeFileDelete(AFS_Ini_File))
                {
                    try
                    {
                        // Code page 1252 stores characters such as umlauts as single bytes in the
                        // INI.
                        var fileEncoding = System.Text.Encoding.GetEncoding(1252);
                        using (var fileStreamWriter = new System.IO.StreamWriter(AFS_Ini_File, true, fileEncoding))
                        {
                            fileStreamWriter.Write(strOutputContent);
                            fileStreamWriter.Close();
                        }
                        successful = true;
                    }
                    catch (Exception ex)
                    {
                        MyFunctions.LogError(ex.Message, "Write_AFS_Settings_To_INI");
                    }
                }
            }

            return successful;
        }
    }

    // The SerialCheckResponse class represents the JSON response structure
    public class SerialCheckResponse
    {
        public bool found { get; set; }
        public string serial { get; set; }
        public string status { get; set; }
        public int remaining_slots { get; set; }
        public string artikelnummer { get; set; }
        public string bezeichnung { get; set; }
    }

    // For error responses, create a simple class:
    public class ApiErrorResponse
    {
        public string error { get; set; }
        public string serial { get; set; }
    }


}
