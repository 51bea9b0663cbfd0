/*
 * Reads and updates rows of the AFS database over ODBC for the rest of the program. Most lookups
 * rebuild the connection string with Create_AFS_ConnectionStrg and store it in the shared
 * DatabaseConnectionString field. Get_AuftragsArten reads that field without rebuilding it, so it
 * depends on an earlier call having set it. Each query reads the configured Type to pick bracket
 * or backtick identifier quoting, and many filter on the configured Mandant. Values are passed as
 * positional ? parameters, and identifiers spliced into SQL are checked against a whitelist or
 * IsSqlIdentifier first. Failures are mostly logged and turned into fallback results rather than
 * thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Garlevex
{
	public static partial class AFS
	{
        #region "Datenbankinhalte"
        /// <summary>
        /// Returns every nummern row with the given ART for the configured Mandant, as a DataTable
        /// that stays empty when the connection string is empty or the query fails.
        /// </summary>
        public static DataTable Get_DataTable_Nummern(int Art)
        {
            DataTable returnValue = new DataTable();
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // int.Parse runs outside the try, so a Mandant setting that is not an integer throws
            // FormatException to the caller instead of being logged.
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            if (MyFunctions.IsNumeric(Mandant.ToString()) && !string.IsNullOrEmpty(DatabaseConnectionString))
            {
                int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                // Type 0 selects bracket-quoted identifiers and any other value selects backticks;
                // the rest of this file follows the same switch.
                string query = type == 0 ? "SELECT * FROM [nummern] WHERE [ART] = ? AND [MANDANT] = ?" : "SELECT * FROM `nummern` WHERE `ART` = ? AND `MANDANT` = ?";
                using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
                {
                    using (OdbcCommand cmd = new OdbcCommand(query, cnn))
                    {
                        // System.Data.Odbc binds parameters by position, not by name, so these two
                        // Add calls must stay in the same order as the two ? placeholders.
                        cmd.Parameters.Add(new OdbcParameter("@ART", Art));
                        cmd.Parameters.Add(new OdbcParameter("@MANDANT", Mandant));
                        try
                        {
                            cnn.Open();
                            using (OdbcDataAdapter adapter = new OdbcDataAdapter(cmd))
                            {
                                // Fill writes the result set's columns and rows into returnValue;
                                // if the query throws, the table is returned with whatever it
                                // holds at that point.
                                adapter.Fill(returnValue);
                            }
                        }
                        catch (Exception ex)
                        {
                            MyFunctions.LogError(ex.Message, "Get_DataTable_Nummern");
                        }
                        finally
                        {
                            // The using block also disposes the connection; this explicit close is
                            // a second guard.
                            if (cnn.State == ConnectionState.Open) cnn.Close();
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Lädt die Anzahl der noch nicht hochgeladenen Anhänge anhand des übergebenen Freifeld-Markers.
        /// </summary>
        public static int Get_Not_Uploaded_Count(string artikelID, string markerField)
        {
            // Blank input yields 0 without touching the database, so a 0 result does not show
            // whether a lookup happened.
            if (string.IsNullOrWhiteSpace(artikelID) || string.IsNullOrWhiteSpace(markerField))
                return 0;

            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrWhiteSpace(connectionString)) return 0;

            // An unparsable Type setting falls back to 1, the backtick syntax, instead of throwing
            // as the older methods in this file do.
            if (!int.TryParse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""), out int type)) type = 1;

            // Nur freie Felder zulassen
            markerField = markerField.Trim().ToUpperInvariant();
            // The column name is interpolated into the SQL text because a ? parameter cannot stand
            // for an identifier, so only the ten FREIFELD names are let through. For example, "
            // freifeld03" is trimmed and upper-cased to FREIFELD03 and accepted, while FREIFELD11
            // is logged and yields 0.
            switch (markerField)
            {
                case "FREIFELD01":
                case "FREIFELD02":
                case "FREIFELD03":
                case "FREIFELD04":
                case "FREIFELD05":
                case "FREIFELD06":
                case "FREIFELD07":
                case "FREIFELD08":
                case "FREIFELD09":
                case "FREIFELD10":
                    break;
                default:
                    MyFunctions.LogError("Ungültiges MarkerField in Get_Not_Uploaded_Count: " + markerField, "Get_Not_Uploaded_Count");
                    return 0;
            }

            // Counts the dokument rows of the article whose marker column is NULL or an empty
            // string, so any non-empty value in the marker counts as already processed.
            string sql = type == 0
                ? $"SELECT COUNT([Zaehler]) AS Anzahl FROM [dokument] WHERE [Artikel] = ? AND ([{markerField}] IS NULL OR [{markerField}] = '')"
                : $"SELECT COUNT(`Zaehler`) AS Anzahl FROM `dokument` WHERE `Artikel` = ? AND (`{markerField}` IS NULL OR `{markerField}` = '')";

            try
            {
                using (var conn = new OdbcConnection(connectionString))
                using (var cmd = new OdbcCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@Artikel", artikelID);

                    conn.Open();
                    object result = cmd.ExecuteScalar();

                    // COUNT normally returns a number; the null and DBNull checks keep
                    // Convert.ToInt32 from being reached with no value.
                    if (result != null && result != DBNull.Value)
                        return Convert.ToInt32(result);
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(
                    string.Format("Fehler in Get_Not_Uploaded_Count (ArtikelID: {0}, MarkerField: {1}): {2}", artikelID, markerField, ex),
                    "Get_Not_Uploaded_Count");
            }

            // Reached on any exception and whenever the scalar is missing, so errors and a real
            // count of zero both give 0.
            return 0;
        }

        /// <summary>
        /// Setzt den übergebenen Freifeld-Marker ("Verarbeitet am") für einen einzelnen Zaehler neu.
        /// </summary>
        public static bool Set_Dokument_Verarbeitet(string zaehlerId, string markerField)
        {
            if (string.IsNullOrWhiteSpace(zaehlerId)) return false;
            if (string.IsNullOrWhiteSpace(markerField)) return false;

            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrWhiteSpace(connectionString)) return false;

            if (!int.TryParse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""), out int type)) type = 1;

            // Same whitelist as in Get_Not_Uploaded_Count; both lists must change together if more
            // marker columns are allowed.
            string[] allowedFields = new[]
            {
                "FREIFELD01", "FREIFELD02", "FREIFELD03", "FREIFELD04", "FREIFELD05",
                "FREIFELD06", "FREIFELD07", "FREIFELD08", "FREIFELD09", "FREIFELD10"
            };

            markerField = markerField.Trim().ToUpperInvariant();
            if (!allowedFields.Contains(markerField))
            {
                MyFunctions.LogError("Ungültiges MarkerField in Set_Dokument_Verarbeitet: " + markerField, "Set_Dokument_Verarbeitet");
                return false;
            }

            // The marker is stored as local time text in a fixed year-month-day hour:minute:second
            // layout, formatted with InvariantCulture so it does not vary with the machine's
            // culture.
            string nowValue = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

            string sql = type == 0
                ? $"UPDATE [dokument] SET [{markerField}] = ? WHERE [Zaehler] = ?"
                : $"UPDATE `dokument` SET `{markerField}` = ? WHERE `Zaehler` = ?";

            try
            {
                using (var conn = new OdbcConnection(connectionString))
                using (var cmd = new OdbcCommand(sql, conn))
                {
                    // The timestamp parameter comes first because SET ? precedes WHERE [Zaehler] =
                    // ? in the statement, and binding is positional.
                    cmd.Parameters.AddWithValue("@MarkerValue", nowValue);
                    cmd.Parameters.AddWithValue("@Zaehler", zaehlerId);

                    conn.Open();
                    int affected = cmd.ExecuteNonQuery();
                    // True only when at least one row changed; an unknown Zaehler updates nothing
                    // and yields false without logging.
                    return affected > 0;
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(
                    string.Format("Fehler in Set_Dokument_Verarbeitet (ZaehlerID: {0}, MarkerField: {1}): {2}", zaehlerId, markerField, ex),
                    "Set_Dokument_Verarbeitet");
                return false;
            }
        }

        /// <summary>
        /// Collects the artikel key of every matching article row of the configured Mandant, joined
        /// with semicolons; returns "" when the number or connection string is empty or nothing
        /// matches.
        /// </summary>
        public static string Get_ArtikelID(string ArtikelNummer)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(ArtikelNummer) || string.IsNullOrEmpty(DatabaseConnectionString)) return "";
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            string returnValue = "";
            using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
            {
                // Open sits outside the try, so a connection failure propagates to the caller
                // rather than being logged.
                cnn.Open();
                // COALESCE([Art],0) = 0 keeps only rows whose Art is NULL or 0. The number is
                // compared with LIKE, so % and _ in the input act as wildcards and can match
                // several rows.
                string query = type == 0 ? "SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [Artikelnummer] LIKE ? AND [Mandant] = ?" : "SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Artikelnummer` LIKE ? AND `Mandant` = ?";
                using (OdbcCommand cmd = new OdbcCommand(query, cnn))
                {
                    cmd.Parameters.Add(new OdbcParameter("@Artikelnummer", ArtikelNummer));
                    cmd.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
                    try
                    {
                        using (OdbcDataReader dataReader = cmd.ExecuteReader())
                        {
                            if (dataReader.HasRows)
                            {
                                Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                                while (dataReader.Read())
                                {
                                    // Each row appends its key plus a separator. For example, keys
                                    // 17 and 42 build "17;42;", which the next line trims to
                                    // "17;42".
                                    returnValue += dataReader["artikel"].ToString() + ";"; ;
                                }
                                returnValue = returnValue.TrimEnd(';'); // Trim off last separator characters ...
                            }
                            else 
                            {
                                // Returning from inside the using blocks still disposes the reader
                                // and the connection.
                                return "";
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failure part-way through leaves the keys read so far in returnValue,
                        // still with a trailing separator, and they are returned.
                        MyFunctions.LogError(ex.Message, "Get_ArtikelID");
                    }
                }
                if (cnn.State == ConnectionState.Open) cnn.Close();
            }
            return returnValue;
		}

		/// <summary>
		/// Maps a payment text to the Zahlungsart number of the zahlart row whose Art matches it
		/// with LIKE; 1 is returned when the text or connection string is empty, nothing matches,
		/// or the value cannot be converted.
		/// </summary>
		public static int Get_Zahlart(string Text)
		{
			int returnValue = 1;
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(Text) || string.IsNullOrEmpty(DatabaseConnectionString)) return returnValue;
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				cnn.Open();
				string query = type == 0 ? "SELECT * FROM [zahlart] WHERE [Art] LIKE ?" : "SELECT * FROM `zahlart` WHERE `Art` LIKE ?";
				using (OdbcCommand cmd = new OdbcCommand(query, cnn))
				{
					cmd.Parameters.Add(new OdbcParameter("@Art", Text));
					try
					{
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
								while (dataReader.Read())
								{
									// Every row overwrites the result, so with several matches the
									// last row read wins.
									returnValue = Convert.ToInt32(dataReader["Zahlungsart"].ToString());
								}
							}
						}
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Get_Zahlart");
					}
				}
				if (cnn.State == ConnectionState.Open) cnn.Close();
			}
			return returnValue;
		}
		/// <summary>
		/// Looks up the Adresse number of an adressen row of the configured Mandant whose FieldName
		/// column matches Nummer with LIKE; returns 0 when nothing matches or input is rejected.
		/// </summary>
		public static int Get_AdressID(string Nummer, string FieldName)
		{
			int returnValue = 0;
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(Nummer) || string.IsNullOrEmpty(DatabaseConnectionString)) return returnValue;
			// FieldName is concatenated into the SQL text, so it must first pass IsSqlIdentifier;
			// a name such as "Kunde Nr" or "x;y" returns 0 before any connection is opened.
			if (!IsSqlIdentifier(FieldName)) return returnValue;
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				cnn.Open();
				string query = type == 0 ? "SELECT * FROM [adressen] WHERE [" + FieldName + "] LIKE ? AND [Mandant] = ?" : "SELECT * FROM `adressen` WHERE `" + FieldName + "` LIKE ? AND `Mandant` = ?";
				using (OdbcCommand cmd = new OdbcCommand(query, cnn))
				{
					// The parameter name is built from FieldName but is ignored by ODBC binding;
					// only its position before the Mandant parameter matters.
					cmd.Parameters.Add(new OdbcParameter("@" + FieldName, Nummer));
					cmd.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
					try
					{
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
								while (dataReader.Read())
								{
									// With several matching rows the last one read decides the
									// result.
									returnValue = Convert.ToInt32(dataReader["Adresse"].ToString());
								}
							}
						}
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Get_AdressID");
					}
				}
				if (cnn.State == ConnectionState.Open) cnn.Close();
			}
			return returnValue;
		}

		/// <summary>
		/// Runs the same article query as Get_ArtikelID, but returns only the key of the last
		/// matching row as an int, or 0 when none match or the key is not numeric.
		/// </summary>
		public static int Search_Artikel(string ArtikelNummer)
		{
			int returnValue = 0;
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(ArtikelNummer) || string.IsNullOrEmpty(DatabaseConnectionString)) return returnValue;
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				cnn.Open();
				string query = type == 0 ? "SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [Artikelnummer] LIKE ? AND [Mandant] = ?" : "SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Artikelnummer` LIKE ? AND `Mandant` = ?";
				using (OdbcCommand cmd = new OdbcCommand(query, cnn))
				{
					cmd.Parameters.Add(new OdbcParameter("@Artikelnummer", ArtikelNummer));
					cmd.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
					try
					{
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
								while (dataReader.Read())
								{
									returnValue = Convert.ToInt32(dataReader["artikel"].ToString());
								}
							}
						}
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Search_Artikel");
					}
				}
				if (cnn.State == ConnectionState.Open) cnn.Close();
			}
			return returnValue;
		}


        /// <summary>
        /// Returns the price column VK1 to VK5 selected by staffel for the article with exactly
        /// this key in the configured Mandant, or 0 on any rejection, miss or error.
        /// </summary>
        public static double Get_ArtikelPreis(string articleID, int staffel)
        {
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString))
            {
                return 0;
            }
            else if (staffel < 1 || staffel > 5)
            {
                return 0;
            }

            // For example staffel 3 gives "VK3", which is read by name from the row below.
            string priceColumn = string.Format("VK{0}", staffel);
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // Unlike the number searches, the key is matched with = rather than LIKE, so at most
            // the first returned row is used.
            string query = type == 0 ? "SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [Artikel] = ? AND [Mandant] = ?" : "SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Artikel` = ? AND `Mandant` = ?";
            try
            {
                using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
                {
                    cnn.Open();
                    using (OdbcCommand cmd = new OdbcCommand(query, cnn))
                    {
                        cmd.Parameters.Add(new OdbcParameter("@Artikel", articleID));
                        cmd.Parameters.Add(new OdbcParameter("@Mandant", Mandant));
                        using (OdbcDataReader dataReader = cmd.ExecuteReader())
                        {
                            if (dataReader.HasRows && dataReader.Read())
                            {
                                return Convert.ToDouble(dataReader[priceColumn].ToString());
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Get_ArtikelPreis");
            }

            return 0;
        }

        /// <summary>
        /// Returns the Bezeichnung of the Auftrag_Art row whose Art equals DefaultValue, or "" if
        /// DefaultValue is not numeric or nothing matches.
        /// </summary>
        public static string Get_AuftragsArten(string DefaultValue)
		{
			string returnValue = "";
			// Uses DatabaseConnectionString as it stands; if no earlier method in this class has
			// filled it, the check fails and "" is returned.
			if (MyFunctions.IsNumeric(DefaultValue) && !string.IsNullOrEmpty(DatabaseConnectionString))
			{
				int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
				string query = type == 0 ? "SELECT Bezeichnung FROM [Auftrag_Art] WHERE [Art] = ?" : "SELECT Bezeichnung FROM `auftrag_art` WHERE `Art` = ?";
				using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
				{
					cnn.Open();
					using (OdbcCommand cmd = new OdbcCommand(query, cnn))
					{
						cmd.Parameters.Add(new OdbcParameter("@Art", DefaultValue));
						try
						{
							using (OdbcDataReader dataReader = cmd.ExecuteReader())
							{
								if (dataReader.HasRows)
								{
									Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
									if (dataReader.Read())
									{
										returnValue = dataReader["Bezeichnung"].ToString();
									}
								}
							}
						}
						catch (Exception ex)
						{
							MyFunctions.LogError(ex.Message, "Get_AuftragsArten");
						}
					}
					if (cnn.State == ConnectionState.Open) cnn.Close();
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Returns the NEU_MWST value of the mwst row for the given Satz. 19.0 is the result when
		/// the connection string is empty, no row exists, or reading fails.
		/// </summary>
		public static double Get_MWST(int Satz)
		{
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(DatabaseConnectionString)) return 19.0;
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			string query = type == 0 ? "SELECT * FROM [mwst] WHERE [MwSt_Satz] = ?" : "SELECT * FROM `mwst` WHERE `MwSt_Satz` = ?";
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				using (OdbcCommand cmd = new OdbcCommand(query, cnn))
				{
					cmd.Parameters.Add(new OdbcParameter("@MwSt_Satz", Satz));
					try
					{
						cnn.Open();
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								if (dataReader.Read())
								{
									// Returning here leaves the close below unexecuted; disposal
									// by the using block closes the connection instead.
									return Convert.ToDouble(dataReader["NEU_MWST"].ToString());
								}
							}
						}
						if (cnn.State == ConnectionState.Open) cnn.Close();
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Get_MWST");
					}
					return 19.0;
				}
			}
		}

		/// <summary>
		/// Returns the LandName for a country code. An empty code or connection string gives
		/// "Deutschland", but an unknown code or a failure gives "", so callers see two different
		/// fallbacks.
		/// </summary>
		public static string Get_Land(string Länderkennung)
		{
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(Länderkennung) || string.IsNullOrEmpty(DatabaseConnectionString)) return "Deutschland";

			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			string query = type == 0 ? "SELECT * FROM [land] WHERE [Land] = ?" : "SELECT * FROM `land` WHERE `Land` = ?";
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				using (OdbcCommand cmd = new OdbcCommand(query, cnn))
				{
					cmd.Parameters.Add(new OdbcParameter("@Land", Länderkennung));
					try
					{
						cnn.Open();
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
								if (dataReader.Read())
								{
									return dataReader["LandName"].ToString();
								}
							}
						}
						if (cnn.State == ConnectionState.Open) cnn.Close();
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Get_Land");
					}
					return "";
				}
			}
		}

		/// <summary>
		/// Returns the Auftrag key of the first order with the given Vorgangsnummer as text, or ""
		/// when there is none or the lookup fails.
		/// </summary>
		public static string Get_AuftragsID(string Vorgangsnummer)
		{
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(Vorgangsnummer) || string.IsNullOrEmpty(DatabaseConnectionString)) return "";
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			string query = type == 0 ? "SELECT Auftrag FROM [Auftrag] WHERE [Vorgangsnummer] = ?" : "SELECT Auftrag FROM `auftrag` WHERE `Vorgangsnummer` = ?";
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				using (OdbcCommand cmd = new OdbcCommand(query, cnn))
				{
					cmd.Parameters.Add(new OdbcParameter("@Vorgangsnummer", Vorgangsnummer));
					try
					{
						cnn.Open();
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
								if (dataReader.Read())
								{
									return dataReader["Auftrag"].ToString();
								}
							}
						}
						if (cnn.State == ConnectionState.Open) cnn.Close();
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Get_AuftragsID");
					}
					return "";
				}
			}
		}

		/// <summary>
		/// Returns Adresse1 of the order with the given key in the configured Mandant, or "" when
		/// absent or on error.
		/// </summary>
		public static string Get_Auftrags_Adresse(string AuftragsNummer)
		{
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(AuftragsNummer) || string.IsNullOrEmpty(DatabaseConnectionString)) return "";
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
			// IN (?) with a single parameter compares against one value, so a string such as "5,6"
			// is matched as one literal and is not split into two keys.
			string query = type == 0 ? "SELECT Adresse1 FROM [Auftrag] WHERE ([Auftrag] IN (?) AND [Mandant] = ?)" : "SELECT Adresse1 FROM `auftrag` WHERE (`Auftrag` IN (?) AND `Mandant` = ?)";
			try
			{
				using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
				{
					cnn.Open();
					using (OdbcCommand cmd = new OdbcCommand(query, cnn))
					{
						cmd.Parameters.Add(new OdbcParameter("AuftragsNummer", AuftragsNummer));
						cmd.Parameters.Add(new OdbcParameter("Mandant", Mandant));
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							if (dataReader.HasRows)
							{
								while (dataReader.Read()) return dataReader["Adresse1"].ToString();
							}
						}
					}
					if (cnn.State == ConnectionState.Open) cnn.Close();
				}
			}
			catch (Exception ex)
			{
				MyFunctions.LogError(ex.Message, "Get_Auftrags_Adresse");
			}
			return "";
		}

		/// <summary>
		/// Generic single-value lookup: finds rows in Tabelle where SearchField equals SearchValue
		/// and returns ResponseField of the last row read, or "" when nothing matches or input is
		/// rejected.
		/// </summary>
		public static string Get_DB_Value(string Tabelle, string SearchField, string SearchValue, string ResponseField)
		{
			string returnValue = "";
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			// Tabelle and SearchField are spliced into SQL, so both must pass IsSqlIdentifier.
			// ResponseField is only used as a reader column name, and an unknown name throws
			// inside the try, is logged, and yields "".
			if (DatabaseConnectionString != "" && IsSqlIdentifier(Tabelle) && IsSqlIdentifier(SearchField))
			{
				try
				{
					using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
					{
						cnn.Open();
						int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
						string query = type == 0 ? "SELECT * FROM [" + Tabelle + "] WHERE ([" + SearchField + "] IN (?))" : "SELECT * FROM `" + Tabelle + "` WHERE (`" + SearchField + "` IN (?))";
                        using (OdbcCommand cmd = new OdbcCommand(query, cnn))
                        {
					        // The value is bound as VarChar under the field's name; position, not
					        // the name, decides where it goes.
					        cmd.Parameters.Add(SearchField, OdbcType.VarChar).Value = SearchValue;
				            using (OdbcDataReader dataReader = cmd.ExecuteReader())
					        {
						        if (dataReader.HasRows)
						        {
							        Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
							        while (dataReader.Read())
							        {
								        Console.WriteLine(dataReader[ResponseField]);
								        returnValue = dataReader[ResponseField].ToString();
							        }
						        }
					        }
                        }
						if (cnn.State == ConnectionState.Open) cnn.Close();
					}
				}
				catch (Exception ex)
				{
					MyFunctions.LogError(ex.Message, "Get_DB_Value");
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Builds a file name from a template read with Get_AFS_INI_Value(Section, Key). Brace
		/// placeholders in the template are filled with column values of the given order, and "" is
		/// returned when the setup is incomplete or the lookup fails.
		/// </summary>
		public static string Get_Email_Filename(string AuftragsID, string Section, string Key)
		{
			string returnValue = "";
			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(DatabaseConnectionString) || string.IsNullOrEmpty(Section) || string.IsNullOrEmpty(Key)) return returnValue;
			int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			string originalString = Get_AFS_INI_Value(Section, Key);
			// Only the Column part of each parsed pair is used; the tables queried are fixed to
			// auftrag and, for two columns, auftrag_art.
			List<(string Table, string Column)> list = ParseTableColumn(originalString);
			if (list.Count < 1) return "";
			string firstColumn = list[0].Column;
			string query;
			// With two or more entries only the first two columns are read, and auftrag_art is
			// joined on Art so the second column can come from it.
			if (list.Count >= 2)
			{
				string secondColumn = list[1].Column;
				query = type == 0 ?
					"SELECT [" + firstColumn + "], [" + secondColumn + "] FROM [auftrag] JOIN [auftrag_art] ON [auftrag].[Art] = [auftrag_art].[Art] WHERE [auftrag].[Auftrag] = ?" :
					"SELECT `" + firstColumn + "`, `" + secondColumn + "` FROM `auftrag` JOIN `auftrag_art` ON `auftrag`.`Art` = `auftrag_art`.`Art` WHERE `auftrag`.`Auftrag` = ?";
			}
			else
			{
				query = type == 0 ? "SELECT [" + firstColumn + "] FROM [auftrag] WHERE [Auftrag] = ?" : "SELECT `" + firstColumn + "` FROM `auftrag` WHERE `Auftrag` = ?";
			}
			using (OdbcConnection cnn = new OdbcConnection(DatabaseConnectionString))
			{
				try
				{
					using (OdbcCommand cmd = new OdbcCommand(query, cnn))
					{
						cmd.Parameters.Add(new OdbcParameter("@Auftrag", AuftragsID));
						cnn.Open();
						using (OdbcDataReader dataReader = cmd.ExecuteReader())
						{
							// Only the first row is used; when the order is missing returnValue
							// stays "".
							if (dataReader.Read())
							{
								if (list.Count >= 2)
								{
									// GetString throws on a NULL column value, which the catch
									// below logs, leaving "" as the result.
									string firstColumnValue = dataReader.GetString(0);
									string secondColumnValue = dataReader.GetString(1);
									// Placeholders are taken in order of appearance in the
									// template, and the first one gets the first column. For
									// example, "A_{x}_{y}" with values "123" and "RE" becomes
									// "A_123_RE"; Replace also changes every repeat of the same
									// placeholder text.
									var matches = Regex.Matches(originalString, @"\{[^}]+\}");
									if (matches.Count >= 1) originalString = originalString.Replace(matches[0].Value, firstColumnValue);
									if (matches.Count >= 2) originalString = originalString.Replace(matches[1].Value, secondColumnValue);
									returnValue = originalString;
								}
								else
								{
									string firstColumnValue = dataReader.GetString(0);
									var matches = Regex.Matches(originalString, @"\{[^}]+\}");
									if (matches.Count >= 1) originalString = originalString.Replace(matches[0].Value, firstColumnValue);
									returnValue = originalString;
								}
							}
						}
						if (cnn.State == ConnectionState.Open) cnn.Close();
					}
				}
				catch (Exception ex)
				{
					MyFunctions.LogError(ex.Message, "Get_Email_Filename");
				}
			}
			return returnValue;
		}

		/// <summary>
		/// Builds the ODBC connection string for the export database from the Export-Database ini
		/// section; returns "" when server, database, user or password is missing.
		/// </summary>
		public static string Get_ExportConnectionStrg()
		{
			int Db_Art = 1;
			string Server = MyFunctions.Get_InI("Export-Database", "Server", "", "");
			string Port = MyFunctions.Get_InI("Export-Database", "Port", "", "");
			string Database = MyFunctions.Get_InI("Export-Database", "Database", "", "");
			string Benutzername = MyFunctions.Get_InI("Export-Database", "Benutzername", "", "");
			string Passwort = MyFunctions.Get_InI("Export-Database", "Passwort", "", "");
			bool Schreibrechte = false;
			string Connector = MyFunctions.Get_InI("Export-Database", "Connector", "80 32Bit", "");
			if (string.IsNullOrEmpty(Server) || string.IsNullOrEmpty(Database) || string.IsNullOrEmpty(Benutzername) || string.IsNullOrEmpty(Passwort))
			{
				return "";
			}
			// The stored password is passed through MyFunctions.Decrypt before being placed in the
			// connection string.
			if (Passwort != "") Passwort = MyFunctions.Decrypt(Passwort);
			// A numeric port is appended to the server after a comma, for example server "db1"
			// with port 3306 gives "db1,3306".
			string srvr = !string.IsNullOrEmpty(Port) && MyFunctions.IsNumeric(Port) ? Server + "," + Port : Server;
			switch (Db_Art)
			{
				case 0: // MSSQL
					if (string.IsNullOrEmpty(Database))
					{
						return Schreibrechte ? "Driver={SQL Server};Server=" + srvr + ";Uid=" + Benutzername + ";Pwd=" + Passwort + ";" : "Driver={SQL Server};Server=" + srvr + ";Trusted_Connection=Yes;";
					}
                    else
					{
						return Schreibrechte ? "Driver={SQL Server};Server=" + srvr + ";Database=" + Database + ";Uid=" + Benutzername + ";Pwd=" + Passwort + ";" : "Driver={SQL Server};Server=" + srvr + ";Database=" + Database + ";Trusted_Connection=Yes;";
					}
				case 1:// MySQL
					string Port_ = MyFunctions.IsNumeric(Port) ? "Port=" + Port + ";" : "";

					// The Connector setting picks the MySQL ODBC driver name; the 8.1 variants add
					// Provider=MSDASQL, and any text not listed falls back to the 3.51 driver
					// string.
					return Connector switch
					{
						"8.0 32Bit Unicode" => "Driver={MySQL ODBC 8.0 UNICODE Driver};Server=" + srvr + ";" + Port_ + "Database=" + Database + ";User=" + Benutzername + ";Password=" + Passwort + ";Option=3;",
						"8.0 32Bit Ansi" => "Driver={MySQL ODBC 8.0 ANSI Driver};Server=" + srvr + ";" + Port_ + "Database=" + Database + ";User=" + Benutzername + ";Password=" + Passwort + ";Option=3;",
						"8.1 64Bit Unicode" => "Provider=MSDASQL;Driver={MySQL ODBC 8.1 UNICODE Driver};Server=" + srvr + ";" + Port_ + "Database=" + Database + ";User=" + Benutzername + ";Password=" + Passwort + ";Option=3;",
						"8.1 64Bit Ansi" => "Provider=MSDASQL;Driver={MySQL ODBC 8.1 ANSI Driver};Server=" + srvr + ";" + Port_ + "Database=" + Database + ";User=" + Benutzername + ";Password=" + Passwort + ";Option=3;",
						"3.51" => "Driver={MySQL ODBC 3.51 Driver};Server=" + srvr + ";Database=" + Database + ";User=" + Benutzername + ";Password=" + Passwort + ";" + Port_ + "Option=3;",

						// Default
						_ => "Driver={MySQL ODBC 3.51 Driver};Server=" + srvr + ";Database=" + Database + ";User=" + Benutzername + ";Password=" + Passwort + ";" + Port_ + "Option=3;"
					};
				default:
					return "DSN=DMS-Server;UID=" + Benutzername + ";PWD=" + Passwort;
			}
		}

		/// <summary>
		/// Returns a column's value as text, or "" when the column is absent, NULL or empty; every
		/// exception, including an unknown column name from GetOrdinal, is swallowed.
		/// </summary>
		public static string Get_Field_Value(OdbcDataReader reader, string fieldName)
		{
			string returnValue = "";
			try
			{
				int ordinal = reader.GetOrdinal(fieldName);
				if (!reader.IsDBNull(ordinal) && reader[fieldName].ToString() != "")
				{
					returnValue = reader[fieldName].ToString();
				}
			}
			catch { }
			return returnValue;
		}

		/// <summary>
		/// Accepts only non-empty names made entirely of word characters, that is letters, digits
		/// and underscores; for example "Kundennummer" passes, while "a b" and "t;DROP" do not.
		/// </summary>
		private static bool IsSqlIdentifier(string name)
		{
			return !string.IsNullOrEmpty(name) && Regex.IsMatch(name, @"^\w+$");
		}
		#endregion
	}
}
