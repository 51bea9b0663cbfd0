/*
 * Adds one address row or one article row to the AFS database over ODBC and returns the new row's
 * identity, or 0 when nothing was stored. Both methods follow the same path. They read the
 * connection string and database settings from the ini file, build a comma-separated column list
 * and have GenerateInsertQuery turn it into an INSERT for the target table. They then bind one
 * parameter per column in list order, execute, and ask the same connection for the last generated
 * identity. The ini key Type picks the identity query: 0 selects SELECT @@IDENTITY and any other
 * value selects SELECT LAST_INSERT_ID(). Errors inside the database work are logged through
 * MyFunctions.LogError rather than thrown.
 */
using Garlevex;
using System;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Net.Http.Headers;
using OfficeOpenXml;
using System.Drawing.Drawing2D;
using System.DirectoryServices.ActiveDirectory;

namespace Garlevex
{
    public static partial class AFS
    {
        /// <summary>
        /// Inserts a row into Adressen from the given contact, billing and delivery fields, filling
        /// most other columns with NULL or fixed defaults, and returns the identity of the new row.
        /// A return of 0 covers three cases the caller cannot tell apart: no connection string, an
        /// insert that affected no rows, or an exception that was logged. The four optional ids are
        /// written to extra ZusatzFeld columns only when both the id and its matching ini setting
        /// are non-empty.
        /// </summary>
        public static int Insert_Adresse(string Nummer, string Anrede, string Titel, string Name, string Vorname, string Firma, string Strasse, string PLZ, string Ort, string Land, string Telefon, string Telefax, string Handy, string Email, string L_Name, string L_Vorname, string L_Firma, string L_Strasse, string L_PLZ, string L_Ort, string L_Land, string IBAN, string BIC, int steuer, int Art = 0, string saas_customer_id = "", string saas_contract_id = "", string consumer_id = "", string contract_id = "", string Kennung = "")
        {
            // Stays 0 unless the insert succeeds and the identity query returns a value.
            Int32 ret = 0;

            // Each of these four ini values is a column suffix: a non-empty value N turns the
            // matching optional id into a ZusatzFeldN column. An empty value switches that column
            // off whatever the caller passes.
            string liCustomerID = MyFunctions.Get_InI("SonneNext", "ConsumerID", "", "");
            string liContractID = MyFunctions.Get_InI("SonneNext", "Consumer_VertragsID", "", "");

            string licproduID = MyFunctions.Get_InI("SonneNext", "ProducerID", "", "");
            string lipVertragsID = MyFunctions.Get_InI("SonneNext", "Producer_VertragsID", "", "");

            // An empty connection string ends the call early with 0, before any ini value is
            // parsed and without logging anything.
            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionString))
                return ret;

            // These parses run before the try block, so a non-numeric Type, Mandant or Mitarbeiter
            // setting throws FormatException to the caller instead of being logged and returning
            // 0.
            int afsType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int afsMandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            int afsMitarbeiter = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "99", ""));

            // The column order here is the binding order. ODBC binds parameters by position, not
            // by the names given to Parameters.Add, so each Add call below must appear in exactly
            // this sequence. A column added or moved here needs its Add call moved to match.
            string afsFields = "Mandant,Art,Mitarbeiter,Rabattmatrix,Nummer,Kartennummer,Suchbegriff,";
            afsFields += "Kennung,Anrede,Firma1,Firma2,Name,Vorname,Titel,Strasse,Land,LandName,Plz,Ort,Plz-Postfach,Postfach,";
            afsFields += "Spedition,Telefon,Telefon2,Telefax,Handy,E-Mail,Internet,Erster_Kontakt,Letztes_Angebot,Letzte_Rechnung,Letzter_Kontakt,";
            afsFields += "Geburtstag,Wiedervorlage,Warnung,Briefanrede,Steuer,Zahlungskondition,Waehrung,Rabatt,VK,Sprache,Umsatz,Kreditlimit,";
            afsFields += "Kredit,Bonus,Guthaben,FibuKontonummer,Fibusammelkonto,Bank,Blz,Kontonummer,Kontoinhaber,EGID,UnsereKundennr,Lieferstop,";
            afsFields += "Serienbrief,Serienmail,Online,Status,Multimedia,Selekt,Mody,Lieferart,Steuernummer,Passwort,Mindermengen,Onlinenot,";
            afsFields += "IBAN,BIC,Filiale,Kostenstelle,Umsatz_VorVorjahr,Umsatz_Vorjahr,Umsatz_Jahr,Umsatz_Soll,ShopKennung,EMailRechnung,EMailMahnung,";
            afsFields += "ERechnung,KeineTeillieferung,Laenge,Breite,Lieferrhythmus,Mindestauftragswert,Reklamationspauschale,Reklamationsfrist,Mandatsnummer,Mandatsdatum,";
            afsFields += "L_Firma,L_Firma2,L_Name,L_Vorname,L_Strasse,L_Land,L_Plz,L_Ort,Porto,";
            afsFields += "Datenschutz,Datenschutz_am,Datenschutzbeauftragter,Update,MailbotStop,Bemerkung,Notiz,Lieferanschrift,Werbetext1,ShopUrl,KATEGORIE,Mandatsdatei";

            // The four optional columns are appended in a fixed order: customer, contract,
            // consumer, then producer contract. The parameter block further down repeats the same
            // four tests in the same order, so the extra placeholders and values line up. Example:
            // ConsumerID = 3 in the ini and saas_customer_id = "C-17" adds ",ZusatzFeld3" here and
            // a ZusatzFeld3 parameter holding "C-17" below.
            if (!string.IsNullOrEmpty(saas_customer_id) && !string.IsNullOrEmpty(liCustomerID))
            {
                afsFields += ",ZusatzFeld" + liCustomerID;
            }
            if (!string.IsNullOrEmpty(saas_contract_id) && !string.IsNullOrEmpty(liContractID))
            {
                afsFields += ",ZusatzFeld" + liContractID;
            }
            if (!string.IsNullOrEmpty(consumer_id) && !string.IsNullOrEmpty(licproduID))
            {
                afsFields += ",ZusatzFeld" + licproduID;
            }
            if (!string.IsNullOrEmpty(contract_id) && !string.IsNullOrEmpty(lipVertragsID))
            {
                afsFields += ",ZusatzFeld" + lipVertragsID;
            }

            // Suchbegriff is the company name when one is given, otherwise surname then first
            // name. Example: Firma empty, Name "Meier", Vorname "Anna" gives "Meier Anna"; with
            // Vorname empty, Trim removes the trailing space and gives "Meier". A null Firma
            // counts as empty.
            string Suchbegriff;
            if (string.IsNullOrEmpty(Firma))
            {
                Suchbegriff = (Name + " " + Vorname).Trim();
            }
            else
            {
                Suchbegriff = Firma;
            }

            try
            {
                // Get_Land maps the caller's country value to the text stored in the Land column;
                // the caller's own value is kept and written to LandName further down.
                string afsLand = Get_Land(Land);

                // When no mapping is found, both columns fall back together: Land becomes
                // "Deutschland" and LandName "DE", so the caller's unrecognised value is not
                // stored.
                if (string.IsNullOrEmpty(afsLand))
                {
                    afsLand = "Deutschland";
                    Land = "DE";
                }

                using (OdbcConnection connection = new OdbcConnection(connectionString))
                {
                    // afsType is passed on, so the same setting that chooses the identity query
                    // also reaches the statement builder.
                    string queryInsert = GenerateInsertQuery(afsFields, "Adressen", afsType);

                    using (OdbcCommand command = new OdbcCommand(queryInsert, connection))
                    {
                        // Mandant and Mitarbeiter come from the ini file, not from the caller, so
                        // every address inserted under one configuration gets the same values.
                        command.Parameters.Add("Mandant", OdbcType.Int).Value = afsMandant;
                        command.Parameters.Add("Art", OdbcType.SmallInt).Value = Art;
                        command.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = afsMitarbeiter;
                        command.Parameters.Add("Rabattmatrix", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Nummer", OdbcType.VarChar).Value = Nummer;
                        command.Parameters.Add("Kartennummer", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Suchbegriff", OdbcType.VarChar).Value = Suchbegriff;
                        command.Parameters.Add("Kennung", OdbcType.VarChar).Value = Kennung;
                        command.Parameters.Add("Anrede", OdbcType.VarChar).Value = Anrede;
                        command.Parameters.Add("Firma1", OdbcType.VarChar).Value = Firma;
                        command.Parameters.Add("Firma2", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Name", OdbcType.VarChar).Value = Name;
                        command.Parameters.Add("Vorname", OdbcType.VarChar).Value = Vorname;
                        command.Parameters.Add("Titel", OdbcType.VarChar).Value = Titel;
                        command.Parameters.Add("Strasse", OdbcType.VarChar).Value = Strasse;
                        command.Parameters.Add("Land", OdbcType.VarChar).Value = afsLand;
                        command.Parameters.Add("LandName", OdbcType.VarChar).Value = Land;
                        command.Parameters.Add("Plz", OdbcType.VarChar).Value = PLZ;
                        command.Parameters.Add("Ort", OdbcType.VarChar).Value = Ort;
                        command.Parameters.Add("Plz-Postfach", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Postfach", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Spedition", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Telefon", OdbcType.VarChar).Value = Telefon;
                        command.Parameters.Add("Telefon2", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Telefax", OdbcType.VarChar).Value = Telefax;
                        command.Parameters.Add("Handy", OdbcType.VarChar).Value = Handy;
                        command.Parameters.Add("E-Mail", OdbcType.VarChar).Value = Email;
                        command.Parameters.Add("Internet", OdbcType.VarChar).Value = DBNull.Value;
                        // Erster_Kontakt records today's date with the time cut off.
                        command.Parameters.Add("Erster_Kontakt", OdbcType.Date).Value = DateTime.Now.Date;
                        command.Parameters.Add("Letztes_Angebot", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Letzte_Rechnung", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Letzter_Kontakt", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Geburtstag", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Wiedervorlage", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Warnung", OdbcType.VarChar).Value = DBNull.Value;
                        // Briefanrede is built from an exact, case-sensitive match on Anrede.
                        // Example: Anrede "Frau", Name "Schulz" gives "Sehr geehrte Frau Schulz".
                        // "frau", an empty or null Anrede, or any other title falls to the neutral
                        // default, which leaves out the name.
                        string Briefanrede;
                        switch (Anrede)
                        {
                            case "Herr":
                                Briefanrede = "Sehr geehrter Herr " + Name;
                                break;
                            case "Frau":
                                Briefanrede = "Sehr geehrte Frau " + Name;
                                break;
                            default:
                                Briefanrede = "Sehr geehrte Damen und Herren";
                                break;
                        }
                        command.Parameters.Add("Briefanrede", OdbcType.VarChar).Value = Briefanrede;
                        command.Parameters.Add("Steuer", OdbcType.Int).Value = steuer;
                        // Payment terms, currency, price level and language are fixed values, not
                        // method parameters, so every new address starts with these same settings.
                        command.Parameters.Add("Zahlungskondition", OdbcType.Int).Value = 14;
                        command.Parameters.Add("Waehrung", OdbcType.Int).Value = 2;
                        command.Parameters.Add("Rabatt", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("VK", OdbcType.Int).Value = 1;
                        command.Parameters.Add("Sprache", OdbcType.Int).Value = 0;
                        // Turnover and credit start at 0, while credit limit, bonus and balance
                        // are left NULL.
                        command.Parameters.Add("Umsatz", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Kreditlimit", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Kredit", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Bonus", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Guthaben", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("FibuKontonummer", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Fibusammelkonto", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Bank", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Blz", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Kontonummer", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Kontoinhaber", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("EGID", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("UnsereKundennr", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Lieferstop", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Serienbrief", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Serienmail", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Online", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Status", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Multimedia", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Selekt", OdbcType.SmallInt).Value = DBNull.Value;
                        command.Parameters.Add("Mody", OdbcType.SmallInt).Value = DBNull.Value;
                        // Lieferart is written as an empty string rather than NULL, unlike the
                        // neighbouring text columns.
                        command.Parameters.Add("Lieferart", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("Steuernummer", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Passwort", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Mindermengen", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Onlinenot", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("IBAN", OdbcType.VarChar).Value = IBAN;
                        command.Parameters.Add("BIC", OdbcType.VarChar).Value = BIC;
                        command.Parameters.Add("Filiale", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Kostenstelle", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Umsatz_VorVorjahr", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Umsatz_Vorjahr", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Umsatz_Jahr", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Umsatz_Soll", OdbcType.Double).Value = 0;
                        command.Parameters.Add("ShopKennung", OdbcType.VarChar).Value = DBNull.Value;
                        // The one Email argument fills three columns: E-Mail above, and the
                        // invoice and dunning addresses here.
                        command.Parameters.Add("EMailRechnung", OdbcType.VarChar).Value = Email;
                        command.Parameters.Add("EMailMahnung", OdbcType.VarChar).Value = Email;
                        command.Parameters.Add("ERechnung", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("KeineTeillieferung", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Laenge", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Breite", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Lieferrhythmus", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Mindestauftragswert", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Reklamationspauschale", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Reklamationsfrist", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Mandatsnummer", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Mandatsdatum", OdbcType.Date).Value = DBNull.Value;
                        // Delivery fields are passed through unchanged. Unlike the main address,
                        // L_Land is not run through Get_Land and has no fallback.
                        command.Parameters.Add("L_Firma", OdbcType.VarChar).Value = L_Firma;
                        command.Parameters.Add("L_Firma2", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("L_Name", OdbcType.VarChar).Value = L_Name;
                        command.Parameters.Add("L_Vorname", OdbcType.VarChar).Value = L_Vorname;
                        command.Parameters.Add("L_Strasse", OdbcType.VarChar).Value = L_Strasse;
                        command.Parameters.Add("L_Land", OdbcType.VarChar).Value = L_Land;
                        command.Parameters.Add("L_Plz", OdbcType.VarChar).Value = L_PLZ;
                        command.Parameters.Add("L_Ort", OdbcType.VarChar).Value = L_Ort;
                        command.Parameters.Add("Porto", OdbcType.Double).Value = DBNull.Value;
                        // Datenschutz is set to 1 with today's date on every insert. Update takes
                        // the full current date and time, while the other date columns are bound
                        // as Date and keep only the day.
                        command.Parameters.Add("Datenschutz", OdbcType.TinyInt).Value = 1;
                        command.Parameters.Add("Datenschutz_am", OdbcType.Date).Value = DateTime.Today;
                        command.Parameters.Add("Datenschutzbeauftragter", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;
                        command.Parameters.Add("MailbotStop", OdbcType.TinyInt).Value = DBNull.Value;
                        command.Parameters.Add("Bemerkung", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Notiz", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Lieferanschrift", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Werbetext1", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("ShopUrl", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("KATEGORIE", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Mandatsdatei", OdbcType.Text).Value = DBNull.Value;

                        // These are the same four tests, in the same order, as when the column
                        // list was extended. The two blocks must stay in step, or values land in
                        // the wrong columns or the parameter count no longer matches the
                        // placeholders.
                        if (!string.IsNullOrEmpty(saas_customer_id) && !string.IsNullOrEmpty(liCustomerID))
                        {
                            command.Parameters.Add("ZusatzFeld" + liCustomerID, OdbcType.VarChar).Value = saas_customer_id;
                        }

                        if (!string.IsNullOrEmpty(saas_contract_id) && !string.IsNullOrEmpty(liContractID))
                        {
                            command.Parameters.Add("ZusatzFeld" + liContractID, OdbcType.VarChar).Value = saas_contract_id;
                        }
                        if (!string.IsNullOrEmpty(consumer_id) && !string.IsNullOrEmpty(licproduID))
                        {
                            command.Parameters.Add("ZusatzFeld" + licproduID, OdbcType.VarChar).Value = consumer_id;
                        }
                        if (!string.IsNullOrEmpty(contract_id) && !string.IsNullOrEmpty(lipVertragsID))
                        {
                            command.Parameters.Add("ZusatzFeld" + lipVertragsID, OdbcType.VarChar).Value = contract_id;
                        }

                        // The connection opens only after all parameters are bound, and the using
                        // blocks close it on every path, including exceptions.
                        connection.Open();
                        // A row count of 0 skips the identity lookup and leaves ret at 0.
                        if (command.ExecuteNonQuery() > 0)
                        {
                            // The identity query must run on this same open connection, because
                            // both @@IDENTITY and LAST_INSERT_ID() report the value generated in
                            // the current session; a new connection would not see it.
                            using (OdbcCommand cmdSelect = new OdbcCommand(afsType == 0 ? "SELECT @@IDENTITY" : "SELECT LAST_INSERT_ID()", connection))
                            {
                                // Convert.ToInt32 accepts numeric results such as decimal or long.
                                // A DBNull result or a value beyond Int32 range throws, which the
                                // catch logs, and ret stays 0.
                                Int32 last_insert_id = Convert.ToInt32(cmdSelect.ExecuteScalar());
                                ret = last_insert_id;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is logged, tagged with the method name. The exception is
                // swallowed and the caller sees 0.
                MyFunctions.LogError(ex.Message, "Insert_Adresse");
            }

            return ret;
        }

        /// <summary>
        /// Inserts one row into the artikel table with the given number, description, manufacturer,
        /// five selling prices, purchase price and cost, and returns its identity or 0. It follows
        /// the same connection, binding and identity steps as Insert_Adresse. Stock, units and
        /// flags are fixed defaults; Warengruppe and steuer are 1 when omitted.
        /// </summary>
        public static int Insert_Artikel(string Artikelnummer, string Bezeichnung, string Hersteller, double VK1, double VK2, double VK3, double VK4, double VK5, double EK, double Kosten, int Warengruppe = 1, int steuer = 1)
        {
            Int32 ret = 0;

            string connectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(connectionString))
                return ret;

            // The parsing is the same as in Insert_Adresse: a non-numeric Type or Mandant throws
            // before the try block. No Mitarbeiter setting is read, since the artikel column list
            // has none.
            int afsType = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int afsMandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));

            // Each Add call below must follow this list position by position. Several column names
            // contain umlauts and go into the statement as written, so the table's column names
            // must match this spelling.
            string afsFields = "Art,Artikelnummer,Bezeichnung,Mandant,Bestand,Internet,Hersteller,Warengruppe,Kosten,EK,VK1,VK2,VK3,VK4,VK5,PreiseNetto,";
            afsFields += "Lagerartikel,Rabattfähig,Provisionsfähig,Hauptlager,Grundpreiseinheit,Grundpreisfaktor,Zubuchungseinheit,";
            afsFields += "Abbuchungseinheit,Verpackungseinheit,Umsatzsteuer,Währung,Preiseinheit,Einheit,Langtextausgabe,Stücklistenausgabe,";
            afsFields += "Kein_Skonto,Stücklistenbuchen,StücklisteinPosten,LanginPosten,Mindestbestand,Update";

            try
            {
                using (OdbcConnection connection = new OdbcConnection(connectionString))
                {
                    string queryInsert = GenerateInsertQuery(afsFields, "artikel", afsType);

                    using (OdbcCommand command = new OdbcCommand(queryInsert, connection))
                    {
                        // Art 0, an initial stock of 0 and Internet 0 are fixed for every new
                        // article.
                        command.Parameters.Add("Art", OdbcType.SmallInt).Value = 0;
                        command.Parameters.Add("Artikelnummer", OdbcType.VarChar).Value = Artikelnummer;
                        command.Parameters.Add("Bezeichnung", OdbcType.VarChar).Value = Bezeichnung;
                        command.Parameters.Add("Mandant", OdbcType.Int).Value = afsMandant;
                        command.Parameters.Add("Bestand", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Internet", OdbcType.TinyInt).Value = 0;
                        // The exact value "keiner" stands for no manufacturer and is stored as an
                        // empty string; any other value, including other casings, is stored as
                        // given.
                        if (Hersteller == "keiner")
                        {
                            command.Parameters.Add("Hersteller", OdbcType.VarChar).Value = "";
                        }
                        else
                        {
                            command.Parameters.Add("Hersteller", OdbcType.VarChar).Value = Hersteller;
                        }
                        command.Parameters.Add("Warengruppe", OdbcType.Int).Value = Warengruppe;
                        command.Parameters.Add("Kosten", OdbcType.Double).Value = Kosten;
                        command.Parameters.Add("EK", OdbcType.Double).Value = EK;
                        command.Parameters.Add("VK1", OdbcType.Double).Value = VK1;
                        command.Parameters.Add("VK2", OdbcType.Double).Value = VK2;
                        command.Parameters.Add("VK3", OdbcType.Double).Value = VK3;
                        command.Parameters.Add("VK4", OdbcType.Double).Value = VK4;
                        command.Parameters.Add("VK5", OdbcType.Double).Value = VK5;
                        // Prices are flagged as net, and the article as stock-kept, eligible for
                        // discount and eligible for commission, with Hauptlager 1.
                        command.Parameters.Add("PreiseNetto", OdbcType.TinyInt).Value = 1;
                        command.Parameters.Add("Lagerartikel", OdbcType.TinyInt).Value = 1;
                        command.Parameters.Add("Rabattfähig", OdbcType.TinyInt).Value = 1;
                        command.Parameters.Add("Provisionsfähig", OdbcType.TinyInt).Value = 1;
                        command.Parameters.Add("Hauptlager", OdbcType.Int).Value = 1;
                        // Base price unit and unit are both "Stück", and the price, booking and
                        // packing factors are all 1.
                        command.Parameters.Add("Grundpreiseinheit", OdbcType.VarChar).Value = "Stück";
                        command.Parameters.Add("Grundpreisfaktor", OdbcType.Double).Value = 1;
                        command.Parameters.Add("Zubuchungseinheit", OdbcType.Double).Value = 1;
                        command.Parameters.Add("Abbuchungseinheit", OdbcType.Double).Value = 1;
                        command.Parameters.Add("Verpackungseinheit", OdbcType.Double).Value = 1;
                        // steuer goes to Umsatzsteuer. Währung is fixed at 2, the same value
                        // Insert_Adresse writes to Waehrung.
                        command.Parameters.Add("Umsatzsteuer", OdbcType.Int).Value = steuer;
                        command.Parameters.Add("Währung", OdbcType.Int).Value = 2;
                        command.Parameters.Add("Preiseinheit", OdbcType.Double).Value = 1;
                        command.Parameters.Add("Einheit", OdbcType.VarChar).Value = "Stück";
                        // The text and bill-of-materials output flags, Kein_Skonto and the minimum
                        // stock all start at 0.
                        command.Parameters.Add("Langtextausgabe", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Stücklistenausgabe", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Kein_Skonto", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Stücklistenbuchen", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("StücklisteinPosten", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("LanginPosten", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Mindestbestand", OdbcType.Double).Value = 0;
                        // Update stamps the full current date and time of the insert.
                        command.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;

                        connection.Open();
                        // Same identity steps as in Insert_Adresse: a zero row count returns 0,
                        // and the identity query runs on the open connection that did the insert.
                        if (command.ExecuteNonQuery() > 0)
                        {
                            using (OdbcCommand cmdSelect = new OdbcCommand(afsType == 0 ? "SELECT @@IDENTITY" : "SELECT LAST_INSERT_ID()", connection))
                            {
                                Int32 last_insert_id = Convert.ToInt32(cmdSelect.ExecuteScalar());
                                ret = last_insert_id;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged with the method name and swallowed, so a failure returns
                // 0, just like an insert that affected no rows.
                MyFunctions.LogError(ex.Message, "Insert_Artikel");
            }

            return ret;
        }
    }
}
