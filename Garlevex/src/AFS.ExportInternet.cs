/*
 * Copies rows from the source ODBC database into a destination table and has helpers for building
 * SQL text, reading an error code out of XML and labelling documents. Each export opens both
 * connections and streams source rows with a reader. For every row it asks the destination whether
 * the key already exists: if so, it updates the row only when the source Update time is newer; if
 * not, it inserts the row. The UPDATE and INSERT statements are built once per call from the
 * destination schema and cached in locals, then reused for every later row. A shutdown event is
 * polled after each row, and per-row failures are logged so the loop can go on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Ionic.Zip;
using SKGL;
using static Garlevex.AFS;

namespace Garlevex
{
    public static partial class AFS
    {
        #region ######################  Database Export ######################
        /// <summary>
        /// Exports one table. Rows of SourceTabelle with a non-null Update column go into the
        /// destination table "ivg_" + SourceTabelle, matched on IDFieldName. The method is not
        /// async, so all work runs on the caller's thread before the completed task is returned.
        /// Exceptions other than OdbcException, such as a FormatException from the INI parse, reach
        /// the caller directly.
        /// </summary>
        public static Task Export_To_Internet(string SourceTabelle, string IDFieldName, ManualResetEvent shutdownEvent = null)
        {
            int Bemerkung = 1;

            // An empty source or destination connection string ends the call at once with a
            // console note and nothing exported.
            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionString))
            {
                Console.WriteLine("Die Quellverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            string connectionStringInternet = Create_Source_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionStringInternet))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            MyFunctions.AddPurMessage("Starte den Export ins Internet der Tabelle: " + SourceTabelle);
            try
            {
                using (OdbcConnection connection = new OdbcConnection(connectionString))
                using (OdbcConnection destinationConnection = new OdbcConnection(connectionStringInternet))
                {
                    // Both connections are opened before reading, because the open reader keeps
                    // the source connection busy for the whole loop. Every lookup, update and
                    // insert therefore runs on the separate destination connection.
                    connection.Open();
                    destinationConnection.Open();

                    // Type 0 selects bracket quoting for the source query, and any other number
                    // selects backticks. The default "1" applies when the key is absent. A
                    // non-numeric value throws before the try's OdbcException handler can catch
                    // it. Queries on the destination always use backticks, whatever this value is.
                    int serverType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1"));
                    int MandantID = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1"));

                    // The destination table name is always the source name with the prefix "ivg_",
                    // so "artikel" is written to "ivg_artikel".
                    string internetTabelle = "ivg_" + SourceTabelle;

                    // Only rows with a non-null Update are read, which lets the later
                    // Convert.ToDateTime on reader["Update"] always receive a value.
                    string query = serverType == 0 ? $"Select * from [{SourceTabelle}] WHERE ( [Update] IS NOT Null)" : $"Select * from `{SourceTabelle}` WHERE ( `Update` IS NOT Null)";

                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    using (OdbcDataReader reader = command.ExecuteReader())
                    {
                        // These locals cache the generated UPDATE and INSERT text and their column
                        // lists for the rest of this call. The two are kept apart so each is built
                        // only when a row first needs it, which means at most two schema reads per
                        // call.
                        bool schemaLoaded = false;
                        bool schemaLoadedInsert = false;
                        StringBuilder fieldNamesUpdate = null;
                        string fieldNamesInsert = "";
                        List<ColumnDetail> columnDetailsUpdate = null;
                        List<ColumnDetail> columnDetailsInsert = null;
                        // Caps how many destination columns go into the generated statements;
                        // columns beyond the first 300 schema rows are neither written nor bound.
                        int NumberOfFields = 300;
                        if (reader.HasRows)
                        {
                            Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                            while (reader.Read())
                            {
                                // Logs the value of the first source column of each row, whatever
                                // that column is.
                                MyFunctions.AddPurMessage(string.Format("Verarbeite: {0}", reader[0]));

                                Bemerkung = Bemerkung + 1;

                                // The table and key column names are put into the SQL text, and
                                // the key value is bound as a parameter. The count is then read
                                // from the destination.
                                string queryCheckExistence = $"SELECT COUNT(*) FROM `{internetTabelle}` WHERE `{IDFieldName}` = ?";
                                int recordCount = 0;

                                using (OdbcCommand checkCommand = new OdbcCommand(queryCheckExistence, destinationConnection))
                                {
                                    checkCommand.Parameters.AddWithValue("@id", reader[IDFieldName]);
                                    recordCount = Convert.ToInt32(checkCommand.ExecuteScalar());
                                }

                                // A count above zero sends the row to the update branch, even when
                                // several destination rows share the key. A count of zero sends it
                                // to the insert branch.
                                if (recordCount > 0)
                                {
                                    //Update
                                    string queryUpdateTime = $"SELECT `Update` FROM `{internetTabelle}` WHERE `{IDFieldName}` = ?";
                                    DateTime pmCommand;
                                    using (OdbcCommand updateTimeCommand = new OdbcCommand(queryUpdateTime, destinationConnection))
                                    {
                                        updateTimeCommand.Parameters.AddWithValue("@id", reader[IDFieldName]);
                                        // The count above guarantees a matching row exists. The
                                        // value is compared as read; NULL counts as older than any.
                                        object result = updateTimeCommand.ExecuteScalar();
                                        pmCommand = result == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(result);
                                    }

                                    // The source time must be strictly later than the stored one.
                                    // With equal times, for example both 10:00:00, nothing is
                                    // written, so a row that was exported before and not changed
                                    // since is skipped.
                                    DateTime dateTimeauspmAnlage = Convert.ToDateTime(reader["Update"]);
                                    if (dateTimeauspmAnlage > pmCommand)
                                    {
                                        try
                                        {
                                            // The SET list is built from the destination schema
                                            // the first time an update is needed. If building
                                            // fails partway, the flag stays false, and the next
                                            // row starts again from a fresh StringBuilder.
                                            if (!schemaLoaded)
                                            {
                                                fieldNamesUpdate = new StringBuilder("UPDATE `" + internetTabelle + "` SET ");
                                                columnDetailsUpdate = new List<ColumnDetail>();
                                                // The column names come from the destination table,
                                                // not from the source. Each one is also used to read
                                                // the source row, so every destination column must
                                                // exist by name in the source result. Otherwise the
                                                // reader lookup throws into the catch below.
                                                DataTable schemaTable = GetSchema(internetTabelle, destinationConnection);
                                                int loopCounter = 0;
                                                foreach (DataRow row in schemaTable.Rows)
                                                {
                                                    if (loopCounter >= NumberOfFields)
                                                        break;
                                                    string columnName = row["ColumnName"].ToString();
                                                    ColumnDetail columnDetail = new ColumnDetail
                                                    {
                                                        ColumnName = columnName,
                                                        ColumnType = Type.GetType(row["DataType"].ToString())
                                                    };
                                                    columnDetailsUpdate.Add(columnDetail);
                                                    fieldNamesUpdate.Append("`" + columnName + "` = ?,");
                                                    loopCounter++;
                                                }
                                                // Drops the trailing comma, so columns a, b give
                                                // "UPDATE `ivg_x` SET `a` = ?,`b` = ?".
                                                fieldNamesUpdate.Length--; // Entfernt das letzte Komma
                                                schemaLoaded = true; // Schema nur einmal laden
                                            }

                                            StringBuilder updatequery = null;
                                            // The key placeholder comes after all SET
                                            // placeholders. ODBC binds "?" markers by position and
                                            // ignores parameter names, so the key value must be
                                            // added last.
                                            updatequery = new StringBuilder(string.Format(" WHERE `{0}` = ?", IDFieldName));
                                            string updateCommandText = fieldNamesUpdate.ToString() + updatequery.ToString();
                                            using (OdbcCommand updateCommand = new OdbcCommand(updateCommandText, destinationConnection))
                                            {
                                                // Both the placeholders and this loop come from
                                                // columnDetailsUpdate, so the number of bound values
                                                // matches the number of "?" in the SET list.
                                                for (int i = 0; i < NumberOfFields && i < columnDetailsUpdate.Count; i++)
                                                {
                                                    var odbcType = GetOdbcType(columnDetailsUpdate[i].ColumnType);
                                                    OdbcParameter param;
                                                    // TimeSpan values are sent as text. Hours is 0 to
                                                    // 23, so whole days are not part of the string:
                                                    // 1.02:30:05 becomes "02:30:05".
                                                    if (columnDetailsUpdate[i].ColumnType == typeof(TimeSpan))
                                                    {
                                                        object value = reader[columnDetailsUpdate[i].ColumnName];
                                                        if (value is TimeSpan tsValue)
                                                        {
                                                            TimeSpan ts = (TimeSpan)tsValue;
                                                            string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                                                            param = new OdbcParameter($"@param{i}", OdbcType.VarChar) { Value = timeString };
                                                        }
                                                        else
                                                        {
                                                            // Handle cases where conversion is not successful.
                                                            param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsUpdate[i].ColumnName] ?? DBNull.Value };
                                                        }
                                                    }
                                                    else if (columnDetailsUpdate[i].ColumnType == typeof(DateTime))
                                                    {
                                                        object value = reader[columnDetailsUpdate[i].ColumnName];
                                                        // Only a real DateTime gets the explicit
                                                        // OdbcType.DateTime binding; anything else falls
                                                        // back to the mapped type.
                                                        if (value is DateTime dateTimeValue)
                                                        {
                                                            DateTime date = (DateTime)dateTimeValue;

                                                            param = new OdbcParameter($"@param{i}", OdbcType.DateTime) { Value = date };
                                                        }
                                                        else
                                                        {
                                                            // Handle cases where the conversion is not successful.
                                                            param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsUpdate[i].ColumnName] ?? DBNull.Value };
                                                        }
                                                    }
                                                    else
                                                    {
                                                        param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsUpdate[i].ColumnName] ?? DBNull.Value };
                                                    }

                                                    updateCommand.Parameters.Add(param);
                                                }
                                                // Binds the WHERE key after the column values, to
                                                // match its place at the end of the statement text.
                                                updateCommand.Parameters.AddWithValue("@id", reader[IDFieldName]);

                                                // Updates every destination row carrying this key
                                                // value.
                                                updateCommand.ExecuteNonQuery();
                                            }
                                        }
                                        catch (Exception exException)
                                        {
                                            // A failing update is logged and the loop goes on to
                                            // the next source row, so one bad row does not stop
                                            // the export.
                                            MyFunctions.LogError("Fehler! Update Datensatz: " + exException.Message, "Export_To_Internet");
                                        }
                                    }
                                }
                                else
                                {
                                    //Insert
                                    try
                                    {
                                        // The INSERT statement is built on the first insert and
                                        // then reused. It lists every destination column up to the
                                        // cap, each with its own "?" marker.
                                        if (!schemaLoadedInsert)
                                        {
                                            StringBuilder fieldNamesInsertStr = new StringBuilder("INSERT INTO `" + internetTabelle + "` (");
                                            StringBuilder parameterPlaceholders = new StringBuilder("VALUES (");
                                            columnDetailsInsert = new List<ColumnDetail>();

                                            DataTable schemaTable = GetSchema(internetTabelle, destinationConnection);
                                            int loopCounter = 0;
                                            foreach (DataRow row in schemaTable.Rows)
                                            {
                                                var columnName = row["ColumnName"].ToString();
                                                if (loopCounter >= NumberOfFields)
                                                    break;
                                                ColumnDetail columnDetail = new ColumnDetail
                                                {
                                                    ColumnName = columnName,
                                                    ColumnType = Type.GetType(row["DataType"].ToString())
                                                };
                                                columnDetailsInsert.Add(columnDetail);
                                                fieldNamesInsertStr.Append("`" + columnName + "`,");

                                                // One marker is added per column, so the column list
                                                // and the VALUES list always have the same length.
                                                parameterPlaceholders.Append("?,");
                                                loopCounter++;
                                            }
                                            // Remove trailing commas
                                            fieldNamesInsertStr.Length--;
                                            // After the trailing commas are removed and the
                                            // brackets closed, columns a, b give "INSERT INTO
                                            // `ivg_x` (`a`,`b`) VALUES (?,?)".
                                            parameterPlaceholders.Length--;
                                            fieldNamesInsertStr.Append(") ");
                                            parameterPlaceholders.Append(")");
                                            fieldNamesInsert = fieldNamesInsertStr.ToString() + parameterPlaceholders.ToString();
                                            schemaLoadedInsert = true; // Schema nur einmal laden
                                        }

                                        // A new command is created for each row, so parameters
                                        // from earlier rows never pile up. Only the cached SQL
                                        // text is shared between rows.
                                        using (OdbcCommand insertCommand = new OdbcCommand(fieldNamesInsert, destinationConnection))
                                        {
                                            // Values are bound in schema order, the same order as
                                            // the column list, because the markers are positional.
                                            for (int i = 0; i < NumberOfFields && i < columnDetailsInsert.Count; i++)
                                            {
                                                var odbcType = GetOdbcType(columnDetailsInsert[i].ColumnType);
                                                OdbcParameter param;

                                                if (columnDetailsInsert[i].ColumnType == typeof(TimeSpan))
                                                {
                                                    object value = reader[columnDetailsInsert[i].ColumnName];
                                                    if (value is TimeSpan tsValue)
                                                    {
                                                        TimeSpan ts = (TimeSpan)tsValue;
                                                        string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                                                        param = new OdbcParameter($"@param{i}", OdbcType.VarChar) { Value = timeString };
                                                    }
                                                    else
                                                    {
                                                        // Handle cases where conversion is not successful.
                                                        param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsInsert[i].ColumnName] ?? DBNull.Value };
                                                    }
                                                }
                                                else if (columnDetailsInsert[i].ColumnType == typeof(DateTime))
                                                {
                                                    object value = reader[columnDetailsInsert[i].ColumnName];
                                                    if (value is DateTime dateTimeValue)
                                                    {
                                                        DateTime date = (DateTime)dateTimeValue;

                                                        param = new OdbcParameter($"@param{i}", OdbcType.DateTime) { Value = date };
                                                    }
                                                    else
                                                    {
                                                        // Handle cases where the conversion is not successful.
                                                        param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsInsert[i].ColumnName] ?? DBNull.Value };
                                                    }
                                                }
                                                else
                                                {
                                                    param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsInsert[i].ColumnName] ?? DBNull.Value };
                                                }

                                                insertCommand.Parameters.Add(param);
                                            }

                                            // The key value is not bound separately. It is written
                                            // only if IDFieldName is one of the destination schema
                                            // columns.
                                            insertCommand.ExecuteNonQuery();
                                        }
                                    }
                                    catch (Exception exException)
                                    {
                                        // A failing insert is logged and skipped in the same way
                                        // as a failing update.
                                        MyFunctions.LogError("Fehler! Neuer Datensatz: " + exException.Message, "Export_To_Internet");
                                    }
                                }
                                // WaitOne(0) checks the event without blocking. When it is set,
                                // the loop stops after the current row, the using blocks close the
                                // reader and both connections, and the closing progress message is
                                // not written.
                                if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                {
                                    return Task.CompletedTask;
                                }
                            }
                        }
                    }
                }
            }
            catch (OdbcException ex)
            {
                // Only ODBC errors are caught here, for example from opening a connection or
                // running the source query. After logging, the method still writes the closing
                // message.
                MyFunctions.LogError(ex.Message, "Export_To_Internet");
            }
            MyFunctions.AddPurMessage("Export ins Internet für Tabelle " + SourceTabelle + " beendet");
            return Task.CompletedTask;
        }

        #endregion

        #region ######################  Export Adressen - NUR ZU TESTZWECKEN ######################

        /// <summary>
        /// Exports customers from the source table "adressen" into a destination table named in the
        /// INI file. It uses the same exist-check, timestamp-compare and update-or-insert flow, but
        /// rows are matched on Adresse instead of a configurable key.
        /// </summary>
        public static Task Export_To_Internet_Kunden(ManualResetEvent shutdownEvent = null)
        {
            int Bemerkung = 1;

            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionString))
            {
                Console.WriteLine("Die Quellverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            string connectionStringInternet = Create_Source_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionStringInternet))
            {
                Console.WriteLine("Die Zielverbindungszeichenfolge ist leer.");
                return Task.CompletedTask;
            }

            MyFunctions.AddPurMessage("Starte Export der Kunden ins Internet");
            try
            {
                using (OdbcConnection connection = new OdbcConnection(connectionString))
                using (OdbcConnection destinationConnection = new OdbcConnection(connectionStringInternet))
                {
                    connection.Open();
                    destinationConnection.Open();

                    int serverType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1"));
                    int MandantID = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1"));

                    // The destination table comes from Source-Database/KundenTabelle, with
                    // "ivg_adressen" when the key is not set.
                    string internetTabelle = MyFunctions.Get_InI("Source-Database", "KundenTabelle", "ivg_adressen");

                    //Es sollen nur Kunden übertragen werden:
                    //Mandant (1), Art (0), Nummer nicht leer, VK größer als 1
                    string query = serverType == 0 ? $"SELECT [Adresse], [Mandant], [Art], [Nummer], [Plz], [VK], [Update], [uid] FROM [adressen] WHERE COALESCE([Art], 0) = 0 AND [Mandant] = ? AND [VK] > 1 AND [Update] IS NOT NULL AND COALESCE([Nummer], '') <> '' ORDER BY [Adresse]" : $"SELECT `Adresse`, `Mandant`, `Art`, `Nummer`, `Plz`, `VK`, `Update`, `uid` FROM `adressen` WHERE COALESCE(`Art`, 0) = 0 AND `Mandant` = ? AND `VK` > 1 AND `Update` IS NOT NULL AND COALESCE(`Nummer`, '') <> '' ORDER BY `Adresse`";

                    // These caches live outside the reader, and they serve every customer row of
                    // this call, just as in the table export.
                    bool schemaLoaded = false;
                    bool schemaLoadedInsert = false;
                    StringBuilder fieldNamesUpdate = null;
                    string fieldNamesInsert = "";
                    List<ColumnDetail> columnDetailsUpdate = null;
                    List<ColumnDetail> columnDetailsInsert = null;
                    int NumberOfFields = 300;

                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        // Binds the configured Mandant to the only "?" in the source query, so
                        // only that tenant's addresses are read.
                        command.Parameters.AddWithValue("@Mandant", MandantID);
                        using (OdbcDataReader reader = command.ExecuteReader())
                        {

                            if (reader.HasRows)
                            {
                                Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                                while (reader.Read())
                                {
                                    Bemerkung = Bemerkung + 1;

                                    // The existence check, the timestamp lookup and the UPDATE all
                                    // match on the Adresse value of the current source row.
                                    string queryCheckExistence = $"SELECT COUNT(*) FROM `{internetTabelle}` WHERE `Adresse` = ?";
                                    int recordCount = 0;

                                    using (OdbcCommand checkCommand = new OdbcCommand(queryCheckExistence, destinationConnection))
                                    {
                                        checkCommand.Parameters.AddWithValue("@Adresse", reader["Adresse"]);
                                        recordCount = Convert.ToInt32(checkCommand.ExecuteScalar());
                                    }

                                    if (recordCount > 0)
                                    {
                                        //Update
                                        string queryUpdateTime = $"SELECT `Update` FROM `{internetTabelle}` WHERE `Adresse` = ?";
                                        DateTime pmCommand;
                                        using (OdbcCommand updateTimeCommand = new OdbcCommand(queryUpdateTime, destinationConnection))
                                        {
                                            updateTimeCommand.Parameters.AddWithValue("@Adresse", reader["Adresse"]);
                                            object result = updateTimeCommand.ExecuteScalar();
                                            // If no destination row matches, ExecuteScalar gives
                                            // null, which is not DBNull. Convert.ToDateTime(null)
                                            // then yields DateTime.MinValue, so the comparison
                                            // still works.
                                            pmCommand = result == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(result);
                                        }

                                        DateTime dateTimeauspmAnlage = Convert.ToDateTime(reader["Update"]);
                                        if (dateTimeauspmAnlage > pmCommand)
                                        {
                                            try
                                            {
                                                if (!schemaLoaded)
                                                {
                                                    fieldNamesUpdate = new StringBuilder("UPDATE `" + internetTabelle + "` SET ");
                                                    columnDetailsUpdate = new List<ColumnDetail>();
                                                    // The source query selects only eight columns, so
                                                    // every destination column must be one of Adresse,
                                                    // Mandant, Art, Nummer, Plz, VK, Update or uid. Any
                                                    // other column makes the reader lookup throw, and
                                                    // the row is logged as failed.
                                                    DataTable schemaTable = GetSchema(internetTabelle, destinationConnection);
                                                    int loopCounter = 0;
                                                    foreach (DataRow row in schemaTable.Rows)
                                                    {
                                                        if (loopCounter >= NumberOfFields)
                                                            break;
                                                        string columnName = row["ColumnName"].ToString();
                                                        ColumnDetail columnDetail = new ColumnDetail
                                                        {
                                                            ColumnName = columnName,
                                                            ColumnType = Type.GetType(row["DataType"].ToString())
                                                        };
                                                        columnDetailsUpdate.Add(columnDetail);
                                                        fieldNamesUpdate.Append("`" + columnName + "` = ?,");
                                                        loopCounter++;
                                                    }
                                                    fieldNamesUpdate.Length--; // Entfernt das letzte Komma
                                                    schemaLoaded = true; // Schema nur einmal laden
                                                }

                                                StringBuilder updatequery = null;
                                                // The key comes last in the text, after every SET
                                                // placeholder.
                                                updatequery = new StringBuilder(" WHERE `Adresse` = ?");
                                                string updateCommandText = fieldNamesUpdate.ToString() + updatequery.ToString();
                                                using (OdbcCommand updateCommand = new OdbcCommand(updateCommandText, destinationConnection))
                                                {
                                                    for (int i = 0; i < NumberOfFields && i < columnDetailsUpdate.Count; i++)
                                                    {
                                                        var odbcType = GetOdbcType(columnDetailsUpdate[i].ColumnType);
                                                        OdbcParameter param;
                                                        if (columnDetailsUpdate[i].ColumnType == typeof(TimeSpan))
                                                        {
                                                            object value = reader[columnDetailsUpdate[i].ColumnName];
                                                            if (value is TimeSpan tsValue)
                                                            {
                                                                TimeSpan ts = (TimeSpan)tsValue;
                                                                string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                                                                param = new OdbcParameter($"@param{i}", OdbcType.VarChar) { Value = timeString };
                                                            }
                                                            else
                                                            {
                                                                // Handle cases where conversion is not successful.
                                                                param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsUpdate[i].ColumnName] ?? DBNull.Value };
                                                            }
                                                        }
                                                        else if (columnDetailsUpdate[i].ColumnType == typeof(DateTime))
                                                        {
                                                            object value = reader[columnDetailsUpdate[i].ColumnName];
                                                            if (value is DateTime dateTimeValue)
                                                            {
                                                                DateTime date = (DateTime)dateTimeValue;

                                                                param = new OdbcParameter($"@param{i}", OdbcType.DateTime) { Value = date };
                                                            }
                                                            else
                                                            {
                                                                // Handle cases where the conversion is not successful.
                                                                param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsUpdate[i].ColumnName] ?? DBNull.Value };
                                                            }
                                                        }
                                                        else
                                                        {
                                                            param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsUpdate[i].ColumnName] ?? DBNull.Value };
                                                        }

                                                        updateCommand.Parameters.Add(param);
                                                    }
                                                    // Adresse is bound last, to match the final "?" of
                                                    // the WHERE clause.
                                                    updateCommand.Parameters.AddWithValue("@Adresse", reader["Adresse"]);

                                                    updateCommand.ExecuteNonQuery();
                                                }
                                            }
                                            catch (Exception exException)
                                            {
                                                MyFunctions.LogError("Fehler! Update Datensatz: " + exException.Message, "Export_To_Internet_Kunden");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        //Insert
                                        try
                                        {
                                            if (!schemaLoadedInsert)
                                            {
                                                StringBuilder fieldNamesInsertStr = new StringBuilder("INSERT INTO `" + internetTabelle + "` (");
                                                StringBuilder parameterPlaceholders = new StringBuilder("VALUES (");
                                                columnDetailsInsert = new List<ColumnDetail>();

                                                // The insert uses every destination column up to the
                                                // cap, read from the source row by name. This
                                                // includes Adresse, so no separate key binding is
                                                // needed.
                                                DataTable schemaTable = GetSchema(internetTabelle, destinationConnection);
                                                int loopCounter = 0;
                                                foreach (DataRow row in schemaTable.Rows)
                                                {
                                                    string columnName = row["ColumnName"].ToString();
                                                    if (loopCounter >= NumberOfFields)
                                                        break;
                                                    ColumnDetail columnDetail = new ColumnDetail
                                                    {
                                                        ColumnName = columnName,
                                                        ColumnType = Type.GetType(row["DataType"].ToString())
                                                    };
                                                    columnDetailsInsert.Add(columnDetail);
                                                    fieldNamesInsertStr.Append("`" + columnName + "`,");

                                                    parameterPlaceholders.Append("?,");
                                                    loopCounter++;
                                                }
                                                // Remove trailing commas
                                                fieldNamesInsertStr.Length--;
                                                parameterPlaceholders.Length--;
                                                fieldNamesInsertStr.Append(") ");
                                                parameterPlaceholders.Append(")");
                                                fieldNamesInsert = fieldNamesInsertStr.ToString() + parameterPlaceholders.ToString();
                                                schemaLoadedInsert = true; // Schema nur einmal laden
                                            }

                                            using (OdbcCommand insertCommand = new OdbcCommand(fieldNamesInsert, destinationConnection))
                                            {
                                                for (int i = 0; i < NumberOfFields && i < columnDetailsInsert.Count; i++)
                                                {
                                                    var odbcType = GetOdbcType(columnDetailsInsert[i].ColumnType);
                                                    OdbcParameter param;

                                                    if (columnDetailsInsert[i].ColumnType == typeof(TimeSpan))
                                                    {
                                                        object value = reader[columnDetailsInsert[i].ColumnName];
                                                        if (value is TimeSpan tsValue)
                                                        {
                                                            TimeSpan ts = (TimeSpan)tsValue;
                                                            string timeString = string.Format("{0:D2}:{1:D2}:{2:D2}", ts.Hours, ts.Minutes, ts.Seconds);
                                                            param = new OdbcParameter($"@param{i}", OdbcType.VarChar) { Value = timeString };
                                                        }
                                                        else
                                                        {
                                                            // Handle cases where conversion is not successful.
                                                            param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsInsert[i].ColumnName] ?? DBNull.Value };
                                                        }
                                                    }
                                                    else if (columnDetailsInsert[i].ColumnType == typeof(DateTime))
                                                    {
                                                        object value = reader[columnDetailsInsert[i].ColumnName];
                                                        if (value is DateTime dateTimeValue)
                                                        {
                                                            DateTime date = (DateTime)dateTimeValue;

                                                            param = new OdbcParameter($"@param{i}", OdbcType.DateTime) { Value = date };
                                                        }
                                                        else
                                                        {
                                                            // Handle cases where the conversion is not successful.
                                                            param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsInsert[i].ColumnName] ?? DBNull.Value };
                                                        }
                                                    }
                                                    else
                                                    {
                                                        param = new OdbcParameter($"@param{i}", odbcType) { Value = reader[columnDetailsInsert[i].ColumnName] ?? DBNull.Value };
                                                    }

                                                    insertCommand.Parameters.Add(param);
                                                }

                                                insertCommand.ExecuteNonQuery();
                                            }
                                        }
                                        catch (Exception exException)
                                        {
                                            // Failed inserts are logged under this method's name
                                            // and the next customer is processed.
                                            MyFunctions.LogError("Fehler! Neuer Datensatz: " + exException.Message, "Export_To_Internet_Kunden");
                                        }
                                    }
                                    // Checks for shutdown after each customer without waiting.
                                    // Returning here skips the closing message.
                                    if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                    {
                                        return Task.CompletedTask;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (OdbcException ex)
            {
                // Only ODBC errors are logged here. Parse or conversion errors that happen outside
                // the per-row try blocks reach the caller.
                MyFunctions.LogError(ex.Message, "Export_To_Internet_Kunden");
            }
            MyFunctions.AddPurMessage("Export der Kunden ins Internet beendet");
            return Task.CompletedTask;
        }
        #endregion

        #region ######################  Hilfsfunktionen ######################

        /// <summary>
        /// Reads the text of the string element that follows "ErrorCode" in a param element. For
        /// &lt;param&gt;&lt;string&gt;ErrorCode&lt;/string&gt;&lt;string&gt;17&lt;/string&gt;&lt;/param&gt;
        /// it returns "17". Element names are matched without a namespace.
        /// </summary>
        public static string ExtrahiereErrorCode(string xml)
        {
            try
            {
                // Input that is not well-formed XML throws here, and the catch turns that into the
                // fixed parse-error text.
                XDocument doc = XDocument.Parse(xml);

                // Suche die param-Elemente, deren erstes string-Element "ErrorCode" enthält,
                // und nimm aus deren string-Elementen das zweite.
                var errorCodeParam = doc.Descendants("param")
                                        .Where(param => param.Descendants("string").FirstOrDefault()?.Value == "ErrorCode")
                                        .Descendants("string")
                                        .Skip(1)  // Überspringe das erste string-Element ("ErrorCode")
                                        .FirstOrDefault();

                // When no param's first string is "ErrorCode", or such a param has no second
                // string, a fixed not-found text is returned. Callers can therefore always expect
                // a string and never null.
                return errorCodeParam != null ? errorCodeParam.Value : "ErrorCode nicht gefunden";
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Fehler beim Parsen des XML: {ex.Message}");
                // This fallback text differs from the not-found text, so a caller can tell a parse
                // failure from a missing code.
                return "Fehler beim Parsen des XML";
            }
        }
        /// <summary>
        /// Builds a parameterised INSERT from a comma-separated field list. For "a, b,,c" with type
        /// 1 it gives "INSERT INTO `t` (`a`, `b`, `c`) VALUES (?, ?, ?)". Type 0 uses brackets
        /// instead of backticks, and any other type throws.
        /// </summary>
        public static string GenerateInsertQuery(string fields, string tableName, int ServerTyp)
        {
            if (ServerTyp == 0)
            { //MSSQL
                // RemoveEmptyEntries drops the empty piece between ",,", and the placeholder count
                // uses the same array, so columns and markers always match.
                string[] fieldNames = fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Stellt sicher, dass jeder Feldname korrekt zitiert wird
                string[] quotedFieldNames = fieldNames.Select(fieldName => $"[{fieldName.Trim()}]").ToArray();

                // Erstellt die INSERT-Abfrage
                return $"INSERT INTO [{tableName}] ({string.Join(", ", quotedFieldNames)}) VALUES ({string.Join(", ", Enumerable.Repeat("?", fieldNames.Length))})";
            }
            else if (ServerTyp == 1)
            { //MySQL
                string[] fieldNames = fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Stellt sicher, dass jeder Feldname korrekt zitiert wird
                string[] quotedFieldNames = fieldNames.Select(fieldName => $"`{fieldName.Trim()}`").ToArray();

                // Erstellt die INSERT-Abfrage
                return $"INSERT INTO `{tableName}` ({string.Join(", ", quotedFieldNames)}) VALUES ({string.Join(", ", Enumerable.Repeat("?", fieldNames.Length))})";
            }
            else
            {
                // Types other than 0 and 1 produce no SQL. An ArgumentException is thrown instead.
                throw new ArgumentException("Ungültiger Servertyp. Gültige Werte sind 0 für MSSQL und 1 für MySQL.");
            }
        }
        /// <summary>
        /// Builds only the SET part of an UPDATE, ending in a space and with no WHERE clause. The
        /// caller must append the condition and bind its values after the field values. For "x,y"
        /// with type 0 it gives "UPDATE [t] SET [x] = ?, [y] = ? ".
        /// </summary>
        public static string GenerateUpdateQuery(string fields, string tableName, int serverType)
        {
            if (serverType == 0)
            { // MSSQL
                string[] fieldNames = fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Bereite die Feldnamen für die SQL-Abfrage vor, indem sie mit Klammern versehen werden
                string[] fieldAssignments = fieldNames.Select((fieldName, index) => $"[{fieldName.Trim()}] = ?").ToArray();

                // Erstelle die UPDATE-Abfrage
                return $"UPDATE [{tableName}] SET {string.Join(", ", fieldAssignments)} ";
            }
            else if (serverType == 1)
            { // MySQL
                // Each name is trimmed before quoting, so spaces after commas in the list do not
                // end up inside the backticks.
                string[] fieldNames = fields.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                // Bereite die Feldnamen für die SQL-Abfrage vor, indem sie mit Backticks versehen werden
                string[] fieldAssignments = fieldNames.Select((fieldName, index) => $"`{fieldName.Trim()}` = ?").ToArray();

                // Erstelle die UPDATE-Abfrage
                return $"UPDATE `{tableName}` SET {string.Join(", ", fieldAssignments)} ";
            }
            else
            {
                // As with the INSERT builder, only 0 and 1 are accepted.
                throw new ArgumentException("Ungültiger Servertyp. Gültige Werte sind 0 für MSSQL und 1 für MySQL.");
            }
        }
        #endregion

        #region ######################  Hilfsfunktionen ######################
        /// <summary>
        /// Turns a document title into a label of the form kind, language and article number. The
        /// rules are tried in order: the keyword table, then "extsigned" titles, then the thema.
        /// titel must not be null, because Contains is called on it.
        /// </summary>
        private static string Generate_DMS_Bemerkung(string titel, string land, string thema, string artikelnummer)
        {
            // Each keyword maps to a label and a default language code. That code is used only
            // when land is empty.
            var titleMappings = new Dictionary<string, Tuple<string, string>>()
{
    { "datasheet", new Tuple<string, string>("Datenblatt", "EN") },
    { "Benutzerhandbuch", new Tuple<string, string>("Benutzerhandbuch", "DE") },
    { "Introduction", new Tuple<string, string>("Benutzerhandbuch", "EN") },
    { "certificate", new Tuple<string, string>("Zertifikat", "EN") },
    { "Users Manual", new Tuple<string, string>("Benutzerhandbuch", "EN") },
    { "Datenblatt", new Tuple<string, string>("Datenblatt", "DE") },
    { "Zertifikat", new Tuple<string, string>("Zertifikat", "DE") },
    { "Manual", new Tuple<string, string>("Benutzerhandbuch", "EN") },
    { "Replacement Guide", new Tuple<string, string>("Reparaturanleitung", "EN") },
    { "Einheitenzertifikat", new Tuple<string, string>("Einheitenzertifikat", "DE") }
};

            // The first keyword found by substring search wins. Contains is case-sensitive, so
            // "Datasheet" with a capital D matches neither "datasheet" nor "Datenblatt".
            foreach (var keyword in titleMappings.Keys)
            {
                if (titel.Contains(keyword))
                {
                    var prefix = titleMappings[keyword].Item1;
                    // A non-empty land replaces the table's language. For example, "Datenblatt XY"
                    // with land "" and number "4711" gives "Datenblatt (DE) 4711", and with land
                    // "AT" gives "Datenblatt (AT) 4711".
                    var suffix = string.IsNullOrEmpty(land) ? titleMappings[keyword].Item2 : land;
                    return prefix + " (" + suffix + ") " + artikelnummer;
                }
            }

            // Reached only when no keyword matched. The country words are checked in order, so a
            // title containing both "polen" and "ger" is labelled PL. An "extsigned" title with
            // none of the three words falls through to the thema rules.
            if (titel.Contains("extsigned"))
            {
                if (titel.Contains("polen")) return "Zertifikat (PL) " + artikelnummer;
                if (titel.Contains("österreich")) return "Zertifikat (AT) " + artikelnummer;
                if (titel.Contains("ger")) return "Zertifikat (DE) " + artikelnummer;
            }
            // The last rule chooses the label by thema and gets the country part from
            // Get_Land_for_DMS_Title. An unknown thema returns an empty string, not a label.
            return thema switch
            {
                "Datenblätter" => "Datenblatt " + Get_Land_for_DMS_Title(titel) + " " + artikelnummer,
                "Zertifikate" => "Zertifikat " + Get_Land_for_DMS_Title(titel) + " " + artikelnummer,
                "Anleitungen" => "Anleitung " + Get_Land_for_DMS_Title(titel) + " " + artikelnummer,
                _ => ""
            };
        }
        #endregion
    }
}
