/*
 * Writes records into an accounting database over ODBC and runs checks that support that import:
 * file attachments to orders and addresses in the dokument table, order lines in positionen, price
 * tiers in vk_staffel, an ad-text rewrite over article rows, and the removal of duplicate price
 * tiers. The INI key AFS-Database/Type selects the SQL dialect. 0 gives bracket quoting,
 * GETDATE(), @@IDENTITY and ROW_NUMBER. Any other value gives backtick quoting, now() and
 * LAST_INSERT_ID(). Several methods read the shared DatabaseConnectionString as it stands, and
 * Insert_Missing_Tags_in_Werbetext overwrites it. The remaining helpers are pure checks: row
 * visibility, timestamp comparison, database recognition, file-name filtering, placeholder parsing
 * and HTML text insertion.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Windows.Forms;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Globalization;
using System.Reflection;
using System.Data.SqlTypes;
using System.IO.Compression;
using System.Threading;
using System.Text.RegularExpressions;
using System.Security.Policy;
using PdfSharp;
using System.Data.Odbc;


namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Attaches a file to an order in the dokument table. It returns true only when the insert
        /// ran without an exception; the affected-row count is not checked. Int32.Parse runs
        /// outside the try block, so a non-numeric order number throws to the caller instead of
        /// returning false.
        /// </summary>
        public static bool Insert_DMSDokuments_to_Dokument_Table(string AuftragsNummer, string FileName)
        {
            bool erg = false;
            // A zero or negative order number, or an empty file name, returns false without
            // touching the database. A null FileName passes this test, but File.Exists(null) is
            // false, so the next line returns false.
            if (Int32.Parse(AuftragsNummer) > 0 && FileName != "")
            {
                if (!File.Exists(FileName)) { return erg; }
                // Missing key defaults to "1", which selects the backtick dialect. A non-numeric
                // INI value throws here, outside the try block.
                int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
                // Missing key defaults to -99, which is then stored as the employee of the
                // document row.
                int Mitarbeiter = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "-99", MyFunctions.Sysini));
                // An empty address result skips the insert, and the method returns false.
                string Adresse = Get_Auftrags_Adresse(AuftragsNummer);
                if (Adresse != "")
                {
                    // Uses the shared connection string as currently set; this method never builds
                    // it.
                    OdbcConnection con = new OdbcConnection(DatabaseConnectionString);
                    try
                    {
                        // ODBC binds ? placeholders by position, not by name, so the Add calls
                        // below must follow the column list exactly. The three time columns take
                        // the database server clock, not the client clock.
                        string InsertDokument = Type == 0
                          ? "INSERT INTO [dokument] ([Auftrag], [Adresse], [Titel], [Dateiname], [Mitarbeiter], [Art], [Autor], [Erfasst], [Uhrzeit], [Geändert]) VALUES (?, ?, ?, ?, ?, ?, ?, GETDATE(), GETDATE(), GETDATE())"
                          : "INSERT INTO `dokument` (`Auftrag`, `Adresse`, `Titel`, `Dateiname`, `Mitarbeiter`, `Art`, `Autor`, `Erfasst`, `Uhrzeit`, `Geändert`) VALUES (?, ?, ?, ?, ?, ?, ?, now(), now(), now())";

                        OdbcCommand cmd = new OdbcCommand(InsertDokument, con);
                        con.Open();
                        // AuftragsNummer and Adresse are strings bound to Int parameters. They are
                        // converted at execution, so a non-numeric Adresse fails inside
                        // ExecuteNonQuery and ends in the catch block.
                        cmd.Parameters.Add("Auftrag", OdbcType.Int).Value = AuftragsNummer;
                        cmd.Parameters.Add("Adresse", OdbcType.Int).Value = Adresse;
                        // Titel is the bare file name, for example C:\dms\Angebot_17.pdf gives
                        // Angebot_17, while Dateiname keeps the full path exactly as passed.
                        cmd.Parameters.Add("Titel", OdbcType.VarChar).Value = Path.GetFileNameWithoutExtension(FileName);
                        cmd.Parameters.Add("Dateiname", OdbcType.VarChar).Value = FileName;
                        cmd.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = Mitarbeiter;
                        cmd.Parameters.Add("Art", OdbcType.SmallInt).Value = 1;
                        cmd.Parameters.Add("Autor", OdbcType.VarChar).Value = MyFunctions.PKtName;
                        cmd.ExecuteNonQuery();
                        con.Close();
                        // Reached only after ExecuteNonQuery returned without throwing.
                        erg = true;
                    }
                    catch (Exception ex)
                    {
                        // Errors are logged under the method name, and erg stays false.
                        MyFunctions.LogError(ex.Message, "Insert_DMSDokuments_to_Dokument_Table");
                    }
                    finally { con.Close(); }
                }
            }
            return erg;
        }
        /// <summary>
        /// Scans the qualifying article rows, computes a new ad text for each through
        /// Get_New_Werbetext, and writes back only the rows whose text changed. An optional article
        /// number narrows the scan to that article. An optional event lets the caller stop the scan
        /// between updates.
        /// </summary>
        public static void Insert_Missing_Tags_in_Werbetext(string Artikelnummer = "", ManualResetEvent shutdownEvent = null)
        {
            // Overwrites the shared connection string that other methods in this class read. An
            // empty result skips all work without any log entry.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                MyFunctions.AddPurMessage("Starte Insert Missing Tag's");
                using (OdbcConnection connection = new OdbcConnection(DatabaseConnectionString))
                {
                    try
                    {
                        connection.Open();
                        // Mandant is interpolated into the SQL as a quoted literal; int.Parse
                        // guarantees it is numeric. A FormatException from here is not an
                        // OdbcException, so it is not caught below and propagates to the caller.
                        int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", MyFunctions.Sysini));
                        int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
                        string selectString = Type == 0
                            ? "SELECT *, COALESCE([Gesperrt], 0) AS MyGesperrt, COALESCE([Lieferbar], 1) AS MyLieferbar FROM [artikel] WHERE "
                            : "SELECT *, COALESCE(`Gesperrt`, 0) AS MyGesperrt, COALESCE(`Lieferbar`, 1) AS MyLieferbar FROM `artikel` WHERE ";
                        // With an article number, a ? condition is placed before the fixed
                        // filters; this is then the only placeholder in the query.
                        string myartikelnummer = !string.IsNullOrEmpty(Artikelnummer)
                             ? (Type == 0 ? "[Artikelnummer] = ? AND " : "`Artikelnummer` = ? AND ")
                             : "";

                        // Qualifying rows have Art 0 (NULL counts as 0), Internet 1, the
                        // configured mandant, a non-empty article number and a non-empty Bild1.
                        string whereClause = Type == 0
                        ? $" COALESCE([Art],0) = 0 AND COALESCE([Internet], 0) = 1 AND [mandant] = '{Mandant}' AND COALESCE([Artikelnummer], '') <> '' AND COALESCE([Bild1], '') <> ''"
                        : $" COALESCE(`Art`,0) = 0 AND COALESCE(`Internet`, 0) = 1 AND `mandant` = '{Mandant}' AND COALESCE(`Artikelnummer`, '') <> '' AND COALESCE(`Bild1`, '') <> ''";

                        // Traced by case: Type 0 without an article number gives ORDER BY
                        // [Bezeichnung]; Type 0 with an article number gives no ORDER BY; any
                        // other Type always gives ORDER BY `Bezeichnung`.
                        string orderBy = (String.IsNullOrEmpty(Artikelnummer) && Type == 0)
                        ? " ORDER BY [Bezeichnung]"
                        : Type != 0 ? " ORDER BY `Bezeichnung`" : "";
                        // Pieces join in the order SELECT … WHERE, optional article condition with
                        // trailing AND, the fixed filters, then ORDER BY. The leading space in
                        // whereClause keeps the words apart.
                        string query = selectString + myartikelnummer + whereClause + orderBy;
                        using (OdbcCommand command = new OdbcCommand(query, connection))
                        {
                            if (!string.IsNullOrEmpty(Artikelnummer))
                            {
                                command.Parameters.Add("Artikelnummer", OdbcType.VarChar).Value = Artikelnummer;
                            }
                            using (OdbcDataReader reader = command.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");

                                    while (reader.Read())
                                    {
                                        // A NULL Werbetext1 becomes an empty string through
                                        // DBNull.ToString, so Get_New_Werbetext always receives a
                                        // string.
                                        var Stext = reader["Werbetext1"].ToString();
                                        var _newWerbetext = Get_New_Werbetext(Stext);
                                        // Unchanged texts cause no write, so repeated runs only
                                        // touch rows that still lack tags.
                                        if (Stext != _newWerbetext)
                                        {
                                            MyFunctions.AddPurMessage($"Insert Missing Tag's für Artikelnummer: {reader["Artikelnummer"]}");
                                            // The update is keyed by the Artikel column, not by
                                            // Artikelnummer, and it is issued while this reader is
                                            // still open.
                                            Update_AFS_Werbetext(reader["Artikel"].ToString(), _newWerbetext);
                                            Console.WriteLine(reader["Bezeichnung"].ToString());
                                            // WaitOne(0) polls without blocking. The event is
                                            // checked only after a row was updated, so a long run
                                            // of unchanged rows cannot be interrupted. The return
                                            // disposes reader, command and connection, but it
                                            // skips the closing status message.
                                            if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                            {
                                                // Der Shutdown-Event ist gesetzt, beenden Sie den Thread
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (OdbcException ex)
                    {
                        // Only ODBC errors are caught here; other exceptions leave the method.
                        MyFunctions.LogError(ex.Message, "Insert_Missing_Tags_in_Werbetext");
                    }
                    finally
                    {
                        if (connection.State == System.Data.ConnectionState.Open) connection.Close();
                    }
                }
                // Logged after a normal end or a caught ODBC error, but not after a shutdown
                // return.
                MyFunctions.AddPurMessage("Insert Missing Tag's beendet");
            }
        }

        /// <summary>
        /// Returns the new row id, or 0 when no connection string is configured, nothing was
        /// inserted or an error was logged. ArtikelID &lt;= 0 makes a free-text line with Artikel
        /// NULL and Art 2. A non-empty Gutschein sets EK and GEK to 0 and puts the text into Zusatztext1.
        /// </summary>
        public static int Insert_Positionen(int Auftrag, int Adresse, string Position, int ArtikelID, string Artikelnummer,
            string Bezeichnung, double Menge, double Preis, double PreisEK, string Gutschein = "")
        {
            // Stays 0 on every path that does not reach the identity query.
            int lastID = 0;
            // Builds its own connection string and leaves the shared DatabaseConnectionString
            // untouched.
            string myConnectionstring = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(myConnectionstring)) return lastID;
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
            // A missing key defaults to 99 here.
            int Mitarbeiter = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "99", MyFunctions.Sysini));

            // Each name in this list gets exactly one parameter below, in the same order. The
            // placeholders are positional, so a new column needs its name and its Add at the same
            // position.
            string fields = "Auftrag,Artikel,Adresse,Adresse3,Lager,Sort,Ebene,Art,Pos,Bestellnummer,PBezeichnung,PGruppe,";
            fields += "Revision,Anzahl,EK,Preis,Rabatt,Aufschlag,Rabatt2,Rabatt3,RabattG,Preiseinheit,GEK,RabattEK,GPreis,Liefertermin,Lagerdatum,";
            fields += "Lieferanzahl,Frei1,Frei2,Frei3,Faktor,Provision,Mitarbeiter,Rueckstand,SONDERUST,WARE1,WARE2,WARE3,WARE4,WARE5,Projekt,";
            fields += "STBuchen,Gedruck,VEAnzahl,VEEinheit,VEInhalt,PBestand,PPreis,VIPreis,Kommissioniert,BE_LI_AB,BE_LI_Menge,BE_Termin,Intra,";
            fields += "Intra_Land,ReverseCharge,Auswertung,Wiedervorlage,Update,Zusatztext1,Zusatztext2,Bemerkung";
            try
            {
                using (OdbcConnection conn = new OdbcConnection(myConnectionstring))
                {
                    // The INSERT text for positionen is built from the field list in the selected
                    // dialect.
                    string query = GenerateInsertQuery(fields, "positionen", Type);
                    using (OdbcCommand cmd = new OdbcCommand(query, conn))
                    {
                        cmd.Parameters.Add("Auftrag", OdbcType.Int).Value = Auftrag;
                        if (ArtikelID > 0) { cmd.Parameters.Add("Artikel", OdbcType.Int).Value = ArtikelID; }
                        else { cmd.Parameters.Add("Artikel", OdbcType.Int).Value = DBNull.Value; }
                        cmd.Parameters.Add("Adresse", OdbcType.Int).Value = Adresse;
                        cmd.Parameters.Add("Adresse3", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("Lager", OdbcType.Int).Value = 1;
                        cmd.Parameters.Add("Sort", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("Ebene", OdbcType.Int).Value = DBNull.Value;
                        if (ArtikelID > 0) { cmd.Parameters.Add("Art", OdbcType.SmallInt).Value = 0; }
                        else { cmd.Parameters.Add("Art", OdbcType.SmallInt).Value = 2; }
                        // Position is stored as given in Pos, and the article number goes into
                        // Bestellnummer.
                        cmd.Parameters.Add("Pos", OdbcType.VarChar).Value = Position;
                        cmd.Parameters.Add("Bestellnummer", OdbcType.VarChar).Value = Artikelnummer;
                        cmd.Parameters.Add("PBezeichnung", OdbcType.VarChar).Value = Bezeichnung;
                        cmd.Parameters.Add("PGruppe", OdbcType.VarChar).Value = DBNull.Value;  //Artikelgruppe
                        cmd.Parameters.Add("Revision", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("Anzahl", OdbcType.Double).Value = Menge;
                        if (!string.IsNullOrEmpty(Gutschein))
                        {
                            cmd.Parameters.Add("EK", OdbcType.Double).Value = 0;
                        }
                        else
                        {
                            cmd.Parameters.Add("EK", OdbcType.Double).Value = PreisEK;
                        }
                        cmd.Parameters.Add("Preis", OdbcType.Double).Value = Preis;
                        cmd.Parameters.Add("Rabatt", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Aufschlag", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Rabatt2", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Rabatt3", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("RabattG", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Preiseinheit", OdbcType.Double).Value = 1;
                        // GEK is the total purchase cost, for example Menge 3 × PreisEK 4.5 =
                        // 13.5. It is 0 whenever a voucher text is given.
                        cmd.Parameters.Add("GEK", OdbcType.Double).Value = string.IsNullOrEmpty(Gutschein) ? Menge * PreisEK : 0;
                        cmd.Parameters.Add("RabattEK", OdbcType.Double).Value = DBNull.Value;
                        // GPreis is the undiscounted line total, for example 3 × 9.99 = 29.97. It
                        // is computed the same way for voucher lines.
                        cmd.Parameters.Add("GPreis", OdbcType.Double).Value = Menge * Preis;
                        cmd.Parameters.Add("Liefertermin", OdbcType.Date).Value = DBNull.Value;
                        cmd.Parameters.Add("Lagerdatum", OdbcType.Date).Value = DBNull.Value;
                        cmd.Parameters.Add("Lieferanzahl", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Frei1", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("Frei2", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("Frei3", OdbcType.VarChar).Value = DBNull.Value;
                        // With Preiseinheit and Faktor both 1, Preis is a price per single unit.
                        cmd.Parameters.Add("Faktor", OdbcType.Double).Value = 1;
                        cmd.Parameters.Add("Provision", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = Mitarbeiter;
                        cmd.Parameters.Add("Rueckstand", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("SONDERUST", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("WARE1", OdbcType.Int).Value = 0;
                        cmd.Parameters.Add("WARE2", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("WARE3", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("WARE4", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("WARE5", OdbcType.Int).Value = DBNull.Value;
                        cmd.Parameters.Add("Projekt", OdbcType.Date).Value = DBNull.Value;
                        cmd.Parameters.Add("STBuchen", OdbcType.TinyInt).Value = DBNull.Value;
                        cmd.Parameters.Add("Gedruck", OdbcType.TinyInt).Value = DBNull.Value;
                        cmd.Parameters.Add("VEAnzahl", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("VEEinheit", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("VEInhalt", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("PBestand", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("PPreis", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("VIPreis", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("Kommissioniert", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("BE_LI_AB", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("BE_LI_Menge", OdbcType.Double).Value = DBNull.Value;
                        cmd.Parameters.Add("BE_Termin", OdbcType.Date).Value = DBNull.Value;
                        cmd.Parameters.Add("Intra", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("Intra_Land", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("ReverseCharge", OdbcType.TinyInt).Value = 0;
                        cmd.Parameters.Add("Auswertung", OdbcType.VarChar).Value = DBNull.Value;
                        cmd.Parameters.Add("Wiedervorlage", OdbcType.Date).Value = DBNull.Value;
                        // The Update column takes the client clock, unlike the document inserts,
                        // which use the server clock.
                        cmd.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;
                        if (!string.IsNullOrEmpty(Gutschein)) { cmd.Parameters.Add("Zusatztext1", OdbcType.Text).Value = Gutschein; }
                        else { cmd.Parameters.Add("Zusatztext1", OdbcType.Text).Value = DBNull.Value; }
                        cmd.Parameters.Add("Zusatztext2", OdbcType.Text).Value = DBNull.Value;
                        cmd.Parameters.Add("Bemerkung", OdbcType.Text).Value = DBNull.Value;
                        // The connection opens only after every parameter is bound, so the
                        // connection stays closed if parameter setup throws.
                        conn.Open();
                        // The new id is fetched only when the insert reported at least one
                        // affected row.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            // Both @@IDENTITY and LAST_INSERT_ID() are scoped to the session, so
                            // the query must run on this same open connection before it closes.
                            using (OdbcCommand cmdLastID = new OdbcCommand(Type == 0 ? "SELECT @@IDENTITY" : "SELECT LAST_INSERT_ID()", conn))
                            {
                                // If the identity query yields DBNull, Convert.ToInt32 throws, the
                                // error is logged, and 0 is returned.
                                int lastInsertID = Convert.ToInt32(cmdLastID.ExecuteScalar());
                                lastID = lastInsertID;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // If the failure came from the identity query, the row is already inserted even
                // though 0 is returned.
                MyFunctions.LogError(e.Message, "Insert_Positionen");
            }
            return lastID;
        }
        /// <summary>
        /// Attaches a file to an address rather than to an order. The caller supplies the title,
        /// and the employee comes from the UstIDCheck INI section. int.Parse on Adresse runs
        /// outside the try block, so a non-numeric address throws to the caller.
        /// </summary>
        public static bool Insert_UstIDCheck_to_Dokument_Table(string Adresse, string Title, string FileName)
        {
            bool erg = false;
            // A zero or negative address, or an empty file name, returns false; a missing file
            // returns false on the next line.
            if (int.Parse(Adresse) > 0 && FileName != "")
            {
                if (!File.Exists(FileName)) { return erg; }
                int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
                int Mitarbeiter = int.Parse(MyFunctions.Get_InI("UstIDCheck", "Mitarbeiter", "-99", MyFunctions.Sysini));
                // Uses the shared connection string as currently set.
                OdbcConnection con = new OdbcConnection(DatabaseConnectionString);
                try
                {
                    // Same insert as the order attachment without the Auftrag column, so it has
                    // six positional placeholders.
                    string InsertDokument = Type == 0
                      ? "INSERT INTO [dokument] ([Adresse], [Titel], [Dateiname], [Mitarbeiter], [Art], [Autor], [Erfasst], [Uhrzeit], [Geändert]) VALUES (?, ?, ?, ?, ?, ?, GETDATE(), GETDATE(), GETDATE())"
                      : "INSERT INTO `dokument` (`Adresse`, `Titel`, `Dateiname`, `Mitarbeiter`, `Art`, `Autor`, `Erfasst`, `Uhrzeit`, `Geändert`) VALUES (?, ?, ?, ?, ?, ?, now(), now(), now())";

                    OdbcCommand cmd = new OdbcCommand(InsertDokument, con);
                    con.Open();
                    // The string Adresse is converted to Int when the command executes.
                    cmd.Parameters.Add("Adresse", OdbcType.Int).Value = Adresse;
                    cmd.Parameters.Add("Titel", OdbcType.VarChar).Value = Title;
                    cmd.Parameters.Add("Dateiname", OdbcType.VarChar).Value = FileName;
                    cmd.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = Mitarbeiter;
                    cmd.Parameters.Add("Art", OdbcType.SmallInt).Value = 1;
                    cmd.Parameters.Add("Autor", OdbcType.VarChar).Value = MyFunctions.PKtName;
                    cmd.ExecuteNonQuery();
                    con.Close();
                    // True means the execute did not throw; the row count is not checked.
                    erg = true;
                }
                catch (Exception ex)
                {
                    MyFunctions.LogError(ex.Message, "Insert_UstIDCheck_to_Dokument_Table");
                }
                finally { con.Close(); }
            }
            return erg;
        }

        /// <summary>
        /// Adds one price-tier row for an article. Staffel goes into VK. There is no input check,
        /// and any conversion or database error is logged and gives false.
        /// </summary>
        public static bool Insert_Vk_Staffel(string ArtikelID, int Staffel, string Menge, double Preis)
        {
            bool erg = false;
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
            // Uses the shared connection string as currently set.
            OdbcConnection con = new OdbcConnection(DatabaseConnectionString);
            try
            {
                string insertStaffel = Type == 0
                  ? "INSERT INTO [vk_staffel] ([Artikel], [VK], [Menge], [Preis], [Update]) VALUES (?, ?, ?, ?, GETDATE())"
                  : "INSERT INTO `vk_staffel` (`Artikel`, `VK`, `Menge`, `Preis`, `Update`) VALUES (?, ?, ?, ?, now())";
                OdbcCommand cmd = new OdbcCommand(insertStaffel, con);
                con.Open();
                // ArtikelID and Menge are strings bound to Int and Double parameters and are
                // converted at execution, so malformed text fails in ExecuteNonQuery.
                cmd.Parameters.Add("Artikel", OdbcType.Int).Value = ArtikelID;
                cmd.Parameters.Add("VK", OdbcType.Int).Value = Staffel;
                cmd.Parameters.Add("Menge", OdbcType.Double).Value = Menge;
                cmd.Parameters.Add("Preis", OdbcType.Double).Value = Preis;


                cmd.ExecuteNonQuery();
                con.Close();
                erg = true;
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Insert_Vk_Staffel");
            }
            finally { con.Close(); }
            // False only when an exception was caught and logged.
            return erg;

        }
        /// <summary>
        /// Decides from the reader's current row whether an article counts as an internet product.
        /// The reader must already be positioned by Read. The result starts true, and any one of
        /// three values turns it false: internet "0", Lieferbar "0" or Gesperrt "1". NULL or empty
        /// values never block. For example, internet 1, Lieferbar 0 and Gesperrt 0 gives false.
        /// </summary>
        public static bool IsInternetProdukt(OdbcDataReader reader)
        {
            bool erg = true;
            try
            {
                // GetOrdinal throws for a missing column. The empty catch then returns true and
                // skips every later check, so a row without internet is never tested for Lieferbar
                // or Gesperrt.
                int spalte = reader.GetOrdinal("internet");
                if (!reader.IsDBNull(spalte))
                {
                    if (reader["internet"].ToString() != "")
                    {
                        string ax = reader["internet"].ToString();
                        if (ax == "0")
                        {
                            return false;
                        }
                    }
                }

                spalte = reader.GetOrdinal("Lieferbar");
                if (!reader.IsDBNull(spalte) && reader["Lieferbar"].ToString() != "")
                {
                    string ax = reader["Lieferbar"].ToString();
                    if (ax == "0")
                    {
                        return false;
                    }
                }

                //'Artikel ist gesperrt?
                spalte = reader.GetOrdinal("Gesperrt");
                // Only the exact text "1" blocks, so any other non-empty value leaves the article
                // visible.
                if (!reader.IsDBNull(spalte) && reader["Gesperrt"].ToString() != "")
                {
                    string ax = reader["Gesperrt"].ToString();
                    if (ax == "1")
                    {
                        return false;
                    }
                }
            }
            catch { }
            return erg;
        }
        /// <summary>
        /// True means the update should run. Either value being blank or whitespace gives true.
        /// Both values must match yyyy-MM-dd HH:mm:ss exactly in the invariant culture; a value
        /// with milliseconds or a T separator fails to parse and also gives true. Equal timestamps
        /// give false, because the comparison is strict.
        /// </summary>
        public static bool IsUpdateMoreRecent(string updateValue, string markerValue)
        {
            if (string.IsNullOrWhiteSpace(updateValue) || string.IsNullOrWhiteSpace(markerValue))
                return true;

            DateTime updateDate;
            bool updateParsed = DateTime.TryParseExact(updateValue, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out updateDate);

            DateTime markerDate;
            bool markerParsed = DateTime.TryParseExact(markerValue, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out markerDate);

            if (!updateParsed || !markerParsed)
                return true; // Wenn das Format nicht stimmt, Update durchführen
            return updateDate > markerDate;
        }
        /// <summary>
        /// Despite the parameter order, the result is true when LastUpdate is later than
        /// MarkerValue; equal values give false. An empty or unparsable value gives true. TryParse
        /// uses the current culture, so the accepted formats depend on the machine's settings,
        /// unlike the fixed format in IsUpdateMoreRecent.
        /// </summary>
        public static bool IsMarkerValueMoreRecent(string MarkerValue, string LastUpdate)
        {
            if (string.IsNullOrEmpty(LastUpdate) || string.IsNullOrEmpty(MarkerValue))
            {
                return true;
            }

            if (DateTime.TryParse(LastUpdate, out DateTime dateLastUpdate) &&
                DateTime.TryParse(MarkerValue, out DateTime dateMarkerValue))
            {
                return dateLastUpdate > dateMarkerValue;
            }
            else
            {
                return true;
            }
        }
        /// <summary>
        /// Treats a connection as an AFS database when both probes return rows. serverType 0 uses
        /// bracket quoting, and any other value uses backticks. Every failure is logged and yields
        /// false.
        /// </summary>
        public static bool IstAFSDatenbank(string testConnectionString, int serverType)
        {
            // Überprüfen, ob der Connection-String leer oder null ist
            if (string.IsNullOrEmpty(testConnectionString))
            {
                MyFunctions.LogError("Die angegebene Verbindungszeichenfolge ist leer oder null.", "IstAFSDatenbank");
                return false;
            }

            // Counts the probes that returned at least one row; both must count.
            int keywordCount = 0;

            try
            {
                using (OdbcConnection testConnection = new OdbcConnection(testConnectionString))
                {
                    testConnection.Open();

                    // Abfrage für das Mandanten-Keyword
                    string queryMandant = serverType == 0
                        ? $"SELECT * FROM [Mandant]"
                        : $"SELECT * FROM `mandant`";

                    // An existing but empty Mandant table adds nothing, so the database is then
                    // rejected.
                    using (OdbcCommand command = new OdbcCommand(queryMandant, testConnection))
                    {
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows) keywordCount++;
                        }
                    }

                    // Abfrage für das Auftrags-Keyword
                    string queryAuftrag = serverType == 0
                        ? $"SELECT COUNT(Auftrag) AS Auftrag FROM [Auftrag]"
                        : $"SELECT COUNT(`auftrag`) AS Auftrag FROM `auftrag`";

                    // COUNT always returns one row, even for an empty table, so this probe adds
                    // one whenever the table exists. A missing table throws an OdbcException
                    // instead.
                    using (OdbcCommand command = new OdbcCommand(queryAuftrag, testConnection))
                    {
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows) keywordCount++;
                        }
                    }
                }

                // Erfolgsüberprüfung: Beide Abfragen müssen erfolgreich sein
                return keywordCount >= 2;
            }
            catch (OdbcException ex)
            {
                // Allgemeiner Fehlerbericht, enthält Details zur Datenbankfehlermeldung
                MyFunctions.LogError("Datenbankfehler: " + ex.Message, "IstAFSDatenbank");
                return false;
            }
            catch (Exception ex)
            {
                // Allgemeiner Fehlerbericht für andere Ausnahmen
                MyFunctions.LogError("Ein unerwarteter Fehler ist aufgetreten: " + ex.Message, "IstAFSDatenbank");
                return false;
            }
        }

        /// <summary>
        /// Rejects a name containing any of the five words as a case-insensitive substring. For
        /// example, Auftragsbestaetigung.pdf contains auftrag and gives false, while Preisliste.pdf
        /// gives true. A null name throws NullReferenceException.
        /// </summary>
        public static bool IstGueltigerDateiname(string dateiName)
        {
            string[] zuPruefendeBegriffe = { "rechnung", "lieferschein", "bestellung", "angebot", "auftrag" };

            foreach (string begriff in zuPruefendeBegriffe)
            {
                if (dateiName.ToLower().Contains(begriff))
                {
                    return false;
                }
            }

            return true;
        }
        /// <summary>
        /// Recognizes the source database by two tables, ivg_artikel and ivg_adressen, each of
        /// which must hold at least one row. An empty or missing table, or any exception, gives
        /// false after logging.
        /// </summary>
        public static bool IstSourceDatenbank(string testConnectionString, int serverType)
        {
            // Überprüfen, ob der Connection-String leer oder null ist
            if (string.IsNullOrEmpty(testConnectionString))
            {
                MyFunctions.LogError("Die angegebene Verbindungszeichenfolge ist leer oder null.", "IstSourceDatenbank");
                return false;
            }

            int keywordCount = 0;

            try
            {
                using (OdbcConnection testConnection = new OdbcConnection(testConnectionString))
                {
                    testConnection.Open();

                    // Abfrage der Artikeltabelle
                    string queryMandant = serverType == 0
                        ? "SELECT * FROM [ivg_artikel]"
                        : "SELECT * FROM `ivg_artikel`";
                    // The reader is disposed right after HasRows, so no row data is read.
                    using (OdbcCommand command = new OdbcCommand(queryMandant, testConnection))
                    {
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows) keywordCount++;
                        }
                    }

                    // Abfrage der Adressentabelle
                    string queryAuftrag = serverType == 0
                        ? "SELECT * FROM [ivg_adressen]"
                        : "SELECT * FROM `ivg_adressen`";
                    using (OdbcCommand command = new OdbcCommand(queryAuftrag, testConnection))
                    {
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows) keywordCount++;
                        }
                    }
                }

                // Erfolgsüberprüfung: Beide Abfragen müssen erfolgreich sein
                return keywordCount >= 2;
            }
            catch (OdbcException ex)
            {
                // ODBC errors are logged with an ODBC prefix, other errors unprefixed; both give
                // false.
                MyFunctions.LogError("ODBC " + ex.Message, "IstSourceDatenbank");
                return false;
            }
            catch (Exception ex)
            {
                // Allgemeiner Fehlerbericht für andere Ausnahmen
                MyFunctions.LogError(ex.Message, "IstSourceDatenbank");
                return false;
            }
        }

        /// <summary>
        /// Extracts {table.column} placeholders in order of appearance, keeping duplicates. An
        /// optional tbl_ prefix, in any letter case, is dropped from the table name. The table runs
        /// up to the first dot, and the column may contain further dots. For example,
        /// "{tbl_artikel.Bezeichnung} {a.b.c}" yields (artikel, Bezeichnung) and (a, b.c). No match
        /// gives an empty list; null input throws.
        /// </summary>
        public static List<(string table, string column)> ParseTableColumn(string input)
        {
            // Liste zum Speichern der Ergebnisse
            var resultList = new List<(string table, string column)>();
            // Verwenden Sie einen regulären Ausdruck, um Tabellen- und Spaltennamen aus dem Eingabestring zu extrahieren.
            MatchCollection matches = Regex.Matches(input, @"\{(tbl_)?([^.]+)\.([^}]+)\}", RegexOptions.IgnoreCase);

            // Iterieren Sie über die gefundenen Übereinstimmungen
            foreach (Match match in matches)
            {
                // Überprüfen Sie, ob genügend Gruppen vorhanden sind, um sicherzustellen, dass das Format korrekt ist.
                if (match.Groups.Count == 4)
                {
                    // Der Tabellenname ist in der zweiten erfassten Gruppe gespeichert.
                    string table = match.Groups[2].Value;

                    // Der Spaltenname ist in der dritten erfassten Gruppe gespeichert.
                    string column = match.Groups[3].Value;

                    // Fügen Sie das Ergebnis als Tupel zur Liste hinzu
                    resultList.Add((table, column));
                }
            }

            // Geben Sie die Ergebnisliste zurück
            return resultList;
        }
        /// <summary>
        /// Inserts searchStrg2 on its own line before the first occurrence of searchStrg1. This
        /// happens only when searchStrg2 appears nowhere yet, and only when the text before that
        /// occurrence has as many &lt;div as &lt;/div&gt;. Otherwise input stays unchanged.
        /// Example: "&lt;div&gt;a&lt;/div&gt;&lt;h2&gt;X" with "&lt;h2&gt;" and "&lt;hr&gt;"
        /// becomes "&lt;div&gt;a&lt;/div&gt;&lt;hr&gt;\r\n&lt;h2&gt;\r\nX".
        /// </summary>
        static void ProcessText(ref String input, string searchStrg1, string searchStrg2)
        {
            // Contains is case-sensitive here, while the div counting ignores case.
            if (input.Contains(searchStrg1) && !input.Contains(searchStrg2))
            {
                // Splitting with a count of 2 keeps every later occurrence of searchStrg1 inside
                // result[1].
                string[] result = input.Split(new string[] { searchStrg1 }, 2, StringSplitOptions.None);
                // Überprüfen, ob die Anzahl der öffnenden und schließenden divs gleich ist
                int openingdivs = Regex.Matches(result[0], "<div", RegexOptions.IgnoreCase).Count;
                int closingdivs = Regex.Matches(result[0], "</div>", RegexOptions.IgnoreCase).Count;
                if (openingdivs == closingdivs)
                {
                    input = result[0] + searchStrg2 + "\r\n" + searchStrg1 + "\r\n" + result[1];
                }
            }
        }

        /// <summary>
        /// Deletes repeated vk_staffel rows of one article that share vk, menge and preis. Type 0
        /// keeps the lowest zaehler in each group, and any other Type keeps the highest. Example:
        /// zaehler 5, 8 and 9 with equal values delete 8 and 9 under Type 0, but 5 and 8 otherwise.
        /// </summary>
        public static void RemoveDuplicateRows(string artikelNummer)
        {
            // Returns silently when the shared connection string is not set.
            if (String.IsNullOrEmpty(DatabaseConnectionString)) { return; }
            string connectionString = DatabaseConnectionString;
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", MyFunctions.Sysini));
            try
            {
                string query;
                // ROW_NUMBER restarts at 1 for each vk/menge/preis group in zaehler order, so
                // every row numbered above 1 is a later duplicate.
                if (Type == 0) { query = "SELECT zaehler, ROW_NUMBER() OVER(PARTITION BY vk, menge, preis ORDER BY zaehler) AS RowNum " +
                        " FROM [vk_staffel] " +
                        " WHERE [artikel] = ?";
                }
                else
                {
                    // Selects only the rows to delete: every zaehler that is not the group
                    // maximum.
                    query = "SELECT zaehler FROM `vk_staffel` WHERE `artikel` = ?" +
                        " AND `zaehler` NOT IN (SELECT MAX(zaehler) FROM `vk_staffel` WHERE `artikel` = ?" +
                        "  GROUP BY `vk`, `menge`, `preis` )";
                }
                using (OdbcConnection connection = new OdbcConnection(connectionString))
                {
                    connection.Open();
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        command.Parameters.Add("artikel", OdbcType.VarChar).Value = artikelNummer;
                        if (Type != 0)
                        {
                            // The subquery's second placeholder needs its own positional parameter
                            // carrying the same value.
                            command.Parameters.Add("artikel2", OdbcType.VarChar).Value = artikelNummer;
                        }
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                                while (reader.Read())
                                {
                                    if (Type == 0)
                                    {
                                        // ROW_NUMBER returns a 64-bit value, which Convert.ToInt64
                                        // handles regardless of the exact boxed type.
                                        if (Convert.ToInt64(reader["RowNum"]) > 1)
                                        {
                                            // The delete runs on the same connection while the
                                            // reader is still open. The unboxing cast needs
                                            // zaehler to arrive as a 32-bit integer; otherwise it
                                            // throws, and the general catch logs it.
                                            DeleteRow((int)reader["zaehler"], connection);
                                        }
                                    }
                                    else
                                    {
                                        DeleteRow((int)reader["zaehler"], connection);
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
                // Rows deleted before an error stay deleted; the rest of the duplicates remain.
                MyFunctions.LogError("ODBC Error: " + ex.Message, "RemoveDuplicateRows");
            }
            catch (Exception ex)
            {
                MyFunctions.LogError("Error: " + ex.Message, "RemoveDuplicateRows");
            }
        }
    }
}
