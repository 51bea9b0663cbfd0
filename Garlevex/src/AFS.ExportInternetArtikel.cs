/*
 * Copies article and document rows from the AFS source database into tables of a target database
 * over ODBC, and looks up a customer uid in that target. Both export methods stream the source
 * rows through one reader, ask the target whether a row with the same key exists, and then either
 * update that row when the source Update timestamp is newer or insert a new one. The UPDATE and
 * INSERT texts are built once per run from the target table's schema and reused, and their values
 * are taken from the source row by target column name. Both exports run synchronously and return
 * an already completed Task, and an optional event is polled after each processed row so a caller
 * can stop a run early.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Exports qualifying articles to the article table named in the INI (default
        /// privemex_artikel), matching rows on the Artikel column, and then deletes blocked
        /// articles from that table. Every path returns a completed Task, including the early exits
        /// and runs that ended in a logged ODBC failure.
        /// </summary>
        public static Task Export_To_Internet_Artikel(ManualResetEvent shutdownEvent = null)
        {          
          
            int count_row = 1;
            // The table name is placed inside backticks in every target statement, so it must be a
            // plain identifier.
            string privemexTable = MyFunctions.Get_InI(section: "Source-Database", key: "ArtikelTabelle", "privemex_artikel");
            string connectionStringAfs = Create_AFS_ConnectionStrg();
            string connectionStringTarget = Create_Source_ConnectionStrg();
            // An empty connection string ends the run before anything is opened, and only the
            // console gets a note; no start message is written.
            if (string.IsNullOrEmpty(connectionStringAfs))
            {
                Console.WriteLine("Die Quellverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            if (string.IsNullOrEmpty(connectionStringTarget))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            MyFunctions.AddPurMessage("Starte Export der Artikel ins Internet");

            // Only OdbcException is caught here. Other exceptions outside the per-row handlers,
            // such as a FormatException from int.Parse on a non-numeric INI value, leave the
            // method.
            try
            {
                // The source connection serves only the article reader. The target connection
                // serves the existence checks, timestamp reads and writes while that reader stays
                // open.
                using (OdbcConnection connection = new OdbcConnection(connectionStringAfs))
                {
                    using (OdbcConnection destinationConnection = new OdbcConnection(connectionStringTarget))
                    {
                        connection.Open();
                        destinationConnection.Open();

                        // A databaseType of 0 selects square-bracket identifier quoting for the
                        // source query, and any other number selects backticks. Mandant and
                        // Min-Warengruppe must parse as integers.
                        int databaseType = int.Parse(MyFunctions.Get_InI(section: "AFS-Database", key: "Type", Default: "1"));
                        int AFSmandant = int.Parse(MyFunctions.Get_InI(section: "AFS-Database", key: "Mandant", Default: "1"));
                        int minWG= int.Parse(MyFunctions.Get_InI(section: "Source-Database", key: "Min-Warengruppe", Default: "4"));

                        // Semicolon-separated Warengruppe values to skip, applied after the SQL
                        // filter as exact string matches. For example "7;12" skips rows whose
                        // Warengruppe text is "7" or "12". Entries are not trimmed, so "7; 12"
                        // would not skip group 12. An empty setting yields a single empty entry.
                        string excludedWGString = MyFunctions.Get_InI(section: "Source-Database", key: "Exclude-Warengruppe", "");
                        string[] excludedWGs = excludedWGString.Split(';');

                        // Keeps rows where Art is 0 or NULL, mandant equals the configured number
                        // as text, VK1 is above zero, Warengruppe is at least minWG, Gesperrt is 0
                        // or NULL, Bezeichnung and Artikelnummer are non-empty, and Update is set.
                        // The Update filter is what lets the source Update value be converted
                        // below without a DBNull check. Only integers from int.Parse are
                        // interpolated.
                        string query = databaseType == 0 ? $"SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [mandant] = '{AFSmandant}' AND [VK1] > 0 AND [Warengruppe] >= {minWG} AND COALESCE([Gesperrt], 0) = 0 AND COALESCE([Bezeichnung], '') <> '' AND COALESCE([Artikelnummer], '') <> '' AND [Update] IS NOT NULL" :
                                                           $"SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `mandant` = '{AFSmandant}' AND `VK1` > 0 AND `Warengruppe` >= {minWG} AND COALESCE(`Gesperrt`, 0) = 0 AND COALESCE(`Bezeichnung`, '') <> '' AND COALESCE(`Artikelnummer`, '') <> '' AND `Update` IS NOT NULL";
                        using (OdbcCommand command = new OdbcCommand(query, connection))
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            // Per-run cache shared by all rows. The flags record whether the
                            // statement texts and column lists exist yet. sql and AFSColumnInfos
                            // belong to the update path, and insertQuery and PRIVEMEXColumnInfos
                            // belong to the insert path. maxColumns caps both lists at 300
                            // columns.
                            bool updateStatementCreated = false;
                            bool insertStatementCreated = false;
                            StringBuilder sql = null;
                            string insertQuery = "";
                            List<ColumnDetail> AFSColumnInfos = null;
                            List<ColumnDetail> PRIVEMEXColumnInfos = null;
                            int maxColumns = 300;

                            // HasRows only guards the console note. An empty result goes straight
                            // on to the shutdown check and the delete step.
                            if (reader.HasRows)
                            {

                                Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");

                                while (reader.Read())
                                {
                                    // Rows with a NULL or excluded Warengruppe are skipped
                                    // silently. The shutdown poll sits inside this branch, so
                                    // skipped rows do not check the event.
                                    if (reader["Warengruppe"] != DBNull.Value)
                                    {
                                        string warengruppeLetters = reader["Warengruppe"].ToString();
                                        if (!excludedWGs.Contains(warengruppeLetters))
                                        {
                                            MyFunctions.AddPurMessage($"Verarbeite Artikelnummer: {reader["Artikelnummer"]}");
                                            count_row += 1;

                                            // The existence check is keyed on the source row's
                                            // Artikel column. Artikelnummer is only used for the
                                            // progress message.
                                            string countQuery = $"SELECT COUNT(*) FROM `{privemexTable}` WHERE `Artikel` = ?";

                                            int count = 0;
                                            using (OdbcCommand countCommand = new OdbcCommand(countQuery, destinationConnection))
                                            {
                                                // ODBC binds ? markers by position, so the parameter
                                                // name is only a label.
                                                countCommand.Parameters.Add(new OdbcParameter("@Artikel", reader["Artikel"]));
                                                count = Convert.ToInt32(countCommand.ExecuteScalar());
                                            }

                                            // Any positive count takes the update path. If the
                                            // target holds two rows with the same Artikel, the
                                            // UPDATE below rewrites both.
                                            if (count > 0)
                                            {
                                                string updateDateQuery = $"SELECT `Update` FROM `{privemexTable}` WHERE `Artikel` = ?";

                                                // afsUpdateDate holds the timestamp read from the
                                                // target table, and privemexUpdateDate holds the one
                                                // from the source row.
                                                DateTime afsUpdateDate;
                                                using (OdbcCommand updateDateCommand = new OdbcCommand(updateDateQuery, destinationConnection))
                                                {
                                                    updateDateCommand.Parameters.Add(new OdbcParameter("@Artikel", reader["Artikel"]));
                                                    // The stored Update value is compared as read, with its
                                                    // fractions of a second; NULL counts as older than any.
                                                    var updateDateResult = updateDateCommand.ExecuteScalar();
                                                    afsUpdateDate = updateDateResult == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(updateDateResult);
                                                }

                                                DateTime privemexUpdateDate = Convert.ToDateTime(reader["Update"]);

                                                // Only a strictly newer source timestamp triggers an
                                                // update. For example, source 10:15:30 against a
                                                // stored 10:15:00 updates, while equal values leave
                                                // the row alone.
                                                if (privemexUpdateDate > afsUpdateDate)
                                                {
                                                    try
                                                    {
                                                        // The statement is built on the first update of the
                                                        // run and reused afterwards. If building it throws,
                                                        // the flag stays false and the next update starts
                                                        // again from a fresh builder.
                                                        if (!updateStatementCreated)
                                                        {
                                                            sql = new StringBuilder("UPDATE `" + privemexTable + "` SET ");

                                                            //Hole die gesamten Spalteninformationen über einen abgefragten Datensatz
                                                            AFSColumnInfos = new List<ColumnDetail>();

                                                            // The column list comes from the target table's
                                                            // schema on the target connection, using each schema
                                                            // row's ColumnName and DataType. Type.GetType
                                                            // resolves full names such as System.String and
                                                            // yields null for a name it cannot resolve. That
                                                            // null then goes to GetOdbcType.
                                                            DataTable schemaTableAFS = GetSchema(privemexTable, destinationConnection);
                                                            int columnCount = 0;
                                                            foreach (DataRow row in schemaTableAFS.Rows)
                                                            {
                                                                // The parameter loop applies the same cap, so the
                                                                // number of ? markers and the number of bound values
                                                                // stay equal.
                                                                if (columnCount >= maxColumns)
                                                                {
                                                                    break;
                                                                }

                                                                string columnName = row["ColumnName"].ToString();
                                                                ColumnDetail col = new ColumnDetail
                                                                {
                                                                    ColumnName = columnName,
                                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                                };
                                                                AFSColumnInfos.Add(col);
                                                                // Every target column is listed, including Artikel
                                                                // itself, so the key is also rewritten with the
                                                                // source value.
                                                                sql.Append("`" + columnName + "` = ?,");

                                                          
                                                                columnCount++;
                                                            }
                                                            // Entfernen Sie das letzte Komma
                                                            sql.Length--;

                                                            // After the trailing comma is cut, target columns A
                                                            // and B give the text UPDATE `table` SET `A` = ?,`B`
                                                            // = ?, and the WHERE clause is appended per row.
                                                            updateStatementCreated = true;

                                                        }               

                                                        StringBuilder whereClause = null;
                                                       
                                                            // The key marker comes after all SET markers, so the
                                                            // key parameter must be the last one added.
                                                            whereClause = new StringBuilder(" WHERE `Artikel` = ?");
                                                        
                                                      
                                                        string updateQuery = sql.ToString() + whereClause.ToString();                                                        
                                                                                                              
                                                        using (OdbcCommand updateCommand = new OdbcCommand(updateQuery, destinationConnection))
                                                        {
                                                            // Adds one parameter per cached column, in the same
                                                            // order as the SET list. Each value is read from the
                                                            // source row by the target column name, so every
                                                            // target column must exist in the source SELECT *
                                                            // result. Otherwise the reader indexer throws
                                                            // IndexOutOfRangeException, which is logged below,
                                                            // and this row is not updated.
                                                            for (int i = 0; i < maxColumns && i < AFSColumnInfos.Count; i++)
                                                            {
                                                                OdbcType type = GetOdbcType(AFSColumnInfos[i].ColumnType);
                                                                OdbcParameter parameter;

                                                                // A TimeSpan is sent as HH:mm:ss text built from its
                                                                // Hours, Minutes and Seconds components. Days and
                                                                // fractions are dropped, so 1.02:03:04.5 becomes
                                                                // "02:03:04".
                                                                if (AFSColumnInfos[i].ColumnType == typeof(TimeSpan) && reader[AFSColumnInfos[i].ColumnName] is TimeSpan tSpan)
                                                                {
                                                                   
                                                                    string timeString = $"{tSpan.Hours:D2}:{tSpan.Minutes:D2}:{tSpan.Seconds:D2}";

                                                                    parameter = new OdbcParameter("@param" + i, OdbcType.VarChar)
                                                                    {
                                                                        Value = timeString
                                                                    };
                                                                }
                                                                else if (AFSColumnInfos[i].ColumnType == typeof(DateTime) && reader[AFSColumnInfos[i].ColumnName] is DateTime tDateTime)
                                                                {
                                                                    // DateTime values are bound explicitly as
                                                                    // OdbcType.DateTime rather than through GetOdbcType.
                                                                    parameter = new OdbcParameter("@param" + i, OdbcType.DateTime)
                                                                    {
                                                                        Value = tDateTime
                                                                    };
                                                                }
                                                                else
                                                                {
                                                                    // All other values use the OdbcType that GetOdbcType
                                                                    // gives for the column's .NET type. SQL NULL arrives
                                                                    // from the reader as DBNull.Value and is sent as
                                                                    // NULL.
                                                                    parameter = new OdbcParameter("@param" + i, type)
                                                                    {
                                                                        Value = reader[AFSColumnInfos[i].ColumnName] ?? DBNull.Value
                                                                    };
                                                                }

                                                                updateCommand.Parameters.Add(parameter);
                                                            }
                                                            // Binds to the final ? of the WHERE clause.
                                                            updateCommand.Parameters.Add(new OdbcParameter("@Artikel", reader["Artikel"]));
                                                            // The affected-row count is not checked.
                                                            updateCommand.ExecuteNonQuery();
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // A failed update is only logged. The loop goes on
                                                        // with the next row, and the cached statement stays
                                                        // in use.
                                                        MyFunctions.LogError("Fehler! Update Datensatz: " + ex.Message, "Export_To_Internet_Artikel");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // This path is reached when the target has no row
                                                // with this Artikel.
                                                try
                                                {
                                                    // insertQuery is assigned only after all columns are
                                                    // read. A failure while building therefore leaves
                                                    // the text empty and the flag false, and the next
                                                    // insert rebuilds both.
                                                    if (!insertStatementCreated)
                                                    {
                                                        // Herstellen der INSERT-Anweisung
                                                        StringBuilder insertSql = new StringBuilder("INSERT INTO `" + privemexTable + "` (");
                                                        StringBuilder placeholders = new StringBuilder("VALUES (");
                                                        PRIVEMEXColumnInfos = new List<ColumnDetail>();

                                                        // Dies gibt das Schema wieder
                                                        DataTable schemaTableAFS = GetSchema(privemexTable, destinationConnection);
                                                        int columnCount = 0;
                                                        foreach (DataRow row in schemaTableAFS.Rows)
                                                        {
                                                            // The name is read before the cap check, but the
                                                            // result matches the update loop: at most 300
                                                            // columns are taken.
                                                            string columnName = row["ColumnName"].ToString();
                                                            if (columnCount >= maxColumns)
                                                            {
                                                                break;
                                                            }
                                                            ColumnDetail col = new ColumnDetail
                                                            {
                                                                ColumnName = columnName,
                                                                ColumnType = Type.GetType(row["DataType"].ToString())
                                                            };
                                                            PRIVEMEXColumnInfos.Add(col);
                                                            insertSql.Append("`" + col.ColumnName + "`,");
                                                            placeholders.Append("?,");
                                                           
                                                            columnCount++;
                                                        }
                                                        // Entfernen Sie das letzte Komma
                                                        insertSql.Length--;
                                                        placeholders.Length--;
                                                        insertSql.Append(") ");
                                                        placeholders.Append(")");
                                                        // For target columns A and B the result is INSERT
                                                        // INTO `table` (`A`,`B`) VALUES (?,?). Every column
                                                        // is listed, so all values, keys included, come from
                                                        // the source row.
                                                        insertQuery = insertSql.ToString() + placeholders.ToString();
                                                        insertStatementCreated = true;
                                                    }

                                                    using (OdbcCommand insertCommand = new OdbcCommand(insertQuery, destinationConnection))
                                                    {
                                                        // Binds values in column order, with the same name
                                                        // lookup and conversions as the update path. No
                                                        // extra key parameter is added because the VALUES
                                                        // list covers every column.
                                                        for (int i = 0; i < maxColumns && i < PRIVEMEXColumnInfos.Count; i++)
                                                        {
                                                            OdbcType type = GetOdbcType(PRIVEMEXColumnInfos[i].ColumnType);
                                                            OdbcParameter parameter;

                                                            if (PRIVEMEXColumnInfos[i].ColumnType == typeof(TimeSpan) && reader[PRIVEMEXColumnInfos[i].ColumnName] is TimeSpan tSpan)
                                                            {
                                                              

                                                                // Hours, minutes and seconds only; days and
                                                                // fractions are dropped here as in the update path.
                                                                string timeString = $"{tSpan.Hours:D2}:{tSpan.Minutes:D2}:{tSpan.Seconds:D2}";

                                                                parameter = new OdbcParameter("@param" + i, OdbcType.VarChar)
                                                                {
                                                                    Value = timeString
                                                                };
                                                            }
                                                            else if (PRIVEMEXColumnInfos[i].ColumnType == typeof(DateTime) && reader[PRIVEMEXColumnInfos[i].ColumnName] is DateTime tDateTime)
                                                            {
                                                                parameter = new OdbcParameter("@param" + i, OdbcType.DateTime)
                                                                {
                                                                    Value = tDateTime
                                                                };
                                                            }
                                                            else
                                                            {
                                                                parameter = new OdbcParameter("@param" + i, type)
                                                                {
                                                                    Value = reader[PRIVEMEXColumnInfos[i].ColumnName] ?? DBNull.Value
                                                                };
                                                            }

                                                            insertCommand.Parameters.Add(parameter);
                                                        }
                                                        // The affected-row count is not checked.
                                                        insertCommand.ExecuteNonQuery();
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A failed insert is only logged, and processing
                                                    // goes on with the next source row.
                                                    MyFunctions.LogError("Fehler! Neuer Datensatz: " + ex.Message, "Export_To_Internet_Artikel");
                                                }

                                            }

                                            // Hier wird die Schleife oder die Verarbeitung optional beendet, je nachdem, wann das Überprüfung.Ereignis ausgelöst wird
                                            if (shutdownEvent!=null && shutdownEvent.WaitOne(0))
                                            {
                                                // Returning here skips the blocked-article delete
                                                // and the end message. The using blocks still close
                                                // the reader and both connections.
                                                return Task.CompletedTask;
                                            }
                                        }
                                    }


                                }
                            }
                        } //load Dataset

                        // Hier wird die Schleife oder die Verarbeitung optional beendet, je nachdem, wann das Überprüfung.Ereignis ausgelöst wird
                        if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                        {
                            // Also catches a stop signal set after the last row, so the delete
                            // step is skipped then too.
                            return Task.CompletedTask;
                        }


                        // Receives the number of target rows the delete removes.
                        int AFSprodCount = 0;

                        // The delete runs on its own new connection to the target. It removes
                        // every target row whose Gesperrt is 1, whether or not that article is in
                        // this run's source result. Rows with NULL Gesperrt count as 0 and stay.
                        using (OdbcConnection deleteConnection = new OdbcConnection(connectionStringTarget))
                        {
                            deleteConnection.Open();
                            string queryDelete = $"DELETE FROM `{privemexTable}` WHERE COALESCE(`Gesperrt`, 0) = 1";

                            using (OdbcCommand delcommand = new OdbcCommand(queryDelete, deleteConnection))
                            {
                                AFSprodCount = delcommand.ExecuteNonQuery();
                                MyFunctions.AddPurMessage($"{AFSprodCount} gesperrte Artikel gelöscht");
                            }

                            if (deleteConnection.State == ConnectionState.Open) deleteConnection.Close();
                        }


                    }//destinationConnection odbc
                }//connection odbc
            }

            catch (OdbcException ex)
            {
               

                // Covers failures while opening, running the source query, reading rows or
                // deleting. After logging, the end message is still written and a completed Task
                // is returned.
                MyFunctions.LogError(ex.Message, "Export_To_Internet_Artikel");
            }

            // Reached after a normal run or a logged ODBC failure, but never after an early return
            // on shutdown.
            MyFunctions.AddPurMessage("Export der Artikel ins Internet beendet");

            return Task.CompletedTask;

        }

        /// <summary>
        /// Exports PDF documents of the configured categories to the document table named in the
        /// INI (default privemex_dokument), matching rows on Zaehler. It uses the same
        /// update-or-insert scheme as the article export, but it has no exclusion list and no
        /// delete step.
        /// </summary>
        public static Task Export_To_Internet_Dokumente(ManualResetEvent shutdownEvent = null)
        {


            int count_row = 1;
            // The table name is placed inside backticks in every target statement.
            string privemexTable = MyFunctions.Get_InI(section: "Source-Database", key: "DokumentTabelle", "privemex_dokument");
            string connectionStringAfs = Create_AFS_ConnectionStrg();
            string connectionStringTarget = Create_Source_ConnectionStrg();
            // An empty connection string ends the run before anything is opened.
            if (string.IsNullOrEmpty(connectionStringAfs))
            {
                Console.WriteLine("Die Quellverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            if (string.IsNullOrEmpty(connectionStringTarget))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            MyFunctions.AddPurMessage("Starte Export der Artikel ins Internet");

            try
            {
                using (OdbcConnection connection = new OdbcConnection(connectionStringAfs))
                {
                    using (OdbcConnection destinationConnection = new OdbcConnection(connectionStringTarget))
                    {
                        connection.Open();
                        destinationConnection.Open();

                        // A databaseType of 0 selects square-bracket quoting for the source query,
                        // and any other number selects backticks. Both settings must parse as
                        // integers.
                        int databaseType = int.Parse(MyFunctions.Get_InI(section: "AFS-Database", key: "Type", Default: "1"));
                        int AFSmandant = int.Parse(MyFunctions.Get_InI(section: "AFS-Database", key: "Mandant", Default: "1"));
                        // A comma-separated list of Thema values, read from the PRIVEMEX-Products
                        // section.
                        string toExportDocCats = MyFunctions.Get_InI("PRIVEMEX-Products", "DokumentKategorie", "Zertifikate,Datenblätter,Anleitungen");
                        
                        // An empty setting ends the run here. The using blocks close the two
                        // connections that are already open, and no end message is written.
                        if (string.IsNullOrEmpty(toExportDocCats))
                        {
                            Console.WriteLine("Die Dokument Kategorieauswahl ist leer.");
                            return Task.CompletedTask;
                        }

                        // Splits on commas, drops empty entries, trims each one, doubles single
                        // quotes and wraps it in quotes. For example " Zertifikate,Datenblätter
                        // ,,O'Neil" becomes 'Zertifikate','Datenblätter','O''Neil'.
                        string categories = string.Join(",", toExportDocCats.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                            .Select(x => "'" + x.Trim().Replace("'", "''") + "'"));


                        // Keeps documents with a positive artikel, a Titel ending in .pdf as
                        // matched by LIKE in the source database, and a Thema from the list.
                        string query = databaseType == 0 ? "SELECT * FROM [dokument] WHERE COALESCE([artikel], 0) > 0 AND COALESCE([Titel],'') like '%.pdf' AND [Thema] IN (" + categories + ")" :
                                                          "SELECT * FROM `dokument` WHERE COALESCE(`artikel`, 0) > 0 AND COALESCE(`Titel`,'') like '%.pdf' AND `Thema` IN (" + categories + ")";




                        // The source connection serves only this reader. Lookups and writes go
                        // through the target connection.
                        using (OdbcCommand command = new OdbcCommand(query, connection))
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {
                            // Per-run statement and column cache, handled exactly as in the
                            // article export.
                            bool updateStatementCreated = false;
                            bool insertStatementCreated = false;
                            StringBuilder sql = null;
                            string insertQuery = "";
                            List<ColumnDetail> PRIVEMEXColumnInfos = null;
                            List<ColumnDetail> AFSColumnInfos = null;
                            int maxColumns = 300;

                            if (reader.HasRows)
                            {

                                Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");

                                // Every returned document row is processed. There is no exclusion
                                // check, so the shutdown event is polled after each row.
                                while (reader.Read())
                                {
                                            MyFunctions.AddPurMessage($"Verarbeite Dokument: {reader["Zaehler"]}");
                                            count_row += 1;

                                            // The existence check is keyed on the source row's
                                            // Zaehler.
                                            string countQuery = $"SELECT COUNT(*) FROM `{privemexTable}` WHERE `Zaehler` = ?";

                                            int count = 0;
                                            using (OdbcCommand countCommand = new OdbcCommand(countQuery, destinationConnection))
                                            {
                                                // Bound by position to the single ? marker.
                                                countCommand.Parameters.Add(new OdbcParameter("@Zaehler", reader["Zaehler"]));
                                                count = Convert.ToInt32(countCommand.ExecuteScalar());
                                            }

                                            // Any positive count takes the update path. If several
                                            // target rows share the Zaehler, all of them are
                                            // rewritten.
                                            if (count > 0)
                                            {
                                                string updateDateQuery = $"SELECT `Update` FROM `{privemexTable}` WHERE `Zaehler` = ?";

                                                DateTime afsUpdateDate;
                                                // Reads the timestamp stored in the target. NULL
                                                // maps to DateTime.MinValue.
                                                using (OdbcCommand updateDateCommand = new OdbcCommand(updateDateQuery, destinationConnection))
                                                {
                                                    updateDateCommand.Parameters.Add(new OdbcParameter("@Zaehler", reader["Zaehler"]));
                                                    var updateDateResult = updateDateCommand.ExecuteScalar();
                                                    afsUpdateDate = updateDateResult == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(updateDateResult);
                                                }

                                                // This query does not filter NULL Update values, so
                                                // they map to DateTime.MinValue. With the strict
                                                // comparison such a row is never updated, even when
                                                // the stored value is NULL too, because MinValue >
                                                // MinValue is false. A missing row is still
                                                // inserted.
                                                DateTime privemexUpdateDate = reader["Update"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(reader["Update"]);

                                                if (privemexUpdateDate > afsUpdateDate)
                                                {
                                                    try
                                                    {
                                                        // Built on the first update and reused. A failed
                                                        // build leaves the flag false, and the next update
                                                        // retries.
                                                        if (!updateStatementCreated)
                                                        {
                                                            sql = new StringBuilder("UPDATE `" + privemexTable + "` SET ");

                                                            AFSColumnInfos = new List<ColumnDetail>();

                                                            // Columns are taken from the target table's schema,
                                                            // capped at 300. Unresolvable DataType names give a
                                                            // null ColumnType.
                                                            DataTable schemaTableAFS = GetSchema(privemexTable, destinationConnection);
                                                            int columnCount = 0;
                                                            foreach (DataRow row in schemaTableAFS.Rows)
                                                            {
                                                                if (columnCount >= maxColumns)
                                                                {
                                                                    break;
                                                                }

                                                                string columnName = row["ColumnName"].ToString();
                                                                ColumnDetail col = new ColumnDetail
                                                                {
                                                                    ColumnName = columnName,
                                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                                };
                                                                AFSColumnInfos.Add(col);
                                                                sql.Append("`" + columnName + "` = ?,");


                                                                columnCount++;
                                                            }
                                                            // Entfernen Sie das letzte Komma
                                                            sql.Length--;

                                                            // The text now reads UPDATE `table` SET `A` = ?,...
                                                            // for every cached column.
                                                            updateStatementCreated = true;

                                                        }

                                                        StringBuilder whereClause = null;

                                                        // The WHERE marker comes last, so the Zaehler
                                                        // parameter is added after all column values.
                                                        whereClause = new StringBuilder(" WHERE `Zaehler` = ?");

                                                        string updateQuery = sql.ToString() + whereClause.ToString();

                                                        using (OdbcCommand updateCommand = new OdbcCommand(updateQuery, destinationConnection))
                                                        {
                                                            // Values are read from the source document row by
                                                            // target column name, in SET-list order. A target
                                                            // column absent from the source result throws, and
                                                            // that exception is logged below.
                                                            for (int i = 0; i < maxColumns && i < AFSColumnInfos.Count; i++)
                                                            {
                                                                OdbcType type = GetOdbcType(AFSColumnInfos[i].ColumnType);
                                                                OdbcParameter parameter;

                                                                if (AFSColumnInfos[i].ColumnType == typeof(TimeSpan) && reader[AFSColumnInfos[i].ColumnName] is TimeSpan tSpan)
                                                                {
                                                                   
                                                                    // Days and fractions of the TimeSpan are dropped;
                                                                    // 1.02:03:04 becomes "02:03:04".
                                                                    string timeString = $"{tSpan.Hours:D2}:{tSpan.Minutes:D2}:{tSpan.Seconds:D2}";

                                                                    parameter = new OdbcParameter("@param" + i, OdbcType.VarChar)
                                                                    {
                                                                        Value = timeString
                                                                    };
                                                                }
                                                                else if (AFSColumnInfos[i].ColumnType == typeof(DateTime) && reader[AFSColumnInfos[i].ColumnName] is DateTime tDateTime)
                                                                {
                                                                    parameter = new OdbcParameter("@param" + i, OdbcType.DateTime)
                                                                    {
                                                                        Value = tDateTime
                                                                    };
                                                                }
                                                                else
                                                                {
                                                                    // SQL NULL is passed through as DBNull.Value with
                                                                    // the type from GetOdbcType.
                                                                    parameter = new OdbcParameter("@param" + i, type)
                                                                    {
                                                                        Value = reader[AFSColumnInfos[i].ColumnName] ?? DBNull.Value
                                                                    };
                                                                }

                                                                updateCommand.Parameters.Add(parameter);
                                                            }
                                                            updateCommand.Parameters.Add(new OdbcParameter("@Zaehler", reader["Zaehler"]));
                                                            // The affected-row count is not checked.
                                                            updateCommand.ExecuteNonQuery();
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // Logged only, and the next document row is
                                                        // processed.
                                                        MyFunctions.LogError("Fehler! Update Datensatz: " + ex.Message, "Export_To_Internet_Dokumente");
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    // insertQuery is set only after the column loop
                                                    // finishes, so a failure mid-build is retried on the
                                                    // next insert.
                                                    if (!insertStatementCreated)
                                                    {
                                                        // Herstellen der INSERT-Anweisung
                                                        StringBuilder insertSql = new StringBuilder("INSERT INTO `" + privemexTable + "` (");
                                                        StringBuilder placeholders = new StringBuilder("VALUES (");
                                                        PRIVEMEXColumnInfos = new List<ColumnDetail>();

                                                        // Dies gibt das Schema wieder
                                                        DataTable schemaTableAFS = GetSchema(privemexTable, destinationConnection);
                                                        int columnCount = 0;
                                                        foreach (DataRow row in schemaTableAFS.Rows)
                                                        {
                                                            string columnName = row["ColumnName"].ToString();
                                                            if (columnCount >= maxColumns)
                                                            {
                                                                break;
                                                            }
                                                            ColumnDetail col = new ColumnDetail
                                                            {
                                                                ColumnName = columnName,
                                                                ColumnType = Type.GetType(row["DataType"].ToString())
                                                            };
                                                            PRIVEMEXColumnInfos.Add(col);
                                                            insertSql.Append("`" + col.ColumnName + "`,");
                                                            placeholders.Append("?,");

                                                            columnCount++;
                                                        }
                                                        // Entfernen Sie das letzte Komma
                                                        insertSql.Length--;
                                                        placeholders.Length--;
                                                        insertSql.Append(") ");
                                                        placeholders.Append(")");
                                                        // For columns A and B this gives INSERT INTO `table`
                                                        // (`A`,`B`) VALUES (?,?).
                                                        insertQuery = insertSql.ToString() + placeholders.ToString();
                                                        insertStatementCreated = true;
                                                    }

                                                    using (OdbcCommand insertCommand = new OdbcCommand(insertQuery, destinationConnection))
                                                    {
                                                        // Same order, name lookup and conversions as the
                                                        // update path, with no trailing key parameter.
                                                        for (int i = 0; i < maxColumns && i < PRIVEMEXColumnInfos.Count; i++)
                                                        {
                                                            OdbcType type = GetOdbcType(PRIVEMEXColumnInfos[i].ColumnType);
                                                            OdbcParameter parameter;

                                                            if (PRIVEMEXColumnInfos[i].ColumnType == typeof(TimeSpan) && reader[PRIVEMEXColumnInfos[i].ColumnName] is TimeSpan tSpan)
                                                            {
                                                              

                                                                string timeString = $"{tSpan.Hours:D2}:{tSpan.Minutes:D2}:{tSpan.Seconds:D2}";

                                                                parameter = new OdbcParameter("@param" + i, OdbcType.VarChar)
                                                                {
                                                                    Value = timeString
                                                                };
                                                            }
                                                            else if (PRIVEMEXColumnInfos[i].ColumnType == typeof(DateTime) && reader[PRIVEMEXColumnInfos[i].ColumnName] is DateTime tDateTime)
                                                            {
                                                                parameter = new OdbcParameter("@param" + i, OdbcType.DateTime)
                                                                {
                                                                    Value = tDateTime
                                                                };
                                                            }
                                                            else
                                                            {
                                                                parameter = new OdbcParameter("@param" + i, type)
                                                                {
                                                                    Value = reader[PRIVEMEXColumnInfos[i].ColumnName] ?? DBNull.Value
                                                                };
                                                            }

                                                            insertCommand.Parameters.Add(parameter);
                                                        }
                                                        // The affected-row count is not checked.
                                                        insertCommand.ExecuteNonQuery();
                                                    }
                                                }
                                                catch (Exception ex)
                                                {
                                                    // Logged only, and the loop continues.
                                                    MyFunctions.LogError("Fehler! Neuer Datensatz: " + ex.Message, "Export_To_Internet_Dokumente");
                                                }

                                            }

                                            // Hier wird die Schleife oder die Verarbeitung optional beendet, je nachdem, wann das Überprüfung.Ereignis ausgelöst wird
                                            if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                            {
                                                // Returning here skips the end message. The using
                                                // blocks close the reader and both connections.
                                                return Task.CompletedTask;
                                            }

                                }
                            }
                        } //load Dataset

                        // Hier wird die Schleife oder die Verarbeitung optional beendet, je nachdem, wann das Überprüfung.Ereignis ausgelöst wird
                        if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                        {
                            // No cleanup step follows in this method, so this check only decides
                            // whether the end message is written.
                            return Task.CompletedTask;
                        }


                  

                    }//destinationConnection odbc
                }//connection odbc
            }

            catch (OdbcException ex)
            {


                // Covers failures while opening or reading. After logging, the end message is
                // still written.
                MyFunctions.LogError(ex.Message, "Export_To_Internet_Dokumente");
            }

            MyFunctions.AddPurMessage("Export der Dokumente ins Internet beendet");

            return Task.CompletedTask;

        }

      
        /// <summary>
        /// Looks up the uid of the address row in the target database whose Plz and Nummer match.
        /// Returns the uid text of the first row read, or an empty string when the connection
        /// string is empty, either argument is null or empty, no row matches, or an exception
        /// occurs, which is logged.
        /// </summary>
        public static string Search_UUID_from_Internet(string Nummer, string PLZ)
        {
            string uuid = "";

            string connectionStringAzure = Create_Source_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionStringAzure))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return uuid;
            }

            if (string.IsNullOrEmpty(Nummer) || string.IsNullOrEmpty(PLZ))
            {
                Console.WriteLine("Parameter fehlen");
                return uuid;
            }

            // The address table name comes from the INI and is placed inside backticks.
            string tableName = MyFunctions.Get_InI(section: "Source-Database", key: "KundenTabelle", "privemex_adressen");

            // Plz is the first marker and Nummer the second.
            string query = "SELECT `uid` FROM `" + tableName + "` WHERE `Plz` = ? AND `Nummer` = ?";

            using (OdbcConnection connection = new OdbcConnection(connectionStringAzure))
            using (OdbcCommand command = new OdbcCommand(query, connection))
            {
                // The parameters are bound by position, so their order must match the markers;
                // swapping these Add calls would swap the two filters.
                command.Parameters.Add(new OdbcParameter("@Plz", PLZ));
                command.Parameters.Add(new OdbcParameter("@Nummer", Nummer));
              

                try
                {
                    // Opening happens inside the try, so connection failures are logged rather
                    // than thrown.
                    connection.Open();
                    using (OdbcDataReader reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                            // Only the first row is read. The query has no ORDER BY, so when
                            // several rows match, the database decides which uid is returned.
                            if (reader.Read())
                            {                                
                                // A NULL uid arrives as DBNull, whose ToString gives an empty
                                // string.
                                uuid = reader["uid"].ToString();
                            }                         
                        }
                    }
                    if (connection.State == ConnectionState.Open) connection.Close();
                }            
                catch (Exception ex)
                {
                    // Any failure is logged, and the method returns the uid read so far, which is
                    // normally empty.
                    MyFunctions.LogError(ex.Message, "Search_UUID_from_Internet");
                }
                
                return uuid;
            }          
        }         
      
    }
}
