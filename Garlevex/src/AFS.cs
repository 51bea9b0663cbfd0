/*
 * Works against the AFS database over ODBC, using settings read from the INI file. One routine
 * selects articles whose two configured extra fields are still 0 or null and passes each article
 * key to Update_Staffel_ZusatzFelder, either for one article or for the whole configured client.
 * Another routine looks up the counter of a stored document by order number, employee and file
 * title. The export routine removes old text files, runs CheckAllTables_Async, exports a
 * client-filtered table list and then an unfiltered list, and can finish with
 * Clear_Export_Table_Async steps. The INI value Type picks the SQL dialect: 0 gives bracketed
 * identifiers and any other value gives backtick-quoted ones.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Handles one article when ArtikelID is given. When ArtikelID is null or empty, it handles
        /// every matching article of the configured client and calls Update_Staffel_ZusatzFelder
        /// for each row. If shutdownEvent is set, the batch stops after the current article.
        /// Exceptions from the database work are logged and swallowed, so the caller gets no
        /// failure signal.
        /// </summary>
        public static void Execute_Update_Zusatzfelder_By_ArtikelID(string ArtikelID, ManualResetEvent shutdownEvent = null)
        {
            // Both extra field names are spliced into the SQL as column names, so nothing runs
            // unless both are configured. The shared connection string must also already be set,
            // for example by an earlier call to Exist_AFS_Dokument.
            if (string.IsNullOrEmpty(ZusatzFeldName1) || string.IsNullOrEmpty(ZusatzFeldName2)) return;
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return;

            int valueInt = 0;
            // Both int.Parse calls sit outside the try block, so a non-numeric Type or Mandant
            // value throws to the caller. A missing Type key yields 1, which selects the backtick
            // dialect.
            valueInt = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int valueMandant = 0;
            valueMandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

            string query;
            // A row qualifies when Art is 0 or null, the row belongs to the client, VK1 is
            // positive, and at least one extra field is 0 or null. Example: with Mandant 1 and
            // fields F1 and F2, an article with VK1 9.90, F1 = 5 and F2 null is selected, because
            // F2 coalesces to 0.
            if (string.IsNullOrEmpty(ArtikelID))
            {
                // The client number is formatted from an int, so only digits end up inside the
                // quotes. The batch form orders by article key, so rows are processed in a stable
                // order.
                query = (valueInt == 0) ? string.Format("SELECT * FROM [artikel] WHERE ( COALESCE([Art],0) = 0 AND [Mandant] = '{0}' AND [VK1] > 0 AND (COALESCE([{1}], 0) = 0 OR COALESCE([{2}], 0) = 0) ) ORDER BY [Artikel]", valueMandant, ZusatzFeldName1, ZusatzFeldName2) :
                                        string.Format("SELECT * FROM `artikel` WHERE ( COALESCE(`Art`,0) = 0 AND `Mandant` = '{0}' AND `VK1` > 0 AND (COALESCE(`{1}`, 0) = 0 OR COALESCE(`{2}`, 0) = 0) ) ORDER BY `artikel`", valueMandant, ZusatzFeldName1, ZusatzFeldName2);
            }
            else
            {
                // The single-article form adds a positional ? placeholder for the article key and
                // has no ORDER BY.
                query = (valueInt == 0) ? string.Format("SELECT * FROM [artikel] WHERE ( [Artikel] = ? AND [Mandant] = '{0}' AND [VK1] > 0 AND (COALESCE([{1}], 0) = 0 OR COALESCE([{2}], 0) = 0) )", valueMandant, ZusatzFeldName1, ZusatzFeldName2) :
                                        string.Format("SELECT * FROM `artikel` WHERE ( `Artikel` = ? AND `Mandant` = '{0}' AND `VK1` > 0 AND (COALESCE(`{1}`, 0) = 0 OR COALESCE(`{2}`, 0) = 0) )", valueMandant, ZusatzFeldName1, ZusatzFeldName2);
            }

            // Start and end messages are written only for batch runs; single-article calls produce
            // only the per-row message.
            if (string.IsNullOrEmpty(ArtikelID))
            {
                MyFunctions.AddPurMessage("Starte Prüfung Zusatzfelder");
            }

            try
            {
                using (OdbcConnection conn = new OdbcConnection(DatabaseConnectionString))
                {
                    conn.Open();
                    using (OdbcCommand command = new OdbcCommand(query, conn))
                    {
                        if (!string.IsNullOrEmpty(ArtikelID))
                        {
                            // ODBC binds ? markers by position, so the name "@Artikel" plays no
                            // part in matching.
                            command.Parameters.Add(new OdbcParameter("@Artikel", ArtikelID));
                        }

                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                Console.WriteLine(query + System.Environment.NewLine + " enthält Datensätze");

                                while (reader.Read())
                                {
                                    // The message shows the Artikelnummer column, while the key
                                    // handed on is the artikel column.
                                    MyFunctions.AddPurMessage(String.Format("Prüfe Zusatzfelder für Artikelnummer: {0}", reader["Artikelnummer"]));
                                    Update_Staffel_ZusatzFelder(reader["artikel"].ToString());
                                    // Adds a short pause after each article before the shutdown
                                    // check.
                                    Thread.Sleep(10);

                                    // WaitOne(0) polls without blocking. Returning here leaves
                                    // through the using blocks, which dispose the reader, command
                                    // and connection. It also skips the closing batch message at
                                    // the end of the method.
                                    if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                    {
                                        return;
                                    }
                                }
                            }
                        }
                    }
                    if (conn.State == System.Data.ConnectionState.Open) conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Only the exception message is logged, and execution continues, so a batch run
                // still writes its end message.
                MyFunctions.LogError(ex.Message, "Execute_Update_Zusatzfelder_By_ArtikelID");
            }

            if (string.IsNullOrEmpty(ArtikelID))
            {
                MyFunctions.AddPurMessage("Prüfung Zusatzfelder beendet");
            }
        }

        /// <summary>
        /// Returns the Zaehler of the document row that matches the order number, the configured
        /// employee and the file title. It returns 0 when nothing matches, when the order number is
        /// empty, when no connection string is built, or when an OdbcException occurs. The result
        /// cannot tell "not found" apart from "failed".
        /// </summary>
        public static int Exist_AFS_Dokument(string AuftragsNummer, string FileName)
        {
            int lngResp = 0;
            // Each call overwrites the shared DatabaseConnectionString, which
            // Execute_Update_Zusatzfelder_By_ArtikelID later reads.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(AuftragsNummer) || string.IsNullOrEmpty(DatabaseConnectionString)) return lngResp;

            int valueInt = 0;
            int valueMitarbeiter = 0;
            valueInt = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // If no value is configured, employee number -99 is used, the same default that
            // Insert_DMSDokuments_to_Dokument_Table writes.
            valueMitarbeiter = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "-99", ""));
            // The title compared is the file name without its folder and extension. For example,
            // "C:\Scan\Rechnung_4711.pdf" gives "Rechnung_4711", so files that differ only in
            // extension map to the same title.
            string strTitel = System.IO.Path.GetFileNameWithoutExtension(FileName);

            string query = (valueInt == 0) ? "SELECT Zaehler FROM [dokument] WHERE [Auftrag] = ? AND [Mitarbeiter] = ? AND [Titel] = ?" :
                            "SELECT Zaehler FROM `dokument` WHERE `Auftrag` = ? AND `Mitarbeiter` = ? AND `Titel` = ?";

            using (OdbcConnection conn = new OdbcConnection(DatabaseConnectionString))
            {
                using (OdbcCommand command = new OdbcCommand(query, conn))
                {
                    // The three parameters must be added in the same order as the ? markers:
                    // order, employee, then title.
                    command.Parameters.Add(new OdbcParameter("@Auftrag", AuftragsNummer));
                    command.Parameters.Add(new OdbcParameter("@Mitarbeiter", valueMitarbeiter));
                    command.Parameters.Add(new OdbcParameter("@Titel", strTitel));

                    try
                    {
                        conn.Open();
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                // If several rows match, each one overwrites lngResp, so the
                                // Zaehler of the last row read is returned.
                                while (reader.Read())
                                {
                                    // Converting via string means a Zaehler that is not an integer
                                    // raises FormatException. That exception is not an
                                    // OdbcException, so it propagates to the caller.
                                    lngResp = Convert.ToInt32(reader["Zaehler"].ToString());
                                }
                            }
                        }
                        // Only OdbcException is caught here. Failures of another type, such as
                        // from Create_AFS_ConnectionStrg's result or from the conversion above,
                        // leave the method after the using blocks dispose the command and
                        // connection.
                        if (conn.State == System.Data.ConnectionState.Open) conn.Close();
                    }
                    catch (OdbcException ex)
                    {
                        MyFunctions.LogError(ex.Message, "Exist_AFS_Dokument");
                    }
                }
            }

            return lngResp;
        }

        /// <summary>
        /// Runs the whole export strictly in sequence, since every step is awaited before the next
        /// starts. updateTableNameAction receives each table name before its step, and
        /// updateCounterAction is forwarded into every step. valueInt is passed only to the
        /// client-filtered exports; Bereinigung decides whether the clear steps run at the end.
        /// </summary>
        public static async Task Export_AFS(int valueInt, bool Bereinigung, Action<int> updateCounterAction, Action<string> updateTableNameAction)
        {
            // The folder is CommonApplicationData combined with PKtFolderName. The three listed
            // text files are deleted if present before CheckAllTables_Async runs, so copies from
            // an earlier run are gone. File.Delete errors are not caught and would abort the
            // export.
            string logFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), MyFunctions.PKtFolderName);
            string[] filesToDelete = { "db_mandant.txt", "db_delete_mandant.txt", "db_ohne_mandant.txt" };

            foreach (string fileName in filesToDelete)
            {
                string fullPath = Path.Combine(logFilePath, fileName);
                if (File.Exists(fullPath))
                {
                    File.Delete(fullPath);
                }
            }

            // The database name comes from the Export-Database section and is empty when the key
            // is missing.
            string Database = MyFunctions.Get_InI("Export-Database", "Database", "", "");
            int Counter = await CheckAllTables_Async(Database);
            // The folder message is written only when CheckAllTables_Async returns a positive
            // count.
            if (Counter > 0)
            {
                MyFunctions.AddPurMessage("Dateien in " + logFilePath + " erstellt.");
            }

            // Local tuple list
            var tables = new List<(string tableName, string primaryKey)>{
                ("adressen", "Adresse"),
                ("adressinfo", "ID"),
                ("anschreiben", "ID"),
                ("artikel", "Artikel"),
                ("artikel_tarif", "ID"),
                ("auftrag", "Auftrag"),
                ("bedarf", "ID"),
                ("filialpreise", "ID"),
                ("fm_inventur_tbl_artikelliste", "Artikel"),
                ("fm_vorschnell_10_tbl_auftrag", "Auftrag"),
                ("fm_vorschnell_20_tbl_auftrag", "Auftrag"),
                ("fm_vorschnell_tbl_auftrag", "Auftrag"),
                ("geraete", "ID"),
                ("handytarife", "Zaehler"),
                ("handyvertrag", "Vertrag"),
                ("kampagne", "Id"),
                ("kampagne_doc", "Id"),
                ("kampagne_type", "Id"),
                ("kassenbuch", "Kasse"),
                ("lagerort", "Ort"),
                ("mandant", "Mandant"),
                ("mandate", "ID"),
                ("mde_kopf", "zaehler"),
                ("mitarbeiter", "Mitarbeiter"),
                ("nummern", "ZAEHLER"),
                ("pars", "ID"),
                ("pos_umsatz", "ID"),
                ("pos_umsatz_monat", "ID"),
                ("projekt", "ID"),
                ("region", "ID"),
                ("saison", "ID"),
                ("standort", "Standort"),
                ("synclog", "ID"),
                ("ticket", "ID"),
                ("ticket_prio", "Id"),
                ("ticket_status", "Id"),
                ("tododb", "KEY"),
                ("ueberwei", "Zaehler"),
                ("verteilung", "ID"),
                ("warengruppe", "Warengruppe")
            };

            // Each pair gives a table name and the column passed as primaryKey. The first list
            // goes through Export_Table_Mandant_Async with valueInt and the fixed value 1, in list
            // order.
            int totalCount = 0;
            foreach (var table in tables)
            {
                // The table name is reported before the export starts, so a caller showing it sees
                // which table is currently running.
                updateTableNameAction(table.tableName);
                int Count = await Export_Table_Mandant_Async(table.tableName, table.primaryKey, valueInt, 1, updateCounterAction);
                totalCount += Count;
            }

            // This second list is exported with Export_Table_Async, which receives no valueInt and
            // no client value.
            var tables1 = new List<(string tableName, string primaryKey)>{
                ("ab_gruppe", "Zaehler"),
                ("abfragen", "Zaehler"),
                ("adr_ver", "ID"),
                ("adr_ver_bezeichnung", "ID"),
                ("adrart", "Art"),
                ("adrartver", "Zaehler"),
                ("adressart", "Art"),
                ("adressarten", "ID"),
                ("adressinfo_bezeichnung", "ID"),
                ("adrrabatt", "Zaehler"),
                ("anrede", "ID"),
                ("ansprechpartner", "Zaehler"),
                ("appointments", "ID"),
                ("arbeitsplan", "ID"),
                ("artikel_aus", "Zaehler"),
                ("artikel_eig", "ID"),
                ("artikel_eig1", "ID"),
                ("artikel_eig2", "ID"),
                ("artikel_eig3", "ID"),
                ("artikel_eig4", "ID"),
                ("artikel_eig5", "ID"),
                ("artikel_eig_cfg", "ID"),
                ("artikel_fertigung", "ID"),
                ("artikel_lieferrant", "Zaehler"),
                ("artikel_nummer", "ID"),
                ("artikel_pk", "ID"),
                ("artikel_ser", "Zaehler"),
                ("artikel_var", "ID"),
                ("artikeldef", "ID"),
                ("aufgaben", "Aufgabe"),
                ("auftrag_abschlag", "ID"),
                ("auftrag_art", "Art"),
                ("auftrag_fertigung", "ID"),
                ("auftrag_mwst", "ID"),
                ("auftrag_sendung", "ID"),
                ("auftrag_tse_zahlung", "Id"),
                ("awf", "ID"),
                ("awf_inhalt", "ID"),
                ("awf_link", "ID"),
                ("bestell", "Zaehler"),
                ("bestellart", "Bestellart"),
                ("bondrucker", "ID"),
                ("call_log", "ID"),
                ("casio_bericht", "Bericht"),
                ("casio_fbericht", "Bericht"),
                ("casio_umsatz", "Bericht_ID"),
                ("clienttransfers", "ID"),
                ("deftexte", "Zaehler"),
                ("dokument", "Zaehler"),
                ("drucken", "Zaehler"),
                ("edelmetall", "ID"),
                ("eigen1", "ID"),
                ("eigen2", "ID"),
                ("eigen3", "ID"),
                ("eigen4", "ID"),
                ("eigen5", "ID"),
                ("einheit", "ID"),
                ("einheiten", "Zaehler"),
                ("ek_staffel", "Zaehler"),
                ("email", "Zaehler"),
                ("erfassung", "ID"),
                ("fertigungsdef", "ID"),
                ("filialdaten", "ID"),
                ("filialen", "Nummer"),
                ("fmxgroups", "ID"),
                ("fmxrights", "ID"),
                ("fmxusergroups", "ID"),
                ("freigabe_status", "ID"),
                ("frenddaten", "ID"),
                ("geld", "Zaehler"),
                ("gutschein", "ID"),
                ("history_preise", "ID"),
                ("import", "Name"),
                ("info_masken", "Bezeichnung"),
                ("inventur", "Zaehler"),
                ("inventur_21_juli_2023", "Zaehler"),
                ("inventur_21_juli_2023_standort", "ID"),
                ("inventur_standort", "ID"),
                ("isdn", "Zaehler"),
                ("kalenderart", "ID"),
                ("kampagne_aktiv", "ID"),
                ("kampagne_status", "Id"),
                ("kassenkonto", "Kontonummer"),
                ("kategorie_adressen", "ID"),
                ("kategorie_adressinfo", "ID"),
                ("kategorie_ansprechpartner", "ID"),
                ("kategorie_dokument", "ID"),
                ("kennung", "ID"),
                ("kontakt_art", "ID"),
                ("kontakt_status", "ID"),
                ("kontoimp", "ID"),
                ("kostenhistory", "ID"),
                ("kostenstelle", "ID"),
                ("lager", "Zaehler"),
                ("lager_adr", "ID"),
                ("lager_standort", "ID"),
                ("lagerapp_geraete", "ID"),
                ("lagerapp_orte", "ID"),
                ("lagerb", "Zaehler"),
                ("lagerort_preise", "ID"),
                ("lagersn", "Zaehler"),
                ("land", "Land"),
                ("lieferart", "ID"),
                ("logbuch", "ID"),
                ("mahn", "Zaehler"),
                ("mail_ticket", "ID"),
                ("marketingliste", "ID"),
                ("masklog", "ID"),
                ("masks", "ID"),
                ("mde_posten", "IDX"),
                ("mindermengen", "Zaehler"),
                ("mobillizenzen", "ID"),
                ("monate", "Monat"),
                ("mwst", "MwSt_Satz"),
                ("netcontroll", "Zaehler"),
                ("notiz", "SatzNr"),
                ("ntermin", "ID"),
                ("orderbons", "Id"),
                ("ordermann_touch", "ID"),
                ("packtisch", "ID"),
                ("packtischboxen", "ID"),
                ("packtischpositionen", "ID"),
                ("pos_art", "Art"),
                ("pos_standort", "ID"),
                ("pos_terminal", "ID"),
                ("positionen", "Zaehler"),
                ("poskalk", "Zaehler"),
                ("preise", "ID"),
                ("rabatt", "Zaehler"),
                ("rabatt2", "Zaehler"),
                ("rabattmatrix", "Gruppe"),
                ("reg_artikel", "ID"),
                ("regeln", "Zaehler"),
                ("repstatus", "ID"),
                ("resource", "ID"),
                ("saison_artikel", "ID"),
                ("scheck", "Scheck"),
                ("sendungen", "ID"),
                ("seriennummer", "Zaehler"),
                ("sichten", "ID"),
                ("sla", "Id"),
                ("snotiz", "ID"),
                ("sprachen", "ID"),
                ("start_xxl", "id"),
                ("stellplatzlog", "ID"),
                ("steuertexte", "Zaehler"),
                ("stliste", "Zaehler"),
                ("stliste2", "Zaehler"),
                ("stliste3", "Zaehler"),
                ("stliste4", "Zaehler"),
                ("tarif_optionen", "ID"),
                ("teamviewer", "ID"),
                ("tel_status", "ID"),
                ("tellog", "ID"),
                ("termin", "SatzNr"),
                ("texte", "Zaehler"),
                ("tickets", "ID"),
                ("titel", "ID"),
                ("touch_bestell", "ID"),
                ("touch_retour", "ID"),
                ("tse", "ID"),
                ("tse_agentur", "ID"),
                ("tse_log", "Id"),
                ("umsatz0", "ID"),
                ("umsatz1", "ID"),
                ("umsatz2", "ID"),
                ("umsatz3", "ID"),
                ("umsatz_adresse", "Zaehler"),
                ("umsatz_artikel", "Zaehler"),
                ("umsatz_waren", "Zaehler"),
                ("umsatzst", "Zaehler"),
                ("usergruppen", "ID"),
                ("vec_auswahlfenster", "Nummer"),
                ("vec_auswahlfenster2", "Nummer"),
                ("vec_kasse", "Nummer"),
                ("vec_macro", "Nummer"),
                ("vec_werbeartikel", "ID"),
                ("vec_werbegebiet", "ID_Gebiete"),
                ("vec_werbung", "ID"),
                ("vec_werbung_filiale", "ID"),
                ("verbindung_ver", "Zaehler"),
                ("verbindungen", "Verbindung"),
                ("verleih", "ID"),
                ("versand", "ID"),
                ("versender", "Versender"),
                ("version_xxl", "id"),
                ("vertrags_optionen", "ID"),
                ("vk_staffel", "Zaehler"),
                ("waren_bon", "ID"),
                ("wawitogo2_importdata", "Id"),
                ("wawitogo2_lizenzen", "Id"),
                ("zahlart", "Zahlungsart"),
                ("zahlung", "Zahlung"),
                ("zbericht", "Nummer"),
                ("zbericht_gv_typ", "ID"),
                ("zbericht_terminal", "ID"),
                ("zbericht_waehrung", "ID"),
                ("zbericht_zahlart", "ID"),
                ("zeitmessung", "ID")
            };

            foreach (var table in tables1)
            {
                updateTableNameAction(table.tableName);
                // Each call is awaited before the next one starts, so the second list also runs
                // one table at a time, after all tables of the first list.
                int Count = await Export_Table_Async(table.tableName, table.primaryKey, updateCounterAction);
                totalCount += Count;
            }

            // The clear steps run only after every table of both lists has been handled. Each call
            // names a table, a second table and two column names. dokument and seriennummer are
            // each processed twice against different second tables. The last call is the only one
            // whose two column names differ: Posten and Zaehler.
            if (Bereinigung)
            {
                updateTableNameAction("positionen");
                // Every clear step is preceded by its own table-name update, so the reported name
                // matches the step that is running, even when a table repeats.
                int Count1 = await Clear_Export_Table_Async("positionen", "auftrag", "Auftrag", "Auftrag", updateCounterAction);

                updateTableNameAction("ansprechpartner");
                Count1 = await Clear_Export_Table_Async("ansprechpartner", "adressen", "Adresse", "Adresse", updateCounterAction);

                updateTableNameAction("dokument");
                Count1 = await Clear_Export_Table_Async("dokument", "adressen", "Adresse", "Adresse", updateCounterAction);

                updateTableNameAction("dokument");
                Count1 = await Clear_Export_Table_Async("dokument", "artikel", "Artikel", "Artikel", updateCounterAction);

                updateTableNameAction("seriennummer");
                Count1 = await Clear_Export_Table_Async("seriennummer", "artikel", "Artikel", "Artikel", updateCounterAction);

                updateTableNameAction("seriennummer");
                Count1 = await Clear_Export_Table_Async("seriennummer", "positionen", "Posten", "Zaehler", updateCounterAction);

                // Count1 is reassigned by each clear call, so the value reported here is the count
                // from the last step, seriennummer against positionen.
                updateCounterAction(Count1);
            }
        }
    }
}
