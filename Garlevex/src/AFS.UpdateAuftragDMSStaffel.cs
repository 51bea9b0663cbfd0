/*
 * Runs ODBC update jobs against the AFS database for manufacturers, orders, order lines, counters,
 * price tiers, documents and extra article fields. Each job reads the server Type from the ini and
 * picks one of two SQL dialects: Type 0 uses bracket-quoted names with GETDATE(), and any other
 * value uses backtick-quoted names with now(). Several jobs assign the shared static
 * DatabaseConnectionString field. Update_EK_Preise and Update_Staffel_ZusatzFelder only read that
 * field, so they depend on an earlier call having set it. The DMS scans hand each matching article
 * number to a per-article document routine, and the merXu and tier jobs write single fields
 * through Update_AFS_Artikel_ZusatzFeld. Errors caught inside the try blocks are logged through
 * MyFunctions.LogError instead of being rethrown.
 */
using System;
using System.Data.Odbc;
using System.Threading;
namespace Garlevex
{
    public static partial class AFS
    {
        // Setzt den Hersteller von Artikeln, deren Bezeichnung einen der konfigurierten Herstellernamen enthält.
        public static void Update_Artikel_Hersteller(ManualResetEvent shutdownEvent = null)
        {
            // Konfigurationsdateien auslesen
            // Hersteller aus der .ini-Datei holen
            string hersteller = MyFunctions.Get_InI("AFS", "Hersteller", "", "");
            // A missing or empty AFS/Hersteller ini entry ends the method before any connection is
            // built or any message is written.
            if (string.IsNullOrEmpty(hersteller))
                return;

            // Names may be separated by semicolons or commas. For example, "A; B,C" splits into
            // "A", " B" and "C", and the leading space is trimmed in the loop.
            char[] splitSeparater = { ';', ',' };
            string[] herstellerListe = hersteller.Split(splitSeparater);

            // Any non-numeric ini value makes int.Parse throw here, outside the try block, so the
            // exception reaches the caller.
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // mandant is an int, so it is formatted straight into the SQL text below as a quoted
            // literal rather than bound as a parameter.
            int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

            // This assigns the shared static field, so later methods that only read
            // DatabaseConnectionString see this value. An empty result skips the whole update,
            // including both progress messages.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    // The start message is written before the connection opens, so it also appears
                    // when the open fails.
                    MyFunctions.AddPurMessage("Starte Anpassung der Hersteller in der AFS-Datenbank");
                    try
                    {
                        // Opening happens inside the try block, so a connect failure that raises
                        // OdbcException is logged and the loop is skipped. Other exception types
                        // propagate to the caller.
                        connection.Open();
                        foreach (string herstellerName in herstellerListe)
                        {
                            string cleanedHerstellerName = herstellerName.Trim();
                            // An empty entry (e.g. from a trailing separator) would match every
                            // description.
                            if (cleanedHerstellerName == "") continue;
                            // The filter only touches rows whose Art is 0 or null, whose
                            // Hersteller is already non-empty, and whose Bezeichnung contains the
                            // name anywhere. Names run in list order, so the last matching entry
                            // wins. With the list "X;Y", a description "X Y Pro" ends with
                            // Hersteller "Y".
                            string updateQuery = type == 0
                                ? "UPDATE [artikel] SET [Hersteller] = ?, [Update] = GETDATE() " +
                                  "WHERE COALESCE([Art],0) = 0 AND COALESCE([Hersteller], '') <> '' AND [Bezeichnung] LIKE ? " +
                                  $"AND [mandant] = '{mandant}'"
                                : "UPDATE `artikel` SET `Hersteller` = ?, `Update` = now() " +
                                  "WHERE COALESCE(`Art`,0) = 0 AND COALESCE(`Hersteller`, '') <> '' AND `Bezeichnung` LIKE ? " +
                                  $"AND `mandant` = '{mandant}'";

                            // A new command is built for each name. Its two ? markers are bound by
                            // position, not by the names given to AddWithValue.
                            using (OdbcCommand updateCommand = new OdbcCommand(updateQuery, connection))
                            {
                                // The binding order must follow the marker order: first the value
                                // for SET, then the LIKE pattern. For example, the name "Abc"
                                // binds "Abc" and "%Abc%".
                                updateCommand.Parameters.AddWithValue("Hersteller", cleanedHerstellerName);
                                updateCommand.Parameters.AddWithValue("Bezeichnung", $"%{cleanedHerstellerName}%");
                                // rowsAffected counts every row rewritten for this name, including
                                // rows that already held the same manufacturer.
                                int rowsAffected = updateCommand.ExecuteNonQuery();
                                Console.WriteLine($"Rows affected for {cleanedHerstellerName}: {rowsAffected}");
                                MyFunctions.AddPurMessage($"{rowsAffected} Datensätze für {cleanedHerstellerName} angepasst.");
                            }
                            // WaitOne(0) polls the event without blocking. It is checked only
                            // after a name's update has completed, so a shutdown skips the
                            // remaining names but never interrupts the current statement.
                            if (shutdownEvent != null && shutdownEvent.WaitOne(0)) // Check shutdown signal
                            {
                                break;
                            }
                        }
                        // The using block would dispose the connection anyway. The explicit close
                        // only frees it before the final message.
                        if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                    }
                    catch (OdbcException ex)
                    {
                        // Only OdbcException is caught here. After a logged error, the end message
                        // on the next line is still written.
                        MyFunctions.LogError(ex.Message, "Update_Artikel_Hersteller");
                    }
                    MyFunctions.AddPurMessage("Anpassung der Hersteller in der AFS-Datenbank beendet");
                }
            }
        }
        /// <summary>
        /// Update_Auftrag
        /// </summary>
        public static bool Update_Auftrag(int Auftrag, int Adresse1, string Vorgangsnummer, int Zahlungsart, double Betrag, double Bezahlt, double Porto)
        {
            // result turns true only when the update changed a row; a missing connection string,
            // zero rows and a logged exception give false.
            bool result = false;
            // This uses a local string, so unlike most methods in this class, this one leaves the
            // shared DatabaseConnectionString field unchanged.
            string AFS_ConnectionStrg = Create_AFS_ConnectionStrg();

            //Wen keine Verbindung zur Datenbank nichts machen, 
            //er kann aber weiter verarbeiten, da in dieser Datei an jeder Funktion dieser Test gemacht wird
            if (string.IsNullOrEmpty(AFS_ConnectionStrg))
                return result;

            // Konfigurationsdateien auslesen
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // Mandant, Mitarbeiter and Art come from the ini with defaults of 1, 99 and 3, not
            // from the caller. A non-numeric value throws before the try block.
            int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            int mitarbeiter = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "99", ""));
            int art = int.Parse(MyFunctions.Get_InI("AFS-Database", "Art", "3", ""));

            // GenerateUpdateQuery receives this field order, and the parameters below are added in
            // the same order. Adding or removing a field here therefore requires a matching Add
            // call at the same position.
            string auftragFieldSet = "Mandant,Art,Adresse1,Vorgangsnummer,Auftragsnummer,Zahlungsart,Mitarbeiter,Betrag,Bezahlt,Offen,Netto,Porto,SkontoBetrag1,SkontoBetrag2,";

            // Any exception from building, opening or executing is logged, and the method then
            // returns false.
            try
            {
                // Verbindung zur AFS-Datenbank aufbauen
                using (OdbcConnection connection = new OdbcConnection(AFS_ConnectionStrg))
                {
                    // SQL-Query zum Aktualisieren in der Datenbank
                    string query = GenerateUpdateQuery(auftragFieldSet, "auftrag", type) + " WHERE Auftrag = ?";

                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {

                        // The binding order is the Add order: fourteen SET values that mirror
                        // auftragFieldSet, followed by the Auftrag key for the WHERE marker.
                        command.Parameters.Add("Mandant", OdbcType.Int).Value = mandant;
                        // Art is bound as SmallInt and comes from the ini value read above, with a
                        // default of 3.
                        command.Parameters.Add("Art", OdbcType.SmallInt).Value = art;
                        command.Parameters.Add("Adresse1", OdbcType.Int).Value = Adresse1;
                        command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                        // Auftragsnummer receives the same value as Vorgangsnummer.
                        command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                        command.Parameters.Add("Zahlungsart", OdbcType.Int).Value = Zahlungsart;
                        // Mitarbeiter is the configured employee number (default 99), not a caller
                        // argument.
                        command.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = mitarbeiter;
                        command.Parameters.Add("Betrag", OdbcType.Double).Value = Betrag;
                        command.Parameters.Add("Bezahlt", OdbcType.Double).Value = Bezahlt;
                        // Offen drops to 0 when Bezahlt reaches Betrag, as in Insert_Auftrag, and
                        // there is no partial subtraction. With Betrag 100, a Bezahlt of 40 leaves
                        // Offen at 100, while 100 gives 0.
                        if (Bezahlt >= Betrag)
                        {
                            command.Parameters.Add("Offen", OdbcType.Double).Value = 0;
                        }
                        else
                        {
                            command.Parameters.Add("Offen", OdbcType.Double).Value = Betrag;
                        }
                        // Netto and both Skonto amounts all receive the unchanged Betrag. For
                        // example, Betrag 119 writes 119 to each of them.
                        command.Parameters.Add("Netto", OdbcType.Double).Value = Betrag;
                        command.Parameters.Add("Porto", OdbcType.Double).Value = Porto;
                        command.Parameters.Add("SkontoBetrag1", OdbcType.Double).Value = Betrag;
                        command.Parameters.Add("SkontoBetrag2", OdbcType.Double).Value = Betrag;
                        // The parameter name is ignored by ODBC. What matters is that this key is
                        // added last, because the WHERE marker comes after every SET marker.
                        command.Parameters.AddWithValue("@Auftrag", Auftrag);
                        //Datenbankverbindung aufbauen
                        connection.Open();

                        // SQL-Query ausführen
                        if (command.ExecuteNonQuery() > 0)
                        {
                            // Any positive count counts as success, so a key that matches several
                            // rows also returns true.
                            result = true;
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message text is logged, and result stays false.
                MyFunctions.LogError(ex.Message, "Update_Auftrag");
            }
            return result;
        }
        // Sucht Internet-Artikel mit DMS-Platzhalter und PDF-Dokumenten und aktualisiert deren Dokumente.
        public static void Update_New_DMS(string ArtikelNummer, ManualResetEvent shutdownEvent = null)
        {
            // This overwrites the shared connection-string field for any later method that reads
            // it.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                // Konfigurationsdateien auslesen
                int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                // The default placeholder is a div element. An article qualifies only when its
                // Werbetext1 contains this tag somewhere.
                string ReplaceTag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", "");
                // When the ini yields an empty tag, nothing runs and no messages are written.
                if (!string.IsNullOrEmpty(ReplaceTag))
                {
                    // Select erstellen
                    string Select;
                    // A non-empty ArtikelNummer limits the search to that one article and does not
                    // require the Internet flag. A null value also takes this branch and binds as
                    // an empty string through the null-coalescing operator below.
                    if (ArtikelNummer != "")
                    {
                        Select = type == 0
                                ? "SELECT DISTINCT a.[Artikelnummer] FROM [artikel] a INNER JOIN [dokument] d ON d.[artikel] = a.[artikel] " +
                                  "WHERE (a.[Artikelnummer] = ? AND a.[Werbetext1] LIKE ? AND a.[mandant] = ? AND UPPER(d.[Dateiname]) LIKE ?)"
                                : "SELECT DISTINCT a.`Artikelnummer` FROM `artikel` a INNER JOIN `dokument` d ON d.`artikel` = a.`artikel` " +
                                  "WHERE (a.`Artikelnummer` = ? AND a.`Werbetext1` LIKE ? AND a.`mandant` = ? AND UPPER(d.`Dateiname`) LIKE ?)";
                    }
                    else
                    {
                        // Without an article number, every article with Internet set to 1 is
                        // scanned, in article-number order. DISTINCT collapses several PDF
                        // documents of the same article into one row.
                        Select = type == 0
                                ? "SELECT DISTINCT a.[Artikelnummer] FROM [artikel] a INNER JOIN [dokument] d ON d.[artikel] = a.[artikel] " +
                                  "WHERE (a.[Werbetext1] LIKE ? AND a.[mandant] = ? AND UPPER(d.[Dateiname]) LIKE ? AND COALESCE([Internet], 0) = 1) Order BY a.[Artikelnummer]"
                                : "SELECT DISTINCT a.`Artikelnummer` FROM `artikel` a INNER JOIN `dokument` d ON d.`artikel` = a.`artikel` " +
                                  "WHERE (a.`Werbetext1` LIKE ? AND a.`mandant` = ? AND UPPER(d.`Dateiname`) LIKE ? AND COALESCE(`Internet`, 0) = 1) Order BY a.`Artikelnummer`";
                    }

                    // This start message is written before the connection opens.
                    MyFunctions.AddPurMessage("Starte Update DMS");
                    // Verbindung öffnen
                    using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                    {
                        try
                        {
                            // Opening inside the try block means a connect failure raising
                            // OdbcException is logged, and the finally block still runs.
                            connection.Open();
                            using (OdbcCommand cmd = new OdbcCommand(Select, connection))
                            {
                                // The article-number parameter is added only in the single-article
                                // branch. That gives four bound values there and three otherwise,
                                // matching the markers in each query.
                                if (ArtikelNummer != "")
                                    cmd.Parameters.Add(new OdbcParameter("Param0", ArtikelNummer ?? ""));
                                // The tag is wrapped as %tag%, so its position inside Werbetext1
                                // does not matter.
                                cmd.Parameters.Add(new OdbcParameter("Param1", $"%{ReplaceTag}%"));
                                cmd.Parameters.Add(new OdbcParameter("Param3", mandant));
                                // The pattern is compared against UPPER(Dateiname), so ".pdf"
                                // matches in any letter case.
                                cmd.Parameters.Add(new OdbcParameter("Param4", "%.PDF"));
                                // The reader stays open for the whole loop while each article's
                                // documents are processed.
                                using (OdbcDataReader reader = cmd.ExecuteReader())
                                    // Prüfen ob Datarows vorhanden sind
                                    if (reader.HasRows)
                                    {
                                        // This console output shows the query only when it
                                        // returned rows.
                                        Console.WriteLine(string.Concat(Select, Environment.NewLine, " enthält Datensätze"));
                                        // READ
                                        while (reader.Read())
                                        {
                                            // A null article number is skipped, but the shutdown
                                            // check below still runs for that row.
                                            if (!reader.IsDBNull(0))
                                            {
                                                // aktuelle Artikelnummer
                                                string Artikelnummer = reader.GetString(0);
                                                MyFunctions.AddPurMessage("Anpassung DMS für Artikelnummer " + Artikelnummer);
                                                // The same shutdown event is passed on, so the
                                                // per-article routine can react to it as well.
                                                Update_New_Artikel_Dokuments(Artikelnummer, shutdownEvent);
                                            }
                                            // This is checked after each row. Returning here still
                                            // runs the finally block and closes the connection,
                                            // but it skips the "Update New_DMS beendet" message at
                                            // the end.
                                            if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                            {
                                                MyFunctions.AddPurMessage("Update DMS beendet");
                                                return;
                                            }
                                        }
                                    }
                            }
                        }
                        catch (OdbcException ex)
                        {
                            //Fehlermeldung
                            MyFunctions.LogError(ex.Message, "Update_New_DMS");
                        }
                        finally
                        {
                            //Falls der Fehler sich im Connection befindet ist die Anweisung nichtig 
                            if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                        }
                    }
                    // This is reached after a normal end of the loop, after an empty result, or
                    // after a logged OdbcException.
                    MyFunctions.AddPurMessage("Update New_DMS beendet");
                }
            }
        }
        // Sucht Internet-Artikel mit DMS-Separator, Platzhalter und PDF-Dokumenten und aktualisiert deren Dokumente.
        public static void Update_DMS(string ArtikelNummer, ManualResetEvent shutdownEvent = null)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                // Konfigurationsdateien auslesen
                int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                // Separator defaults to an empty div with id AFSDOKUMENTS. This scan requires it
                // in Werbetext1 in addition to the replace tag.
                string Separator = MyFunctions.Get_InI("DMS", "Separator", "<div id=\"AFSDOKUMENTS\"></div>", "");
                string ReplaceTag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", "");
                // If either marker is configured as empty, the method returns before any query or
                // message.
                if (string.IsNullOrEmpty(ReplaceTag) || string.IsNullOrEmpty(Separator))
                {
                    return;
                }

                string Select;
                // Both variants test Werbetext1 twice with LIKE: once for the separator and once
                // for the replace tag. The single-article variant drops the Internet filter.
                if (ArtikelNummer != "")
                {
                    // Select erstellen
                    Select = type == 0
                             ? "SELECT DISTINCT a.[Artikelnummer] FROM [artikel] a INNER JOIN [dokument] d ON d.[artikel] = a.[artikel] " +
                               "WHERE (a.[Artikelnummer] = ? AND a.[Werbetext1] LIKE ? AND a.[Werbetext1] LIKE ? AND a.[mandant] = ? AND UPPER(d.[Dateiname]) LIKE ?)"
                             : "SELECT DISTINCT a.`Artikelnummer` FROM `artikel` a INNER JOIN `dokument` d ON d.`artikel` = a.`artikel` " +
                               "WHERE (a.`Artikelnummer` = ? AND a.`Werbetext1` LIKE ? AND a.`Werbetext1` LIKE ? AND a.`mandant` = ? AND UPPER(d.`Dateiname`) LIKE ?)";
                }
                else
                {
                    Select = type == 0
                             ? "SELECT DISTINCT a.[Artikelnummer] FROM [artikel] a INNER JOIN [dokument] d ON d.[artikel] = a.[artikel] " +
                               "WHERE (a.[Werbetext1] LIKE ? AND a.[Werbetext1] LIKE ? AND a.[mandant] = ? AND UPPER(d.[Dateiname]) LIKE ? AND COALESCE([Internet], 0) = 1) Order BY a.[Artikelnummer]"
                             : "SELECT DISTINCT a.`Artikelnummer` FROM `artikel` a INNER JOIN `dokument` d ON d.`artikel` = a.`artikel` " +
                               "WHERE (a.`Werbetext1` LIKE ? AND a.`Werbetext1` LIKE ? AND a.`mandant` = ? AND UPPER(d.`Dateiname`) LIKE ? AND COALESCE(`Internet`, 0) = 1) Order BY a.`Artikelnummer`";
                }

                MyFunctions.AddPurMessage("Starte Update DMS");
                // Verbindung öffnen
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    try
                    {
                        connection.Open();
                        using (OdbcCommand cmd = new OdbcCommand(Select, connection))
                        {
                            // As in Update_New_DMS, the article-number parameter exists only in
                            // the single-article branch. That keeps five bound values there and
                            // four otherwise, in marker order.
                            if (ArtikelNummer != "")
                                cmd.Parameters.Add(new OdbcParameter("Param0", ArtikelNummer ?? ""));
                            // The separator pattern must be bound before the tag pattern, because
                            // the first Werbetext1 LIKE marker in the query is the separator test.
                            cmd.Parameters.Add(new OdbcParameter("Param1", $"%{Separator}%"));
                            cmd.Parameters.Add(new OdbcParameter("Param2", $"%{ReplaceTag}%"));
                            cmd.Parameters.Add(new OdbcParameter("Param3", mandant));
                            cmd.Parameters.Add(new OdbcParameter("Param4", "%.PDF"));
                            using (OdbcDataReader reader = cmd.ExecuteReader())
                                // Prüfen ob Datarows vorhanden sind
                                if (reader.HasRows)
                                {
                                    Console.WriteLine(string.Concat(Select, Environment.NewLine, " enthält Datensätze"));
                                    // READ
                                    while (reader.Read())
                                    {
                                        if (!reader.IsDBNull(0))
                                        {
                                            // aktuelle Artikelnummer
                                            string Artikelnummer = reader.GetString(0);
                                            MyFunctions.AddPurMessage("Anpassung DMS für Artikelnummer " + Artikelnummer);
                                            // Each qualifying article is handed to
                                            // Update_Artikel_Dokuments together with the shutdown
                                            // event.
                                            Update_Artikel_Dokuments(Artikelnummer, shutdownEvent);
                                        }
                                        if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                        {
                                            MyFunctions.AddPurMessage("Update DMS beendet");
                                            // The early return writes the same end message as a
                                            // normal finish, and the finally block closes the
                                            // connection.
                                            return;
                                        }
                                    }
                                }
                        }
                    }
                    catch (OdbcException ex)
                    {
                        //Fehlermeldung
                        MyFunctions.LogError(ex.Message, "Update_DMS");
                    }
                    finally
                    {
                        //Falls der Fehler sich im Connection befindet ist die Anweisung nichtig 
                        if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                    }
                }
                // This is reached after the loop ends, after an empty result, or after a logged
                // OdbcException.
                MyFunctions.AddPurMessage("Update DMS beendet");
            }
        }
        // Setzt im Dokument das Markierungsfeld auf den aktuellen Zeitpunkt.
        public static void Update_DMS_Freifeld(string Zaehler, string MarkerField)
        {
            // This local variable hides the static field of the same name, so the shared
            // connection string is neither read nor changed here.
            string DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return;

            int Type;
            // Unlike the other methods, a non-numeric Type is caught, logged and ends the method.
            // Only FormatException is handled, so an out-of-range number still throws.
            try
            {
                Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            }
            catch (FormatException ex)
            {
                MyFunctions.LogError(string.Format("Error parsing server type: {0}", ex), "Update_DMS_Freifeld");
                return;
            }

            // A column name cannot be a parameter, so MarkerField is placed into the SQL text
            // between brackets or backticks. The caller must pass an existing column name of the
            // dokument table.
            string updateQuery = Type == 0
                ? "UPDATE [dokument] SET [Update] = GETDATE(), [" + MarkerField + "] = ? WHERE [Zaehler] = ?"
                : "UPDATE `dokument` SET `Update` = now(), `" + MarkerField + "` = ? WHERE `Zaehler` = ?";

            using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
            {
                try
                {
                    connection.Open();
                    using (OdbcCommand command = new OdbcCommand(updateQuery, connection))
                    {
                        // The local time is formatted as nineteen characters of year-month-day and
                        // hours:minutes:seconds, and it is bound as text. The database performs
                        // any conversion to the column type.
                        string DateTimeValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        command.Parameters.AddWithValue("@DateTimeValue", DateTimeValue);
                        // Zaehler is bound as a string after the timestamp, which matches the
                        // SET-then-WHERE marker order.
                        command.Parameters.AddWithValue("@ZaehlerValue", Zaehler);
                        // The affected-row count is ignored, so an unknown Zaehler passes
                        // silently.
                        command.ExecuteNonQuery();
                    }
                }
                catch (Exception e)
                {
                    // Every exception type is caught here, including open failures, and the full
                    // exception text is logged.
                    MyFunctions.LogError(string.Format("Error updating DMS Freifeld: {0}", e), "Update_DMS_Freifeld");
                }
            }
        }
        /// <summary>
        /// Update_EK_Preise
        /// </summary>
        public static bool Update_EK_Preise(string ArtikelID)
        {

            bool result = false;
            // This checks the shared field without rebuilding it, so the method only works after
            // another method has set DatabaseConnectionString. Otherwise it returns false at once.
            if(string.IsNullOrEmpty(DatabaseConnectionString))
            {
                return false;
            }
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // The connection is not in a using block. The finally block below closes it on every
            // path.
            OdbcConnection connection = new OdbcConnection(DatabaseConnectionString);
            try {
                // Verbindung öffnen
                connection.Open();
                // SQL-Query erstellen
                string Select = Type == 0
                            ? "Select [Menge] from [user_lager_history] WHERE [Artikel] = ? AND [Art] IN (-99)"
                            : "Select `Menge` from `user_lager_history` WHERE `Artikel` = ? AND `Art` IN (-99)";
                // OdbcCommand-Objekt erstellen
                double value = 0;
                // The query reads Menge from user_lager_history for this Artikel where Art is -99.
                using (OdbcCommand cmd = new OdbcCommand(Select, connection))
                {
                    // The value is bound positionally to the single Artikel marker.
                    cmd.Parameters.Add(new OdbcParameter("@Artikel", ArtikelID));
                    // This inner try logs query errors on its own, so execution continues to the
                    // close below instead of jumping to the outer catch.
                    try
                    {
                        // SQL-Query ausführen
                        using (OdbcDataReader reader = cmd.ExecuteReader())

                            // Prüfen ob Datarows vorhanden sind
                            if (reader.HasRows)
                            {
                                // Each row overwrites value, so after the loop it holds the Menge
                                // of the last row read. A DBNull or a value boxed as any type
                                // other than double, such as decimal, gives 0 through the as
                                // double? conversion.
                                while (reader.Read())
                                {
                                    value = reader["Menge"] as double? ?? 0;
                                }
                            }
                    }
                    catch (Exception ex)
                    {
                        //Fehlermeldung
                        MyFunctions.LogError(ex.Message, "Update_EK_Preise");
                    }
                }
                // Closing here and again in the finally block is harmless, because Close on a
                // closed connection does nothing.
                if (connection.State == System.Data.ConnectionState.Open) connection.Close();
            }
            catch (Exception ex)
            {
                //Fehlermeldung
                MyFunctions.LogError(ex.Message, "Update_EK_Preise");
            }
            finally
            {
                //Falls der Fehler sich im Connection befindet ist die Anweisung nichtig 
                if (connection != null) connection.Close();
            }
            return result;
        }
        // Schreibt die merXu-Produkt-ID in das Zusatzfeld aller passenden Artikel, bei denen es noch leer ist.
        public static bool Update_merXu_ProductID_in_AFS(string Feld, string Bezeichnung, string Value)
        {
            bool retValue = false;
            // This overwrites the shared connection-string field before the checks.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // Nothing happens unless both the connection string and the configured
            // MerXuZusatzFeldName1 column name are non-empty. In that case the method returns
            // false.
            if (!string.IsNullOrEmpty(DatabaseConnectionString) && !string.IsNullOrEmpty(MyFunctions.MerXuZusatzFeldName1))
            {
                try
                {
                    using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                    {
                        connection.Open();
                        // Both ini values are parsed inside the try block, so a parse error is
                        // logged by the generic catch and the method returns false.
                        int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                        int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                        // Feld is a column name placed into the SQL text, while Bezeichnung is
                        // bound as the exact value to compare. Only rows with Art 0 or null and
                        // the configured Mandant qualify.
                        string selectSql = type == 0
                                ? $"SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [Mandant] IN ({mandant}) AND [{Feld}] = ?"
                                : $"SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Mandant` IN ({mandant}) AND `{Feld}` = ?";
                        string paramValue = Bezeichnung;

                        using (OdbcCommand command = new OdbcCommand(selectSql, connection))
                        {
                            command.Parameters.AddWithValue("paramValue", paramValue);
                            using (OdbcDataReader reader = command.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    Console.WriteLine(string.Concat(selectSql, Environment.NewLine, " enthält Datensätze"));
                                    while (reader.Read())
                                    {
                                        // A null or empty value in the configured merXu column
                                        // means no product ID is stored yet. Only then is the new
                                        // Value written.
                                        string merXuValue = reader[MyFunctions.MerXuZusatzFeldName1] == DBNull.Value ? "" : reader[MyFunctions.MerXuZusatzFeldName1].ToString();
                                        // Rows that already hold a product ID are left unchanged.
                                        // An empty Value writes nothing on any row.
                                        if (string.IsNullOrEmpty(merXuValue) && !string.IsNullOrEmpty(Value))
                                        {
                                            // The write happens while this reader is still open
                                            // and uses the row's Artikel key as a string. One
                                            // successful write anywhere makes the whole call
                                            // return true.
                                            bool checkbool = Update_AFS_Artikel_ZusatzFeld(reader["Artikel"].ToString(), MyFunctions.MerXuZusatzFeldName1, Value);
                                            if (checkbool)
                                            {
                                                retValue = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // This is an early close. The using block would release the connection
                        // anyway.
                        if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                    }
                }
                catch (OdbcException ex)
                {
                    // Both catch blocks log the same way. After either one, retValue keeps
                    // whatever earlier rows had set.
                    MyFunctions.LogError(ex.Message, "Update_merXu_ProductID_in_AFS");
                }
                catch (Exception ex)
                {
                    MyFunctions.LogError(ex.Message, "Update_merXu_ProductID_in_AFS");
                }
            }
            // False also covers the cases of no matching article and of every match already
            // holding a product ID.
            return retValue;
        }
        // Setzt ein Zusatzfeld bei allen passenden Internet-Artikeln mit Bild.
        public static bool Update_merXu_Zusatzfelder_in_AFS(string SearchField, string SearchValue, string UpdateField, string UpdateValue)
        {
            bool retValue = false;
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // All four strings must be non-empty. Otherwise the method returns false without
            // opening a connection.
            if (!string.IsNullOrEmpty(DatabaseConnectionString) && !string.IsNullOrEmpty(UpdateField) && !string.IsNullOrEmpty(UpdateValue)
                && !string.IsNullOrEmpty(SearchField) && !string.IsNullOrEmpty(SearchValue))
            {
                try
                {
                    using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                    {
                        connection.Open();
                        int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                        int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                        // On top of the merXu ID filter's conditions, this query requires Internet
                        // set to 1 and a non-empty Bild1. SearchField is placed into the SQL text,
                        // and SearchValue is bound.
                        string selectSql = type == 0
                                ? $"SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [Mandant] IN ({mandant}) AND COALESCE([Internet], 0) = 1 AND COALESCE([Bild1], '')  <> '' AND [{SearchField}] = ?"
                                : $"SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Mandant` IN ({mandant}) AND COALESCE(`internet`, 0) = 1 AND COALESCE(`Bild1`, '')  <> '' AND `{SearchField}` = ?";
                        string paramValue = SearchValue;

                        using (OdbcCommand command = new OdbcCommand(selectSql, connection))
                        {
                            command.Parameters.AddWithValue("paramValue", paramValue);
                            using (OdbcDataReader reader = command.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    Console.WriteLine(string.Concat(selectSql, Environment.NewLine, " enthält Datensätze"));
                                    while (reader.Read())
                                    {
                                        string aktualisierterWert = reader[UpdateField] == DBNull.Value ? "" : reader[UpdateField].ToString();
                                        // UpdateValue is always non-empty here because of the
                                        // check above. Every matching row is therefore written,
                                        // even one that already holds the same value.
                                        if (UpdateValue != "")
                                        {
                                            // Each write uses the row's Artikel key. The result
                                            // becomes true as soon as one write reports success.
                                            bool checkbool = Update_AFS_Artikel_ZusatzFeld(reader["Artikel"].ToString(), UpdateField, UpdateValue);
                                            if (checkbool)
                                            {
                                                retValue = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                    }
                }
                catch (OdbcException ex)
                {
                    MyFunctions.LogError(ex.Message, "Update_merXu_Zusatzfelder_in_AFS");
                }
                catch (Exception ex)
                {
                    MyFunctions.LogError(ex.Message, "Update_merXu_Zusatzfelder_in_AFS");
                }
            }
            return retValue;
        }
        /// <summary>
        /// Update_Nummern
        /// </summary>
        public static bool Update_Nummern(int Zaehler, int Next)
        {
            // As in Update_Auftrag, true comes back only when the counter was written.
            bool result = false;
            // This local variable hides the shared static field, leaving it unchanged.
            string DatabaseConnectionString = Create_AFS_ConnectionStrg();

            //Wen keine Verbindung zur Datenbank nichts machen, 
            //er kann aber weiter verarbeiten, da in dieser Datei an jeder Funktion dieser Test gemacht wird
            if (string.IsNullOrEmpty(DatabaseConnectionString))
                return result;

            // A non-numeric Type throws here, before the try block.
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

            try
            {
                // Verbindung aufbauen
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    // The query sets NEXT, the next value of the counter row identified by
                    // ZAEHLER.
                    string Update = Type == 0
                                    ? "UPDATE [nummern] SET [NEXT] = ? WHERE [ZAEHLER] = ?"
                                    : "UPDATE `nummern` SET `NEXT` = ? WHERE `ZAEHLER` = ?";
                    connection.Open();
                    // SQL-Query erstellen
                    using (OdbcCommand command = new OdbcCommand(Update, connection))
                    {
                        // Parameter zuweisen
                        command.Parameters.Add("Next", OdbcType.Int).Value = Next;
                        // Next is bound before Zaehler because the SET marker precedes the WHERE
                        // marker.
                        command.Parameters.Add("Zaehler", OdbcType.Int).Value = Zaehler;
                        // Query ausführen
                        if (command.ExecuteNonQuery() > 0)
                        {
                            // True means at least one counter row matched. An unknown Zaehler
                            // returns false without an error.
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Open and execution errors are logged, and false is returned.
                MyFunctions.LogError(ex.Message, "Update_Nummern");
            }

            return result;
        }
        /// <summary>
        /// Update_Positionen
        /// </summary>
        public static bool Update_Positionen(int Zaehler, string Position, string Artikelnummer, string Bezeichnung, double Menge, double Preis, double PreisEK)
        {
            // Here as well, true comes back only when the line was written.
            bool result = false;
            // As in Update_Nummern, this local variable hides the static field.
            string DatabaseConnectionString = Create_AFS_ConnectionStrg();

            //Wen keine Verbindung zur Datenbank nichts machen, 
            //er kann aber weiter verarbeiten, da in dieser Datei an jeder Funktion dieser Test gemacht wird
            if (string.IsNullOrEmpty(DatabaseConnectionString))
                return result;

            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // The position row is stamped with the configured Mitarbeiter (default 99), not with a
            // caller value.
            int mitarbeiter = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "99", ""));

            // The Add calls below must follow this field order exactly: nine values, then the
            // Zaehler key for the WHERE marker.
            string positionFields = "Pos,Bestellnummer,PBezeichnung,Anzahl,EK,Preis,GEK,GPreis,Mitarbeiter";

            try
            {
                // Verbindung aufbauen
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    // SQL-Query erstellen
                    string updateQuery = $"{GenerateUpdateQuery(positionFields, "positionen", Type)} WHERE Zaehler = ?";

                    // The command is created before the connection opens. Opening inside the try
                    // block means connect failures are logged.
                    using (OdbcCommand command = new OdbcCommand(updateQuery, connection))
                    {
                        // Parameter zuweisen
                        command.Parameters.Add("Pos", OdbcType.VarChar).Value = Position;
                        // The article number is stored in the Bestellnummer column, and the
                        // description in PBezeichnung.
                        command.Parameters.Add("Bestellnummer", OdbcType.VarChar).Value = Artikelnummer;
                        command.Parameters.Add("PBezeichnung", OdbcType.VarChar).Value = Bezeichnung;
                        command.Parameters.Add("Anzahl", OdbcType.Double).Value = Menge;
                        // EK (the purchase price) is bound before Preis, because that is its place
                        // in positionFields.
                        command.Parameters.Add("EK", OdbcType.Double).Value = PreisEK;
                        command.Parameters.Add("Preis", OdbcType.Double).Value = Preis;
                        // The line totals are computed here. For example, Menge 3 with PreisEK 2.5
                        // gives GEK 7.5, and Preis 4 gives GPreis 12.
                        command.Parameters.Add("GEK", OdbcType.Double).Value = Menge * PreisEK;
                        command.Parameters.Add("GPreis", OdbcType.Double).Value = Menge * Preis;
                        command.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = mitarbeiter;
                        // Zaehler must be added last, because it fills the WHERE marker.
                        command.Parameters.Add("Zaehler", OdbcType.Int).Value = Zaehler;

                        //Datenbankverbindung aufbauen
                        connection.Open();

                        // Query ausführen
                        if (command.ExecuteNonQuery() > 0)
                        {
                            // True means the line row was found and written.
                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is logged, and false is returned.
                MyFunctions.LogError(ex.Message, "Update_Positionen");
            }

            return result;
        }

        /// <summary>
        /// Update_Staffel_ZusatzFelder
        /// </summary>
        public static void Update_Staffel_ZusatzFelder(string artikelID)
        {
            // The method relies on the shared connection-string field set by an earlier call. It
            // returns silently when that field, the article ID or either configured field name is
            // empty.
            if (string.IsNullOrEmpty(DatabaseConnectionString) || string.IsNullOrEmpty(artikelID) || string.IsNullOrEmpty(ZusatzFeldName1) || string.IsNullOrEmpty(ZusatzFeldName2))
            {
                return;
            }
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // Only tiers with VK equal to 2 are counted, and the same filter is used in the row
            // query below.
            string CountSelect = Type == 0
                        ? "SELECT COUNT(*) FROM [vk_staffel] WHERE [VK] = 2 AND [Artikel] = ?"
                        : "SELECT COUNT(*) FROM `vk_staffel` WHERE `VK` = 2 AND `Artikel` = ?";
            // SQL-Query erstellen
            string Single = Type == 0
                        ? "SELECT * FROM [vk_staffel] WHERE [VK] = 2 AND [Artikel] = ? ORDER BY [Menge]"
                        : "SELECT * FROM `vk_staffel` WHERE `VK` = 2 AND `Artikel` = ? ORDER BY `Menge`";
            // Any exception, including an open failure, is logged in the catch block at the end.
            try
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    // Verbindung öffnen
                    connection.Open();

                    // Zunächst zählen wir die Anzahl der Zeilen
                    using (OdbcCommand cmd = new OdbcCommand(CountSelect, connection))
                    {
                        cmd.Parameters.AddWithValue("Artikel", artikelID);
                        // ExecuteScalar returns the single COUNT value, and Convert.ToInt32
                        // accepts whichever integer type the driver boxes it as.
                        int count = Convert.ToInt32(cmd.ExecuteScalar());
                        // Only exactly two tiers are copied. An article with one or three tiers
                        // keeps its current field values. The return inside the using block still
                        // disposes the connection.
                        if (count != 2)
                        {
                            return; // Kein Update nötig, wenn nicht genau 2 Datensätze vorhanden sind
                        }
                    }
                    // OdbcCommand-Objekt erstellen
                    using (OdbcCommand cmd = new OdbcCommand(Single, connection))
                    {
                        // The second command gets its own positional Artikel parameter. Binding on
                        // the first command does not carry over.
                        cmd.Parameters.AddWithValue("Artikel", artikelID);
                        // SQL-Query ausführen
                        using (OdbcDataReader reader = cmd.ExecuteReader())

                            // Prüfen ob Datarows vorhanden sind
                            if (reader.HasRows)
                            {
                                // This console output shows the query only when the reader has
                                // rows.
                                Console.WriteLine(string.Concat(Single, Environment.NewLine, " enthält Datensätze"));
                                // Zustand setzen
                                // 0 = erster Datensatz für Freifeld1
                                // 1 = zweiter Datensatz für Freifeld2
                                int Zustand = 0;
                                // READ
                                while (reader.Read())
                                {
                                    // Menge is converted with ToString, which uses the current
                                    // culture. The decimal separator of a fractional quantity
                                    // therefore depends on that culture.
                                    string Menge = reader["Menge"].ToString();
                                    // Because the rows are ordered by Menge, the smaller quantity
                                    // goes to field 1 and the larger to field 2. For example,
                                    // tiers of 10 and 50 write "10" and "50".
                                    if (Zustand == 0)
                                    {
                                        // The boolean returned by the write is ignored, and the
                                        // message is logged either way.
                                        Update_AFS_Artikel_ZusatzFeld(artikelID, ZusatzFeldName1, Menge);
                                        MyFunctions.AddPurMessage("Insert " + ZusatzFeldName1 + " für Artikel " + artikelID);
                                    }
                                    else if (Zustand == 1)
                                    {
                                        Update_AFS_Artikel_ZusatzFeld(artikelID, ZusatzFeldName2, Menge);
                                        MyFunctions.AddPurMessage("Insert " + ZusatzFeldName2 + " für Artikel " + artikelID);
                                    }
                                    // Zustand hoch zählen
                                    Zustand += 1;
                                }
                            }
                    }
                    // This is an early close. The using block disposes the connection regardless.
                    if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged only, and the method has no return value to report them.
                MyFunctions.LogError(ex.Message, "Update_Staffel_ZusatzFelder");
            }
        }

        /// <summary>
        /// Update_Vk_Staffel
        /// </summary>
        public static bool Update_Vk_Staffel(int StaffelID, double NewMenge, double NewPreis)
        {
            // result stays false unless the update below changes at least one row.
            bool result = false;
            // Type is parsed before the connection check and outside any try block, so a bad ini
            // value throws to the caller.
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // This overwrites the shared connection-string field.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // Wenn keine Verbindung zur Datenbank besteht nichts machen
            if (!string.IsNullOrEmpty(DatabaseConnectionString))
            {
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    try
                    {
                        // SQL-Query erstellen
                        string Select = Type == 0
                             ? string.Format("SELECT [Preis], [Menge] FROM [vk_staffel] WHERE [Zaehler] = {0}", StaffelID)
                             : string.Format("SELECT `Preis`, `Menge` FROM `vk_staffel` WHERE `Zaehler` = {0}", StaffelID);

                        // OdbcCommand-Objekt erstellen
                        using (OdbcCommand cmd = new OdbcCommand(Select, connection))
                        {
                            // Verbindung öffnen
                            connection.Open();
                            // SQL-Query ausführen
                            using (OdbcDataReader reader = cmd.ExecuteReader())

                                // Prüfen ob Datarows vorhanden sind
                                if (reader.HasRows)
                                {
                                    // This console output shows the query only when the tier row
                                    // exists.
                                    Console.WriteLine(string.Concat(Select, Environment.NewLine, " enthält Datensätze"));
                                    // READ
                                    if (reader.Read())
                                    {
                                        double preis = Convert.ToDouble(reader["Preis"]);
                                        double menge = Convert.ToDouble(reader["Menge"]);
                                        // The update below runs on this connection.
                                        reader.Close();
                                        // nur aktualisieren, wenn sich Preis oder Menge geändert haben
                                        if (preis != NewPreis || menge != NewMenge)
                                        {
                                            // Update vk_staffel

                                            // SQL-Query erstellen
                                            string Update = Type == 0
                                                 ? string.Format("Update [vk_staffel] set [Preis] = ?, [Menge] = ?, [Update] = GETDATE() WHERE [Zaehler] = {0}", StaffelID)
                                                 : string.Format("Update `vk_staffel` set `Preis` = ?, `Menge` = ?, `Update` = now() WHERE `Zaehler` = {0}", StaffelID);
                                            // OdbcCommand-Objekt erstellen (mit gleicher Connection)
                                            using (OdbcCommand cmd_update = new OdbcCommand(Update, connection))
                                            {
                                                // Parameter zuweisen
                                                cmd_update.Parameters.Add("NewPreis", OdbcType.Double).Value = NewPreis;
                                                // NewPreis is bound before NewMenge because the SET
                                                // clause lists Preis first.
                                                cmd_update.Parameters.Add("NewMenge", OdbcType.Double).Value = NewMenge;
                                                // Query ausführen
                                                if (cmd_update.ExecuteNonQuery() > 0)
                                                {
                                                    // The comparison above uses exact double equality.
                                                    // With a stored 9.99 and a new 9.99, no update runs
                                                    // and the method returns false.
                                                    result = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            // This early close is harmless. The using block would dispose the
                            // connection anyway.
                            if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        //Fehlermeldung
                        MyFunctions.LogError(ex.Message, "Update_Vk_Staffel");
                    }
                }
            }
            // False means one of four things: no connection string, no tier row with this Zaehler,
            // unchanged values, or a logged error.
            return result;
        }
    }
}
