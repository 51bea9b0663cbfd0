/*
 * Copies the rows of one table from the AFS source database into the table of the same name in an
 * export database over ODBC. Each export method first empties the target table and then reads the
 * source rows in key order. For each row it either updates a target row with the same key value or
 * inserts a new one, building the UPDATE and INSERT texts once from the target schema and reusing
 * them. Export_Table_Mandant does the same for one client's rows and writes a replacement client
 * number, and the two Async methods run the synchronous ones on the thread pool. Progress goes to
 * a callback after each written row, and failures in a single row are logged and skipped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Text;
using System.Threading.Tasks;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Returns the number of rows written, counting updates and inserts that completed. It
        /// returns 0 without touching either database when either connection string is empty.
        /// Tabelle names the table in both databases, and AutoField names the key used for
        /// ordering, for the existence check and for the UPDATE's WHERE clause. At method level
        /// only OdbcException is caught, from opening, the delete, the select or a count: it stops
        /// the export and the count so far is returned. Other exceptions outside the per-row
        /// blocks, such as a non-numeric INI Type, leave the method.
        /// </summary>
        public static int Export_Table(string Tabelle, string AutoField, Action<int> counterUpdateAction)
        {
            int numberOfRows = 0;
            string importConnectionString = Create_AFS_ConnectionStrg();
            string exportConnectionString = Get_ExportConnectionStrg();

            // Both strings are checked before any connection is opened, so an empty one ends the
            // call with 0 and a console message only; nothing goes through LogError.
            if (string.IsNullOrEmpty(importConnectionString))
            {
                Console.WriteLine("Die Quellverbindungszeichenfolge ist leer.");
                return 0;
            }

            if (string.IsNullOrEmpty(exportConnectionString))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return 0;
            }

            try
            {
                // The Type setting selects only the quoting of the SELECT against the source: 0
                // uses square brackets and any other number uses backticks, with "1" when the
                // entry is missing. A value that is not an integer makes int.Parse throw
                // FormatException, which the OdbcException handler below does not catch.
                int dbType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

                // AutoField may hold several comma-separated names, and after trimming "id, nr"
                // gives the set {id, nr}. The set only decides which columns the UPDATE's SET list
                // leaves out. The ORDER BY, the key lookup and the WHERE clause use the AutoField
                // string as passed.
                string[] columnNames = AutoField.Split(',');
                for (int i = 0; i < columnNames.Length; i++)
                {
                    columnNames[i] = columnNames[i].Trim();
                }
                HashSet<string> tabelleAutoField = new HashSet<string>(columnNames);

                // Two connections stay open for the whole run. The open reader keeps
                // importConnection busy, so the per-row count, update and insert commands all go
                // through exportConnection.
                using (OdbcConnection importConnection = new OdbcConnection(importConnectionString))
                using (OdbcConnection exportConnection = new OdbcConnection(exportConnectionString))
                {
                    // The source is opened first and then the target, both before the delete. If
                    // either one cannot be opened, the OdbcException ends the run before any
                    // target row is removed.
                    importConnection.Open();
                    exportConnection.Open();

                    if (MainVars.DebugFormOpen)
                    {
                        MyFunctions.AddPurMessage("Leere Tabelle " + Tabelle);
                    }

                    // The delete runs on its own short-lived connection to the target and removes
                    // every row of the table before copying starts. The target then holds only
                    // what this run writes, and if the select below fails the table stays empty.
                    using (OdbcConnection deleteConnection = new OdbcConnection(exportConnectionString))
                    {
                        deleteConnection.Open();

                        string deleteStatement = $"DELETE FROM `{Tabelle}`";
                        using (OdbcCommand deleteCommand = new OdbcCommand(deleteStatement, deleteConnection))
                        {
                            deleteCommand.ExecuteNonQuery();
                        }

                        if (deleteConnection.State == ConnectionState.Open)
                            deleteConnection.Close();
                    }

                    if (MainVars.DebugFormOpen)
                    {
                        MyFunctions.AddPurMessage(Tabelle + " geleert");
                    }

                    // Ordering by the key makes rows with equal key values arrive one after
                    // another. Statements against the target always use backticks whatever dbType
                    // is, because dbType describes only the source.
                    string selectCommandText = dbType == 0
                            ? $"Select * from [{Tabelle}] ORDER BY [{AutoField}]"
                            : $"Select * from `{Tabelle}` ORDER BY `{AutoField}`";

                    using (OdbcCommand selectCommand = new OdbcCommand(selectCommandText, importConnection))
                    using (OdbcDataReader reader = selectCommand.ExecuteReader())
                    {
                        // These flags, texts and column lists cache the prepared statements and
                        // their column order for the whole reader loop. Each is filled the first
                        // time an update or an insert is needed, so a table whose rows are all new
                        // never reads the schema for the update.
                        bool createUpdateCommandText = false;
                        bool createInsertCommandText = false;
                        StringBuilder updateCommandText = null;

                        string insertCommandText = "";

                        List<ColumnDetail> updateColumns = null;
                        List<ColumnDetail> insertColumns = null;

                        // With no source rows nothing more happens, and the method returns 0 with
                        // the target table left empty.
                        if (reader.HasRows)
                        {
                            Console.WriteLine($"{selectCommandText}{Environment.NewLine} enthält Datensätze");
                            // Rows are handled one at a time as they stream from the source; only
                            // the current row is read from.
                            while (reader.Read())
                            {
                                int count = 0;

                                // A database NULL arrives as DBNull, whose ToString gives an empty
                                // string, so NULL keys skip the lookup and take the insert path.
                                // If AutoField is not a column of the source result, this indexer
                                // throws outside the per-row try and the exception leaves the
                                // method.
                                string whereAutoField = (reader[AutoField] ?? "").ToString();

                                if (whereAutoField != "")
                                {
                                    // The key is bound in its string form. Because the table was
                                    // emptied above and no other writer is involved, a match comes
                                    // from a row with the same key written earlier in this run.
                                    // For example, if the source holds two rows with key 7, the
                                    // second one updates the first.
                                    string countQ = "SELECT COUNT(*) FROM `" + Tabelle + "` WHERE `" + AutoField + "` = ?";

                                    using (OdbcCommand countCommand = new OdbcCommand(countQ, exportConnection))
                                    {
                                        countCommand.Parameters.AddWithValue("@value", whereAutoField);
                                        count = Convert.ToInt32(countCommand.ExecuteScalar());
                                    }
                                }

                                // count stays 0 both for a key not yet in the target and for an
                                // empty key, and both cases insert.
                                if (count > 0)
                                {
                                    try
                                    {
                                        // The UPDATE text is built once from the target's schema
                                        // rows, read for their ColumnName and DataType fields, and
                                        // key columns from the AutoField set are skipped. For
                                        // example, target columns id, name and price with
                                        // AutoField "id" give "UPDATE `T` SET `name` = ?,`price` =
                                        // ?", and the WHERE part is appended below.
                                        if (!createUpdateCommandText)
                                        {
                                            updateCommandText = new StringBuilder($"UPDATE `{Tabelle}` SET ");

                                            updateColumns = new List<ColumnDetail>();

                                            DataTable schemaTable = GetSchema(Tabelle, exportConnection);

                                            int i = 0;
                                            foreach (DataRow row in schemaTable.Rows)
                                            {
                                                string columnName = row["ColumnName"].ToString();

                                                if (tabelleAutoField.Contains(columnName))
                                                    continue;

                                                // Type.GetType resolves the DataType text by name.
                                                // The value branches below compare the result with
                                                // typeof(TimeSpan) and typeof(DateTime) to pick a
                                                // conversion.
                                                ColumnDetail column = new ColumnDetail
                                                {
                                                    ColumnName = columnName,
                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                };
                                                updateColumns.Add(column);
                                                updateCommandText.Append($"`{columnName}` = ?,");
                                                i++;
                                            }

                                            // Drops the comma after the last "= ?" pair.
                                            updateCommandText.Length--;

                                            // The flag is set only after the text is complete. An
                                            // exception while reading the schema leaves it false,
                                            // and the next matching row builds the text again.
                                            createUpdateCommandText = true;
                                        }

                                        StringBuilder whereCommandText = null;

                                        whereCommandText = new StringBuilder($" WHERE `{AutoField}` = ?");

                                        // The WHERE placeholder comes last in the text, so its
                                        // value must be the last parameter added, after all SET
                                        // values.
                                        string commandText = updateCommandText.ToString() + whereCommandText.ToString();

                                        using (OdbcCommand updateCommand = new OdbcCommand(commandText, exportConnection))
                                        {
                                            if (updateCommand != null)
                                            {
                                                // ODBC binds ? placeholders by position, not by the
                                                // @param names. Parameters are therefore added in
                                                // exactly the order of updateColumns, which is the
                                                // order in which the SET list was built.
                                                for (int i = 0; i < updateColumns.Count; i++)
                                                {
                                                    OdbcType odbcType = GetOdbcType(updateColumns[i].ColumnType);
                                                    OdbcParameter param;

                                                    // A TimeSpan is sent as text holding hours, minutes
                                                    // and seconds with two digits each, without days or
                                                    // fractions, so 1 day 2:03:04.5 becomes "02:03:04".
                                                    // Both the type check and the pattern match must
                                                    // hold, so a DBNull in a TimeSpan column falls to
                                                    // the last branch.
                                                    if (updateColumns[i].ColumnType == typeof(TimeSpan) && reader[updateColumns[i].ColumnName] is TimeSpan tim)
                                                    {
                                                        string timspan = string.Format("{0:D2}:{1:D2}:{2:D2}", tim.Hours, tim.Minutes, tim.Seconds);
                                                        param = new OdbcParameter("@param" + i, OdbcType.VarChar) { Value = timspan };
                                                    }
                                                    else if (updateColumns[i].ColumnType == typeof(DateTime) && reader[updateColumns[i].ColumnName] is DateTime dat)
                                                    {
                                                        // DateTime values are bound as OdbcType.DateTime
                                                        // whatever GetOdbcType returns for the column.
                                                        param = new OdbcParameter("@param" + i, OdbcType.DateTime) { Value = dat };
                                                    }
                                                    else
                                                    {
                                                        // All other values keep the type mapped by
                                                        // GetOdbcType. The reader gives DBNull for NULL, and
                                                        // that is passed on as a database NULL.
                                                        param = new OdbcParameter("@param" + i, odbcType) { Value = reader[updateColumns[i].ColumnName] ?? DBNull.Value };
                                                    }
                                                    updateCommand.Parameters.Add(param);
                                                }
                                                // The same string form of the key that the count
                                                // query used.
                                                updateCommand.Parameters.AddWithValue("@where", whereAutoField);

                                                updateCommand.ExecuteNonQuery();
                                                // The counter grows once ExecuteNonQuery returns,
                                                // whatever number of rows the statement affected.
                                                // The callback receives the running total, for
                                                // example 1, 2 and 3 over three written rows.
                                                numberOfRows++;
                                                counterUpdateAction?.Invoke(numberOfRows);
                                                if (MainVars.DebugFormOpen)
                                                {
                                                    MyFunctions.AddPurMessage("Datensatz in der Tabelle " + Tabelle + " ugedatet");
                                                }

                                            }
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A failure in one row is logged, such as a target column
                                        // that is missing from the source row. The loop then goes
                                        // on with the next source row, and the failed row is not
                                        // counted.
                                        MyFunctions.LogError("Fehler! Update Datensatz: " + ex.Message, "Export_Table");
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // The INSERT text also comes once from the target schema,
                                        // but here every column is listed, key columns included.
                                        // For example, columns id and name give "INSERT INTO `T`
                                        // (`id`,`name`) VALUES (?,?)". Each target column must
                                        // exist in the source row too, because values are read
                                        // from the reader by that name.
                                        if (!createInsertCommandText)
                                        {
                                            StringBuilder columnsBuilder = new StringBuilder($"INSERT INTO `{Tabelle}` (");
                                            StringBuilder valuesBuilder = new StringBuilder("VALUES (");

                                            insertColumns = new List<ColumnDetail>();

                                            DataTable schemaTable = GetSchema(Tabelle, exportConnection);
                                            int i = 0;
                                            foreach (DataRow row in schemaTable.Rows)
                                            {
                                                string columnName = row["ColumnName"].ToString();

                                                ColumnDetail column = new ColumnDetail
                                                {
                                                    ColumnName = columnName,
                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                };
                                                insertColumns.Add(column);

                                                columnsBuilder.Append($"`{column.ColumnName}`,");
                                                valuesBuilder.Append("?,");
                                                i++;
                                            }

                                            // Both builders are shortened by one to drop the
                                            // trailing commas before the closing parentheses.
                                            columnsBuilder.Length--;
                                            valuesBuilder.Length--;
                                            columnsBuilder.Append(") ");
                                            valuesBuilder.Append(")");

                                            insertCommandText = columnsBuilder.ToString() + valuesBuilder.ToString();
                                            createInsertCommandText = true;
                                        }

                                        // Parameters follow insertColumns in order, matching the
                                        // column list and the ? markers one by one.
                                        using (OdbcCommand insertCommand = new OdbcCommand(insertCommandText, exportConnection))
                                        {
                                            for (int i = 0; i < insertColumns.Count; i++)
                                            {
                                                // Values are converted as on the update path:
                                                // TimeSpan as hh:mm:ss text, DateTime as
                                                // OdbcType.DateTime, and everything else with the
                                                // type from GetOdbcType.
                                                OdbcType odbcType = GetOdbcType(insertColumns[i].ColumnType);
                                                OdbcParameter param;

                                                if (insertColumns[i].ColumnType == typeof(TimeSpan) && reader[insertColumns[i].ColumnName] is TimeSpan tim)
                                                {
                                                    string timspan = string.Format("{0:D2}:{1:D2}:{2:D2}", tim.Hours, tim.Minutes, tim.Seconds);
                                                    param = new OdbcParameter("@param" + i, OdbcType.VarChar) { Value = timspan };
                                                }
                                                else if (insertColumns[i].ColumnType == typeof(DateTime) && reader[insertColumns[i].ColumnName] is DateTime dat)
                                                {
                                                    param = new OdbcParameter("@param" + i, OdbcType.DateTime) { Value = dat };
                                                }
                                                else
                                                {
                                                    param = new OdbcParameter("@param" + i, odbcType) { Value = reader[insertColumns[i].ColumnName] ?? DBNull.Value };
                                                }
                                                insertCommand.Parameters.Add(param);
                                            }

                                            insertCommand.ExecuteNonQuery();
                                            numberOfRows++;
                                            counterUpdateAction?.Invoke(numberOfRows);
                                            if (MainVars.DebugFormOpen)
                                            {
                                                MyFunctions.AddPurMessage("Datensatz in die Tabelle " + Tabelle + " eingefügt");
                                            }
                                        }
                                        // Waits at least one millisecond after each successful
                                        // insert, so every new row adds at least that much to the
                                        // run time on top of the database work.
                                        System.Threading.Thread.Sleep(1);
                                    }
                                    catch (Exception ex)
                                    {
                                        // The prefix differs from the update handler's, so insert
                                        // and update failures can be told apart in the log; the
                                        // row is skipped.
                                        MyFunctions.LogError("Fehler! Neuer Datensatz: " + ex.Message, "Export_Table");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (OdbcException ex)
            {
                // Reached for ODBC failures outside the per-row blocks, such as opening a
                // connection, the delete, the select or a count query. Rows already written stay
                // written, and their number is returned.
                MyFunctions.LogError(ex.Message, "Export_Table");
            }
            return numberOfRows;
        }

        /// <summary>
        /// Runs Export_Table on a thread-pool thread and passes its row count through. The callback
        /// is therefore invoked on that thread, not on the caller's.
        /// </summary>
        public static async Task<int> Export_Table_Async(string tableName, string column, Action<int> counterUpdateAction)
        {
            return await Task.Run(() => Export_Table(tableName, column, counterUpdateAction));
        }

        /// <summary>
        /// Works like Export_Table, but reads only the source rows whose mandant column equals
        /// Mandant and writes NewMandant into any target column named Mandant, ignoring case. The
        /// DELETE below still empties the whole target table, so rows of other clients that were
        /// there before are removed too.
        /// </summary>
        public static int Export_Table_Mandant(string Tabelle, string AutoField, int Mandant, int NewMandant, Action<int> counterUpdateAction)
        {
            int numberOfRows = 0;
            string importConnectionString = Create_AFS_ConnectionStrg();
            string exportConnectionString = Get_ExportConnectionStrg();

            if (string.IsNullOrEmpty(importConnectionString))
            {
                Console.WriteLine("Die Quellverbindungszeichenfolge ist leer.");
                return 0;
            }

            if (string.IsNullOrEmpty(exportConnectionString))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return 0;
            }

            try
            {
                // As in Export_Table, this setting only affects the quoting of the SELECT against
                // the source.
                int dbType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

                // As in Export_Table, the trimmed names only decide which columns the UPDATE
                // leaves out.
                string[] columnNames = AutoField.Split(',');
                for (int i = 0; i < columnNames.Length; i++)
                {
                    columnNames[i] = columnNames[i].Trim();
                }
                HashSet<string> tabelleAutoField = new HashSet<string>(columnNames);

                using (OdbcConnection importConnection = new OdbcConnection(importConnectionString))
                using (OdbcConnection exportConnection = new OdbcConnection(exportConnectionString))
                {
                    importConnection.Open();
                    exportConnection.Open();

                    if (MainVars.DebugFormOpen)
                    {
                        MyFunctions.AddPurMessage("Leere Tabelle " + Tabelle);
                    }

                    using (OdbcConnection deleteConnection = new OdbcConnection(exportConnectionString))
                    {
                        deleteConnection.Open();

                        string deleteStatement = $"DELETE FROM `{Tabelle}`";
                        using (OdbcCommand deleteCommand = new OdbcCommand(deleteStatement, deleteConnection))
                        {
                            deleteCommand.ExecuteNonQuery();
                        }

                        if (deleteConnection.State == ConnectionState.Open)
                            deleteConnection.Close();
                    }

                    if (MainVars.DebugFormOpen)
                    {
                        MyFunctions.AddPurMessage(Tabelle + " geleert");
                    }

                    // The client number goes into the text as a quoted literal, so Mandant 3 gives
                    // "WHERE `mandant` = '3'". Rows of other clients are never read, so they are
                    // neither updated nor inserted.
                    string selectCommandText = dbType == 0
                            ? $"Select * from [{Tabelle}] WHERE [mandant] = '{Mandant}' ORDER BY [{AutoField}]"
                            : $"Select * from `{Tabelle}` WHERE `mandant` = '{Mandant}' ORDER BY `{AutoField}`";

                    using (OdbcCommand selectCommand = new OdbcCommand(selectCommandText, importConnection))
                    using (OdbcDataReader reader = selectCommand.ExecuteReader())
                    {
                        bool createUpdateCommandText = false;
                        bool createInsertCommandText = false;
                        StringBuilder updateCommandText = null;

                        string insertCommandText = "";

                        List<ColumnDetail> updateColumns = null;
                        List<ColumnDetail> insertColumns = null;

                        if (reader.HasRows)
                        {
                            Console.WriteLine($"{selectCommandText}{Environment.NewLine} enthält Datensätze");
                            while (reader.Read())
                            {
                                int count = 0;

                                // Keys are handled as in Export_Table: an empty or NULL key skips
                                // the lookup and goes to insert.
                                string whereAutoField = (reader[AutoField] ?? "").ToString();

                                if (whereAutoField != "")
                                {
                                    string countQ = "SELECT COUNT(*) FROM `" + Tabelle + "` WHERE `" + AutoField + "` = ?";

                                    using (OdbcCommand countCommand = new OdbcCommand(countQ, exportConnection))
                                    {
                                        countCommand.Parameters.AddWithValue("@value", whereAutoField);
                                        count = Convert.ToInt32(countCommand.ExecuteScalar());
                                    }
                                }

                                if (count > 0)
                                {
                                    try
                                    {
                                        if (!createUpdateCommandText)
                                        {
                                            updateCommandText = new StringBuilder($"UPDATE `{Tabelle}` SET ");

                                            updateColumns = new List<ColumnDetail>();

                                            DataTable schemaTable = GetSchema(Tabelle, exportConnection);

                                            int i = 0;
                                            foreach (DataRow row in schemaTable.Rows)
                                            {
                                                string columnName = row["ColumnName"].ToString();

                                                // Key columns from AutoField are left out of SET
                                                // here as well. If Mandant is one of them, the
                                                // client replacement below does not reach the
                                                // UPDATE, though the INSERT still applies it.
                                                if (tabelleAutoField.Contains(columnName))
                                                    continue;

                                                ColumnDetail column = new ColumnDetail
                                                {
                                                    ColumnName = columnName,
                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                };
                                                updateColumns.Add(column);
                                                updateCommandText.Append($"`{columnName}` = ?,");
                                                i++;
                                            }

                                            updateCommandText.Length--;

                                            createUpdateCommandText = true;
                                        }

                                        StringBuilder whereCommandText = null;

                                        whereCommandText = new StringBuilder($" WHERE `{AutoField}` = ?");

                                        string commandText = updateCommandText.ToString() + whereCommandText.ToString();


                                        using (OdbcCommand updateCommand = new OdbcCommand(commandText, exportConnection))
                                        {
                                            for (int i = 0; i < updateColumns.Count; i++)
                                            {
                                                OdbcType odbcType = GetOdbcType(updateColumns[i].ColumnType);
                                                OdbcParameter param;

                                                // Updated rows get NewMandant instead of the copied
                                                // client number, so a row updated later in the run
                                                // keeps the new number rather than the source one.
                                                // The parameter keeps the OdbcType mapped for the
                                                // column, while its value is the int NewMandant.
                                                if (updateColumns[i].ColumnName.Equals("Mandant", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    param = new OdbcParameter("@param" + i, odbcType) { Value = NewMandant };
                                                }
                                                else if (updateColumns[i].ColumnType == typeof(TimeSpan) && reader[updateColumns[i].ColumnName] is TimeSpan tim)
                                                {
                                                    string timspan = string.Format("{0:D2}:{1:D2}:{2:D2}", tim.Hours, tim.Minutes, tim.Seconds);
                                                    param = new OdbcParameter("@param" + i, OdbcType.VarChar) { Value = timspan };
                                                }
                                                else if (updateColumns[i].ColumnType == typeof(DateTime) && reader[updateColumns[i].ColumnName] is DateTime dat)
                                                {
                                                    param = new OdbcParameter("@param" + i, OdbcType.DateTime) { Value = dat };
                                                }
                                                else
                                                {
                                                    param = new OdbcParameter("@param" + i, odbcType) { Value = reader[updateColumns[i].ColumnName] ?? DBNull.Value };
                                                }
                                                updateCommand.Parameters.Add(param);
                                            }
                                            updateCommand.Parameters.AddWithValue("@where", whereAutoField);

                                            updateCommand.ExecuteNonQuery();
                                            numberOfRows++;
                                            counterUpdateAction?.Invoke(numberOfRows);
                                            if (MainVars.DebugFormOpen) 
                                            {
                                                MyFunctions.AddPurMessage("Datensatz in der Tabelle " + Tabelle + " upgedatet");
                                            }

                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // Logged under this method's name, and the loop goes on
                                        // with the next source row without counting this one.
                                        MyFunctions.LogError("Fehler! Update Datensatz: " + ex.Message, "Export_Table_Mandant");
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        // Built from the full target schema, key columns included,
                                        // so a Mandant key column still receives NewMandant on
                                        // insert.
                                        if (!createInsertCommandText)
                                        {
                                            StringBuilder columnsBuilder = new StringBuilder($"INSERT INTO `{Tabelle}` (");
                                            StringBuilder valuesBuilder = new StringBuilder("VALUES (");

                                            insertColumns = new List<ColumnDetail>();

                                            DataTable schemaTable = GetSchema(Tabelle, exportConnection);
                                            int i = 0;
                                            foreach (DataRow row in schemaTable.Rows)
                                            {
                                                string columnName = row["ColumnName"].ToString();

                                                ColumnDetail column = new ColumnDetail
                                                {
                                                    ColumnName = columnName,
                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                };
                                                insertColumns.Add(column);

                                                columnsBuilder.Append($"`{column.ColumnName}`,");
                                                valuesBuilder.Append("?,");
                                                i++;
                                            }

                                            columnsBuilder.Length--;
                                            valuesBuilder.Length--;
                                            columnsBuilder.Append(") ");
                                            valuesBuilder.Append(")");

                                            insertCommandText = columnsBuilder.ToString() + valuesBuilder.ToString();
                                            createInsertCommandText = true;
                                        }

                                        using (OdbcCommand insertCommand = new OdbcCommand(insertCommandText, exportConnection))
                                        {
                                            for (int i = 0; i < insertColumns.Count; i++)
                                            {
                                                OdbcType odbcType = GetOdbcType(insertColumns[i].ColumnType);
                                                OdbcParameter param;

                                                // The name match ignores case, so "Mandant" and
                                                // "MANDANT" (as in nummern) are both replaced.
                                                // Example: with Mandant 1 and NewMandant 5, the rows
                                                // of client 1 are inserted with 5.
                                                if (insertColumns[i].ColumnName.Equals("Mandant", StringComparison.OrdinalIgnoreCase))
                                                {
                                                    param = new OdbcParameter("@param" + i, odbcType) { Value = NewMandant };
                                                }
                                                else if (insertColumns[i].ColumnType == typeof(TimeSpan) && reader[insertColumns[i].ColumnName] is TimeSpan tim)
                                                {
                                                    string timspan = string.Format("{0:D2}:{1:D2}:{2:D2}", tim.Hours, tim.Minutes, tim.Seconds);
                                                    param = new OdbcParameter("@param" + i, OdbcType.VarChar) { Value = timspan };
                                                }
                                                else if (insertColumns[i].ColumnType == typeof(DateTime) && reader[insertColumns[i].ColumnName] is DateTime dat)
                                                {
                                                    param = new OdbcParameter("@param" + i, OdbcType.DateTime) { Value = dat };
                                                }
                                                else
                                                {
                                                    param = new OdbcParameter("@param" + i, odbcType) { Value = reader[insertColumns[i].ColumnName] ?? DBNull.Value };
                                                }
                                                insertCommand.Parameters.Add(param);
                                            }

                                            insertCommand.ExecuteNonQuery();
                                            numberOfRows++;

                                            counterUpdateAction?.Invoke(numberOfRows);
                                            if (MainVars.DebugFormOpen)
                                            {
                                                MyFunctions.AddPurMessage("Datensatz in die Tabelle " + Tabelle + " eingefügt");
                                            }

                                        }
                                        System.Threading.Thread.Sleep(1);
                                    }
                                    catch (Exception ex)
                                    {
                                        MyFunctions.LogError("Fehler! Neuer Datensatz: " + ex.Message, "Export_Table_Mandant");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (OdbcException ex)
            {
                // Handled as in Export_Table: the export stops and the count of rows already
                // written is returned.
                MyFunctions.LogError(ex.Message, "Export_Table_Mandant");
            }
            return numberOfRows;
        }

        /// <summary>
        /// Runs Export_Table_Mandant on the thread pool. column is passed as the AutoField list,
        /// value as the source client number Mandant, and type as NewMandant.
        /// </summary>
        public static async Task<int> Export_Table_Mandant_Async(string tableName, string column, int value, int type, Action<int> counterUpdateAction)
        {
            return await Task.Run(() => Export_Table_Mandant(tableName, column, value, type, counterUpdateAction));
        }
    }
}
