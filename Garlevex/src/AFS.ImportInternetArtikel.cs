/*
 * Copies article rows from a source ODBC database into the destination `artikel` table and then
 * looks up two related records in that destination database. An article whose sync value is absent
 * there is inserted, and one whose source `Update` timestamp is newer is updated; picture files
 * can then be downloaded for each row. All settings come from the INI file through
 * MyFunctions.Get_InI, and the AFS-Database Type value picks the SQL dialect: 0 gets bracketed
 * names and GETDATE(), any other value gets backticks and now(). The UPDATE and INSERT texts are
 * each built once, on the first row that needs them, and reused with per-row parameters bound in
 * the same column order. The two smaller methods add a document record for an order number and
 * find an address key by customer number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Text;




namespace Garlevex
{
	public static partial class AFS
	{
		/// <summary>
		/// Runs one full import pass and reports through logs and, when ShowInfos is true, the
		/// console. A missing UUID or SyncField, no internet, or an empty source or destination
		/// connection string ends the run before any database work. Failures after that point are
		/// logged, and the summary line is still written.
		/// </summary>
		public static void Import_From_Internet_Artikel(bool ShowInfos = false)
		{
			// Each of these INI switches counts as on only for the exact text "1"; any other
			// value, including a missing key, leaves it off.
			bool debug = MyFunctions.Get_InI("Main", "Debug", "0", "") == "1";
			bool SahlAktiv = MyFunctions.Get_InI("Main", "Sahl", "0", "") == "1";
			bool SyncReset = MyFunctions.Get_InI("Main", "SyncReset", "0", "") == "1";
			// This parse sits outside every try block, so a non-numeric Type makes the exception
			// reach the caller.
			int dbms_type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
			bool DownloadAktiv = MyFunctions.Get_InI("Main", "DownloadPictures", "0", "") == "1";
			int counter = 0;
			string logmessage;


			// The UUID selects the row in `ivg_adressen` whose VK value decides which source price
			// column is read into EK.
			string _uuid = MyFunctions.Get_InI("Main", "UUID", "", "");
			if (string.IsNullOrEmpty(_uuid))
			{
				logmessage = "Es wurde kein gültiger Kunde in der INI-Datei " + MyFunctions.IniFileName + " für den Wert UUID angegeben";
				if (ShowInfos) { Console.WriteLine(logmessage); }
				MyFunctions.WriteErrorLog(logmessage);
				return;
			}

			string syncfield = MyFunctions.Get_InI("Main", "SyncField", "", "");
			if (string.IsNullOrEmpty(syncfield))
			{
				logmessage = "Es wurde kein gültiges SyncField in der INI-Datei " + MyFunctions.IniFileName + " für den Wert SyncField angegeben";
				if (ShowInfos) { Console.WriteLine(logmessage); }
				MyFunctions.WriteErrorLog(logmessage);
				return;
			}


			int Updated = 0;
			int Inserted = 0;
			string sourceStrg = Create_Source_ConnectionStrg();
			string destinationStrg = Create_AFS_ConnectionStrg();

			// The internet check runs before the connection strings are checked, and its failure
			// goes to the service log rather than the error log.
			if (!MyFunctions.TestInternetConnection(""))
			{
				logmessage = "Keine Internet Verbindung vorhanden";
				if (ShowInfos) { Console.WriteLine(logmessage); }
				MyFunctions.WriteServiceLog(logmessage);
				return;
			}

			if (string.IsNullOrEmpty(sourceStrg))
			{
				logmessage = "Daten für die Quell-Datenbank sind nicht vorhanden oder Fehlerhaft";
				if (ShowInfos) { Console.WriteLine(logmessage); }
				MyFunctions.WriteErrorLog(logmessage);
				return;
			}

			if (string.IsNullOrEmpty(destinationStrg))
			{
				logmessage = "Daten für die Ziel-Datenbank sind nicht vorhanden oder Fehlerhaft";
				if (ShowInfos) { Console.WriteLine(logmessage); }
				MyFunctions.WriteErrorLog(logmessage);
				return;
			}


			try
			{
				if (SyncReset)
				{
					try
					{
						using (OdbcConnection destinationConnection_o = new OdbcConnection(destinationStrg))
						{
							destinationConnection_o.Open();
							string updateQuery = dbms_type == 0 ? "UPDATE artikel SET [Update] = DATEADD(year, -1, GETDATE())" : "UPDATE `artikel` SET `Update` = DATE_SUB(CURDATE(), INTERVAL 1 YEAR)";
							using (OdbcCommand updateCommand = new OdbcCommand(updateQuery, destinationConnection_o))
							{
								if (updateCommand.ExecuteNonQuery() > 0)
								{
									Console.WriteLine("Das Update wurde erfolgreich durchgeführt.");
								}
								else
								{
									Console.WriteLine("Keine Zeilen betroffen.");
								}
							}
							destinationConnection_o.Close();
						}
					}
					catch (OdbcException ex)
					{
						Console.WriteLine("Ein Datenbankfehler ist aufgetreten: " + ex.Message);
					}
					catch (Exception ex)
					{
						Console.WriteLine("Ein unerwarteter Fehler ist aufgetreten: " + ex.Message);
					}
				}


				// These columns are never written by either statement. The sync field and the INI
				// lists ExcludeUpdate and ExcludeInsert are added to them, and a trailing comma is
				// appended so that every entry ends in a comma for the Replace calls below.
				string ExcludeTemplate = "Artikel,VK2,VK3,VK4,VK5,SW6Sichtbarkeit,Bestellstaffel,Lieferzeit,ShopNichtBestellbarBeiBestand0,Marke,Alternativartikel,Update";
				string updateString = ExcludeTemplate + "," + syncfield + "," + MyFunctions.Get_InI("Main", "ExcludeUpdate", "", "") + ",";
				string insertString = ExcludeTemplate + "," + syncfield + "," + MyFunctions.Get_InI("Main", "ExcludeInsert", "", "") + ",";


				// With downloads on, Bild1 to Bild10 are removed from both exclusion lists so the
				// picture paths are copied. For example, "...,Update,SKU,Bild1,Bild2," becomes
				// "...,Update,SKU,". "Bild1," does not match inside "Bild10," because a digit
				// follows "Bild1" there.
				if (DownloadAktiv)
				{
					for (int i = 1; i < 11; i++)
					{
						string s = "Bild" + i + ",";
						updateString = updateString.Replace(s, "");
						insertString = insertString.Replace(s, "");
					}
				}

				// Blank entries left by an empty INI list only add an empty key to the exclusion
				// set later, and that key matches no column name.
				updateString = MyFunctions.RemoveLastComma(updateString);
				insertString = MyFunctions.RemoveLastComma(insertString);


				if (ShowInfos) { Console.WriteLine("Lese VK-Staffel des Users"); }
				try
				{
					// Both connections stay open for the whole loop. The source reader is still
					// open while per-row commands run on the destination connection.
					using (OdbcConnection sourceConnection_o = new OdbcConnection(sourceStrg))
					{
						sourceConnection_o.Open();
						using (OdbcConnection destinationConnection_o = new OdbcConnection(destinationStrg))
						{
							destinationConnection_o.Open();

							string queryAdress1 = "";

							if (!string.IsNullOrEmpty(_uuid))
							{
								string queryAdress = "SELECT * FROM `ivg_adressen` WHERE `uid` = ?";

								using (OdbcCommand commandAdress = new OdbcCommand(queryAdress, sourceConnection_o))
								{
									commandAdress.Parameters.Add(new OdbcParameter("@uid", _uuid));
									using (OdbcDataReader readerAdress = commandAdress.ExecuteReader())
									{
										while (readerAdress.Read())
										{
											queryAdress1 = "VK" + readerAdress["VK"].ToString();
										}
									}
								}
							}


							if (queryAdress1 != "")
							{
								try
								{
									int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

									//Define Query
									string query = "Select * from `ivg_artikel` WHERE COALESCE(`Artikelnummer`,'') <> '' AND COALESCE(`Art`,0) = 0 AND `Update` IS NOT Null ORDER BY `Artikelnummer`";

									if (!SahlAktiv)
									{
										query = "Select * from `ivg_artikel` WHERE ( COALESCE(`Warengruppe`,0) > 0 AND COALESCE(`Warengruppe`,0) < 9999 AND COALESCE(`Art`,0) = 0 AND `Artikelnummer` <> '' ) AND `Update` IS NOT Null ORDER BY `Artikelnummer`";
									}


									if (debug)
									{
										MyFunctions.WriteServiceLog(query);
									}

									using (OdbcCommand sourceCommand_o = new OdbcCommand(query, sourceConnection_o))
									{
										using (OdbcDataReader sourceReader_o = sourceCommand_o.ExecuteReader())
										{

											// The flags, the statement texts and the column lists
											// outlive a single row, so the statements are built
											// only once. The binding loops depend on the column
											// lists keeping the same order as the placeholders in
											// the text.
											bool updateTemplateRead = false;
											bool insertTemplateRead = false;

											StringBuilder template = null;
											string insertQuery = "";

											List<ColumnDetail> _updateColzz = null;
											List<ColumnDetail> _insertColzz = null;

											// This caps the number of copied columns at 300. Both
											// the template builders and the binding loops honour
											// it, so placeholders and parameters stay equal in
											// number.
											int _maxField = 300;

											while (sourceReader_o.Read())
											{
												// isError is set when the update or insert of this
												// row fails, and it suppresses the picture download
												// for the row.
												bool isError = false;

												counter += 1;

												#region "Kürzen des Textes an der Stelle AFSDOKUMENTS"

												// Everything from the marker onward is dropped
												// before the text is written. For example, "abc<div
												// id=\"AFSDOKUMENTS\"></div>xyz" becomes "abc".
												string werbetext2 = sourceReader_o["Werbetext1"].ToString();
												if (werbetext2 != null && !string.IsNullOrEmpty(werbetext2))
												{
													int index_of_inserted = werbetext2.IndexOf("<div id=\"AFSDOKUMENTS\"></div>");
													if (index_of_inserted >= 0)
													{
														werbetext2 = werbetext2.Substring(0, index_of_inserted);
													}
												}

												#endregion

												int match = 0;
												string _articleNr = sourceReader_o["Artikel"].ToString();

												// The `as double?` cast yields 0.00 whenever the
												// price column is DBNull or holds any boxed type
												// other than double, such as decimal.
												double EK = sourceReader_o[queryAdress1] as double? ?? 0.00;

												if (ShowInfos) { Console.WriteLine(string.Format("Lese Informationen zu Artikel: {0}", sourceReader_o["Artikelnummer"])); }
												// Only the column name is concatenated into the SQL;
												// the sync value is bound as a parameter. A count
												// above zero sends the row down the update path, and
												// zero sends it down the insert path.
												string checkDEQuery = dbms_type == 0 ? "SELECT COUNT(*) FROM [artikel] WHERE [" + syncfield + "] = ?" : "SELECT COUNT(*) FROM `artikel` WHERE `" + syncfield + "` = ?";

												using (OdbcCommand checkDE = new OdbcCommand(checkDEQuery, destinationConnection_o))
												{
													checkDE.Parameters.Add(new OdbcParameter("@syncValue", _articleNr));
													match = Convert.ToInt32(checkDE.ExecuteScalar());
												}

												if (match > 0)
												{
													if (ShowInfos) { Console.WriteLine(string.Format("Prüfe ob neuere Informationen für Artikel: {0} verfügbar sind.", sourceReader_o["Artikelnummer"])); }
													string checkDEQuery2 = dbms_type == 0 ? "SELECT [Update] FROM [artikel] WHERE [" + syncfield + "] = ?" : "SELECT `Update` FROM `artikel` WHERE `" + syncfield + "` = ?";
													string check2 = "";
													DateTime update_intern;
													using (OdbcCommand checkDE = new OdbcCommand(checkDEQuery2, destinationConnection_o))
													{
														checkDE.Parameters.Add(new OdbcParameter("@syncValue", _articleNr));
														check2 = checkDE.ExecuteScalar().ToString();
														// DBNull converts to an empty string, which maps to
														// DateTime.MinValue, so any source timestamp then
														// counts as newer.
														update_intern = check2 == "" ? DateTime.MinValue : Convert.ToDateTime(checkDE.ExecuteScalar()); ;
													}

													DateTime update_extern = Convert.ToDateTime(sourceReader_o["Update"]);
													// An equal or older source timestamp skips the write
													// and is not counted. The picture download below
													// still runs for such rows. If several destination
													// rows share the sync value, the UPDATE changes all
													// of them.
													if (update_extern > update_intern)
													{
														try
														{
															if (!updateTemplateRead)
															{
																// Trimming lets INI entries written with spaces,
																// such as "Marke, VK2", still match column names.
																string[] keysArray = updateString.Split(',');

																for (int i = 0; i < keysArray.Length; i++)
																{
																	keysArray[i] = keysArray[i].Trim();
																}

																HashSet<string> keysHashSet = new HashSet<string>(keysArray);

																if (dbms_type == 0)
																{
																	template = new StringBuilder("UPDATE [artikel] SET ");
																}
																else
																{
																	template = new StringBuilder("UPDATE `artikel` SET ");
																}

																_updateColzz = new List<ColumnDetail>();

																// The column order of the statement follows the
																// schema rows; _updateColzz keeps that order for
																// binding.
																DataTable _articleFieldVerfuegbar = GetSchema("ivg_artikel", sourceConnection_o);
																int cnt2 = 0;
																foreach (DataRow _feld4 in _articleFieldVerfuegbar.Rows)
																{
																	if (cnt2 >= _maxField)
																	{ break; }

																	string _feldname = _feld4["ColumnName"].ToString();

																	if (keysHashSet.Contains(_feldname))
																	{ continue; }

																	ColumnDetail _feld = new ColumnDetail();
																	_feld.ColumnName = _feldname;
																	_feld.ColumnType = Type.GetType(_feld4["DataType"].ToString());

																	_updateColzz.Add(_feld);

																	if (dbms_type == 0)
																	{
																		template.Append("[" + _feld.ColumnName + "] = ?,");
																	}
																	else
																	{
																		template.Append("`" + _feld.ColumnName + "` = ?,");
																	}
																	cnt2++;
																}

																// The destination `Update` always receives the
																// server time of the write, and later runs compare
																// the source `Update` against it.
																if (dbms_type == 0)
																{
																	template.Append("[Update] = GETDATE(),");
																}
																else
																{
																	template.Append("`Update` = now(),");
																}

																// This removes the final comma. For example, "UPDATE
																// `artikel` SET `Name` = ?,`Update` = now()," loses
																// its last character.
																template.Length -= 1;

																updateTemplateRead = true;
															}


															StringBuilder _whereClause = null;

															if (dbms_type == 0)
															{
																_whereClause = new StringBuilder(" WHERE [" + syncfield + "] = ?");
															}
															else
															{
																_whereClause = new StringBuilder(" WHERE `" + syncfield + "` = ?");
															}

															string completeUpdateCommand = template.ToString() + _whereClause.ToString();
															if (debug)
															{
																MyFunctions.WriteServiceLog("Update Artikel: " + _articleNr + " --> " + completeUpdateCommand);
															}
															using (OdbcCommand update = new OdbcCommand(completeUpdateCommand, destinationConnection_o))
															{

																// OdbcCommand binds ? markers by position, so
																// parameters must be added in the order of
																// _updateColzz; the "@param" names play no part in
																// the matching.
																for (int i = 0; i < _maxField; i++)
																{
																	if (i >= _updateColzz.Count)
																	{
																		break;
																	}
																	OdbcType _type = GetOdbcType(_updateColzz[i].ColumnType);

																	OdbcParameter _updateParam;

																	// Mandant comes from the INI file, EK comes from the
																	// price column chosen by the address, and Werbetext1
																	// is the shortened text. All other columns are
																	// copied as read.
																	switch (_updateColzz[i].ColumnName)
																	{
																		case "Mandant":
																			_updateParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = mandant };
																			break;
																		case "EK":
																			_updateParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = EK };
																			break;
																		case "VK1":
																			_updateParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = sourceReader_o["VK1"] ?? DBNull.Value };
																			break;
																		case "Werbetext1":
																			_updateParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = werbetext2 };
																			break;
																		default:
																			_updateParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = sourceReader_o[_updateColzz[i].ColumnName] ?? DBNull.Value };
																			break;
																	}
																	update.Parameters.Add(_updateParam);
																}

																// This parameter fills the single ? in the WHERE
																// clause, so it must be added after all the SET
																// values.
																update.Parameters.Add(new OdbcParameter("@syncValue", _articleNr));

																update.ExecuteNonQuery();

																// The count goes up once ExecuteNonQuery returns,
																// whatever number of rows it affected.
																Updated += 1;
																if (ShowInfos) { Console.WriteLine(string.Format("Update Artikel: {0} erfolgreich", sourceReader_o["Artikelnummer"])); }
															}
														}
														catch (Exception ex)
														{
															isError = true;
															logmessage = string.Format("Fehler! Update Datensatz Artikel {0}: {1}", sourceReader_o["Artikelnummer"], ex.Message);
															if (ShowInfos) { Console.WriteLine(logmessage); }
															MyFunctions.LogError(logmessage, "Import_From_Internet_Artikel");
														}
													}
												}
												else
												{
													try
													{
														if (!insertTemplateRead)
														{
															string[] keysArray = insertString.Split(',');

															for (int i = 0; i < keysArray.Length; i++)
															{
																keysArray[i] = keysArray[i].Trim();
															}

															HashSet<string> keysHashSet = new HashSet<string>(keysArray);

															StringBuilder columns = null;
															StringBuilder parameters = null;

															if (dbms_type == 0)
															{
																columns = new StringBuilder("INSERT INTO [artikel] (");
																parameters = new StringBuilder("VALUES (");
															}
															else
															{
																columns = new StringBuilder("INSERT INTO `artikel` (");
																parameters = new StringBuilder("VALUES (");
															}


															_insertColzz = new List<ColumnDetail>();

															DataTable _articleField = GetSchema("ivg_artikel", sourceConnection_o);
															int cnt = 0;
															foreach (DataRow _feld2 in _articleField.Rows)
															{
																string _feldname = _feld2["ColumnName"].ToString();

																// Here exclusion is checked before the cap, so
																// excluded columns never use up one of the 300
																// slots.
																if (keysHashSet.Contains(_feldname))
																{ continue; }

																if (cnt >= _maxField)
																{ break; }

																ColumnDetail _feld = new ColumnDetail();
																_feld.ColumnName = _feldname;
																_feld.ColumnType = Type.GetType(_feld2["DataType"].ToString());

																_insertColzz.Add(_feld);

																if (dbms_type == 0)
																{
																	columns.Append("[" + _feld.ColumnName + "],");
																	parameters.Append("?,");
																}
																else
																{
																	columns.Append("`" + _feld.ColumnName + "`,");
																	parameters.Append("?,");
																}
																cnt++;
															}

															if (dbms_type == 0)
															{
																columns.Append("[Update],");
																parameters.Append("GETDATE(),");
															}
															else
															{
																columns.Append("`Update`,");
																parameters.Append("now(),");
															}

															columns.Length -= 1;
															parameters.Length -= 1;

															columns.Append(") ");
															parameters.Append(")");

															// For example, the result is "INSERT INTO `artikel`
															// (`Name`,`Update`) VALUES (?,now())". The sync
															// field is not in it.
															insertQuery = columns.ToString() + parameters.ToString();

															insertTemplateRead = true;

														}

														if (debug)
														{
															MyFunctions.WriteServiceLog("Insert Artikel: " + _articleNr + " --> " + insertQuery);
														}

														using (OdbcCommand insert = new OdbcCommand(insertQuery, destinationConnection_o))
														{

															// The order of parameters must match the column list
															// of insertQuery, because the ? markers are
															// positional.
															for (int i = 0; i < _maxField && i < _insertColzz.Count; i++)
															{
																OdbcType _type = GetOdbcType(_insertColzz[i].ColumnType);

																OdbcParameter _insertParam;

																switch (_insertColzz[i].ColumnName)
																{
																	case "Mandant":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = mandant };
																		break;
																	case "EK":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = EK };
																		break;
																	case "VK1":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = sourceReader_o["VK1"] ?? DBNull.Value };
																		break;
																	case "VK2":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = DBNull.Value };
																		break;
																	case "VK3":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = DBNull.Value };
																		break;
																	case "VK4":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = DBNull.Value };
																		break;
																	case "VK5":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = DBNull.Value };
																		break;
																	case "Werbetext1":
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = werbetext2 };
																		break;
																	default:
																		_insertParam = new OdbcParameter("@param" + i.ToString(), _type) { Value = sourceReader_o[_insertColzz[i].ColumnName] ?? DBNull.Value };
																		break;
																}
																insert.Parameters.Add(_insertParam);

															}

															insert.ExecuteNonQuery();

															try
															{
																using (OdbcCommand cmd = new OdbcCommand(dbms_type == 0 ? "SELECT @@IDENTITY;" : "SELECT LAST_INSERT_ID();", destinationConnection_o))
																{

																	Object obj = cmd.ExecuteScalar();
																	int lastInsertedId = Convert.ToInt32(obj);

																	// A key of 0 or less skips setting the sync field.
																	// The row is then neither counted nor flagged as an
																	// error.
																	if (lastInsertedId > 0)
																	{
																		string updateQuery;

																		if (dbms_type == 0)
																		{
																			updateQuery = "UPDATE [artikel] SET [" + syncfield + "] = ? WHERE [Artikel] = ?";
																		}
																		else
																		{
																			updateQuery = "UPDATE `artikel` SET `" + syncfield + "` = ? WHERE `Artikel` = ?";
																		}
																		using (OdbcCommand update = new OdbcCommand(updateQuery, destinationConnection_o))
																		{
																			update.Parameters.Add(new OdbcParameter("syncFieldParam", _articleNr));
																			update.Parameters.Add(new OdbcParameter("artikelParam", lastInsertedId));

																			update.ExecuteNonQuery();

																			Inserted += 1;
																			if (ShowInfos) { Console.WriteLine(string.Format("Artikel: {0} erfolgreich angelegt", sourceReader_o["Artikelnummer"])); }
																		}
																	}
																}
															}
															catch (Exception ex)
															{
																// Marking the row failed here blocks its picture
																// download, although the INSERT itself has already
																// gone through.
																isError = true;
																logmessage = "Ein unerwarteter Fehler ist aufgetreten: " + ex.Message;
																if (ShowInfos) { Console.WriteLine(logmessage); }
																MyFunctions.LogError(logmessage, "Import_From_Internet_Artikel");
															}
														}
													}
													catch (Exception ex)
													{
														isError = true;
														logmessage = "Fehler! Neuer Datensatz: " + ex.Message;
														if (ShowInfos) { Console.WriteLine(logmessage); }
														MyFunctions.LogError(logmessage, "Import_From_Internet_Artikel");
													}
												}


												// Each of Bild1 to Bild10 holds a local file path.
												// Its directory is created if needed, and a file is
												// fetched only when it does not exist yet. The URL
												// from GetImageUrl with true is tried first, then
												// the one with false, and the picture is skipped if
												// neither UrlExists check succeeds.
												if (DownloadAktiv && !isError)
												{
													if (ShowInfos) { Console.WriteLine(string.Format("Download Bilder für Artikel: {0}", sourceReader_o["Artikelnummer"]));}
													for (int changeImage = 1; changeImage < 11; changeImage++)
													{
														string value = "Bild" + changeImage.ToString();
														if (value.Contains("Bild"))
														{
															string Bild_aenderung = sourceReader_o[value] == DBNull.Value ? "" : sourceReader_o[value].ToString();
															if (!string.IsNullOrEmpty(Bild_aenderung))
															{
																string Pfad = Path.GetDirectoryName(Bild_aenderung);

																if (!Directory.Exists(Pfad))
																{
																	try
																	{
																		// A failure to create the directory is ignored; the
																		// Directory.Exists check below then skips this
																		// picture.
																		Directory.CreateDirectory(Pfad);
																	}
																	catch
																	{

																	}
																}
																if (Directory.Exists(Pfad))
																{
																	if (!File.Exists(Bild_aenderung))
																	{
																		string woboUrl = ExportExcel_EPPlus.GetImageUrl(Bild_aenderung, true);
																		if (!ExportExcel_EPPlus.UrlExists(woboUrl))
																		{
																			woboUrl = ExportExcel_EPPlus.GetImageUrl(Bild_aenderung, false);
																		}
																		if (!ExportExcel_EPPlus.UrlExists(woboUrl))
																		{
																			woboUrl = "";
																		}
																		if (woboUrl != "")
																		{
																			try
																			{
																				ExportExcel_EPPlus.DownloadFile(woboUrl, Bild_aenderung);
																			}
																			catch (Exception ex)
																			{
																				// Download failures are only printed to the console.
																				// They are not logged and do not set isError.
																				logmessage = "Fehler beim Aufruf von DownloadFile: " + ex.Message;
																				if (ShowInfos) { Console.WriteLine(logmessage); }
																				Console.WriteLine(logmessage);
																			}
																		}
																	}
																}
															}
														}
													}
												}
											}

										}
									}
								}
								catch (OdbcException ex)
								{
									MyFunctions.LogError("Ein Datenbankfehler ist aufgetreten: " + ex.Message, "Import_From_Internet_Artikel");
								}
								catch (Exception ex)
								{
									MyFunctions.LogError("Ein unerwarteter Fehler ist aufgetreten: " + ex.Message, "Import_From_Internet_Artikel");
								}
							}
							else
							{
								if (ShowInfos) { Console.WriteLine("Keine gültige VK-Staffel vorhanden"); }
							}
						}
					}
				}
				catch (OdbcException ex)
				{
					MyFunctions.LogError("Ein Datenbankfehler ist aufgetreten: " + ex.Message, "Import_From_Internet_Artikel");
				}
				catch (Exception ex)
				{
					MyFunctions.LogError("Ein unerwarteter Fehler ist aufgetreten: " + ex.Message, "Import_From_Internet_Artikel");
				}
			}
			catch (OdbcException ex)
			{
				if (ShowInfos) { Console.WriteLine("Ein unerwarteter Fehler ist aufgetreten: " + ex.Message); }
				MyFunctions.LogError("Ein unerwarteter Fehler ist aufgetreten: " + ex.Message, "Import_From_Internet_Artikel");
			}


			// The summary is written on every path that gets past the early returns, including an
			// aborted loop.
			logmessage = "Neue Datensätze: " + Inserted.ToString() + " Aktualisierte Datensätze: " + Updated.ToString();
			if (ShowInfos) { Console.WriteLine(logmessage); }
			MyFunctions.WriteServiceLog(logmessage);

			if (debug)
			{
				// counter is the number of source rows read, whether or not they were written.
				MyFunctions.WriteServiceLog(counter.ToString());
			}
		}

		/// <summary>
		/// Returns true only when Insert_DMSDokuments_to_Dokument_Table does. It returns false for
		/// an empty order number, an empty connection string, a non-numeric order number, or a
		/// nonzero result from Exist_AFS_Dokument. It first assigns the class-level
		/// DatabaseConnectionString from the AFS settings.
		/// </summary>
		public static bool InsertFileName_to_AFS(string AuftragsNummer, string ExportFileName)
		{
			bool returnValue = false;

			DatabaseConnectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(AuftragsNummer) || string.IsNullOrEmpty(DatabaseConnectionString)) { return returnValue; }

			// Short-circuiting means the existence check runs only for numeric order numbers.
			if (MyFunctions.IsNumeric(AuftragsNummer) && Exist_AFS_Dokument(AuftragsNummer, ExportFileName) == 0)
			{
				returnValue = Insert_DMSDokuments_to_Dokument_Table(AuftragsNummer, ExportFileName);
			}

			return returnValue;
		}

		/// <summary>
		/// Returns the `Adresse` value of the address row matching the customer number and the INI
		/// Mandant, or 0 when there is no row or no connection string. With several rows the last
		/// one read wins.
		/// </summary>
		public static int Search_Customer_by_Kundennummer(string Kundennummer)
		{
			int returnValue = 0;

			string connectionString = Create_AFS_ConnectionStrg();
			if (string.IsNullOrEmpty(connectionString)) { return returnValue; }

			int dbms_type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));

			int _mandantenID = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

			using (OdbcConnection intelivisionConnection = new OdbcConnection(connectionString))
			{
				// Open sits outside the try, so a connection failure reaches the caller instead of
				// being logged.
				intelivisionConnection.Open();
				string adressQuery = dbms_type == 0 ? "SELECT * FROM [adressen] WHERE [Nummer] = ? AND [Mandant] = ?" : "SELECT * FROM `adressen` WHERE `Nummer` = ? AND `Mandant` = ?";
				using (OdbcCommand adressCommand = new OdbcCommand(adressQuery, intelivisionConnection))
				{
					// The parameter names do not matter: the customer number fills the first ? and
					// the Mandant fills the second.
					adressCommand.Parameters.Add(new OdbcParameter("@Artikelnummer", Kundennummer));
					adressCommand.Parameters.Add(new OdbcParameter("@Mandant", _mandantenID));
					try
					{
						using (OdbcDataReader reader = adressCommand.ExecuteReader())
						{
							if (reader.HasRows)
							{
								Console.WriteLine(adressQuery + System.Environment.NewLine + " enthält Datensätze");
								while (reader.Read())
								{
									// A non-numeric `Adresse` throws here. It is logged by the
									// catch below, and the value from an earlier row, or 0, is
									// returned.
									returnValue = Convert.ToInt32(reader["Adresse"].ToString());
								}
							}
						}
					}
					catch (Exception ex)
					{
						MyFunctions.LogError(ex.Message, "Search_Customer_by_Kundennummer");
					}
				}
				if (intelivisionConnection.State == ConnectionState.Open) intelivisionConnection.Close();
			}

			return returnValue;
		}
	}
}
