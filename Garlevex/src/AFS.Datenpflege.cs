/*
 * Runs maintenance jobs against the database over ODBC: it corrects price tiers, copies dealer
 * partner data into addresses, trims address and article fields, fills document remarks and syncs
 * serial numbers with the shop. Each public entry point first rebuilds the shared
 * DatabaseConnectionString and returns early (0 where it returns a count) when that string is
 * empty. Type 0 selects bracket-quoted SQL with TOP and GETDATE; any other value selects
 * backtick-quoted SQL with LIMIT and now(). Mandant, where used, restricts rows to one client.
 * Most jobs read all candidate rows into a list and close the reader before writing, and the jobs
 * that take a shutdownEvent stop between items once it is set.
 */
using Garlevex.Klassen;
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Garlevex
{
    public static partial class AFS
    {
        #region Staffelpreise
        /// <summary>
        /// Schreibt die Mengen der beiden VK2-Staffeln in die Zusatzfelder, deren Namen in [AFS] ZusatzFeldName1 und
        /// ZusatzFeldName2 stehen (nur Namen mit "ZusatzFeld", Verify_Zusatz_Felder): für die Artikelnummer oder,
        /// ohne sie, für alle Artikel des Mandanten.
        /// </summary>
        public static void Execute_Update_Zusatzfelder(string Artikelnummer = "")
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return;
            // The checked field names are stored in the class fields ZusatzFeldName1 and
            // ZusatzFeldName2 before any update runs.
            ZusatzFeldName1 = Verify_Zusatz_Felder("ZusatzFeldName1");
            ZusatzFeldName2 = Verify_Zusatz_Felder("ZusatzFeldName2");
            if (string.IsNullOrEmpty(Artikelnummer))
            {
                Execute_Update_Zusatzfelder_By_ArtikelID("");
                return;
            }
            // Eine unbekannte Artikelnummer ergibt keine ID, und "" hieße "alle Artikel".
            foreach (string artikelID in Get_ArtikelID(Artikelnummer).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // Get_ArtikelID returns IDs separated by semicolons, so "12;15" leads to two
                // calls. An empty result leads to none, because RemoveEmptyEntries drops empty
                // pieces.
                Execute_Update_Zusatzfelder_By_ArtikelID(artikelID);
            }
        }

        /// <summary>
        /// Korrigiert die Preisstaffeln VK2 und VK3 (vk_staffel) für die Artikelnummer oder alle Artikel des Mandanten:
        /// doppelte Staffelzeilen werden entfernt (RemoveDuplicateRows), und eine Staffel beginnt mit der Menge 1 zum
        /// Preis VK2 bzw. VK3 des Artikels; eine abweichende erste Staffel wird berichtigt, eine fehlende angelegt.
        /// Preisgruppen ohne Staffel oder ohne Preis bleiben unberührt.
        /// </summary>
        public static void Execute_Update_AFS_Preisstaffel(string Artikelnummer = "")
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return;
            // Type picks the SQL dialect used below, and Mandant picks the client whose articles
            // are listed.
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

            List<string> artikelIDs = new List<string>();
            if (!string.IsNullOrEmpty(Artikelnummer))
            {
                // Uses the same semicolon split as Execute_Update_Zusatzfelder. An unknown number
                // leaves the list empty, so nothing is checked.
                artikelIDs.AddRange(Get_ArtikelID(Artikelnummer).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
            {
                // Lists each article that has at least one VK2 or VK3 tier row exactly once
                // (DISTINCT). Only Art 0 counts, with COALESCE treating a null Art as 0, and only
                // the configured client.
                string query = Type == 0
                    ? "SELECT DISTINCT s.[Artikel] FROM [vk_staffel] s INNER JOIN [artikel] a ON a.[Artikel] = s.[Artikel] WHERE COALESCE(a.[Art],0) = 0 AND a.[Mandant] = ? AND s.[VK] IN (2, 3)"
                    : "SELECT DISTINCT s.`Artikel` FROM `vk_staffel` s INNER JOIN `artikel` a ON a.`Artikel` = s.`Artikel` WHERE COALESCE(a.`Art`,0) = 0 AND a.`Mandant` = ? AND s.`VK` IN (2, 3)";
                try
                {
                    using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        // ODBC binds ? markers by position, not by name, so the order of
                        // Parameters.Add must follow the markers in the SQL text.
                        command.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
                        connection.Open();
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read()) artikelIDs.Add(reader[0].ToString());
                        }
                    }
                }
                catch (Exception ex)
                {
                    // If the listing fails, the job ends without touching any tier.
                    MyFunctions.LogError(ex.Message, "Execute_Update_AFS_Preisstaffel");
                    return;
                }
            }

            MyFunctions.AddPurMessage("Starte Prüfung Preisstaffeln");
            foreach (string artikelID in artikelIDs)
            {
                // RemoveDuplicateRows und Insert_Vk_Staffel lesen die gemeinsame Verbindung, die die Get_*-Aufrufe neu setzen.
                DatabaseConnectionString = Create_AFS_ConnectionStrg();
                // Duplicates are removed before the first tier is examined, so the lowest-quantity
                // row read later comes from the cleaned set.
                RemoveDuplicateRows(artikelID);
                foreach (int Staffel in new[] { 2, 3 })
                {
                    Korrigiere_Erste_Staffel(artikelID, Staffel, Type);
                }
            }
            MyFunctions.AddPurMessage("Prüfung Preisstaffeln beendet");
        }

        /// <summary>
        /// Makes one price group's tier list for an article begin at quantity 1 with that group's
        /// article price. A lowest row at quantity 1 or below is rewritten to quantity 1 and that
        /// price. A lowest row above 1 gets a new row at quantity 1 inserted before it.
        /// </summary>
        private static void Korrigiere_Erste_Staffel(string artikelID, int Staffel, int Type)
        {
            double preis = Get_ArtikelPreis(artikelID, Staffel);
            // Nothing is done without a positive price, or when Get_LastStaffelMenge reports no
            // positive quantity.
            if (preis <= 0 || Get_LastStaffelMenge(artikelID, Staffel) <= 0) return;

            // Reads only the row with the lowest quantity.
            string query = Type == 0
                ? "SELECT TOP 1 [Zaehler], [Menge] FROM [vk_staffel] WHERE [Artikel] = ? AND [VK] = ? ORDER BY [Menge]"
                : "SELECT `Zaehler`, `Menge` FROM `vk_staffel` WHERE `Artikel` = ? AND `VK` = ? ORDER BY `Menge` LIMIT 1";
            int zaehler = 0;
            double menge = 0;
            try
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                using (OdbcCommand command = new OdbcCommand(query, connection))
                {
                    command.Parameters.Add(new OdbcParameter("@Artikel", artikelID));
                    command.Parameters.Add(new OdbcParameter("@VK", Staffel));
                    connection.Open();
                    using (OdbcDataReader reader = command.ExecuteReader())
                    {
                        // With no tier row at all, the method leaves without changes.
                        if (!reader.Read()) return;
                        zaehler = Convert.ToInt32(reader["Zaehler"]);
                        menge = Convert.ToDouble(reader["Menge"]);
                    }
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Execute_Update_AFS_Preisstaffel");
                return;
            }

            // Example with price 9.90: a lowest row at quantity 0 becomes quantity 1 at 9.90. If
            // the lowest row is at quantity 10, a new row at quantity 1 and 9.90 is added and the
            // row at 10 stays. The message is logged only when the helper reports success.
            if (menge <= 1)
            {
                if (Update_Vk_Staffel(zaehler, 1, preis))
                    MyFunctions.AddPurMessage($"Staffel VK{Staffel} ab 1 für Artikel {artikelID} auf {preis} berichtigt");
            }
            else if (Insert_Vk_Staffel(artikelID, Staffel, "1", preis))
            {
                MyFunctions.AddPurMessage($"Staffel VK{Staffel} ab 1 für Artikel {artikelID} mit {preis} angelegt");
            }
        }
        #endregion

        #region Fachhandelspartner
        /// <summary>
        /// Trägt bei allen Adressen des Mandanten, die im Zusatzfeld [SonneNext] FHP_Nummer (Nummer des Zusatzfeldes
        /// wie bei FHP_Company usw.) die Kundennummer eines Fachhandelspartners nennen, dessen Firma, Name, Straße und
        /// Ort ein (Update_Fachhandelspartner_In_Adressen).
        /// </summary>
        public static void Execute_Update_Fachhandelspartner()
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return;
            string feld = MyFunctions.Get_InI("SonneNext", "FHP_Nummer", "", "");
            // The ini value gives the number of the additional field. Without a numeric value, the
            // job logs the reason and stops before any query.
            if (!MyFunctions.IsNumeric(feld))
            {
                MyFunctions.LogError("Kein Zusatzfeld für die Nummer des Fachhandelspartners eingestellt ([SonneNext] FHP_Nummer)", "Execute_Update_Fachhandelspartner");
                return;
            }
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            // The column name is built from the parsed integer, so only digits reach the SQL text;
            // "3" gives ZusatzFeld3.
            string spalte = "ZusatzFeld" + int.Parse(feld);
            // Reads only the client's addresses whose field holds some text, with COALESCE
            // counting null as empty.
            string query = Type == 0
                ? $"SELECT [Adresse], [{spalte}] FROM [adressen] WHERE [Mandant] = ? AND COALESCE([{spalte}], '') <> ''"
                : $"SELECT `Adresse`, `{spalte}` FROM `adressen` WHERE `Mandant` = ? AND COALESCE(`{spalte}`, '') <> ''";

            var adressen = new List<(int adresse, int fhp)>();
            try
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                using (OdbcCommand command = new OdbcCommand(query, connection))
                {
                    command.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
                    connection.Open();
                    using (OdbcDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // The field text is trimmed and must parse as a non-zero integer. "
                            // 1234 " becomes 1234, while "abc" or "0" skips the address.
                            if (int.TryParse(reader[1].ToString().Trim(), out int fhp) && fhp != 0)
                                adressen.Add((Convert.ToInt32(reader[0]), fhp));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Execute_Update_Fachhandelspartner");
                return;
            }

            MyFunctions.AddPurMessage("Starte Update der Fachhandelspartner in den Adressen");
            // Count with a predicate runs the update once per collected address and counts those
            // for which it returns true, for example 3 of 5.
            int anzahl = adressen.Count(a => Update_Fachhandelspartner_In_Adressen(a.adresse, a.fhp));
            MyFunctions.AddPurMessage($"Update der Fachhandelspartner beendet: {anzahl} von {adressen.Count} Adressen");
        }
        #endregion

        #region Bereinigung
        /// <summary>
        /// Entfernt Leerzeichen am Anfang und am Ende von Firma1, Firma2, Name, Vorname, Straße, PLZ, Ort und E-Mail
        /// der Adressen des Mandanten und ergänzt ein fehlendes Land aus dem Länderkürzel (LandName) wie
        /// Insert_Adresse, ohne Kürzel Deutschland. Gibt die Zahl der geänderten Adressen zurück.
        /// </summary>
        public static int Bereinige_AFS_Adressen(ManualResetEvent shutdownEvent = null)
        {
            // The callback gets values that are already trimmed. It only acts when Land is empty
            // or null, since the as-string cast turns DBNull into null.
            return Bereinige_Tabelle("adressen", "Adresse",
                new[] { "Firma1", "Firma2", "Name", "Vorname", "Strasse", "Plz", "Ort", "E-Mail", "Land", "LandName" },
                werte =>
                {
                    if (!string.IsNullOrEmpty(werte["Land"] as string)) return;
                    string kuerzel = werte["LandName"] as string ?? "";
                    // Example: with Land empty and LandName "AT", Land becomes Get_Land("AT") and
                    // the code is kept. If LandName is empty, or Get_Land returns nothing for the
                    // code, Land becomes Deutschland and the code is replaced by DE.
                    string land = kuerzel == "" ? "" : Get_Land(kuerzel);
                    if (string.IsNullOrEmpty(land))
                    {
                        land = "Deutschland";
                        kuerzel = "DE";
                    }
                    werte["Land"] = land;
                    werte["LandName"] = kuerzel;
                },
                shutdownEvent, "Bereinige_AFS_Adressen");
        }

        /// <summary>
        /// Entfernt Leerzeichen am Anfang und am Ende von Artikelnummer, den Bezeichnungen (1-5) und der EAN-Nummer der
        /// Artikel des Mandanten. Gibt die Zahl der geänderten Artikel zurück.
        /// </summary>
        public static int Bereinige_AFS_Artikel(ManualResetEvent shutdownEvent = null)
        {
            // Without a callback, article rows are only trimmed.
            return Bereinige_Tabelle("artikel", "Artikel",
                new[] { "Artikelnummer", "Bezeichnung", "Bezeichnung1", "Bezeichnung2", "Bezeichnung3", "Bezeichnung4", "Bezeichnung5", "EANNummer" },
                null, shutdownEvent, "Bereinige_AFS_Artikel");
        }

        /// <summary>
        /// Liest die Zeilen des Mandanten aus tabelle und schreibt die Felder (soweit die Tabelle sie hat) getrimmt und
        /// mit ergaenzen ergänzt zurück, wo sich etwas ändert; hält zwischen den Zeilen an, wenn shutdownEvent gesetzt ist.
        /// </summary>
        private static int Bereinige_Tabelle(string tabelle, string schluessel, string[] felder, Action<Dictionary<string, object>> ergaenzen, ManualResetEvent shutdownEvent, string quelle)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return 0;
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            // SELECT * is used because the field list is matched against the columns the reader
            // actually returns.
            string select = Type == 0 ? $"SELECT * FROM [{tabelle}] WHERE [Mandant] = ?" : $"SELECT * FROM `{tabelle}` WHERE `Mandant` = ?";
            int anzahl = 0;
            MyFunctions.AddPurMessage($"Starte Bereinigung {tabelle}");
            try
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    connection.Open();
                    string[] vorhanden;
                    var aenderungen = new List<(object id, Dictionary<string, object> werte)>();
                    using (OdbcCommand command = new OdbcCommand(select, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            var spalten = Enumerable.Range(0, reader.FieldCount).Select(reader.GetName).ToList();
                            // Listed fields the table lacks are dropped, matched
                            // case-insensitively, so one list works for tables with fewer columns.
                            // vorhanden then drives the comparison, the SET list and the
                            // parameters.
                            vorhanden = felder.Where(f => spalten.Contains(f, StringComparer.OrdinalIgnoreCase)).ToArray();
                            while (reader.Read())
                            {
                                // Strings are trimmed and other values, including DBNull, pass
                                // through unchanged. A row counts as changed only when some field
                                // differs from what was read, for example "Muster " against
                                // "Muster".
                                var werte = vorhanden.ToDictionary(f => f, f => reader[f] is string s ? s.Trim() : reader[f]);
                                ergaenzen?.Invoke(werte);
                                if (vorhanden.Any(f => !Equals(werte[f], reader[f])))
                                    aenderungen.Add((reader[schluessel], werte));
                            }
                        }
                    }

                    // GenerateUpdateQuery builds the statement from the present fields plus
                    // Update, and the WHERE clause is appended to its text. The parameters below
                    // are added in exactly that order: fields, then timestamp, then key.
                    string update = GenerateUpdateQuery(string.Join(",", vorhanden) + ",Update", tabelle, Type)
                        + (Type == 0 ? $"WHERE [{schluessel}] = ?" : $"WHERE `{schluessel}` = ?");
                    foreach (var (id, werte) in aenderungen)
                    {
                        // WaitOne(0) checks without blocking. Once the event is set, the remaining
                        // changes are skipped and only the rows already written are counted.
                        if (shutdownEvent != null && shutdownEvent.WaitOne(0)) break;
                        using (OdbcCommand command = new OdbcCommand(update, connection))
                        {
                            foreach (string f in vorhanden) command.Parameters.Add(new OdbcParameter("@" + f, werte[f]));
                            command.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;
                            command.Parameters.Add(new OdbcParameter("@" + schluessel, id));
                            // ExecuteNonQuery returns the affected rows, so anzahl counts written
                            // rows rather than planned changes.
                            anzahl += command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // After an error, the rows already updated still count and the end message is
                // still logged.
                MyFunctions.LogError(ex.Message, quelle);
            }
            MyFunctions.AddPurMessage($"Bereinigung {tabelle} beendet: {anzahl} Datensätze");
            return anzahl;
        }
        #endregion

        #region DMS
        /// <summary>
        /// Füllt die Bemerkung (den Linktitel) der PDF-Dokumente von Artikeln mit Generate_DMS_Bemerkung, die Sprache aus
        /// dem Titel (Get_Land_for_DMS_Title). Ohne Ueberschreiben nur leere Bemerkungen; ohne Artikelnummer für alle
        /// Artikel des Mandanten. Gibt die Zahl der geänderten Dokumente zurück.
        /// </summary>
        public static int Aktualisiere_DMS_Bemerkung(bool Ueberschreiben, string Artikelnummer, ManualResetEvent shutdownEvent = null)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return 0;
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            // Selects only PDF documents of the client's Art 0 articles. The optional
            // Artikelnummer filter, and the empty-remark filter when Ueberschreiben is false, are
            // appended after the Mandant marker, so the marker order stays Mandant, then
            // Artikelnummer.
            string query = Type == 0
                ? "SELECT d.[Zaehler], d.[Titel], d.[Thema], d.[Bemerkung], a.[Artikelnummer] FROM [dokument] d INNER JOIN [artikel] a ON a.[Artikel] = d.[Artikel] " +
                  "WHERE COALESCE(a.[Art],0) = 0 AND a.[Mandant] = ? AND UPPER(d.[Dateiname]) LIKE '%.PDF'"
                    + (string.IsNullOrEmpty(Artikelnummer) ? "" : " AND a.[Artikelnummer] = ?") + (Ueberschreiben ? "" : " AND COALESCE(d.[Bemerkung], '') = ''")
                : "SELECT d.`Zaehler`, d.`Titel`, d.`Thema`, d.`Bemerkung`, a.`Artikelnummer` FROM `dokument` d INNER JOIN `artikel` a ON a.`Artikel` = d.`Artikel` " +
                  "WHERE COALESCE(a.`Art`,0) = 0 AND a.`Mandant` = ? AND UPPER(d.`Dateiname`) LIKE '%.PDF'"
                    + (string.IsNullOrEmpty(Artikelnummer) ? "" : " AND a.`Artikelnummer` = ?") + (Ueberschreiben ? "" : " AND COALESCE(d.`Bemerkung`, '') = ''");
            // Each update also stamps Update with the database's current time.
            string update = Type == 0
                ? "UPDATE [dokument] SET [Bemerkung] = ?, [Update] = GETDATE() WHERE [Zaehler] = ?"
                : "UPDATE `dokument` SET `Bemerkung` = ?, `Update` = now() WHERE `Zaehler` = ?";

            int anzahl = 0;
            MyFunctions.AddPurMessage("Starte Aktualisierung der Bemerkungen der Artikeldokumente");
            try
            {
                var neu = new List<(int zaehler, string bemerkung)>();
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    connection.Open();
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
                        // Added only when the query text received its second marker.
                        if (!string.IsNullOrEmpty(Artikelnummer)) command.Parameters.Add(new OdbcParameter("@Artikelnummer", Artikelnummer));
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string titel = reader["Titel"].ToString();
                                // Get_Land_for_DMS_Title gibt z. B. "(DE) ", Generate_DMS_Bemerkung erwartet "DE".
                                string land = Get_Land_for_DMS_Title(titel).Trim().Trim('(', ')');
                                // Builds the remark from the title, the derived language code, the
                                // topic and the article number.
                                string bemerkung = Generate_DMS_Bemerkung(titel, land, reader["Thema"].ToString(), reader["Artikelnummer"].ToString());
                                // Skips empty results and remarks equal to the stored one, so only
                                // real changes are written.
                                if (bemerkung != "" && bemerkung != reader["Bemerkung"].ToString())
                                    neu.Add((Convert.ToInt32(reader["Zaehler"]), bemerkung));
                            }
                        }
                    }
                    foreach (var (zaehler, bemerkung) in neu)
                    {
                        // Stops between documents once shutdownEvent is set; the returned count
                        // covers the documents written so far.
                        if (shutdownEvent != null && shutdownEvent.WaitOne(0)) break;
                        using (OdbcCommand command = new OdbcCommand(update, connection))
                        {
                            command.Parameters.Add(new OdbcParameter("@Bemerkung", bemerkung));
                            command.Parameters.Add(new OdbcParameter("@Zaehler", zaehler));
                            anzahl += command.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Aktualisiere_DMS_Bemerkung");
            }
            MyFunctions.AddPurMessage($"Aktualisierung der Bemerkungen beendet: {anzahl} Dokumente");
            return anzahl;
        }
        #endregion

        #region Seriennummern
        /// <summary>
        /// Gleicht die Seriennummern der Artikel (Tabelle seriennummer, nur die angegebene, wenn eine angegeben ist) mit der
        /// Seriennummern-Schnittstelle des Shops ab: eine Nummer, die der Shop nicht kennt, wird mit Artikelnummer und
        /// Bezeichnung eingetragen. Gibt die Zahl der Seriennummern zurück, die der Shop danach bestätigt.
        /// </summary>
        public static async Task<int> Execute_Sync_Seriennummern(string Seriennummer, ManualResetEvent shutdownEvent = null)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return 0;
            // Without a username, password and URL in the ini section, the job returns 0 before
            // reading any serial number.
            if (string.IsNullOrEmpty(MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Username", "", "")) || string.IsNullOrEmpty(MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Passwort", "", ""))
                || string.IsNullOrEmpty(MyFunctions.Get_InI("PRIVEMEX-Wordpress", "URL", "https://shop.example", "")))
                return 0;
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // Reads each distinct serial number with its article number and description, only for
            // serials linked to an article (Artikel above 0). When Seriennummer is given, only
            // that one is read.
            string query = Type == 0
                ? "SELECT DISTINCT s.[Seriennummer], a.[Artikelnummer], a.[Bezeichnung] FROM [seriennummer] s INNER JOIN [artikel] a ON a.[Artikel] = s.[Artikel] WHERE COALESCE(s.[Artikel], 0) > 0"
                    + (string.IsNullOrEmpty(Seriennummer) ? "" : " AND s.[Seriennummer] = ?")
                : "SELECT DISTINCT s.`Seriennummer`, a.`Artikelnummer`, a.`Bezeichnung` FROM `seriennummer` s INNER JOIN `artikel` a ON a.`Artikel` = s.`Artikel` WHERE COALESCE(s.`Artikel`, 0) > 0"
                    + (string.IsNullOrEmpty(Seriennummer) ? "" : " AND s.`Seriennummer` = ?");

            var nummern = new List<(string serial, string artikelnummer, string bezeichnung)>();
            try
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                using (OdbcCommand command = new OdbcCommand(query, connection))
                {
                    if (!string.IsNullOrEmpty(Seriennummer)) command.Parameters.Add(new OdbcParameter("@Seriennummer", Seriennummer));
                    connection.Open();
                    using (OdbcDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                            nummern.Add((reader[0].ToString(), reader[1].ToString(), reader[2].ToString()));
                    }
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Execute_Sync_Seriennummern");
                // If the read fails, the job returns 0 without contacting the shop.
                return 0;
            }

            int anzahl = 0;
            MyFunctions.AddPurMessage("Starte den Abgleich der Seriennummern mit dem Shop");
            foreach (var (serial, artikelnummer, bezeichnung) in nummern)
            {
                // This check runs before every shop request.
                if (shutdownEvent != null && shutdownEvent.WaitOne(0)) break;
                try
                {
                    // Example: if the shop does not know serial S1, it is inserted with its
                    // article number and description and then checked again. It is counted only if
                    // that second check reports it as found. A null answer skips the serial.
                    SerialCheckResponse antwort = await PRIVEMEXWordpressApiClient.CheckSerialAsync(serial);
                    if (antwort != null && !antwort.found)
                    {
                        await PRIVEMEXWordpressApiClient.InsertACFDataAsync(serial, artikelnummer, bezeichnung);
                        antwort = await PRIVEMEXWordpressApiClient.CheckSerialAsync(serial);
                    }
                    if (antwort != null && antwort.found)
                    {
                        anzahl++;
                        MyFunctions.AddPurMessage($"Seriennummer {serial}: {antwort.status}, freie Plätze {antwort.remaining_slots}");
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged per serial, so the remaining serials are still processed.
                    MyFunctions.LogError(serial + ": " + ex.Message, "Execute_Sync_Seriennummern");
                }
            }
            MyFunctions.AddPurMessage($"Abgleich der Seriennummern beendet: {anzahl} Datensätze");
            return anzahl;
        }
        #endregion
    }
}
