/*
 * Copies data into rows of the adressen and Artikel tables over ODBC. The connection string,
 * database type, Mandant and target column numbers come from INI settings. Most update methods
 * build a column list that starts with "Update", pass it to GenerateUpdateQuery, append a WHERE on
 * Adresse, and then add parameters in the same column order, because ODBC binds ? markers by
 * position. Database type 0 selects bracket quoting; any other value selects backtick quoting. The
 * Fachhandelspartner methods first read a sponsor row and copy its fields into configured
 * ZusatzFeld columns, while the article method rewrites image links row by row and can be stopped
 * between rows by an event.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Threading;
using WelleNia;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Reads the address whose Nummer equals fhpID within the configured Mandant. It writes
        /// that address's company, "Name Vorname", street and "Plz Ort" into the ZusatzFeld columns
        /// named by the FHP_* INI keys of the row whose Adresse equals Adresse. Returns false when
        /// there is no connection string, fhpID is 0, the sponsor row is missing, or an exception
        /// was logged.
        /// </summary>
        public static bool Update_Fachhandelspartner_In_Adressen(int Adresse, int fhpID)
        {
            bool RC = false;
            string myCon = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(myCon)) return RC;
            if (fhpID == 0) return RC;
            // These int.Parse calls sit outside the try block, so a non-numeric Type or Mandant
            // setting throws FormatException to the caller instead of being logged.
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            string fhp_company = MyFunctions.Get_InI("SonneNext", "FHP_Company", "", "");
            string fhp_name = MyFunctions.Get_InI("SonneNext", "FHP_Name", "", "");
            string fhp_street = MyFunctions.Get_InI("SonneNext", "FHP_Street", "", "");
            string fhp_city = MyFunctions.Get_InI("SonneNext", "FHP_City", "", "");
            // The column list always starts with the Update timestamp, and each non-empty FHP key
            // adds one column. Example: FHP_Company = "3" and FHP_City = "7" with the others empty
            // gives "Update,ZusatzFeld3,ZusatzFeld7". The parameter block below must test the same
            // keys in the same order.
            var cmdText = "Update";
            if (!string.IsNullOrEmpty(fhp_company)) cmdText += ",ZusatzFeld" + fhp_company;
            if (!string.IsNullOrEmpty(fhp_name)) cmdText += ",ZusatzFeld" + fhp_name;
            if (!string.IsNullOrEmpty(fhp_street)) cmdText += ",ZusatzFeld" + fhp_street;
            if (!string.IsNullOrEmpty(fhp_city)) cmdText += ",ZusatzFeld" + fhp_city;
            try
            {
                // The sponsor is looked up by Mandant and Nummer, not by the Adresse key that the
                // later WHERE clause uses.
                string selectQuery = type == 0
                    ? "SELECT Firma1, Name, Vorname, Strasse, Plz, Ort FROM [adressen] WHERE [Mandant] = ? AND [Nummer] = ?"
                    : "SELECT Firma1, Name, Vorname, Strasse, Plz, Ort FROM `adressen` WHERE `Mandant` = ? AND `Nummer` = ?";

                using (OdbcConnection connection = new OdbcConnection(myCon))
                {
                    using (OdbcCommand selectCommand = new OdbcCommand(selectQuery, connection))
                    {
                        // Add parameters
                        selectCommand.Parameters.Add(new OdbcParameter("@Mandant", OdbcType.Int)).Value = mandant;
                        selectCommand.Parameters.Add(new OdbcParameter("@Nummer", OdbcType.VarChar)).Value = fhpID;

                        connection.Open();
                        using (OdbcDataReader reader = selectCommand.ExecuteReader())
                        {
                            // Only the first matching row is used; further rows with the same
                            // Nummer are ignored.
                            if (reader.HasRows && reader.Read())
                            {
                                string firma1 = reader["Firma1"].ToString();
                                // Name and first name are joined with a space, and postcode and
                                // city likewise. With Name "Berg" and an empty Vorname the value
                                // is "Berg " until the Trim below makes it "Berg".
                                string name = reader["Name"].ToString() + " " + reader["Vorname"].ToString();
                                string strasse = reader["Strasse"].ToString();
                                string location = reader["Plz"].ToString() + " " + reader["Ort"].ToString();
                                // The connection is freed for the update below.
                                reader.Close();

                                // Generate the UPDATE query with parameters
                                string updateQuery = GenerateUpdateQuery(cmdText, "adressen", type) +
                                                     " WHERE  Adresse = ?";

                                // The update runs on the same connection as the select, which
                                // works only because the reader was closed just above.
                                using (OdbcCommand updateCommand = new OdbcCommand(updateQuery, connection))
                                {
                                    // Add parameters based on the fetched data and function parameters
                                    updateCommand.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;
                                    // Each optional parameter is added under the same condition
                                    // that added its column to cmdText, so the positions line up.
                                    // Adresse is added last to fill the WHERE marker.
                                    if (!string.IsNullOrEmpty(fhp_company))
                                        updateCommand.Parameters.Add("ZusatzFeld" + fhp_company, OdbcType.VarChar)
                                            .Value = firma1.Trim();
                                    if (!string.IsNullOrEmpty(fhp_name))
                                        updateCommand.Parameters.Add("ZusatzFeld" + fhp_name, OdbcType.VarChar)
                                            .Value = name.Trim();
                                    if (!string.IsNullOrEmpty(fhp_street))
                                        updateCommand.Parameters.Add("ZusatzFeld" + fhp_street, OdbcType.VarChar)
                                            .Value = strasse.Trim();
                                    if (!string.IsNullOrEmpty(fhp_city))
                                        updateCommand.Parameters.Add("ZusatzFeld" + fhp_city, OdbcType.VarChar)
                                            .Value = location.Trim();
                                    updateCommand.Parameters.Add("Adresse", OdbcType.Int).Value = Adresse;

                                    int rowsAffected = updateCommand.ExecuteNonQuery();
                                    if (rowsAffected > 0)
                                    {
                                        RC = true;
                                    }

                                    // RC becomes true once ExecuteNonQuery returns, whatever the
                                    // row count, so an Adresse that matches no row still returns
                                    // true. Only a missing sponsor or a logged exception leaves it
                                    // false.
                                    RC = true;
                                }
                            }
                            else
                            {
                                // A missing sponsor is logged, and the target address is left
                                // untouched.
                                MyFunctions.LogError($"Sponsor: {fhpID} wurde nicht gefunden",
                                    "Update_Fachhandelspartner_In_Adressen");
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Failures while opening, selecting or updating are logged with the method name;
                // the caller sees only false.
                MyFunctions.LogError("Error during update: " + e.Message,
                    "Update_Fachhandelspartner_In_Adressen");
            }

            return RC;
        }


        /// <summary>
        /// Reads the address whose Adresse key equals fhpID, without a Mandant filter, and copies
        /// its company, "Name Vorname", street and "Plz Ort" into the configured ZusatzFeld columns
        /// of row Adresse. Unlike Update_Fachhandelspartner_In_Adressen, it has no check for fhpID
        /// 0 and writes the values untrimmed. It includes a column only when both the read value
        /// and its INI key are non-empty.
        /// </summary>
        public static bool Update_Fachhandelspartner_In_Adressen1(int Adresse, int fhpID)
        {
            bool RC = false;

            string myCon = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(myCon)) return RC;
            // Parsed before the try block, so a non-numeric Type setting throws to the caller.
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            var sp_Company = MyFunctions.Get_InI("SonneNext", "FHP_Company", "", "");
            var sp_Name = MyFunctions.Get_InI("SonneNext", "FHP_Name", "", "");
            var sp_Street = MyFunctions.Get_InI("SonneNext", "FHP_Street", "", "");
            var sp_City = MyFunctions.Get_InI("SonneNext", "FHP_City", "", "");
            string firma1 = "";
            string name = "";
            string strasse = "";
            string location = "";

            try
            {
                string query = (type == 0)
                    ? "SELECT Firma1,Name,Vorname,Strasse,Plz,Ort FROM [adressen] WHERE [Adresse] = ?"
                    : "SELECT Firma1,Name,Vorname,Strasse,Plz,Ort FROM `adressen` WHERE `Adresse` = ?";

                using (var connection = new OdbcConnection(myCon))
                {
                    using (OdbcCommand command = new OdbcCommand(query, connection))
                    {
                        // The single ? marker receives fhpID, so the sponsor is matched by its
                        // Adresse key.
                        command.Parameters.Add(new OdbcParameter("@Adresse", fhpID));
                        try
                        {
                            connection.Open();
                            using (OdbcDataReader reader = command.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    // Writes to the console for a found sponsor; when the row is
                                    // missing, nothing is logged and RC stays false.
                                    Console.WriteLine(query + Environment.NewLine + " enthält Datensätze");
                                    if (reader.Read())
                                    {
                                        firma1 = reader["Firma1"].ToString();
                                        name = reader["Name"].ToString() + " " + reader["Vorname"].ToString();
                                        strasse = reader["Strasse"].ToString();
                                        // name and location always contain at least the joining
                                        // space, so their IsNullOrEmpty checks below never fail.
                                        // Those two columns therefore depend only on FHP_Name and
                                        // FHP_City. Example: empty Name and Vorname give " ",
                                        // which is written as is.
                                        location = reader["Plz"].ToString() + " " + reader["Ort"].ToString();
                                        // The column list needs the values read above.
                                        var cmdText = "Update";

                                        if (!string.IsNullOrEmpty(firma1) && !string.IsNullOrEmpty(sp_Company))
                                        {
                                            cmdText += ",ZusatzFeld" + sp_Company;
                                        }

                                        if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(sp_Name))
                                        {
                                            cmdText += ",ZusatzFeld" + sp_Name;
                                        }

                                        if (!string.IsNullOrEmpty(strasse) && !string.IsNullOrEmpty(sp_Street))
                                        {
                                            cmdText += ",ZusatzFeld" + sp_Street;
                                        }

                                        if (!string.IsNullOrEmpty(location) && !string.IsNullOrEmpty(sp_City))
                                        {
                                            cmdText += ",ZusatzFeld" + sp_City;
                                        }
                                        // The update uses a second connection because the first
                                        // one is still busy with the open reader.
                                        using (var parameterConnection = new OdbcConnection(myCon))
                                        {
                                            string updateQuery = GenerateUpdateQuery(cmdText, "adressen", type) +
                                                                 " WHERE Adresse = ?";
                                            using (OdbcCommand parameterCommand =
                                                   new OdbcCommand(updateQuery, parameterConnection))
                                            {
                                                // Add all parameters for the update query
                                                parameterCommand.Parameters.Add("Update", OdbcType.DateTime).Value =
                                                    DateTime.Now;

                                                // These conditions repeat, in the same order, the
                                                // ones that built cmdText, so each ? receives the
                                                // value for its column.
                                                if (!string.IsNullOrEmpty(firma1) && !string.IsNullOrEmpty(sp_Company))
                                                {
                                                    parameterCommand.Parameters.Add("ZusatzFeld" + sp_Company,
                                                        OdbcType.VarChar).Value = firma1;
                                                }

                                                if (!string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(sp_Name))
                                                {
                                                    parameterCommand.Parameters.Add("ZusatzFeld" + sp_Name,
                                                        OdbcType.VarChar).Value = name;
                                                }

                                                if (!string.IsNullOrEmpty(strasse) && !string.IsNullOrEmpty(sp_Street))
                                                {
                                                    parameterCommand.Parameters.Add("ZusatzFeld" + sp_Street,
                                                        OdbcType.VarChar).Value = strasse;
                                                }

                                                if (!string.IsNullOrEmpty(location) && !string.IsNullOrEmpty(sp_City))
                                                {
                                                    parameterCommand.Parameters.Add("ZusatzFeld" + sp_City,
                                                        OdbcType.VarChar).Value = location;
                                                }

                                                parameterCommand.Parameters.Add("Adresse", OdbcType.Int).Value = Adresse;

                                                parameterConnection.Open();
                                                int rowsAffected = parameterCommand.ExecuteNonQuery();
                                                if (rowsAffected > 0)
                                                {
                                                    RC = true;
                                                }

                                                // As in the method above, RC becomes true once the
                                                // statement executes, even if no row matched
                                                // Adresse.
                                                RC = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // Reached only when no exception occurred; the using block closes the
                            // connection in every case.
                            if (connection.State == ConnectionState.Open) connection.Close();
                        }
                        catch (Exception ex)
                        {
                            // Errors while opening, reading or updating are logged here with the
                            // bare message, so the outer catch is not reached for them.
                            MyFunctions.LogError(ex.Message, "Update_Fachhandelspartner_In_Adressen1");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                MyFunctions.LogError("Error during update: " + e.Message,
                    "Update_Fachhandelspartner_In_Adressen1");
            }

            return RC;
        }

        /// <summary>
        /// Writes up to four identifiers into the adressen row Adresse, each into the ZusatzFeld
        /// column numbered by an INI key. The mapping is: saas_customer_id via ConsumerID,
        /// saas_contract_id via Consumer_VertragsID, consumer_id via ProducerID, and contract_id
        /// via Producer_VertragsID. A value is written only when both it and its key are non-empty;
        /// if none qualify, only the Update timestamp changes.
        /// </summary>
        public static bool Update_Tarife_Adresse(int Adresse, string saas_customer_id = "", string saas_contract_id = "",
            string consumer_id = "", string contract_id = "")
        {
            bool RC = false;
            string myCon = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(myCon)) return RC;
            // Parsed outside the try block, so a non-numeric Type setting throws to the caller.
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            var sp_saas_customer_id = MyFunctions.Get_InI("SonneNext", "ConsumerID", "", "");
            var sp_saas_contract_id = MyFunctions.Get_InI("SonneNext", "Consumer_VertragsID", "", "");
            var sp_consumer_id = MyFunctions.Get_InI("SonneNext", "ProducerID", "", "");
            var sp_contract_id = MyFunctions.Get_InI("SonneNext", "Producer_VertragsID", "", "");
            var cmdText = "Update";
            // Example: ConsumerID = "12" and saas_customer_id = "C-1", with everything else empty,
            // gives cmdText "Update,ZusatzFeld12" and the parameters (current time, "C-1",
            // Adresse).
            if (!string.IsNullOrEmpty(saas_customer_id) && !string.IsNullOrEmpty(sp_saas_customer_id))
            {
                cmdText += ",ZusatzFeld" + sp_saas_customer_id;
            }

            if (!string.IsNullOrEmpty(saas_contract_id) && !string.IsNullOrEmpty(sp_saas_contract_id))
            {
                cmdText += ",ZusatzFeld" + sp_saas_contract_id;
            }

            if (!string.IsNullOrEmpty(consumer_id) && !string.IsNullOrEmpty(sp_consumer_id))
            {
                cmdText += ",ZusatzFeld" + sp_consumer_id;
            }

            if (!string.IsNullOrEmpty(contract_id) && !string.IsNullOrEmpty(sp_contract_id))
            {
                cmdText += ",ZusatzFeld" + sp_contract_id;
            }

            try
            {
                using (var parameterConnection = new OdbcConnection(myCon))
                {
                    string updateQuery = GenerateUpdateQuery(cmdText, "adressen", type) + " WHERE Adresse = ?";
                    using (OdbcCommand parameterCommand = new OdbcCommand(updateQuery, parameterConnection))
                    {
                        // Add all parameters for the update query
                        parameterCommand.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;

                        // These four checks must mirror the ones that built cmdText in the same
                        // order, otherwise values land in the wrong columns.
                        if (!string.IsNullOrEmpty(saas_customer_id) && !string.IsNullOrEmpty(sp_saas_customer_id))
                        {
                            parameterCommand.Parameters.Add("ZusatzFeld" + sp_saas_customer_id, OdbcType.VarChar).Value =
                                saas_customer_id;
                        }

                        if (!string.IsNullOrEmpty(saas_contract_id) && !string.IsNullOrEmpty(sp_saas_contract_id))
                        {
                            parameterCommand.Parameters.Add("ZusatzFeld" + sp_saas_contract_id, OdbcType.VarChar).Value =
                                saas_contract_id;
                        }

                        if (!string.IsNullOrEmpty(consumer_id) && !string.IsNullOrEmpty(sp_consumer_id))
                        {
                            parameterCommand.Parameters.Add("ZusatzFeld" + sp_consumer_id, OdbcType.VarChar).Value =
                                consumer_id;
                        }

                        if (!string.IsNullOrEmpty(contract_id) && !string.IsNullOrEmpty(sp_contract_id))
                        {
                            parameterCommand.Parameters.Add("ZusatzFeld" + sp_contract_id, OdbcType.VarChar).Value =
                                contract_id;
                        }

                        parameterCommand.Parameters.Add("Adresse", OdbcType.Int).Value = Adresse;

                        parameterConnection.Open();
                        int rowsAffected = parameterCommand.ExecuteNonQuery();
                        if (rowsAffected > 0)
                        {
                            RC = true;
                        }

                        // RC becomes true once the statement executes, even when no row matched
                        // Adresse.
                        RC = true;
                    }
                }
            }
            catch (Exception e)
            {
                MyFunctions.LogError("Error during update: " + e.Message,
                    "Update_Tarife_Adresse");
            }

            return RC;
        }

        /// <summary>
        /// Overwrites the main and delivery address, contact data, bank data and derived letter
        /// salutation of row Adresse in one statement. Null string arguments are written as DBNull.
        /// The e-mail address fills three columns: E-Mail, EMailRechnung and EMailMahnung.
        /// </summary>
        public static bool Update_Adresse(int Adresse, string Anrede, string Titel, string Name, string Vorname,
            string Firma, string Strasse, string PLZ, string Ort, string Land,
            string Telefon, string Telefax, string Handy, string Email,
            string L_Name, string L_Vorname, string L_Firma, string L_Strasse, string L_PLZ, string L_Ort, string L_Land,
            string IBAN, string BIC)
        {
            bool RC = false;
            string myCon = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(myCon)) return RC;
            // Parsed before the try block, so a non-numeric Type setting is not caught by the
            // handler below.
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            // The order of these names is the order in which parameters are added below. Inserting
            // or moving a column means moving its parameter too. The Adresse parameter added last
            // fills the WHERE marker.
            string fields =
                "Anrede,Firma1,Name,Vorname,Titel,Strasse,Plz,Ort,Land,LandName,Telefon,Telefax,Handy,E-Mail,Briefanrede,IBAN,BIC,EMailRechnung,EMailMahnung,L_Firma,L_Name,L_Vorname,L_Strasse,L_Land,L_Plz,L_Ort,Update";
            try
            {
                using (var parameterConnection = new OdbcConnection(myCon))
                {
                    string updateQuery = GenerateUpdateQuery(fields, "adressen", type) + " WHERE Adresse = ?";
                    using (OdbcCommand parameterCommand = new OdbcCommand(updateQuery, parameterConnection))
                    {
                        // Get_Land receives the Land argument. Its result goes to the Land column
                        // and the argument itself to LandName. When the result is null or empty,
                        // both are replaced: the Land column gets "Deutschland" and LandName gets
                        // "DE".
                        string land = Get_Land(Land);
                        if (string.IsNullOrEmpty(land))
                        {
                            land = "Deutschland";
                            Land = "DE";
                        }

                        parameterCommand.Parameters
                            .Add(new OdbcParameter("Anrede", OdbcType.VarChar)).Value = (object)Anrede ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Firma1", OdbcType.VarChar)).Value =
                            (object)Firma ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Name", OdbcType.VarChar)).Value =
                            (object)Name ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Vorname", OdbcType.VarChar)).Value =
                            (object)Vorname ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Titel", OdbcType.VarChar)).Value =
                            (object)Titel ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Strasse", OdbcType.VarChar)).Value =
                            (object)Strasse ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Plz", OdbcType.VarChar)).Value =
                            (object)PLZ ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Ort", OdbcType.VarChar)).Value =
                            (object)Ort ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Land", OdbcType.VarChar)).Value =
                            (object)land ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("LandName", OdbcType.VarChar)).Value =
                            (object)Land ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Telefon", OdbcType.VarChar)).Value =
                            (object)Telefon ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Telefax", OdbcType.VarChar)).Value =
                            (object)Telefax ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Handy", OdbcType.VarChar)).Value =
                            (object)Handy ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("E-Mail", OdbcType.VarChar)).Value =
                            (object)Email ?? DBNull.Value;
                        // The salutation is derived from Anrede. "Herr" with Name "Berg" gives
                        // "Sehr geehrter Herr Berg", and "Frau" gives "Sehr geehrte Frau Berg".
                        // Anything else, including null or "herr", gives "Sehr geehrte Damen und
                        // Herren".
                        parameterCommand.Parameters.Add(new OdbcParameter("Briefanrede", OdbcType.VarChar)).Value =
                            Anrede switch
                            {
                                "Herr" => "Sehr geehrter Herr " + Name,
                                "Frau" => "Sehr geehrte Frau " + Name,
                                _ => "Sehr geehrte Damen und Herren"
                            };
                        parameterCommand.Parameters.Add(new OdbcParameter("IBAN", OdbcType.VarChar)).Value =
                            (object)IBAN ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("BIC", OdbcType.VarChar)).Value =
                            (object)BIC ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("EMailRechnung", OdbcType.VarChar)).Value =
                            (object)Email ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("EMailMahnung", OdbcType.VarChar)).Value =
                            (object)Email ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Firma", OdbcType.VarChar)).Value =
                            (object)L_Firma ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Name", OdbcType.VarChar)).Value =
                            (object)L_Name ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Vorname", OdbcType.VarChar)).Value =
                            (object)L_Vorname ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Strasse", OdbcType.VarChar)).Value =
                            (object)L_Strasse ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Land", OdbcType.VarChar)).Value =
                            (object)L_Land ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Plz", OdbcType.VarChar)).Value =
                            (object)L_PLZ ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("L_Ort", OdbcType.VarChar)).Value =
                            (object)L_Ort ?? DBNull.Value;
                        parameterCommand.Parameters.Add(new OdbcParameter("Update", OdbcType.DateTime)).Value =
                            DateTime.Now;
                        parameterCommand.Parameters.Add(new OdbcParameter("Adresse", OdbcType.Int)).Value = Adresse;

                        parameterConnection.Open();
                        int rowsAffected = parameterCommand.ExecuteNonQuery();
                        if (rowsAffected > 0)
                        {
                            RC = true;
                        }

                        // RC becomes true once the statement executes, even when no row matched
                        // Adresse.
                        RC = true;
                    }
                }
            }
            catch (Exception e)
            {
                MyFunctions.LogError("Error during update: " + e.Message, "Update_Adresse");
            }

            return RC;
        }

        /// <summary>
        /// Sets the single column Feld of row AdressID to FeldValue. Returns false for empty
        /// arguments, an empty connection string, or when no row changed. It has no try block, so
        /// ODBC errors, a non-numeric AdressID or a null FeldValue throw to the caller.
        /// </summary>
        public static bool Update_AdressTable(string AdressID, string Feld, string FeldValue)
        {
            bool RC = false;
            // The checks compare with "" only, so null arguments get past this point.
            if (AdressID == "" || Feld == "" || FeldValue == "")
            {
                return RC;
            }

            // Assigns the shared static DatabaseConnectionString, which
            // Update_AFS_Artikel_BilderLink also assigns.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                using (OdbcConnection solconn = new OdbcConnection(DatabaseConnectionString))
                {
                    string safeFeld = Feld ?? "";
                    // Closing quote characters in the column name are doubled so the name stays
                    // inside its quotes. Feld "a]b" becomes [a]]b] for type 0, and "a`b" becomes
                    // `a``b` otherwise.
                    string cmdText = type == 0
                        ? "Update [adressen] set [" + safeFeld.Replace("]", "]]") + "] = ? WHERE [Adresse] = ?"
                        : "Update `adressen` set `" + safeFeld.Replace("`", "``") + "` = ? WHERE `Adresse` = ?";
                    using (OdbcCommand cmda = new OdbcCommand(cmdText, solconn))
                    {
                        // Dynamisch den Parametertyp basierend auf dem Wert setzen
                        OdbcType parameterType = GetOdbcType(FeldValue.GetType());
                        cmda.Parameters.Add(Feld, parameterType).Value = FeldValue;
                        // Convert.ToInt32 throws FormatException for a non-numeric AdressID such
                        // as "12a".
                        cmda.Parameters.Add("AdressenID", OdbcType.Int).Value = Convert.ToInt32(AdressID);
                        solconn.Open();
                        // Unlike the other update methods, RC here reflects the row count: it is
                        // true only when at least one row changed.
                        if (cmda.ExecuteNonQuery() > 0)
                        {
                            RC = true;
                        }
                    }
                }
            }
            return RC;
        }

        /// <summary>
        /// Rewrites image links in columns Bild1 to Bild10 of articles whose Art is 0 or null, for
        /// the configured Mandant. The parts of each link after the BildUrl prefix are passed
        /// through FileSystem.ReplaceMyString. A rewritten link is stored only when it differs from
        /// the old one and, outside the IDE, when File.Exists finds it. Returns the number of
        /// articles whose links changed and whose Update timestamp was then set.
        /// </summary>
        public static int Update_AFS_Artikel_BilderLink(ManualResetEvent shutdownEvent = null)
        {
            int rc = 0;
            // These characters and the replacement "_" are applied only to the directory and
            // file-name parts, never to the extension or the BildUrl prefix.
            var oldCharacters = new string[] { "-", "(", ")", " ", "." };
            var newCharacters = "_";
            string url = MyFunctions.Get_InI("Extra", "BildUrl", "", "");
            string bildSpalten = "Bild1,Bild2,Bild3,Bild4,Bild5,Bild6,Bild7,Bild8,Bild9,Bild10";
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            // Without a connection string or a BildUrl, the method returns 0 before touching the
            // database.
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return 0;
            if (string.IsNullOrEmpty(url)) return 0;

            try
            {
                using (var myConnection = new OdbcConnection(DatabaseConnectionString))
                {
                    myConnection.Open();
                    int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                    int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                    List<string> bildfelder = bildSpalten.Split(',').ToList();
                    // Both condition strings are built, but only the one matching the quoting
                    // style of type is used. Each column contributes "X IS NOT NULL AND X <> ''",
                    // joined by OR. Because AND binds tighter, a row qualifies when any image
                    // column holds text.
                    string conditions = string.Join(" OR ",
                        bildfelder.Select(field => $"`{field}` IS NOT NULL AND `{field}` <> ''"));
                    string conditionsSql = string.Join(" OR ",
                        bildfelder.Select(field => $"[{field}] IS NOT NULL AND [{field}] <> ''"));
                    string cmdText = type == 0
                        ? "SELECT * FROM [Artikel] WHERE (COALESCE([Art],0) = 0 AND [Mandant] = ? AND (" +
                          conditionsSql + "))"
                        : "SELECT * FROM `Artikel` WHERE (COALESCE(`Art`,0) = 0 AND `Mandant` = ? AND (" + conditions +
                          "))";
                    OdbcCommand cmd = new OdbcCommand(cmdText, myConnection);
                    cmd.Parameters.AddWithValue("@Mandant", mandant);
                    List<ColumnDetail> columns = new List<ColumnDetail>();
                    using (OdbcDataReader reader = cmd.ExecuteReader())
                    {
                        // The schema is read once before the loop so column names are known. Only
                        // names found in the Bild list are processed, and List.Contains compares
                        // them case-sensitively.
                        DataTable schemaTable = reader.GetSchemaTable();
                        foreach (DataRow row in schemaTable.Rows)
                        {
                            string columnName = row["ColumnName"].ToString();
                            ColumnDetail columnDetail = new ColumnDetail
                            {
                                ColumnName = columnName, ColumnType = Type.GetType(row["DataType"].ToString())
                            };
                            columns.Add(columnDetail);
                        }

                        List<string> bildfelder1 = bildSpalten.Split(',').ToList();

                        while (reader.Read())
                        {
                            // hasChanges is reset for each row, so rc counts articles rather than
                            // columns: an article with three rewritten links adds 1.
                            bool hasChanges = false;
                            foreach (var column in columns)
                            {
                                if (bildfelder1.Contains(column.ColumnName))
                                {
                                    var value = reader[column.ColumnName];
                                    if (value != null || !string.IsNullOrWhiteSpace(value.ToString()))
                                    {
                                        string oldValue = value.ToString();
                                        string newLink;
                                        // Links that do not start with BildUrl (ignoring case) are
                                        // left alone; the continue below moves on to the next
                                        // column.
                                        if (oldValue.StartsWith(url, StringComparison.OrdinalIgnoreCase))
                                        {
                                            // Example: with a value of BildUrl + "Neue Teile/Rad-1
                                            // (a).jpg", m2 is "Neue Teile/Rad-1 (a).jpg", the
                                            // directory is "Neue Teile", the name is "Rad-1 (a)"
                                            // and the extension is ".jpg". Splitting off the
                                            // extension first keeps its dot out of the character
                                            // replacement.
                                            string m2 = oldValue.Substring(url.Length);
                                            string fileName = Path.GetFileNameWithoutExtension(m2);
                                            string extension = Path.GetExtension(m2);
                                            string directory = Path.GetDirectoryName(m2);
                                            string fileName1 = FileSystem.ReplaceMyString(fileName, oldCharacters,
                                                newCharacters);
                                            string directory1 = FileSystem.ReplaceMyString(directory, oldCharacters,
                                                newCharacters);
                                            // Path.Combine joins the prefix, the processed
                                            // directory and the name plus the original extension.
                                            // An empty directory adds no extra segment.
                                            newLink = Path.Combine(url, directory1, fileName1 + extension);
                                        }
                                        else
                                        {
                                            continue;
                                        }

                                        // Überprüfe ob die neuen Bilderlinks die gleichen sind wi die aus Navision.
                                        if (oldValue != newLink)
                                        {
                                            //Update only if File Exists
                                            //IsRunningFromIDE prüft auf debugging und überspringt dann den FileChecker
                                            bool doUpdate = true;
                                            if (!MyFunctions.IsRunningFromIDE())
                                            {
                                                // When the rewritten file is missing, the column is
                                                // skipped silently, keeps its old value, and does
                                                // not set hasChanges.
                                                if (!File.Exists(newLink))
                                                {
                                                    doUpdate = false;
                                                }
                                            }

                                            //Die File ist da, also richtig schreiben!
                                            if (doUpdate == true)
                                            {
                                                try
                                                {
                                                    // Each update opens a new connection because
                                                    // myConnection is still busy with the open reader.
                                                    // The column name comes from the schema and is
                                                    // wrapped in the quotes of the chosen style.
                                                    using (var conn = new OdbcConnection(DatabaseConnectionString))
                                                    {
                                                        string updateQuery = type == 0
                                                            ? "UPDATE [Artikel] SET [" + column.ColumnName +
                                                              "] = ? WHERE [Artikel] = ?"
                                                            : "UPDATE `Artikel` SET `" + column.ColumnName +
                                                              "` = ? WHERE `Artikel` = ?";
                                                        conn.Open();
                                                        OdbcCommand updateCmd =
                                                            new OdbcCommand(updateQuery, conn);
                                                        updateCmd.Parameters.AddWithValue("@Value", newLink);
                                                        // The article key is taken from the current reader
                                                        // row, so SELECT * must return an Artikel column.
                                                        updateCmd.Parameters.AddWithValue("@Artikel",
                                                            reader["Artikel"]);

                                                        updateCmd.ExecuteNonQuery();
                                                        hasChanges = true;
                                                    }
                                                }
                                                catch (Exception e)
                                                {
                                                    // A failed column update is logged, and the loop
                                                    // continues with the next column. hasChanges stays
                                                    // false unless another column of the same article
                                                    // succeeded.
                                                    MyFunctions.LogError(e.Message,
                                                        "Update_AFS_Artikel_BilderLink");
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Once at least one column changed, the Update timestamp is set in a
                            // separate statement. rc grows only when this statement also succeeds.
                            if (hasChanges)
                            {
                                try
                                {
                                    using (var conn = new OdbcConnection(DatabaseConnectionString))
                                    {
                                        string updateQuery = type == 0
                                            ? "UPDATE [Artikel] SET [Update] = GETDATE() WHERE [Artikel] = ?"
                                            : "UPDATE `Artikel` SET `Update` = now() WHERE `Artikel` = ?";
                                        conn.Open();
                                        OdbcCommand updateCmd = new OdbcCommand(updateQuery, conn);
                                        updateCmd.Parameters.AddWithValue("@Artikel", reader["Artikel"]);
                                        updateCmd.ExecuteNonQuery();
                                        rc++;
                                    }
                                }
                                catch (Exception e)
                                {
                                    MyFunctions.LogError(e.Message, "Update_AFS_Artikel_BilderLink");
                                }
                            }

                            // Überprüfen, ob die Shutdown-Bedingung erfüllt ist
                            if (shutdownEvent?.WaitOne(0) == true)
                            {
                                // WaitOne(0) polls without blocking, once per article after its
                                // updates are done. A null event never ends the loop early, and a
                                // signalled one ends it with rc counting the articles finished so
                                // far.
                                break; // Schleife sofort beenden
                            }
                        }

                    }

                    if (myConnection.State == ConnectionState.Open) myConnection.Close();
                }
            }
            catch (Exception e)
            {
                // Errors while opening the main connection, running the select or reading rows end
                // the whole run here, and the count reached so far is returned.
                MyFunctions.LogError(e.Message, "Update_AFS_Artikel_BilderLink");
            }

            return rc;
        }
    }
}
