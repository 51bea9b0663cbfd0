/*
 * Reads records from a database over ODBC and turns some of them into shop content: HTML links to
 * an article's PDF documents, which are uploaded over FTP when the database marks them as updated,
 * image URLs built from numbered Bild columns, and single records looked up by a numeric key. Each
 * query exists twice: with bracket quoting when the "AFS-Database"/"Type" setting is 0, and with
 * backtick quoting for any other value. Most methods first store a fresh result of
 * Create_AFS_ConnectionStrg in the shared DatabaseConnectionString; Get_AFS_Settings reads that
 * field as an earlier call left it. Client settings kept as INI text in the mandant table are read
 * back through GetIniValue. Database errors are mostly logged with MyFunctions.LogError and turned
 * into empty results instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Builds one space-separated string of HTML links, one for each PDF document row of the
        /// given article that passes the checks below. Returns "" as soon as any required setting
        /// is missing. The shutdownEvent parameter is not read here.
        /// </summary>
        public static string Generate_Links_From_Dokuments(string ArtikelID, ManualResetEvent shutdownEvent)
        {
            // Links are appended to this string, and it is also what every early return and the
            // error path hand back.
            string Items = "";

            string SourceConnectionString = Create_AFS_ConnectionStrg();

            // The category list is comma-separated. It is turned into a SQL IN list further down,
            // so an empty setting would leave nothing to filter by.
            string DocTypes = MyFunctions.Get_InI("PRIVEMEX-Products", "DokumentKategorie", "Zertifikate,Datenblätter,Anleitungen,Datenbläter,Datenblatt", "");

            if (string.IsNullOrEmpty(DocTypes)) { Console.WriteLine("Die Dokument Kategorieauswahl ist leer."); return Items; }

            // The template must contain the [LINK] and [TITLE] placeholders, which are replaced
            // for each document. An empty setting falls back to the same default markup.
            string DokumentLink = MyFunctions.Get_InI("DMS", "Dokumentlink", "<a class=\"privemex-btn\" href=\"[LINK]\" target=\"_blank\" rel=\"noreferrer noopener\">[TITLE]</a>", "");
            if (string.IsNullOrEmpty(DokumentLink)) { DokumentLink = "<a class=\"privemex-btn\" href=\"[LINK]\" target=\"_blank\" rel=\"noreferrer noopener\">[TITLE]</a>"; }

            if (string.IsNullOrEmpty(SourceConnectionString)) { Console.WriteLine("Die Quellverbindungszeichenfolge ist leer."); return Items; }

            string Server = MyFunctions.Get_InI("FTP", "Server", "", "");
            string Username = MyFunctions.Get_InI("FTP", "Username", "", "");
            string Password = MyFunctions.Get_InI("FTP", "Passwort", "", "");

            // Without complete FTP credentials no document can be uploaded, so the method produces
            // no links at all.
            if (string.IsNullOrEmpty(Server) || string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Password)) { return Items; }

            // The stored password is kept encrypted in the settings and is decrypted only after
            // the empty check above.
            Password = MyFunctions.Decrypt(Password);

            string localDirectoryDMS = MyFunctions.Get_InI("DMS", "localDirectoryDMS", "", "");
            string DocUrl = MyFunctions.Get_InI("DMS", "DocUrl", "", "");
            string remoteDirectoryDMS = MyFunctions.Get_InI("DMS", "remoteDirectoryDMS", "", "");
            // MarkerName and MarkerField hold the same column name. MarkerField is spliced into
            // the SQL text as an identifier and is also passed to Set_Dokument_Verarbeitet, while
            // MarkerName is used to read the column from the reader.
            string MarkerName = MyFunctions.Get_InI("DMS", "MarkerField", "FREIFELD10", "");
            string MarkerField = MarkerName;

            if (string.IsNullOrEmpty(localDirectoryDMS) || string.IsNullOrEmpty(DocUrl) || string.IsNullOrEmpty(remoteDirectoryDMS) || string.IsNullOrEmpty(MarkerField)) { return Items; }

            // The marker column name cannot be sent as a parameter, so only letters, digits and
            // underscores are accepted before it goes into the query text. For example,
            // "FREIFELD10" passes, but a name containing a bracket or backtick returns "".
            if (!Regex.IsMatch(MarkerField, "^[A-Za-z0-9_]+$")) { return Items; }

            // Builds the quoted IN list. For example, "Zertifikate, Anleitungen" becomes
            // 'Zertifikate','Anleitungen'. Each entry is trimmed, empty entries from doubled
            // commas are dropped, and single quotes are doubled so a category name cannot end the
            // string literal.
            string DocType = string.Join(",", DocTypes.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                                                       .Select(x => "'" + x.Trim().Replace("'", "''") + "'"));
            // int.Parse throws on a non-numeric Type setting, and this happens before the try
            // block, so the exception reaches the caller.
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

            // Only files whose name ends in .pdf in any letter case are selected. The ORDER BY
            // fixes the order of the links in the result: by Bemerkung, then by Zaehler.
            string query = (Type == 0)
                ? $"SELECT [Zaehler], [Titel], [Dateiname], [Bemerkung], [{MarkerField}], [Update] FROM [dokument] " +
                  $"WHERE ([Artikel] = ? AND UPPER([Dateiname]) LIKE '%.PDF' AND [Thema] IN ({DocType})) " +
                  $"ORDER BY [Bemerkung], [Zaehler]"
                : $"SELECT `Zaehler`, `Titel`, `Dateiname`, `Bemerkung`, `{MarkerField}`, `Update` FROM `dokument` " +
                  $"WHERE (`Artikel` = ? AND UPPER(`Dateiname`) LIKE '%.PDF' AND `Thema` IN ({DocType})) " +
                  $"ORDER BY `Bemerkung`, `Zaehler`";

            using (OdbcConnection connection = new OdbcConnection(SourceConnectionString))
            {
                using (OdbcCommand command = new OdbcCommand(query, connection))
                {
                    // ODBC binds parameters by position to the ? marker, so the name "@Artikel" is
                    // only a label.
                    command.Parameters.Add(new OdbcParameter("@Artikel", ArtikelID));

                    try
                    {
                        connection.Open();
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");

                                while (reader.Read())
                                {
                                    MyFunctions.AddPurMessage($"Verarbeite Dokument: {reader["Titel"]}");

                                    // Removes only a lowercase ".pdf" from the title, so a title
                                    // ending in ".PDF" keeps its extension.
                                    string Title = reader["Titel"] != DBNull.Value ? reader["Titel"].ToString().Replace(".pdf", "") : "";
                                    string FilePath = reader["Dateiname"] != DBNull.Value ? reader["Dateiname"].ToString() : "";
                                    string Bemerkung = reader["Bemerkung"] != DBNull.Value ? reader["Bemerkung"].ToString() : "";
                                    // A non-empty Bemerkung replaces the title entirely, and
                                    // becomes the visible link text.
                                    if (Bemerkung != "") { Title = Bemerkung; }

                                    // A row with an empty file name, an empty final title, or a
                                    // name that IstGueltigerDateiname rejects is skipped without a
                                    // message.
                                    if (IstGueltigerDateiname(FilePath) && FilePath != "" && Title != "")
                                    {
                                        // The file has to exist at the stored path on this
                                        // machine. When MyFunctions.IsRunningFromIDE returns true,
                                        // this check is skipped so that rows can be processed
                                        // without the files being present.
                                        if (File.Exists(FilePath) || MyFunctions.IsRunningFromIDE())
                                        {
                                            string Update = reader["Update"] != DBNull.Value ? reader["Update"].ToString() : "";
                                            string Marker = reader[MarkerName] != DBNull.Value ? reader[MarkerName].ToString() : "";
                                            // The Update column and the marker column are both
                                            // passed as text. Whether the file is uploaded again
                                            // depends only on this result.
                                            bool FileUpdateOverDIF = IsUpdateMoreRecent(Update, Marker);

                                            string localDirectory = localDirectoryDMS;
                                            string filePath = FilePath;
                                            string sourceDirectoryPath = Path.GetDirectoryName(filePath);
                                            string UploadFilename = Create_UploadFileName(filePath);
                                            string fileExtension = Path.GetExtension(filePath);
                                            string ziel = UploadFilename + fileExtension;

                                            // Builds the remote path relative to the local DMS
                                            // folder. For example, with localDirectoryDMS "D:\DMS"
                                            // and a file "D:\DMS\Artikel\12\x.pdf", the directory
                                            // "D:\DMS\Artikel\12" becomes "Artikel/12", and the
                                            // upload name from Create_UploadFileName plus ".pdf"
                                            // is appended. On Windows, Path.Combine joins the two
                                            // parts with a backslash.
                                            string remotePath = Path.Combine(sourceDirectoryPath.Replace(localDirectory, "").TrimStart('\\', '/').Replace('\\', '/'), ziel);

                                            // Starts as true so that a document that needs no new
                                            // upload still gets its link and its processed mark.
                                            bool ErgebnisUpload = true;

                                            // A new FtpUploader is created for each document that
                                            // needs uploading, using the remote DMS root directory
                                            // as its base.
                                            if (FileUpdateOverDIF)
                                            {
                                                FtpUploader uploader = new FtpUploader(Server, Username, Password, remoteDirectoryDMS);
                                                ErgebnisUpload = uploader.UploadSingleFileWithDirectories(filePath, remotePath);
                                            }

                                            // Set_Dokument_Verarbeitet and the link both run only
                                            // after a successful upload or when no upload was
                                            // needed. A failed upload leaves the row unmarked and
                                            // leaves out its link.
                                            if (ErgebnisUpload)
                                            {
                                                Set_Dokument_Verarbeitet(reader["Zaehler"].ToString(), MarkerField);

                                                // The public URL is the DocUrl setting followed by
                                                // the remote path. The backslash that Path.Combine
                                                // may have inserted is turned into a forward slash
                                                // here.
                                                string Uri = DocUrl + "/" + remotePath.Replace('\\', '/');

                                                string LinkHtml = DokumentLink.Replace("[LINK]", Uri).Replace("[TITLE]", Title);
                                                // Each link is preceded by a space, so a non-empty
                                                // result starts with a space.
                                                Items += " " + LinkHtml;
                                            }
                                            else
                                            {
                                                Console.WriteLine("Ein Fehler ist beim Upload aufgetreten.");
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (connection.State == ConnectionState.Open) connection.Close();
                    }
                    catch (OdbcException ex) { MyFunctions.LogError(ex.Message, "Generate_Links_From_Dokuments"); }
                    // When an OdbcException is caught, the method still returns the links
                    // collected before the error. Other exception types are not caught.
                    return Items;
                }
            }
        }
        /// <summary>
        /// Runs the given SQL text unchanged and returns all result sets as tables of a DataSet.
        /// The query has no parameters, so the caller builds the whole statement. Any exception is
        /// logged, and the DataSet is returned empty or partly filled.
        /// </summary>
        public static DataSet GetDataFromDatabase(string query)
        {
            DataSet dataSet = new DataSet();

            // Overwrites the shared connection string, which later readers such as
            // Get_AFS_Settings use.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();

            if (DatabaseConnectionString != "")
            {
                try
                {
                    using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                    {
                        connection.Open();
                        using (OdbcCommand command = new OdbcCommand(query, connection))
                        {
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(dataSet);
                            }
                        }
                        if (connection.State == ConnectionState.Open) connection.Close();
                    }
                }
                catch (Exception ex) { MyFunctions.LogError(ex.Message, "GetDataFromDatabase"); }
            }

            return dataSet;
        }

        /// <summary>
        /// Joins the non-empty image columns Bild{from} up to Bild{to - 1} of the current reader
        /// row into one semicolon-separated string. For example, from = 1 and to = 4 reads Bild1,
        /// Bild2 and Bild3. The reader must already be positioned on a row.
        /// </summary>
        public static string GetImageUrls(OdbcDataReader reader, int from, int to)
        {
            StringBuilder imageUrls = new StringBuilder();

            string Bildpfad = MyFunctions.Get_InI("merXu", "BildUrl", "https://shop.example//Produktbilder/", "");
            string LocalPictureDirectory = MyFunctions.Get_InI("merXu", "LocalPictureDirectory", "C:\\PRIVEMEX-Webshop-Bilder\\", "");

            // If either setting is empty, no column is read and the method returns "".
            if (Bildpfad != "" && LocalPictureDirectory != "")
            {
                Bildpfad = MyFunctions.AddSlash(Bildpfad);
                LocalPictureDirectory = MyFunctions.AddBackSlash(LocalPictureDirectory);
                // The local folder is switched to forward slashes so it matches column values
                // after their backslashes have been converted the same way.
                LocalPictureDirectory = LocalPictureDirectory.Replace("\\", "/");

                for (int Bilder = from; Bilder < to; Bilder++)
                {
                    string Bild = "Bild" + Bilder.ToString();
                    // GetOrdinal throws when a numbered Bild column does not exist in the result,
                    // so the range must fit the selected columns.
                    int ColumnIndex = reader.GetOrdinal(Bild);

                    if (!reader.IsDBNull(ColumnIndex) && reader[Bild].ToString() != "")
                    {
                        // For example, C:\PRIVEMEX-Webshop-Bilder\a\b.jpg becomes
                        // C:/PRIVEMEX-Webshop-Bilder/a/b.jpg, and then the BildUrl prefix followed
                        // by a/b.jpg. A path outside the local folder stays a local path.
                        string BildURL = reader[Bild].ToString().Replace("\\", "/").Replace(LocalPictureDirectory, Bildpfad);

                        // The separator goes only between entries, so a row with no images gives
                        // "" and a row with one image has no semicolon.
                        if (imageUrls.Length > 0)
                        {
                            imageUrls.Append(";");
                        }

                        imageUrls.Append(BildURL);
                    }
                }
            }
            return imageUrls.ToString();
        }

        /// <summary>
        /// Applies the same column range and the same path-to-URL mapping as GetImageUrls, but
        /// returns each URL as a separate list entry. A row with no images gives an empty list.
        /// </summary>
        public static List<string> GetImageUrlsList(OdbcDataReader reader, int from, int to)
        {
            List<string> imageUrls = new List<string>();

            string Bildpfad = MyFunctions.Get_InI("merXu", "BildUrl", "https://shop.example//Produktbilder/", "");
            string LocalPictureDirectory = MyFunctions.Get_InI("merXu", "LocalPictureDirectory", "C:\\PRIVEMEX-Webshop-Bilder\\", "");

            if (Bildpfad != "" && LocalPictureDirectory != "")
            {
                Bildpfad = MyFunctions.AddSlash(Bildpfad);
                LocalPictureDirectory = MyFunctions.AddBackSlash(LocalPictureDirectory);
                LocalPictureDirectory = LocalPictureDirectory.Replace("\\", "/");

                for (int Bilder = from; Bilder < to; Bilder++)
                {
                    string Bild = "Bild" + Bilder.ToString();
                    int ColumnIndex = reader.GetOrdinal(Bild);

                    if (!reader.IsDBNull(ColumnIndex) && reader[Bild].ToString() != "")
                    {
                        string BildURL = reader[Bild].ToString().Replace("\\", "/").Replace(LocalPictureDirectory, Bildpfad);

                        // Entries made only of whitespace are left out of the list.
                        if (!string.IsNullOrWhiteSpace(BildURL))
                        {
                            BildURL = BildURL.Replace("\\", "/").Replace(LocalPictureDirectory, Bildpfad);
                            imageUrls.Add(BildURL);
                        }
                    }
                }
            }
            return imageUrls;
        }

        /// <summary>
        /// Looks up one key in INI-formatted text and returns the value of the first match. Section
        /// and key names are compared without regard to case. Returns "" both when the key is
        /// missing and when its value is empty. A null iniData throws.
        /// </summary>
        public static string GetIniValue(string iniData, string section, string key)
        {
            // Den iniData-String in Zeilen aufteilen
            string[] lines = iniData.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

            // Variable, um den aktuellen Abschnitt zu speichern
            string currentSection = null;

            foreach (string line in lines)
            {
                // Section lines must start with "[" and end with "]" exactly. A header with
                // leading or trailing spaces is not seen as a new section, and its lines still
                // count toward the previous section.
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Neuer Abschnitt gefunden
                    currentSection = line.Substring(1, line.Length - 2);
                }
                else if (currentSection != null && !string.IsNullOrWhiteSpace(line) && !line.StartsWith(";"))
                {
                    // Schlüssel-Wert-Paar im aktuellen Abschnitt verarbeiten
                    var keyValue = line.Split(new[] { '=' }, 2);
                    // The line is split only at the first "=", so the value may itself contain
                    // "=". For example, "Url=a=b" gives the key "Url" and the value "a=b". Lines
                    // without "=" are ignored, as are key lines that come before any section
                    // header.
                    if (keyValue.Length == 2)
                    {
                        string currentKey = keyValue[0].Trim();
                        string value = keyValue[1].Trim();

                        // Returns at the first match, so a key repeated later in the same section
                        // is never read.
                        if (currentSection.Equals(section, StringComparison.OrdinalIgnoreCase) && currentKey.Equals(key, StringComparison.OrdinalIgnoreCase))
                        {
                            return value; // Wert gefunden
                        }
                    }
                }
            }

            return ""; // Wert nicht gefunden
        }

        /// <summary>
        /// Maps a CLR type to the OdbcType used for a parameter. Any type not listed here, such as
        /// long or float, is reported on the console and mapped to VarChar.
        /// </summary>
        public static OdbcType GetOdbcType(Type type)
        {
            if (type == typeof(string)) return OdbcType.VarChar;
            // int and Int32 are the same type, as are Int16 and short, so each of these checks
            // tests a single type.
            if (type == typeof(int) || type == typeof(Int32)) return OdbcType.Int;
            if (type == typeof(Int16) || type == typeof(short)) return OdbcType.SmallInt;
            if (type == typeof(double)) return OdbcType.Double;
            if (type == typeof(decimal)) return OdbcType.Decimal;
            if (type == typeof(DateTime)) return OdbcType.DateTime;
            // A TimeSpan is mapped to BigInt, so a value passed for it must be an integer number
            // such as ticks.
            if (type == typeof(TimeSpan)) return OdbcType.BigInt;
            if (type == typeof(Boolean)) return OdbcType.Bit;

            Console.WriteLine($"Unsupported data type: {type}");
            return OdbcType.VarChar; // Standardmäßig VarChar verwenden, falls der Typ nicht unterstützt wird
        }

        /// <summary>
        /// Returns the column description table of the given table without reading any rows. The
        /// WHERE 1 = 0 condition matches nothing, and SchemaOnly asks the driver for metadata only.
        /// The connection must already be open, and the caller keeps ownership of it.
        /// </summary>
        public static DataTable GetSchema(string tableName, System.Data.Odbc.OdbcConnection Connection)
        {
            // The table name is wrapped in backticks, with any backtick inside it doubled. A null
            // name becomes an empty identifier.
            using (var command = new OdbcCommand("SELECT * FROM `" + (tableName ?? "").Replace("`", "``") + "` WHERE 1 = 0", Connection))
            {
                using (var reader = command.ExecuteReader(CommandBehavior.SchemaOnly))
                {
                    return reader.GetSchemaTable();
                }
            }
        }

        /// <summary>
        /// Builds an ODBC connection string. Server type 0 uses the SQL Server driver, type 1 uses
        /// a MySQL driver chosen by a setting, and any other value uses a fixed DSN. myDirekt
        /// chooses between user and password credentials and Windows authentication, but only for
        /// type 0.
        /// </summary>
        public static string Get_AFSConnectionStrg(int myServerTyp, string myServer, string myDatabase, string myPort, string myUsername, string myPasswort, bool myDirekt)
        {
            // A numeric port is added after a comma. For example, server "db" with port "3306"
            // gives "db,3306". A port that is empty or not numeric leaves the server name
            // unchanged.
            string Server = (!string.IsNullOrEmpty(myPort) && MyFunctions.IsNumeric(myPort)) ? myServer + "," + myPort : myServer;

            switch (myServerTyp)
            {
                case 0:
                    // Without a database name, the Database key is left out, and the server's
                    // default database applies.
                    return string.IsNullOrEmpty(myDatabase)
        ? (myDirekt
            ? $@"Driver={{SQL Server}};Server={Server};Uid={myUsername};Pwd={myPasswort};"
            : $@"Driver={{SQL Server}};Server={Server};Trusted_Connection=Yes;")
        : (myDirekt
            ? $@"Driver={{SQL Server}};Server={Server};Database={myDatabase};Uid={myUsername};Pwd={myPasswort};"
            : $@"Driver={{SQL Server}};Server={Server};Database={myDatabase};Trusted_Connection=Yes;");

                case 1: // ODBC Treiber für MySQL
                    // For MySQL, an empty server, database, user or password returns "" instead of
                    // an incomplete connection string.
                    if (string.IsNullOrEmpty(myServer) || string.IsNullOrEmpty(myDatabase) || string.IsNullOrEmpty(myUsername) || string.IsNullOrEmpty(myPasswort)) return "";
                    // The Connector setting must match one of the case labels below exactly. Its
                    // default "80 32Bit" matches none of them, so it falls through to the 3.51
                    // driver.
                    string driver = MyFunctions.Get_InI("AFS-Database", "Connector", "80 32Bit", "");
                    // Port= is added only for a numeric port. For the 8.x drivers it goes before
                    // Database, and for the 3.51 driver it goes after the password.
                    string port = (MyFunctions.IsNumeric(myPort)) ? "Port=" + myPort + ";" : "";
                    switch (driver)
                    {
                        case "8.0 32Bit Unicode":
                            return $@"Driver={{MySQL ODBC 8.0 UNICODE Driver}};Server={Server};{port}Database={myDatabase};User={myUsername};Password={myPasswort};Option=3;";
                        case "8.0 32Bit Ansi":
                            return $@"Driver={{MySQL ODBC 8.0 ANSI Driver}};Server={Server};{port}Database={myDatabase};User={myUsername};Password={myPasswort};Option=3;";
                        case "8.1 64Bit Unicode":
                            return $"Provider=MSDASQL;Driver={{MySQL ODBC 8.1 UNICODE Driver}};Server={Server};{port}Database={myDatabase};User={myUsername};Password={myPasswort};Option=3;";
                        case "8.1 64Bit Ansi":
                            return $"Provider=MSDASQL;Driver={{MySQL ODBC 8.1 ANSI Driver}};Server={Server};{port}Database={myDatabase};User={myUsername};Password={myPasswort};Option=3;";
                        case "3.51":
                            return $@"Driver={{MySQL ODBC 3.51 Driver}};Server={Server};Database={myDatabase};User={myUsername};Password={myPasswort};{port}Option=3;";
                        default:
                            return $@"Driver={{MySQL ODBC 3.51 Driver}};Server={Server};Database={myDatabase};User={myUsername};Password={myPasswort};{port}Option=3;";
                    }

                // This branch ignores the server, the database, the port and myDirekt. Only the
                // user name and password are added to the fixed DSN.
                default: // Von Autosoft  
                    return $@"DSN=DMS-Server;UID={myUsername};PWD={myPasswort}";
            }
        }

        /// <summary>
        /// Reads one value from the INI text stored in the zusatz2 column of the row of the
        /// configured client in the mandant table. Returns "" when an argument is empty, when no
        /// connection string can be built, when no row exists, or when any exception is logged.
        /// </summary>
        public static string Get_AFS_INI_Value(string Section, string Key)
        {
            string Value = "";

            DatabaseConnectionString = Create_AFS_ConnectionStrg();

            if (string.IsNullOrEmpty(DatabaseConnectionString) || string.IsNullOrEmpty(Section) || string.IsNullOrEmpty(Key)) { return Value; }

            // Both settings are parsed with int.Parse outside the try block, so non-numeric values
            // throw to the caller. Because Mandant is an int, it can be placed in the SQL text
            // directly.
            int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", "")); // Default Mandant 1

            using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
            {
                try
                {
                    string query = (Typ == 0) ? $"SELECT [zusatz2] FROM [mandant] WHERE [mandant] = {Mandant}" : $"SELECT `zusatz2` FROM `mandant` WHERE `mandant` = {Mandant}";

                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        connection.Open();
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    // GetString throws on a NULL zusatz2. The catch block below
                                    // logs it, and the method returns "".
                                    string iniData = reader.GetString(0);
                                    return GetIniValue(iniData, Section, Key);
                                }
                            }
                        }
                        if (connection.State == ConnectionState.Open) connection.Close();
                    }
                }
                catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_AFS_INI_Value"); }
            }
            // The return inside the reader already left through the using blocks, which closed the
            // connection. This line is reached only when there is no row or after an error.
            return Value;
        }

        /// <summary>
        /// Returns the raw zusatz2 text of the configured client, meaning the whole INI block that
        /// Get_AFS_INI_Value searches. It does not rebuild the connection string, so it returns ""
        /// unless an earlier call has already set DatabaseConnectionString.
        /// </summary>
        public static string Get_AFS_Settings()
        {
            string Zusatz2 = "";
            string Mandant = MyFunctions.Get_InI("AFS-Database", "Mandant", "1", "");

            // A client setting that is not numeric skips the query, and the method returns "".
            if (MyFunctions.IsNumeric(Mandant) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT Zusatz2 FROM [mandant] WHERE [Mandant] = ?" : $"SELECT Zusatz2 FROM `mandant` WHERE `Mandant` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    {
                        using (OdbcCommand command = new OdbcCommand(query, connection))
                        {
                            // The client number is sent as a string parameter for the positional ?
                            // marker.
                            command.Parameters.Add(new OdbcParameter("@Mandant", Mandant));

                            try
                            {
                                connection.Open();
                                using (OdbcDataReader reader = command.ExecuteReader())
                                {
                                    if (reader.HasRows)
                                    {
                                        Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");

                                        if (reader.Read())
                                        {
                                            // Only the first row is read. Only an OdbcException is
                                            // caught, and it leaves the result as "".
                                            Zusatz2 = reader["Zusatz2"].ToString();
                                        }
                                    }
                                }
                                if (connection.State == ConnectionState.Open) connection.Close();
                            }
                            catch (OdbcException ex) { MyFunctions.LogError(ex.Message, "Get_AFS_Settings"); }
                        }
                    }
                }
            }

            return Zusatz2;
        }

        /// <summary>
        /// Fills a table with every column of the article row whose key matches. A non-numeric ID,
        /// a missing connection string or a logged exception all return an empty table with no
        /// columns. The finally block closes the connection even after an error, and the other
        /// Get_DataTable lookups below follow the same pattern.
        /// </summary>
        public static DataTable Get_DataTable_Artikel(string ArtikelID)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // The numeric check keeps a non-numeric key from being sent and gives an empty table
            // instead.
            if (MyFunctions.IsNumeric(ArtikelID) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [artikel] WHERE [Artikel] = ?" : $"SELECT * FROM `artikel` WHERE `Artikel` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        // The ID is sent as a string parameter, and the database converts it for
                        // the comparison with the key column.
                        command.Parameters.Add(new OdbcParameter("@Artikel", ArtikelID));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Artikel"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the order row matching the given order number, or an empty table when the number
        /// is not numeric or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Auftrag(string AuftragsID)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(AuftragsID) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [auftrag] WHERE [Auftrag] = ?" : $"SELECT * FROM `auftrag` WHERE `Auftrag` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Auftrag", AuftragsID));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Auftrag"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the payment type row in the zahlart table by its Zahlungsart key, or returns an
        /// empty table when the key is not numeric or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Zahlungsart(string Zahlungsart)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(Zahlungsart) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [zahlart] WHERE [Zahlungsart] = ?" : $"SELECT * FROM `zahlart` WHERE `Zahlungsart` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Zahlungsart", Zahlungsart));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Zahlungsart"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the Bezeichnung text of the order type with the given Art number, or "" when
        /// there is no match. The result is a string, not a table.
        /// </summary>
        public static string Get_DataTable_AuftragArt(string Art)
        {
            string result = "";
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(Art) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [auftrag_art] WHERE [Art] = ?" : $"SELECT * FROM `auftrag_art` WHERE `Art` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        // The connection is opened before the try block, so an error while opening
                        // reaches the caller and is not logged.
                        connection.Open();
                        command.Parameters.Add(new OdbcParameter("@Art", Art));

                        try
                        {
                            using (OdbcDataReader reader = command.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                                    // Every matching row overwrites the result, so with several
                                    // rows the Bezeichnung of the last row read is returned.
                                    while (reader.Read())
                                    {
                                        result = reader["Bezeichnung"].ToString();
                                    }
                                }
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_AuftragArt"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the address row whose Adresse key matches, or an empty table when the ID is not
        /// numeric or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Adresse(string AdressenID)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(AdressenID) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [adressen] WHERE [Adresse] = ?" : $"SELECT * FROM `adressen` WHERE `Adresse` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Adresse", AdressenID));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Adresse"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the position row whose Zaehler key matches, or an empty table when the ID is not
        /// numeric or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Position(string ZaehlerID)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(ZaehlerID) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [positionen] WHERE [Zaehler] = ?" : $"SELECT * FROM `positionen` WHERE `Zaehler` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Zaehler", ZaehlerID));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Position"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the product group row whose Warengruppe key matches, or an empty table when the
        /// ID is not numeric or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Warengruppe(string WarengruppenID)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(WarengruppenID) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [warengruppe] WHERE [Warengruppe] = ?" : $"SELECT * FROM `warengruppe` WHERE `Warengruppe` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Warengruppe", WarengruppenID));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Warengruppe"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns the client row whose Mandant key matches, or an empty table when the ID is not
        /// numeric or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Mandant(string MandantID)
        {
            DataTable result = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (MyFunctions.IsNumeric(MandantID) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int Typ = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", "")); // Default MySQL - 0 = SQL Server

                string query = (Typ == 0) ? $"SELECT * FROM [mandant] WHERE [Mandant] = ?" : $"SELECT * FROM `mandant` WHERE `Mandant` = ?";

                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Mandant", MandantID));

                        try
                        {
                            connection.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(command))
                            {
                                adapter.Fill(result);
                            }
                        }
                        catch (Exception ex) { MyFunctions.LogError(ex.Message, "Get_DataTable_Mandant"); }
                        finally
                        {
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Produces the next number of the given number range, using the first row that
        /// Get_DataTable_Nummern returns. The new counter is written back with Update_Nummern
        /// before the method returns. When no row exists, the method returns "" and nothing is
        /// updated.
        /// </summary>
        public static string Get_Next_Number(int Art)
        {
            string result = "";
            DataTable table = Get_DataTable_Nummern(Art);
            if (table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];

                // Convert.ToInt32 throws if Next is empty or not numeric. The value is read and
                // then incremented here, and the new value is written back in a separate call.
                int Next = Convert.ToInt32(row["Next"].ToString());
                Next = Next + 1;

                // Replaces the {NUMMER} placeholder of the pattern with the incremented counter.
                // For example, a Next value of 41 with the pattern "RE-{NUMMER}" gives "RE-42". A
                // pattern without the placeholder is returned unchanged.
                result = row["Nummer"].ToString().Replace("{NUMMER}", Next.ToString());

                // The number row is identified by its ZAEHLER column, and the stored counter
                // becomes the value just handed out.
                Update_Nummern(Convert.ToInt32(row["ZAEHLER"]), Next);
            }

            return result;
        }
    }
}
