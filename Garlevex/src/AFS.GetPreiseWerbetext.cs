/*
 * Provides static helpers for the AFS merchandise system: it maps document titles to country tags,
 * reads tiered quantities, tiered prices, product-group fields and the lowest price over ODBC,
 * reshapes HTML advertising text, builds ODBC connection strings and fetches a URL. Most database
 * methods first write Create_AFS_ConnectionStrg() into the shared DatabaseConnectionString field
 * and then open their own connection from it. The INI value AFS-Database/Type selects SQL Server
 * syntax (0) or MySQL syntax (any other value). Database errors are passed to MyFunctions.LogError
 * and replaced by a default result (0, "" or "0,00"), so callers cannot tell "not found" from
 * "failed".
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Garlevex.DMS;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Returns the tag of the first dictionary key that occurs in Title, or "" if none does.
        /// The match is a case-sensitive substring test, so "Manual - GER.pdf" yields "(DE) ". When
        /// several keys occur, the dictionary's enumeration order decides which tag wins. Title
        /// must not be null, because Contains is called on it.
        /// </summary>
        public static string Get_Land_for_DMS_Title(string Title)
        {
            // Wörterbuch der Suchwörter und die zurückzugebenden Ausdrücke.
            Dictionary<string, string> Replace = new Dictionary<string, string>
            {
                { "German", "(DE) " },
                { "- GER", "(DE) " }, { "-GER", "(DE) " }, 
                { "- ENG", "(EN) " }, { "-ENG", "(EN) " },
                { "_CZE_", "(CZ) " },
                { "_POL_", "(PL) " },
                { "_ENG_", "(EN) " },
                { "_polen", "(PL) " },
                { "_österreich", "(AT) " },
                { "_Belgium", "(BEL) " },
                { "_ita", "(IT) " },
                { "_Netherlands", "(NL) " },
                { "_Europe", "(EU) " }
            };

            // Prüfe, ob einer der Suchbegriffe im Titel enthalten ist und gebe den Wert zurück.
            foreach (var Item in Replace.Keys)
            {
                // This is a substring test, so "_ita" also matches inside longer words that begin
                // with it.
                if (Title.Contains(Item))
                {
                    return Replace[Item];
                }
            }
            // Wenn nichts gefunden wurde, gebe einen leeren String zurück.
            return "";
        }

        /// <summary>
        /// Returns the largest Menge stored in vk_staffel for the article and tier number (VK). It
        /// returns 0 for an empty ArtikelID, a missing connection string, no matching row or any
        /// database error.
        /// </summary>
        public static double Get_LastStaffelMenge(string ArtikelID, int Staffel)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(ArtikelID) || string.IsNullOrEmpty(DatabaseConnectionString)) return 0;
            double Returnvalue = 0;
            // int.Parse runs outside the try block, so a non-numeric INI value throws to the
            // caller instead of being logged.
            int AFSDatabaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

            string Query;
            // Both variants sort Menge descending and keep one row (TOP 1 or LIMIT 1), which gives
            // the highest quantity of the tier.
            if (AFSDatabaseType == 0)
                Query = "SELECT Top 1 [Menge] FROM [vk_staffel] WHERE ([Artikel] = ? AND [VK] = ?) ORDER BY [Menge] DESC";
            else
                Query = "SELECT `Menge` FROM `vk_staffel` WHERE (`Artikel` = ? AND `VK` = ?) ORDER BY `Menge` DESC LIMIT 1";

            try
            {
                using (OdbcConnection MyDatabase = new OdbcConnection(DatabaseConnectionString))
                {
                    MyDatabase.Open();
                    using (OdbcCommand query = new OdbcCommand(Query, MyDatabase))
                    {
                        // ODBC binds the ? markers by position and ignores the parameter names, so
                        // the order of the Add calls must match the order of the markers.
                        query.Parameters.Add(new OdbcParameter("@Artikel", ArtikelID));
                        query.Parameters.Add(new OdbcParameter("@Staffel", Staffel));
                        using (OdbcDataReader Data = query.ExecuteReader())
                        {
                            if (Data.Read())
                            {
                                // The value goes through ToString and the current culture. A NULL
                                // Menge becomes "" and fails to parse; the catch block logs it and
                                // the method returns 0.
                                Returnvalue = Convert.ToDouble(Data["Menge"].ToString());
                            }
                        }
                    }
                    if (MyDatabase.State == System.Data.ConnectionState.Open) MyDatabase.Close();
                }
            }
            catch (Exception e)
            {
                MyFunctions.LogError(e.Message, "Get_LastStaffelMenge");
            }

            return Returnvalue;
        }

        /// <summary>
        /// Adds the document placeholder section to an advertising text. Texts with an empty
        /// ReplaceTag or Separator setting, or texts that already contain the Separator, are
        /// returned unchanged. Otherwise the technical-data headings go through ProcessText. The
        /// placeholder block is appended when it is missing, or the Separator is inserted before
        /// the "further product information" title and the div tags are balanced.
        /// </summary>
        public static string Get_New_Werbetext(string WerbeText)
        {
            string Returntext = WerbeText;
            string Separator = MyFunctions.Get_InI("DMS", "Separator", "<div id=\"AFSDOKUMENTS\"></div>", "");
            string ReplaceTag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", "");
            string WordPressSeparator = MyFunctions.Get_InI("DMS", "WordpressSeparator", "<div id=\"description2\"></div>", "");
            
            if (string.IsNullOrEmpty(ReplaceTag) || string.IsNullOrEmpty(Separator)) return WerbeText;
            // Texts that already contain the separator were processed before and come back
            // exactly as given, so repeated runs do not add the document section twice.
            if (Returntext.Contains(Separator) == true) return WerbeText;

            // Suchausdrücke
            List<string> Search = new List<string>
            {
                "<h4>Mechanische Daten:</h4>",
                "<h4>Mechanische Daten</h4>",
                "<h4>Technische Daten:</h4>",
                "<h4>Technsiche Daten:</h4>",
                "<h4>Technische Daten</h4>",
                "<h4>Technsiche Daten</h4>"
            };

            // Ersetzte die Trennerzeichen
            foreach (var item in Search)
            {
                // Returntext is passed by ref, so each heading variant works on the result of the
                // previous one.
                ProcessText(ref Returntext, item, WordPressSeparator);
            }

            // With the default setting this builds the marker <div class="divProduct">, whose
            // presence counts like an existing ReplaceTag.
            string Merkmale_CSS = MyFunctions.Get_InI("CSS", "table", "divProduct", "");
            string Merkmale_CSS_Substr = "<div class=\"" + Merkmale_CSS + "\">";

            // Example with the defaults: "Text" becomes "Text", CRLF, the AFSDOKUMENTS div, CRLF,
            // then the afsdokuments div holding [AFSDOKUMENTS].
            if (Returntext.Contains(ReplaceTag) == false && Returntext.Contains(Merkmale_CSS_Substr) == false)
            {
                Returntext = Returntext + "\r\n" + Separator + "\r\n" + ReplaceTag;
            }

            string Merkmale = MyFunctions.Get_InI("CSS", "title", "<br><h4>Weitere Produkt-Informationen</h4><br>", "");
            // Appending above always adds the Separator, so this block runs only when the text
            // already had the ReplaceTag or the product div and also contains the Merkmale title.
            if (Returntext.Contains(Separator) == false && Returntext.Contains(Merkmale) == true)
            {
                // Splits the text at the title wrapped in a "<div>", giving the part before it and
                // the part after it.
                string[] RETURNTEXT = Returntext.Split(new string[] { "<div>" + Merkmale }, StringSplitOptions.None);

                // Writes the part before the title to standard output.
                Console.Write(RETURNTEXT[0]);
                // The "<div" and "</div>" matches are counted case-insensitively. For every
                // opening tag without a closing one, a "</div>" is appended. For example,
                // "<div><div>a</div>" has 2 against 1, so one closing tag is added.
                int TagCount = Regex.Matches(RETURNTEXT[0], "<div", RegexOptions.IgnoreCase).Count;
                int EndTagCount = Regex.Matches(RETURNTEXT[0], "</div>", RegexOptions.IgnoreCase).Count;
                if (TagCount > EndTagCount)
                {
                    for (int i = 0; i < (TagCount - EndTagCount); i++)
                    {
                        RETURNTEXT[0] += "</div>";
                    }
                }

                // The part after the title is balanced on its own in the same way.
                TagCount = Regex.Matches(RETURNTEXT[1], "<div", RegexOptions.IgnoreCase).Count;
                EndTagCount = Regex.Matches(RETURNTEXT[1], "</div>", RegexOptions.IgnoreCase).Count;
                if (TagCount > EndTagCount)
                {
                    for (int i = 0; i < (TagCount - EndTagCount); i++)
                    {
                        RETURNTEXT[1] += "</div>";
                    }
                }

                // The Separator goes on its own line between the two parts and the "<div>"+title
                // is put back. Its own div opens and closes, so it does not change the count. If
                // both parts were already balanced, the re-added "<div>" is left open, and the
                // final pass below appends one "</div>" at the end.
                Returntext = RETURNTEXT[0] + "\r\n" + Separator + "\r\n<div>" + Merkmale + "\r\n" + RETURNTEXT[1];
                TagCount = Regex.Matches(Returntext, "<div", RegexOptions.IgnoreCase).Count;
                EndTagCount = Regex.Matches(Returntext, "</div>", RegexOptions.IgnoreCase).Count;
                if (TagCount > EndTagCount)
                {
                    for (int i = 0; i < (TagCount - EndTagCount); i++)
                    {
                        Returntext += "</div>";
                    }
                }
            }
            
            return Returntext;
        }

        /// <summary>
        /// Returns, as text, the lower of the sales price VK2 and the smallest tiered price of an
        /// article, looked up by article number within the configured Mandant. It builds its own
        /// local connection string instead of using the shared field. It returns "0,00" for an
        /// empty number, a missing connection string, no row or any error.
        /// </summary>
        public static string Get_NiedrigsterPreis(string artikelNummer)
        {
            string niedrigsterPreis = "0,00";
            
            if (string.IsNullOrEmpty(artikelNummer)) return niedrigsterPreis;
            
            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionString)) return niedrigsterPreis;
            
            // int.Parse sits before the try block, so a non-numeric Mandant setting throws to the
            // caller.
            int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            
            try
            {
                using (OdbcConnection MyDatabase = new OdbcConnection(connectionString))
                {
                    MyDatabase.Open();
                    
                    // SQL Query thats funktioniert für SQL und MySQL
                    string query = "SELECT a.VK2, COALESCE(v.MinPreis, 0) AS MinPreis" +
                        " FROM artikel a" +
                        " LEFT JOIN (" +
                        " SELECT Artikel, MIN(Preis) AS MinPreis FROM vk_staffel GROUP BY Artikel) v ON a.Artikel = v.Artikel" +
                        " WHERE COALESCE(a.Art,0) = 0 AND a.Mandant = ?" +
                        " AND a.Artikelnummer = ?;";
                    
                    // The subquery gives each Artikel its minimum vk_staffel price, and COALESCE
                    // turns "no tiered prices" into 0. The outer query keeps only rows whose Art
                    // is 0 or NULL. The parameters are added in marker order: Mandant first, then
                    // Artikelnummer.
                    using (OdbcCommand cmd = new OdbcCommand(query, MyDatabase))
                    {
                        cmd.Parameters.Add(new OdbcParameter("@Mandant", mandant));
                        cmd.Parameters.Add(new OdbcParameter("@Artikelnummer", artikelNummer));
                        
                        using (OdbcDataReader reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                double vk2 = Convert.ToDouble(reader["VK2"]);
                                double minPreis = Convert.ToDouble(reader["MinPreis"]);
                                
                                // Setze niedrigsterPreis auf minPreis, wenn niedriger als VK2 und größer als 0
                                if (minPreis < vk2 && minPreis > 0)
                                {
                                    // ToString uses the current culture and adds no fixed
                                    // decimals, so under German culture 9.9 becomes "9,9", while
                                    // the fallback is always "0,00".
                                    niedrigsterPreis = minPreis.ToString();
                                }
                                else
                                {
                                    niedrigsterPreis = vk2.ToString();
                                }
                            }
                        }
                    }
                    
                    if (MyDatabase.State == System.Data.ConnectionState.Open) MyDatabase.Close();
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Get_NiedrigsterPreis");
                return "0,00";
            }
            
            return niedrigsterPreis;
        }

        /// <summary>
        /// Builds an ODBC connection string for SQL Server, for MySQL (with the driver chosen by an
        /// INI setting) or, for any other type, for a fixed DSN. A numeric port is appended to the
        /// server after a comma, so server "db01" with port "1433" becomes "db01,1433". An empty or
        /// non-numeric port leaves the server as it is.
        /// </summary>
        public static string Get_SourceConnectionStrg(int myServerTyp, string myServer, string myDatabase, string myPort,
            string myUsername, string myPasswort, bool myDirekt)
        {
            // Port hinzufügen bei SQL-Server
            string myLoginServer = string.IsNullOrEmpty(myPort) || !MyFunctions.IsNumeric(myPort) ? myServer : myServer + "," + myPort;
            
            switch (myServerTyp)
            {
                case (int)Database_Types.SQL_Server:
                    // Simple Driver String für SQL Server
                    if (string.IsNullOrEmpty(myDatabase))
                    {
                        // With myDirekt the string uses SQL login credentials, and without it
                        // Windows integrated security. When myDatabase is empty, the Database key
                        // is left out.
                        return myDirekt 
                            ? "Driver={SQL Server};Server=" + myLoginServer + ";Uid=" + myUsername + ";Pwd=" + myPasswort + ";"
                            : "Driver={SQL Server};Server=" + myLoginServer + ";Trusted_Connection=Yes;";
                    }
                    else
                    {
                        // Same as above, with the Database key added.
                        return myDirekt
                            ? "Driver={SQL Server};Server=" + myLoginServer + ";Database=" + myDatabase + ";Uid=" + myUsername + ";Pwd=" + myPasswort + ";"
                            : "Driver={SQL Server};Server=" + myLoginServer + ";Database=" + myDatabase + ";Trusted_Connection=Yes;";
                    }
                    
                // The MySQL branch needs server, database, user and password. If any of them is
                // empty it returns "", which callers have to treat as failure.
                case (int)Database_Types.MySQL:
                    // Validiere erforderliche Parameter für MySQL
                    if (string.IsNullOrEmpty(myServer) || string.IsNullOrEmpty(myDatabase) || 
                        string.IsNullOrEmpty(myUsername) || string.IsNullOrEmpty(myPasswort)) return "";

                    // Lese ODBC Treiber Version aus INI-Datei
                    string odbcDriver = MyFunctions.Get_InI("Source-Database", "Connector", "80 32Bit", "");
                    
                    // For MySQL a numeric port appears twice: in Server after the comma and as a
                    // separate Port key.
                    string sourcePort = MyFunctions.IsNumeric(myPort) 
                        ? "Port=" + myPort + ";"
                        : "";
                    
                    // The default "80 32Bit" matches none of the case labels, so an unset
                    // Connector value leads to the 3.51 driver string.
                    switch (odbcDriver)
                    {
                        case "8.0 32Bit Unicode":
                            return "Driver={MySQL ODBC 8.0 UNICODE Driver};Server=" + myLoginServer + ";" + 
                                sourcePort + "Database=" + myDatabase + ";User=" + myUsername + 
                                ";Password=" + myPasswort + ";Option=3;";
                        case "8.0 32Bit Ansi":
                            return 
                                "Driver={MySQL ODBC 8.0 ANSI Driver};Server=" + myLoginServer + ";" +
                                sourcePort + "Database=" + myDatabase + ";User=" + myUsername + 
                                ";Password=" + myPasswort + ";Option=3;";
                        // The 8.1 variants also add Provider=MSDASQL in front of the driver.
                        case "8.1 64Bit Unicode":
                            return 
                                "Provider=MSDASQL;Driver={MySQL ODBC 8.1 UNICODE Driver};Server=" + myLoginServer + ";" + 
                                sourcePort + "Database=" + myDatabase + ";User=" + myUsername + 
                                ";Password=" + myPasswort + ";Option=3;";
                        case "8.1 64Bit Ansi":
                            return 
                                "Provider=MSDASQL;Driver={MySQL ODBC 8.1 ANSI Driver};Server=" + myLoginServer + ";" +
                                sourcePort + "Database=" + myDatabase + ";User=" + myUsername + 
                                ";Password=" + myPasswort + ";Option=3;";
                        // The 3.51 form puts Port after Password, just before Option=3, and is the
                        // same as the default branch.
                        case "3.51":
                            return 
                                "Driver={MySQL ODBC 3.51 Driver};Server=" + myLoginServer + ";" +
                                "Database=" + myDatabase + ";User=" + myUsername + 
                                ";Password=" + myPasswort + ";" + 
                                sourcePort + "Option=3;";
                        default:
                            return 
                                "Driver={MySQL ODBC 3.51 Driver};Server=" + myLoginServer + ";" +
                                "Database=" + myDatabase + ";User=" + myUsername + 
                                ";Password=" + myPasswort + ";" + 
                                sourcePort + "Option=3;";
                    }
                    
                // Any other server type uses the DSN DMS-Server. Server, database and port are
                // ignored, and only the user and password are passed.
                default:
                    // Standard DSN Verbindung
                    return "DSN=DMS-Server;UID=" + myUsername + ";PWD=" + myPasswort;
            }
        }

        /// <summary>
        /// Returns the Preis of the vk_staffel row that matches the article, the tier number and
        /// this exact quantity. It returns 0 if ArtikelID or Menge is not numeric, no row matches
        /// or an error occurs.
        /// </summary>
        public static double Get_StaffelPreis(string ArtikelID, int Staffel, string Menge)
        {
            double Returnvalue = 0;
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (!(MyFunctions.IsNumeric(ArtikelID) && MyFunctions.IsNumeric(Menge)) || string.IsNullOrEmpty(DatabaseConnectionString))
            {
                return Returnvalue;
            }
            
            try
            {
                using (OdbcConnection MyDatabase = new OdbcConnection(DatabaseConnectionString))
                {
                    MyDatabase.Open();
                    // This int.Parse sits inside the try block, so unlike in Get_LastStaffelMenge
                    // a bad Type setting is logged and gives 0.
                    int AFSDatabaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

                    string Query;
                    if (AFSDatabaseType == 0)
                        Query = "SELECT * FROM [vk_staffel] WHERE ([Artikel] = ? AND [VK] = ? AND [Menge] = ?)";
                    else
                        Query = "SELECT * FROM `vk_staffel` WHERE (`Artikel` = ? AND `VK` = ? AND `Menge` = ?)";
                    
                    using (OdbcCommand query = new OdbcCommand(Query, MyDatabase))
                    {
                        query.Parameters.Add(new OdbcParameter("@Artikel", ArtikelID));
                        query.Parameters.Add(new OdbcParameter("@VK", Staffel));
                        // Menge is passed as a string, and the three Add calls follow the order of
                        // the three ? markers.
                        query.Parameters.Add(new OdbcParameter("@Menge", Menge));
                        using (OdbcDataReader Data = query.ExecuteReader())
                        {
                            if (Data.Read())
                            {
                                // Only the first matching row is read. Its Preis column is parsed
                                // with the current culture.
                                Returnvalue = Convert.ToDouble(Data["Preis"].ToString());
                            }
                        }
                    }

                    if (MyDatabase.State == System.Data.ConnectionState.Open) MyDatabase.Close();
                }
            }
            catch (Exception e)
            {
                MyFunctions.LogError(e.Message, "Get_StaffelPreis");
            }
            
            return Returnvalue;
        }

        /// <summary>
        /// Looks up the product group row with the given name in the configured Mandant and returns
        /// the column named by ResponseField. With the default it returns the Warengruppe column
        /// itself, so the result is the name when the group exists and "" when it does not.
        /// </summary>
        public static string Get_Warengruppe(string MyValue, string ResponseField = "Warengruppe")
        {
            string Returnvalue = "";
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // The check is true when either argument is empty, and then "" is returned without any
            // query.
            if (!(!string.IsNullOrEmpty(MyValue) && !string.IsNullOrEmpty(ResponseField)) || string.IsNullOrEmpty(DatabaseConnectionString))
            {
                return Returnvalue;
            }
            
            int AFSDatabaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

            string Query;
            if (AFSDatabaseType == 0)
                Query = "SELECT * FROM [warengruppe] WHERE [Warengruppe] = ? AND [Mandant] = ?";
            else
                Query = "SELECT * FROM `warengruppe` WHERE `Warengruppe` = ? AND `Mandant` = ?";
            
            try
            {
                using (OdbcConnection MyDatabase = new OdbcConnection(DatabaseConnectionString))
                {
                    MyDatabase.Open();
                    using (OdbcCommand query = new OdbcCommand(Query, MyDatabase))
                    {
                        query.Parameters.Add(new OdbcParameter("@Warengruppe", MyValue));
                        query.Parameters.Add(new OdbcParameter("@Mandant", mandant));
                        using (OdbcDataReader Data = query.ExecuteReader())
                        {
                            if (Data.Read())
                            {
                                // A ResponseField that is not a column makes the indexer throw.
                                // The error is logged and "" is returned. A NULL value becomes "".
                                Returnvalue = Data[ResponseField].ToString();
                            }
                        }
                    }

                    if (MyDatabase.State == System.Data.ConnectionState.Open) MyDatabase.Close();
                }
            }
            catch (Exception e)
            {
                MyFunctions.LogError(e.Message, "Get_Warengruppe");
            }
            
            return Returnvalue;
        }


        /// <summary>
        /// Sendet einen HTTP-Request und liefert die Antwort als String zurück.
        /// </summary>
        /// <param name="url">Ziel-URL</param>
        /// <returns>Antwort als String</returns>
        private static async Task<string> HttpAnfrage(string url)
        {
            // A new HttpClient is created for each call and disposed after the response body is
            // read.
            using (var client = new HttpClient())
            {
                // The status code is not checked, so the body of an error response is returned
                // like a successful one. Network failures propagate to the awaiting caller as
                // exceptions.
                var response = await client.GetAsync(url);
                return await response.Content.ReadAsStringAsync();
            }
        }
    }
}
