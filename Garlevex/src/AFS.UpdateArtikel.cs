/*
 * Writes article master data, prices, extra fields and advertising text (Werbetext1) into the AFS
 * artikel table over ODBC, and rebuilds document-link blocks inside that text. Each database
 * method reads the database type from the ini. In the SQL written here, 0 selects bracket quoting
 * with GETDATE(), and any other value selects backticks with now(). Values are bound to positional
 * ? placeholders. Several methods assign the shared static DatabaseConnectionString through
 * Create_AFS_ConnectionStrg, but Update_AFS_Werbetext only reads it, so one of those calls must
 * have run first. The two document methods walk matching articles with a reader, build link HTML
 * through Generate_Links_From_Dokuments, write each result through Update_AFS_Werbetext, and poll
 * an optional ManualResetEvent between rows.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.Text.RegularExpressions;
using System.Threading;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Reads one article row and compares its EAN, manufacturer, net weight and gross weight
        /// with the given strings. Each field that differs gets its own UPDATE on the same open
        /// connection. If any of those updates hit a row, the Update column is then stamped. No
        /// transaction is used, so updates that already ran stay in place if a later step throws.
        /// </summary>
        public static bool Update_AFS_Artikel_Fegime(string ArtikelID, string Hersteller, string eannummer, string bruttogewicht, string nettogewicht)
        {
            // Nothing in this method sets this to true, so the result at the end is decided by
            // updateDB alone.
            var changesmade = false;
            // Becomes true as soon as any field UPDATE reports an affected row. It both gates the
            // timestamp update and forms the return value.
            var updateDB = false;

            // Also overwrites the shared static connection string that Update_AFS_Werbetext later
            // reads. An empty result skips all work and the method returns false.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                // The ternaries below only test for 0. Any other number, not just 1, selects the
                // MySQL spelling.
                var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1")); // 0 = mssql || 1 = Mysql
                using (OdbcConnection myAccessConn = new OdbcConnection(DatabaseConnectionString))
                {
                    try
                    {
                        // Only rows whose Art is null or 0 are found. An article with another Art
                        // value leaves the method returning false without touching anything.
                        var selstrg = (_databaseType == 0 ? "SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [artikel] = ?" : "SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `artikel` = ?");
                        using (OdbcCommand cmdsel = new OdbcCommand(selstrg, myAccessConn))
                        {
                            // The ID is bound here as the raw string, while every UPDATE below
                            // converts it with Convert.ToInt32.
                            cmdsel.Parameters.Add(new OdbcParameter("ArtikelIDParam", ArtikelID));

                            myAccessConn.Open();
                            using (OdbcDataReader reader = cmdsel.ExecuteReader())
                            {
                                // With no matching row the whole block is skipped and the
                                // connection is closed with updateDB still false.
                                if (reader.HasRows)
                                {

                                    Console.WriteLine(selstrg + Environment.NewLine + " enthält Datensätze");

                                    // Only the first row is read. If the ID somehow matched
                                    // several rows, the rest are ignored.
                                    if (reader.Read())
                                    {
                                        // DBNull is not a string, so a null column becomes "" and
                                        // can still be compared with the incoming value.
                                        string eannoDB = (reader["EANNummer"] as string) ?? "";
                                        string herstellerDB = (reader["Hersteller"] as string) ?? "";
                                        // The as double? cast yields null for DBNull and for any
                                        // value not boxed as a double, for example a decimal
                                        // column. In both cases the database value is treated as
                                        // 0.0.
                                        double nettogewichtDB = (reader["Nettogewicht"] as double?) ?? 0.0;
                                        double bruttogewichtDB = (reader["Bruttogewicht"] as double?) ?? 0.0;
                                        // The updates below run on this connection, so the reader
                                        // is closed once its one row is read.
                                        reader.Close();
                                        // Parsed incoming weights. They stay 0.0 when the input is
                                        // not numeric.
                                        double nettogewichtInt = 0.00;
                                        double bruttogewichtInt = 0.00;

                                        // fehlerabfang falls der Wert einen Komma auffweist "0,12" und kein Punkt "0.12"
                                        if (MyFunctions.IsNumeric(nettogewicht))
                                        {
                                            nettogewichtInt = Convert.ToDouble(nettogewicht);
                                        }
                                        else
                                        {
                                            // Overwriting the string with "0" is what later
                                            // suppresses the net weight update. The check below
                                            // compares against the literal "0", so input "0.0"
                                            // would still write 0.
                                            nettogewicht = "0";
                                        }
                                        if (MyFunctions.IsNumeric(bruttogewicht))
                                        {
                                            bruttogewichtInt = Convert.ToDouble(bruttogewicht);
                                        }
                                        else
                                        {
                                            bruttogewicht = "0";
                                        }

                                        // An empty incoming EAN never clears the stored one. An
                                        // update runs only for a non-empty value that differs, for
                                        // example DB "400123" and input "400124".
                                        if (eannoDB != eannummer && eannummer != "")
                                        {
                                            var updstrg = (_databaseType == 0 ? "Update [artikel] set [EANNummer] = ? WHERE [Artikel] = ?" : "Update `artikel` set `EANNummer` = ? WHERE `Artikel` = ?");
                                            using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                            {
                                                cmd.Parameters.Add("EANNummer", OdbcType.VarChar).Value = eannummer;
                                                // A non-numeric ArtikelID throws here, before any
                                                // UPDATE runs. The exception is logged by the catch
                                                // below and the method returns false.
                                                cmd.Parameters.Add("ArtikelID", OdbcType.Int).Value = Convert.ToInt32(ArtikelID); ;

                                                if (cmd.ExecuteNonQuery() > 0)
                                                {
                                                    updateDB = true;
                                                }
                                            }
                                        }

                                        // Same rule as the EAN: an empty manufacturer never
                                        // overwrites the stored value.
                                        if (herstellerDB != Hersteller && Hersteller != "")
                                        {
                                            var updstrg = (_databaseType == 0 ? "Update [artikel] set [Hersteller] = ? WHERE [Artikel] = ?" : "Update `artikel` set `Hersteller` = ? WHERE `Artikel` = ?");
                                            using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                            {
                                                // The parameter name is not used for binding. ODBC
                                                // fills ? placeholders by position, so this first
                                                // parameter supplies the Hersteller value.
                                                cmd.Parameters.Add("EANNummer", OdbcType.VarChar).Value = Hersteller;
                                                cmd.Parameters.Add("ArtikelID", OdbcType.Int).Value = Convert.ToInt32(ArtikelID); ;

                                                if (cmd.ExecuteNonQuery() > 0)
                                                {
                                                    updateDB = true;
                                                }
                                            }
                                        }

                                        // The values are compared as exact doubles. With DB 1.5
                                        // and input "1.5" nothing is written. With DB 1.5 and
                                        // input "1.25" the column becomes 1.25.
                                        if (nettogewichtDB != nettogewichtInt && nettogewicht != "0")
                                        {
                                            var updstrg = (_databaseType == 0 ? "Update [artikel] set [Nettogewicht] = ? WHERE [Artikel] = ?" : "Update `artikel` set `Nettogewicht` = ? WHERE `Artikel` = ?");
                                            using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                            {
                                                cmd.Parameters.Add("Nettogewicht", OdbcType.Double).Value = nettogewichtInt;
                                                cmd.Parameters.Add("ArtikelID", OdbcType.Int).Value = Convert.ToInt32(ArtikelID); ;

                                                if (cmd.ExecuteNonQuery() > 0)
                                                {
                                                    updateDB = true;
                                                }
                                            }
                                        }

                                        // Mirrors the net weight branch: a non-numeric or literal
                                        // "0" input leaves the stored gross weight unchanged.
                                        if (bruttogewichtDB != bruttogewichtInt && bruttogewicht != "0")
                                        {
                                            var updstrg = (_databaseType == 0 ? "Update [artikel] set [Bruttogewicht] = ? WHERE [Artikel] = ?" : "Update `artikel` set `Bruttogewicht` = ? WHERE `Artikel` = ?");
                                            using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                            {
                                                cmd.Parameters.Add("Bruttogewicht", OdbcType.Double).Value = bruttogewichtInt;
                                                cmd.Parameters.Add("ArtikelID", OdbcType.Int).Value = Convert.ToInt32(ArtikelID); ;

                                                if (cmd.ExecuteNonQuery() > 0)
                                                {
                                                    updateDB = true;
                                                }
                                            }
                                        }

                                        // This runs only after at least one field update affected
                                        // a row, so articles with no change keep their old Update
                                        // timestamp.
                                        if (updateDB) // Triggern ->Sync CloudShopDB
                                        {
                                            // The timestamp comes from the database server clock,
                                            // through GETDATE() or now(), not from this machine.
                                            var updstrg = (_databaseType == 0 ? "Update [artikel] set [Update] = GETDATE() WHERE [Artikel] = ?" : "Update `artikel` set `Update` = now() WHERE `Artikel` = ?");
                                            using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                            {
                                                
                                                cmd.Parameters.Add("ArtikelID", OdbcType.Int).Value = Convert.ToInt32(ArtikelID);

                                                if (cmd.ExecuteNonQuery() > 0)
                                                {
                                                    // updateDB is already true on this path, so a result
                                                    // from this statement does not change the return
                                                    // value.
                                                    updateDB = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // The using block would also close the connection. This explicit close
                            // runs only when no exception occurred.
                            if (myAccessConn.State == ConnectionState.Open) myAccessConn.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Only the message is logged. If an exception hits after some field
                        // updates succeeded, updateDB remains true and the method still reports a
                        // change.
                        MyFunctions.LogError(ex.Message, "Update_AFS_Artikel_Fegime");
                    }
                }
            }

            // Because changesmade is never set, this returns true exactly when a field update
            // affected a row.
            if (updateDB)
            { return true; }
            return changesmade;
        }

        /// <summary>
        /// Compares an article's stored selling prices (and, with EKImport, its purchase price)
        /// with the given strings. It writes all of them in one UPDATE when any compared value
        /// differs. The method returns true only if that UPDATE affected a row.
        /// </summary>
        public static bool Update_AFS_Artikel_Preise(string ArtikelID, string EK, string VK1, string VK2, string VK3, string VK4, string Kosten, bool EKImport)
        {
            var changesmade = false;

            // Same shared connection string assignment as in the other update methods. An empty
            // value makes the method return false.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1")); // 0 = mssql || 1 = Mysql
                using (OdbcConnection myAccessConn = new OdbcConnection(DatabaseConnectionString))
                {
                    try
                    {
                        // Unlike the Fegime update, this select has no Art filter, so articles of
                        // every Art value can be repriced.
                        var selstrg = (_databaseType == 0 ? "SELECT * FROM [artikel] WHERE [artikel] = ?" : "SELECT * FROM `artikel` WHERE `artikel` = ?" );
                        using (OdbcCommand cmdsel = new OdbcCommand(selstrg, myAccessConn))
                        {
                            // Positional binding: this is the only ? in the select.
                            cmdsel.Parameters.Add(new OdbcParameter("ArtikelIDParam", ArtikelID));

                            myAccessConn.Open();
                            using (OdbcDataReader reader = cmdsel.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    Console.WriteLine(selstrg + Environment.NewLine + " enthält Datensätze");

                                    // Only the first matching row is compared.
                                    if (reader.Read())
                                    {
                                        // DBNull or a non-double column type reads as 0.0, so a
                                        // stored decimal price is treated as 0.0 and will always
                                        // differ from a non-zero input.
                                        double EKInt = (reader["EK"] as double?) ?? 0.0;
                                        double VK1Int = (reader["VK1"] as double?) ?? 0.0;
                                        double VK2Int = (reader["VK2"] as double?) ?? 0.0;
                                        double VK3Int = (reader["VK3"] as double?) ?? 0.0;
                                        double VK4Int = (reader["VK4"] as double?) ?? 0.0;
                                        double KostenInt = (reader["Kosten"] as double?) ?? 0.0;
                                        // The update below runs on this connection.
                                        reader.Close();

                                        // fehlerabfang falls der Wert einen Komma auffweist "0,12" und kein Punkt "0.12"
                                        if (!MyFunctions.IsNumeric(EK)) { EK = "0"; }
                                        if (!MyFunctions.IsNumeric(Kosten)) { Kosten = "0"; }
                                        if (!MyFunctions.IsNumeric(VK1)) { VK1 = "0"; }
                                        if (!MyFunctions.IsNumeric(VK2)) { VK2 = "0"; }
                                        if (!MyFunctions.IsNumeric(VK3)) { VK3 = "0"; }
                                        if (!MyFunctions.IsNumeric(VK4)) { VK4 = "0"; }



                                        KostenInt = Convert.ToDouble(Kosten);

                                        // Without EKImport only VK1 to VK4 are compared and
                                        // written, and EK stays untouched. With EKImport, EK is
                                        // compared and written as well.
                                        if (!EKImport)
                                        {
                                            // Each string is parsed again here with the current
                                            // culture, and the same parsing happens when the
                                            // parameters are filled.
                                            if (VK1Int != Convert.ToDouble(VK1) || VK2Int != Convert.ToDouble(VK2) || VK3Int != Convert.ToDouble(VK3) || VK4Int != Convert.ToDouble(VK4))
                                            {
                                                // The Update timestamp is set in the same statement,
                                                // so it changes only together with the prices.
                                                var updstrg = (_databaseType == 0 ? "Update [artikel] set [VK1] = ?, [VK2] = ?, [VK3] = ?, [VK4] = ?, [VK5] = ?, [Update] = GETDATE()  WHERE [Artikel] = ?" : "Update `artikel` set `VK1` = ?, `VK2` = ?, `VK3` = ?, `VK4` = ?, `VK5` = ?, `Update` = now()  WHERE `Artikel` = ?");
                                                using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                                {
                                                    // Parameters must follow the placeholder order VK1,
                                                    // VK2, VK3, VK4, VK5, then the ID.
                                                    cmd.Parameters.Add("VK1", OdbcType.Double).Value = Convert.ToDouble(VK1);
                                                    cmd.Parameters.Add("VK2", OdbcType.Double).Value = Convert.ToDouble(VK2);
                                                    cmd.Parameters.Add("VK3", OdbcType.Double).Value = Convert.ToDouble(VK3);
                                                    cmd.Parameters.Add("VK4", OdbcType.Double).Value = Convert.ToDouble(VK4);
                                                    // VK5 is written with the VK4 value, so after this
                                                    // update both columns hold the same price.
                                                    cmd.Parameters.Add("VK5", OdbcType.Double).Value = Convert.ToDouble(VK4);

                                                    // A non-numeric ArtikelID throws here. The exception
                                                    // is caught below and the method returns false.
                                                    cmd.Parameters.Add("ArtikelID", OdbcType.Int).Value = Convert.ToInt32(ArtikelID); ;

                                                    if (cmd.ExecuteNonQuery() > 0)
                                                    {
                                                        changesmade = true;
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // EK joins the comparison only in import mode. A
                                            // change to EK alone, with all VK values equal, is
                                            // enough to trigger the write.
                                            if (EKInt != Convert.ToDouble(EK) || VK1Int != Convert.ToDouble(VK1) || VK2Int != Convert.ToDouble(VK2) || VK3Int != Convert.ToDouble(VK3) || VK4Int != Convert.ToDouble(VK4))
                                            {
                                                var updstrg = (_databaseType == 0 ? "Update [artikel] set [EK] = ?, [VK1] = ?, [VK2] = ?, [VK3] = ?, [VK4] = ?, [VK5] = ?, [Update] = GETDATE()  WHERE [Artikel] = ?" : "Update `artikel` set `EK` = ?, `VK1` = ?, `VK2` = ?, `VK3` = ?, `VK4` = ?, `VK5` = ?, `Update` = now()  WHERE `Artikel` = ?");
                                                using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                                                {
                                                    cmd.Parameters.Add("EK", OdbcType.Double).Value = Convert.ToDouble(EK);
                                                    cmd.Parameters.Add("VK1", OdbcType.Double).Value = Convert.ToDouble(VK1);
                                                    cmd.Parameters.Add("VK2", OdbcType.Double).Value = Convert.ToDouble(VK2);
                                                    cmd.Parameters.Add("VK3", OdbcType.Double).Value = Convert.ToDouble(VK3);
                                                    cmd.Parameters.Add("VK4", OdbcType.Double).Value = Convert.ToDouble(VK4);
                                                    // As in the other branch, VK5 receives the VK4
                                                    // value.
                                                    cmd.Parameters.Add("VK5", OdbcType.Double).Value = Convert.ToDouble(VK4);
                                                    // In this branch the ID is bound as text without an
                                                    // integer conversion, so a non-numeric ID reaches
                                                    // the database instead of throwing.
                                                    cmd.Parameters.Add("ArtikelID", OdbcType.VarChar).Value = ArtikelID;

                                                    if (cmd.ExecuteNonQuery() > 0)
                                                    {
                                                        changesmade = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // This runs only on the success path. On an exception the using block
                            // closes the connection.
                            if (myAccessConn.State == ConnectionState.Open) myAccessConn.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        MyFunctions.LogError(ex.Message, "Update_AFS_Artikel_Preise");
                    }
                }
            }
            // False when the article is missing, nothing differs, the UPDATE hit no row, or an
            // exception was logged.
            return changesmade;
        }

        /// <summary>
        /// Sets one named column to a text value for every article in a comma-separated ID list.
        /// The column name and the ID list are placed directly into the SQL, so both are
        /// pattern-checked first.
        /// </summary>
        public static bool Update_AFS_Artikel_ZusatzFeld(string ArtikelID, string zusatzFeld, string Value)
        {
            var changesmade = false;

            // An empty or null connection string returns false before any input is checked.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString))
            {
                return false;
            }

            // If any input is empty, the method returns false without logging anything. A null
            // input passes this test and is handled by the checks below.
            if (ArtikelID != "" && zusatzFeld != "" && Value != "")
            {
                // Feldname und Artikelliste werden in die Abfrage eingesetzt und müssen daher geprüft sein
                if (zusatzFeld == null || !Regex.IsMatch(zusatzFeld, @"^\w+$") || !IsArtikelIdList(ArtikelID))
                {
                    // Rejected input is logged and nothing is executed.
                    MyFunctions.LogError("Ungültiger Feldname oder Artikelliste", "Update_AFS_Artikel_ZusatzFeld");
                    return false;
                }

                // Read only after validation, so rejected calls never touch the ini for the type.
                var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1")); // 0 = mssql || 1 = Mysql

                OdbcConnection myAccessConn = new OdbcConnection(DatabaseConnectionString);
                try
                {
                    // Example: zusatzFeld "Freifeld1" and ArtikelID "12, 15" give, for MySQL,
                    // Update `artikel` set `Freifeld1` = ? WHERE (`Artikel` IN (12, 15)). The
                    // Update timestamp is not touched here.
                    var updstrg = (_databaseType == 0 ? "Update [artikel] set [" + zusatzFeld + "] = ? WHERE ([Artikel] IN (" + ArtikelID + "))" : "Update `artikel` set `" + zusatzFeld + "` = ? WHERE (`Artikel` IN (" + ArtikelID + "))");
                    OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn);

                    myAccessConn.Open();
                    // There is only one placeholder, so the parameter name has no effect on
                    // binding.
                    cmd.Parameters.Add(zusatzFeld, OdbcType.VarChar).Value = Value;
                    cmd.ExecuteNonQuery();
                    myAccessConn.Close();

                    // Set once ExecuteNonQuery returns, even if the ID list matched no rows.
                    changesmade = true;

                }
                catch (Exception ex)
                {
                    MyFunctions.LogError(ex.Message, "Update_AFS_Artikel_ZusatzFeld");
                }
                finally
                {
                    // The finally block closes the connection on both paths. Closing an already
                    // closed connection has no further effect.
                    myAccessConn?.Close();
                }

            }

            return changesmade;
        }

        /// <summary>
        /// Writes the given HTML, passed through MyFunctions.CompressHtml, into Werbetext1 and
        /// stamps Update for every article in the ID list. It returns true once the statement has
        /// executed, whatever the row count.
        /// </summary>
        public static bool Update_AFS_Werbetext(string ArtikelID, string Value)
        {
            bool changesmade = false;

            // This method does not build the connection string. It uses whatever the last
            // Create_AFS_ConnectionStrg caller stored and returns false if that is empty. The ID
            // list is checked because it is concatenated into the SQL.
            if (string.IsNullOrEmpty(DatabaseConnectionString) || string.IsNullOrEmpty(ArtikelID) || !IsArtikelIdList(ArtikelID))
            {
                return false;
            }

            var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1")); // 0 = mssql || 1 = Mysql

            // It opens its own connection, which lets the document methods call it while their
            // reader is still open on a different connection.
            using (OdbcConnection myAccessConn = new OdbcConnection(DatabaseConnectionString))
            {
                try
                {
                    var updstrg = _databaseType == 0
                        ? "UPDATE [artikel] SET [Werbetext1] = ?, [Update] = GETDATE() WHERE ([Artikel] IN (" + ArtikelID + "))"
                        : "UPDATE `artikel` SET `Werbetext1` = ?, `Update` = now() WHERE (`Artikel` IN (" + ArtikelID + "))";

                    using (OdbcCommand cmd = new OdbcCommand(updstrg, myAccessConn))
                    {
                        myAccessConn.Open();

                        // The text is compressed first, so the stored value can differ from Value,
                        // and the callers' before and after comparisons are done on the
                        // uncompressed text.
                        cmd.Parameters.Add("Werbetext1", OdbcType.VarChar).Value = MyFunctions.CompressHtml(Value);

                        cmd.ExecuteNonQuery();
                        // After a successful execution the flag is set even when no row matched.
                        myAccessConn.Close();
                        changesmade = true;
                    }
                }
                catch (Exception ex)
                {
                    // On failure only the message is logged and false is returned.
                    MyFunctions.LogError(ex.Message, "Update_AFS_Werbetext");
                }
            }

            return changesmade;
        }

        // Prüft, ob der Text eine kommagetrennte Liste numerischer Artikel-IDs ist
        private static bool IsArtikelIdList(string artikelIds)
        {
            // Accepts one or more digit runs, each optionally in single quotes, separated by
            // commas with optional spaces. "12", "'12', 15" and " 3 ,4 " pass. "", "12," and "-3"
            // fail, and null fails before the regex is applied.
            return artikelIds != null && Regex.IsMatch(artikelIds, @"^\s*'?\d+'?(\s*,\s*'?\d+'?)*\s*$");
        }

        /// <summary>
        /// Overwrites all listed master-data columns of one article with the given values. The
        /// result is true only when the update changed a row.
        /// </summary>
        public static bool Update_Artikel(int ArtikelID, string Artikelnummer, string Bezeichnung, string Hersteller, double VK1, double VK2, double VK3, double VK4, double VK5, double EK, double Kosten, int Warengruppe = 1)
        {
            // Stays false unless the UPDATE reports at least one affected row.
            bool changesmade = false;
            // A local connection string is used here, so this method leaves the shared
            // DatabaseConnectionString unchanged.
            var connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionString)) return changesmade;

            var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1"));
            // The Mandant from the ini is written into the row, so this update also moves the
            // article to the configured Mandant.
            var _mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1"));

            // The parameters below are added in exactly this column order, with the ID for the
            // appended WHERE placeholder added last. When this list changes, the parameter
            // sequence must change with it.
            var _cols = "Artikelnummer,Bezeichnung,Mandant,Hersteller,Warengruppe,Kosten,EK,VK1,VK2,VK3,VK4,VK5,Update";

            try
            {
                using (OdbcConnection myAccessConn = new OdbcConnection(connectionString))
                {
                    // The WHERE column is written without quoting, so the same text is appended
                    // for both database types.
                    var updateQuery = GenerateUpdateQuery(_cols, "Artikel", _databaseType) + " WHERE Artikel = ?";
                    using (OdbcCommand cmd = new OdbcCommand(updateQuery, myAccessConn))
                    {
                        // Setze die Parameterwerte.
                        cmd.Parameters.Add("Artikelnummer", OdbcType.VarChar).Value = Artikelnummer;
                        cmd.Parameters.Add("Bezeichnung", OdbcType.VarChar).Value = Bezeichnung;
                        cmd.Parameters.Add("Mandant", OdbcType.Int).Value = _mandant;

                        // The literal "keiner" is stored as an empty manufacturer. Every other
                        // value is stored as given.
                        if (Hersteller == "keiner")
                        {
                            cmd.Parameters.Add("Hersteller", OdbcType.VarChar).Value = "";
                        }
                        else
                        {
                            cmd.Parameters.Add("Hersteller", OdbcType.VarChar).Value = Hersteller;
                        }

                        
                        // Warengruppe defaults to 1 when the caller omits it.
                        cmd.Parameters.Add("Warengruppe", OdbcType.Int).Value = Warengruppe;

                        cmd.Parameters.Add("Kosten", OdbcType.Double).Value = Kosten;
                        cmd.Parameters.Add("EK", OdbcType.Double).Value = EK;
                        cmd.Parameters.Add("VK1", OdbcType.Double).Value = VK1;
                        cmd.Parameters.Add("VK2", OdbcType.Double).Value = VK2;
                        cmd.Parameters.Add("VK3", OdbcType.Double).Value = VK3;
                        cmd.Parameters.Add("VK4", OdbcType.Double).Value = VK4;
                        cmd.Parameters.Add("VK5", OdbcType.Double).Value = VK5;

                        // Unlike the other updates in this class, the timestamp comes from this
                        // machine's clock, bound as a parameter, not from the database server.
                        cmd.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;

                        // Da "ArtikelID" in der WHERE-Klausel verwendet wird, fügen wir diesen als letzten Parameter hinzu.
                        cmd.Parameters.AddWithValue("@ArtikelID", ArtikelID);

                        // The connection opens only after all parameters are set, and it is
                        // disposed by the using block on every path.
                        myAccessConn.Open();

                        // A missing article leaves zero affected rows, so the result is false.
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            changesmade = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is logged and false is returned, because the failure happened before
                // changesmade could be set.
                MyFunctions.LogError(ex.Message, "Update_Artikel");
                return changesmade;
            }
            return changesmade;
        }

        // Ersetzt alle <div class="ivg-downloads"> ... </div> durch den übergebenen replaceTag
        public static string Reset_IvgDownloads_To_Default(string werbetext, string replaceTag = "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>")
        {
            // A null text comes back as "" and an empty text comes back unchanged, so callers
            // always get a non-null string.
            if (string.IsNullOrEmpty(werbetext)) return werbetext ?? "";

            // Definiere das Suchmuster für das Element
            string pattern = @"<div\s+class=""ivg-downloads"".*?>.*?</div>";

            // Führe die Ersetzung mit dem Suchmuster durch
            string result = Regex.Replace(
                                werbetext,
                                pattern,
                                replaceTag,
                                RegexOptions.IgnoreCase | RegexOptions.Singleline
                           );

            // The lazy .*?</div> stops at the first closing div. For example, <div
            // class="ivg-downloads"><div>a</div></div> becomes the replace tag followed by a
            // leftover </div>.
            return result;
        }

        /// <summary>
        /// Uses the same pattern and options as Reset_IvgDownloads_To_Default. The two patterns
        /// must stay identical so this check predicts whether a reset will replace anything.
        /// </summary>
        public static bool Contains_IvgDownloads(string werbetext)
        {
            // Null and empty text never contain the block.
            if (string.IsNullOrEmpty(werbetext)) return false;

            // Definiere das Suchmuster
            string pattern = @"<div\s+class=""ivg-downloads"".*?>.*?</div>";

            // Prüfe, ob das Muster im string vorhanden ist
            return Regex.IsMatch(werbetext, pattern, RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }

        /// <summary>
        /// For each web article of the configured Mandant whose advertising text contains the
        /// replace tag and for which Get_Not_Uploaded_Count returns more than zero, it first resets
        /// ivg-downloads blocks to the tag. It then swaps the tag for freshly generated document
        /// links. It returns how many articles were rewritten, and 0 when configuration is missing.
        /// </summary>
        public static int Update_New_Artikel_Dokuments(string ArtikelNummer = "", ManualResetEvent shutdownEvent = null)
        {
            var localfpt = MyFunctions.Get_InI("FTP", "Server", "");
            var localusername = MyFunctions.Get_InI("FTP", "Username", "");
            var localpassword = MyFunctions.Get_InI("FTP", "Passwort", "");
            int changesmade = 0;

            // Only the presence of the FTP settings is checked here, and any missing value ends
            // the run with 0.
            if (string.IsNullOrEmpty(localfpt) || string.IsNullOrEmpty(localusername) || string.IsNullOrEmpty(localpassword))
            {
                return changesmade;
            }
            // Vorbelegung der Laufwerke
            var _remoteDirectoryDMS = MyFunctions.Get_InI("DMS", "remoteDirectoryDMS", "");
            var localdirectory = MyFunctions.Get_InI("DMS", "localDirectoryDMS", "");

            var _docurl = MyFunctions.Get_InI("DMS", "DocUrl", "");
            // The DMS directories and the document URL must all be set, otherwise the method
            // returns 0.
            if (string.IsNullOrEmpty(localdirectory) || string.IsNullOrEmpty(_docurl) || string.IsNullOrEmpty(_remoteDirectoryDMS))
            {
                return changesmade;
            }

            // WaitOne(0) polls the event without blocking. A signalled event stops the run before
            // any database work.
            if (shutdownEvent != null && shutdownEvent.WaitOne(0))
            {
                // Ausstieg, wenn das Event signalisiert wurde
                return changesmade;
            }

            // The default tag is the same one Reset_IvgDownloads_To_Default inserts, so reset
            // blocks are found again by the tag search below.
            var replacetag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>");
            if (string.IsNullOrEmpty(replacetag)) return changesmade;

            // This also refreshes the shared connection string that Update_AFS_Werbetext reads
            // further down.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                using (OdbcConnection myAccessConn = new OdbcConnection(DatabaseConnectionString))
                {
                    // Start and end messages frame the run. An early return on shutdown skips the
                    // end message.
                    MyFunctions.AddPurMessage("Starte Anpassung Werbetext aus DMS");

                    try
                    {
                        myAccessConn.Open();
                        // Parsed inside the try, but only OdbcException is caught, so a
                        // non-numeric setting here leaves the method after the finally block
                        // closes the connection.
                        var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1")); // 0 = mssql || 1 = Mysql
                        var _mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1"));
                        // The marker column name is handed to Get_Not_Uploaded_Count for each
                        // article.
                        var _markerfield = MyFunctions.Get_InI("DMS", "MarkerField", "FREIFELD10");
                        // With an article number, only that number is considered. Otherwise all
                        // rows with Art null or 0, Internet = 1, the configured Mandant and the
                        // tag somewhere in Werbetext1 are selected.
                        var selstrg = (!string.IsNullOrEmpty(ArtikelNummer) ? (_databaseType == 0 ? "Select * from [artikel] WHERE COALESCE([Art],0) = 0 AND [Artikelnummer] = ? AND COALESCE([Internet], 0) = 1 AND [mandant] = ? and [Werbetext1] like ?" : "Select * from `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Artikelnummer` = ? AND COALESCE(`internet`, 0) = 1 AND `mandant` = ? and `Werbetext1` like ?") : (_databaseType == 0 ? "Select * from [artikel] WHERE COALESCE([Art],0) = 0 AND COALESCE([Internet], 0) = 1 AND [mandant] = ? and [Werbetext1] like ?" : "Select * from `artikel` WHERE COALESCE(`Art`,0) = 0 AND COALESCE(`internet`, 0) = 1 AND `mandant` = ? and `Werbetext1` like ?"));
                        using (OdbcCommand cmdsel = new OdbcCommand(selstrg, myAccessConn))
                        {
                            // Placeholders are filled by position, so the optional article number
                            // must come first, followed by Mandant and then the LIKE pattern.
                            if (!string.IsNullOrEmpty(ArtikelNummer))
                            {
                                cmdsel.Parameters.Add(new OdbcParameter("ArtikelIDParam", ArtikelNummer));
                            }

                            cmdsel.Parameters.Add(new OdbcParameter("MandantParam", _mandant));
                            // The tag is wrapped in % so the LIKE finds it anywhere in the text.
                            cmdsel.Parameters.Add(new OdbcParameter("ReplaceTagParam", "%" + replacetag + "%"));
                            using (OdbcDataReader reader = cmdsel.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {

                                    Console.WriteLine(selstrg + Environment.NewLine + " enthält Datensätze");

                                    // Lesen der Artikel in der Arikelliste
                                    while (reader.Read())
                                    {
                                        // Articles for which Get_Not_Uploaded_Count returns 0 or
                                        // less are skipped entirely.
                                        if (Get_Not_Uploaded_Count(reader["Artikel"].ToString(), _markerfield) > 0)
                                        {
                                            // prüfen ob im Text der Ersatztext enthalten ist.
                                            var werbetext1 = reader["Werbetext1"].ToString();

                                            // Only texts that contain an ivg-downloads block are
                                            // processed. A text that holds just the tag is left to
                                            // Update_Artikel_Dokuments.
                                            if (Contains_IvgDownloads(werbetext1))
                                            {
                                                // The block is replaced by the configured tag, so
                                                // the link insertion below has a single place to
                                                // target.
                                                var compare = Reset_IvgDownloads_To_Default(werbetext1, replacetag);

                                                if (compare.Contains(replacetag))
                                                {
                                                    // An empty result means no links were produced, and
                                                    // the article is left unchanged.
                                                    var autolistener = Generate_Links_From_Dokuments(reader["Artikel"].ToString(), shutdownEvent);
                                                    
                                                    if (autolistener != "")
                                                    {
                                                        // string.Replace swaps every occurrence of the tag,
                                                        // so a text that had both a reset block and an
                                                        // existing tag gets the links in both places.
                                                        var modifiedString = compare.Replace(replacetag, "<div>" + autolistener + "</div>");
                                                        MyFunctions.AddPurMessage(string.Format("Anpassung des Werbetextes für {0}", reader["Artikelnummer"]));
                                                        // The reader's Artikel value becomes a single-number
                                                        // list such as "4711", which passes the ID check
                                                        // inside Update_AFS_Werbetext. The write goes
                                                        // through that method's own connection.
                                                        if (Update_AFS_Werbetext(reader["Artikel"].ToString(), modifiedString))
                                                        {
                                                            // The count rises only when Update_AFS_Werbetext
                                                            // reports that its statement executed.
                                                            changesmade++;
                                                        }
                                                    }
                                                }
                                            }
                                            
                                        }
                                        // Ausstieg wenn der Thread signalisiert ist.
                                        if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                        {
                                            // Ausstieg, wenn das Event signalisiert wurde
                                            return changesmade;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (OdbcException ex)
                    {
                        // Only ODBC errors are caught and logged. The count of articles already
                        // rewritten is still returned.
                        MyFunctions.LogError(ex.Message, "Update_New_Artikel_Dokuments");
                    }
                    finally {
                        // The finally block also runs on the early shutdown return from inside the
                        // loop.
                        if(myAccessConn.State == ConnectionState.Open) myAccessConn.Close();
                    }
                    MyFunctions.AddPurMessage("Anpassung Werbetext aus DMS beendet");
                }
            }
            // The result is the number of articles written, which is not necessarily the number of
            // rows read.
            return changesmade;

        }

        /// <summary>
        /// Replaces the tag in the advertising text of matching web articles with freshly generated
        /// document links, then counts the articles written. Unlike Update_New_Artikel_Dokuments,
        /// it neither filters by Get_Not_Uploaded_Count nor resets ivg-downloads blocks, so it only
        /// acts on texts that already contain the tag.
        /// </summary>
        public static int Update_Artikel_Dokuments(string ArtikelNummer = "", ManualResetEvent shutdownEvent = null)
        {
            // prüfen ob die Verbindungseinstellungen verfügbar sind

            var localfpt = MyFunctions.Get_InI("FTP", "Server", "");
            var localusername = MyFunctions.Get_InI("FTP", "Username", "");
            var localpassword = MyFunctions.Get_InI("FTP", "Passwort", "");
            int changesmade = 0;

            // Missing FTP settings end the run with 0 before the database is touched.
            if (string.IsNullOrEmpty(localfpt) || string.IsNullOrEmpty(localusername) || string.IsNullOrEmpty(localpassword))
            {
                return changesmade;
            }
            // Vorbelegung der Laufwerke
            var _remoteDirectoryDMS = MyFunctions.Get_InI("DMS", "remoteDirectoryDMS", "");
            var localdirectory = MyFunctions.Get_InI("DMS", "localDirectoryDMS", "");

            var _docurl = MyFunctions.Get_InI("DMS", "DocUrl", "");
            // Missing DMS directories or document URL also end the run with 0.
            if (string.IsNullOrEmpty(localdirectory) || string.IsNullOrEmpty(_docurl) || string.IsNullOrEmpty(_remoteDirectoryDMS))
            {
                return changesmade;
            }

            var replacetag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>");
            // An empty configured tag would match every text, so the run stops instead.
            if (string.IsNullOrEmpty(replacetag)) return changesmade;

            // Ausstieg wenn der Thread signalisiert ist.
            if (shutdownEvent != null && shutdownEvent.WaitOne(0))
            {
                // Ausstieg, wenn das Event signalisiert wurde
                return changesmade;
            }



            // Refreshes the shared connection string that Update_AFS_Werbetext relies on for the
            // writes below.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                using (OdbcConnection myAccessConn = new OdbcConnection(DatabaseConnectionString))
                {
                    MyFunctions.AddPurMessage("Starte Anpassung Werbetext aus DMS");

                    try
                    {
                        myAccessConn.Open();
                        // As in the sibling method, a non-numeric setting raises an exception that
                        // is not caught here, and it propagates after the finally block.
                        var _databaseType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1")); // 0 = mssql || 1 = Mysql
                        var _mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1"));
                        // Same filter as in Update_New_Artikel_Dokuments. The placeholders run
                        // article number (only when given), then Mandant, then the LIKE pattern.
                        var selstrg = (!string.IsNullOrEmpty(ArtikelNummer) ? (_databaseType == 0 ? "Select * from [artikel] WHERE COALESCE([Art],0) = 0 AND [Artikelnummer] = ? AND COALESCE([Internet], 0) = 1 AND [mandant] = ? and [Werbetext1] like ?" : "Select * from `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Artikelnummer` = ? AND COALESCE(`internet`, 0) = 1 AND `mandant` = ? and `Werbetext1` like ?") : (_databaseType == 0 ? "Select * from [artikel] WHERE COALESCE([Art],0) = 0 AND COALESCE([Internet], 0) = 1 AND [mandant] = ? and [Werbetext1] like ?" : "Select * from `artikel` WHERE COALESCE(`Art`,0) = 0 AND COALESCE(`internet`, 0) = 1 AND `mandant` = ? and `Werbetext1` like ?"));
                        using (OdbcCommand cmdsel = new OdbcCommand(selstrg, myAccessConn))
                        {
                            if (!string.IsNullOrEmpty(ArtikelNummer))
                            {
                                cmdsel.Parameters.Add(new OdbcParameter("ArtikelIDParam", ArtikelNummer));
                            }
                            cmdsel.Parameters.Add(new OdbcParameter("MandantParam", _mandant));
                            cmdsel.Parameters.Add(new OdbcParameter("ReplaceTagParam", "%" + replacetag + "%"));

                            using (OdbcDataReader reader = cmdsel.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {

                                    Console.WriteLine(selstrg + Environment.NewLine + " enthält Datensätze");

                                    // Lesen der Artikel in der Arikelliste
                                    while (reader.Read())
                                    {

                                        // A null Werbetext1 becomes "" through ToString, so the
                                        // Contains check below simply fails for it.
                                        var werbetext1 = reader["Werbetext1"].ToString();

                                        // The ordinal, case-sensitive Contains check can reject a
                                        // row that the LIKE in SQL accepted under a
                                        // case-insensitive collation.
                                        if (werbetext1.Contains(replacetag))
                                        {
                                            // A signalled shutdown event is passed on, so link
                                            // generation can observe it too.
                                            var strg = Generate_Links_From_Dokuments(reader["Artikel"].ToString(), shutdownEvent);
                                        
                                            if (strg != "")
                                            {
                                                // Every occurrence of the tag is replaced with the
                                                // links wrapped in a plain div.
                                                var modifiedString = werbetext1.Replace(replacetag, "<div>" + strg + "</div>");
                                                if (modifiedString != werbetext1)
                                                {
                                                    MyFunctions.AddPurMessage(string.Format("Anpassung des Werbetextes für {0}", reader["Artikelnummer"]));
                                                    // Each article is written through its own connection
                                                    // in Update_AFS_Werbetext while this reader stays
                                                    // open.
                                                    if (Update_AFS_Werbetext(reader["Artikel"].ToString(), modifiedString))
                                                    {
                                                        changesmade++;
                                                    }
                                                }
                                            }
                                        }
                                        // Ausstieg wenn der Thread signalisiert ist.
                                        if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                        {
                                            // Ausstieg, wenn das Event signalisiert wurde
                                            return changesmade;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (OdbcException ex)
                    {
                        // Only ODBC errors are caught. The count gathered before the error is
                        // still returned after the end message.
                        MyFunctions.LogError(ex.Message, "Update_Artikel_Dokuments");
                    }
                    finally
                    {
                        // Closes the connection on every exit from the try, including the shutdown
                        // return inside the loop.
                        if (myAccessConn.State == ConnectionState.Open) myAccessConn.Close();
                    }
                    MyFunctions.AddPurMessage("Anpassung Werbetext aus DMS beendet");
                }
            }
            // The number of articles whose text was written, or 0 when the connection string is
            // empty.
            return changesmade;
        }
    }

}
