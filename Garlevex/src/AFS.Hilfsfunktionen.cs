using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Garlevex.DMS
{
    /// <summary>Die Datenbankarten von [AFS-Database] Type und [Source-Database] Type.</summary>
    public enum Database_Types { SQL_Server = 0, MySQL = 1 }
}

namespace Garlevex
{
    public static partial class AFS
    {
        #region Verbindungen
        /// <summary>
        /// Die Verbindung zur AFS-Datenbank aus [AFS-Database] (Passwort mit MyFunctions.Decrypt), "" wenn die
        /// Einstellungen unvollständig sind.
        /// </summary>
        public static string Create_AFS_ConnectionStrg() => Create_ConnectionStrg("AFS-Database", Get_AFSConnectionStrg);

        /// <summary>Die Verbindung zur Internet-Datenbank aus [Source-Database], "" wenn die Einstellungen unvollständig sind.</summary>
        public static string Create_Source_ConnectionStrg() => SourceDatabaseConnectionString = Create_ConnectionStrg("Source-Database", Get_SourceConnectionStrg);

        private static string Create_ConnectionStrg(string section, Func<int, string, string, string, string, string, bool, string> erstellen)
        {
            string Server = MyFunctions.Get_InI(section, "Server", "", "");
            string Database = MyFunctions.Get_InI(section, "Database", "", "");
            string Benutzername = MyFunctions.Get_InI(section, "Benutzername", "", "");
            string Passwort = MyFunctions.Get_InI(section, "Passwort", "", "");
            if (!int.TryParse(MyFunctions.Get_InI(section, "Type", "1", ""), out int Typ) || Server == "" || Database == "")
                return "";
            if (Passwort != "") Passwort = MyFunctions.Decrypt(Passwort);
            // Ohne Benutzername meldet sich der SQL Server mit dem Windows-Konto an.
            return erstellen(Typ, Server, Database, MyFunctions.Get_InI(section, "Port", "", ""), Benutzername, Passwort, Benutzername != "");
        }
        #endregion

        #region Export-Datenbank
        /// <summary>
        /// Prüft alle Tabellen der Export-Datenbank: db_mandant.txt nennt die Tabellen mit einer Spalte Mandant,
        /// db_delete_mandant.txt die DELETE-Anweisungen für den exportierten Mandanten 1 und db_ohne_mandant.txt die
        /// Tabellen ohne Mandant. Gibt die Zahl der geprüften Tabellen zurück.
        /// </summary>
        public static Task<int> CheckAllTables_Async(string database) => Task.Run(() =>
        {
            string connectionString = Get_ExportConnectionStrg();
            if (string.IsNullOrEmpty(connectionString) || string.IsNullOrEmpty(database)) return 0;
            var tabellen = new SortedDictionary<string, bool>(StringComparer.OrdinalIgnoreCase);
            try
            {
                using (var conn = new OdbcConnection(connectionString))
                using (var cmd = new OdbcCommand("SELECT `TABLE_NAME`, `COLUMN_NAME` FROM `information_schema`.`COLUMNS` WHERE `TABLE_SCHEMA` = ?", conn))
                {
                    cmd.Parameters.Add(new OdbcParameter("@Schema", database));
                    conn.Open();
                    using (OdbcDataReader reader = cmd.ExecuteReader())
                        while (reader.Read())
                        {
                            string tabelle = reader[0].ToString();
                            bool mitMandant = string.Equals(reader[1].ToString(), "Mandant", StringComparison.OrdinalIgnoreCase);
                            tabellen[tabelle] = (tabellen.TryGetValue(tabelle, out bool bisher) && bisher) || mitMandant;
                        }
                }
            }
            catch (OdbcException ex)
            {
                MyFunctions.LogError(ex.Message, "CheckAllTables_Async");
                return 0;
            }
            foreach (var tabelle in tabellen)
            {
                if (tabelle.Value)
                {
                    WriteExportFile(tabelle.Key, "db_mandant.txt");
                    WriteExportFile("DELETE FROM `" + tabelle.Key + "` WHERE `Mandant` = 1;", "db_delete_mandant.txt");
                }
                else
                {
                    WriteExportFile(tabelle.Key, "db_ohne_mandant.txt");
                }
            }
            return tabellen.Count;
        });

        /// <summary>
        /// Löscht in der Export-Datenbank die Zeilen von table, deren column auf keine Zeile von parentTable.parentColumn
        /// zeigt (Waisen). Leere Werte (NULL oder 0) zählen nicht als Waisen. Gibt die Zahl der gelöschten Zeilen zurück.
        /// </summary>
        public static Task<int> Clear_Export_Table_Async(string table, string parentTable, string column, string parentColumn, Action<int> updateCounterAction) => Task.Run(() =>
        {
            string connectionString = Get_ExportConnectionStrg();
            if (string.IsNullOrEmpty(connectionString)) return 0;
            string sql = $"DELETE FROM `{table}` WHERE COALESCE(`{column}`, 0) <> 0 AND NOT EXISTS (SELECT 1 FROM `{parentTable}` p WHERE p.`{parentColumn}` = `{table}`.`{column}`)";
            try
            {
                using (var conn = new OdbcConnection(connectionString))
                using (var cmd = new OdbcCommand(sql, conn))
                {
                    conn.Open();
                    int geloescht = cmd.ExecuteNonQuery();
                    MyFunctions.AddPurMessage($"{geloescht} verwaiste Zeilen aus {table} gelöscht");
                    updateCounterAction?.Invoke(geloescht);
                    return geloescht;
                }
            }
            catch (OdbcException ex)
            {
                MyFunctions.LogError(ex.Message, "Clear_Export_Table_Async");
                return 0;
            }
        });
        #endregion

        #region Staffelpreise
        /// <summary>Löscht die Zeile Zaehler aus vk_staffel auf der offenen Verbindung.</summary>
        public static void DeleteRow(int Zaehler, OdbcConnection connection)
        {
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
            string sql = Type == 0 ? "DELETE FROM [vk_staffel] WHERE [zaehler] = ?" : "DELETE FROM `vk_staffel` WHERE `zaehler` = ?";
            using (var cmd = new OdbcCommand(sql, connection))
            {
                cmd.Parameters.Add(new OdbcParameter("@Zaehler", Zaehler));
                cmd.ExecuteNonQuery();
            }
        }
        #endregion

        #region Dateinamen
        /// <summary>
        /// Ein Name für den Upload ohne Endung, der in URL und FTP-Pfad taugt: Umlaute umschrieben, alles außer
        /// Buchstaben, Ziffern, '-' und '_' wird zu '-'. Beispiel "Datenblatt Größe 2.pdf" gibt "Datenblatt-Groesse-2".
        /// </summary>
        public static string Create_UploadFileName(string filePath)
        {
            string name = Path.GetFileNameWithoutExtension(filePath);
            var umlaute = new Dictionary<string, string> { { "ä", "ae" }, { "ö", "oe" }, { "ü", "ue" }, { "Ä", "Ae" }, { "Ö", "Oe" }, { "Ü", "Ue" }, { "ß", "ss" } };
            name = umlaute.Aggregate(name, (text, u) => text.Replace(u.Key, u.Value));
            name = Regex.Replace(name, "[^A-Za-z0-9_-]+", "-").Trim('-');
            return name == "" ? "Dokument" : name;
        }

        /// <summary>Legt unter baseFolder den Ordner für die Kundennummer an (ohne unzulässige Zeichen) und gibt ihn zurück.</summary>
        public static string CreateValidFolderName(string Nummer, string baseFolder)
        {
            string name = new string(Nummer.Trim().Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
            string ordner = Path.Combine(baseFolder, name == "" ? "_" : name);
            Directory.CreateDirectory(ordner);
            return ordner;
        }
        #endregion

        #region USt-IdNr Prüfung
        /// <summary>
        /// Die Anfrage an den Bestätigungsdienst für USt-IdNrn ([UstIDCheck] URL) mit der eigenen USt-IdNr
        /// ([UstIDCheck] EigeneUStIdNr) und den Angaben des Kunden für die qualifizierte Bestätigung.
        /// </summary>
        public static string ErstellenURL(string ustid, string firma, string ort, string plz, string strasse)
        {
            string basis = MyFunctions.Get_InI("UstIDCheck", "URL", "https://evatr.bff-online.de/evatrRPC", "");
            string eigene = MyFunctions.Get_InI("UstIDCheck", "EigeneUStIdNr", "", "");
            return basis + "?UstId_1=" + WebUtility.UrlEncode(eigene) + "&UstId_2=" + WebUtility.UrlEncode(ustid)
                + "&Firmenname=" + WebUtility.UrlEncode(firma) + "&Ort=" + WebUtility.UrlEncode(ort)
                + "&PLZ=" + WebUtility.UrlEncode(plz) + "&Strasse=" + WebUtility.UrlEncode(strasse) + "&Druck=nein";
        }

        private static readonly Dictionary<string, string> UstIdErgebnisse = new Dictionary<string, string>
        {
            { "200", "Die angefragte USt-IdNr. ist gültig." },
            { "201", "Die angefragte USt-IdNr. ist ungültig." },
            { "202", "Die angefragte USt-IdNr. ist ungültig. Sie ist nicht in der Unternehmerdatei des betreffenden EU-Mitgliedstaates registriert." },
            { "203", "Die angefragte USt-IdNr. ist ungültig. Sie ist erst ab einem späteren Datum gültig." },
            { "204", "Die angefragte USt-IdNr. ist ungültig. Sie war nur in einem früheren Zeitraum gültig." },
            { "205", "Ihre Anfrage kann derzeit durch den angefragten EU-Mitgliedstaat oder aus anderen Gründen nicht beantwortet werden." },
            { "206", "Ihre deutsche USt-IdNr. ist ungültig. Eine Bestätigungsanfrage ist daher nicht möglich." },
            { "208", "Für die angefragte USt-IdNr. läuft gerade eine Anfrage von einem anderen Nutzer." },
            { "209", "Die angefragte USt-IdNr. ist ungültig. Sie entspricht nicht dem Aufbau, der für diesen EU-Mitgliedstaat gilt." },
            { "210", "Die angefragte USt-IdNr. ist ungültig. Sie entspricht nicht den Prüfziffernregeln dieses EU-Mitgliedstaates." },
            { "211", "Die angefragte USt-IdNr. enthält unzulässige Zeichen." },
            { "212", "Die angefragte USt-IdNr. enthält ein unzulässiges Länderkennzeichen." },
            { "213", "Die Abfrage einer deutschen USt-IdNr. ist nicht möglich." },
            { "214", "Ihre deutsche USt-IdNr. ist fehlerhaft. Sie beginnt mit DE, gefolgt von 9 Ziffern." },
            { "215", "Ihre Anfrage enthält nicht alle notwendigen Angaben für eine einfache Bestätigungsanfrage." },
            { "216", "Ihre Anfrage enthält nicht alle notwendigen Angaben für eine qualifizierte Bestätigungsanfrage." },
            { "217", "Bei der Verarbeitung der Daten aus dem angefragten EU-Mitgliedstaat ist ein Fehler aufgetreten." },
            { "218", "Eine qualifizierte Bestätigung ist zurzeit nicht möglich." },
            { "219", "Bei der Durchführung der qualifizierten Bestätigungsanfrage ist ein Fehler aufgetreten." },
            { "221", "Die Anfragedaten enthalten nicht alle notwendigen Parameter oder einen ungültigen Datentyp." },
            { "999", "Eine Bearbeitung Ihrer Anfrage ist zurzeit nicht möglich. Bitte versuchen Sie es später noch einmal." }
        };

        /// <summary>Der erste Satz des Ergebnistextes zum Code, z. B. für 200 "Die angefragte USt-IdNr. ist gültig.".</summary>
        public static string AuswertenErrorCode(string errorCode)
        {
            // Ein Satz endet vor einem Großbuchstaben: "USt-IdNr. ist" trennt nicht.
            return Regex.Split(AuswertenErrorCodeComplete(errorCode), @"(?<=\.)\s+(?=[A-ZÄÖÜ])")[0];
        }

        /// <summary>Der vollständige Ergebnistext zum Code des Bestätigungsdienstes.</summary>
        public static string AuswertenErrorCodeComplete(string errorCode) =>
            UstIdErgebnisse.TryGetValue((errorCode ?? "").Trim(), out string text) ? text : "Unbekannter Fehlercode: " + errorCode;
        #endregion
    }
}
