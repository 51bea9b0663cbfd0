/*
 * Inserts one order record into the auftrag table over ODBC and returns the new row's ID, or 0
 * when nothing was inserted. Insert_Auftrag reads its connection string and some settings, then
 * builds the column list in SQLSpalten. It hands that list to GenerateInsertQuery and binds one
 * parameter per column, in the same order. It then runs the insert and, on the same open
 * connection, asks the database for the last generated identity. A few values are derived rather
 * than passed in: the number columns set by document type, the open amount, the booking date and
 * the net amount.
 */
using System;
using System.Data.Odbc;
using System.Security.Cryptography;

using System.ServiceModel;

namespace Garlevex
{
   public static partial class AFS
    {

        /// <summary>
        /// Returns the generated ID of the inserted row. It returns 0 when the connection string is
        /// empty, when the insert affects no rows, or when any exception inside the try block is
        /// logged. The optional string parameters default to empty strings, so their columns
        /// receive "" rather than NULL when the caller leaves them out.
        /// </summary>
        public static int Insert_Auftrag(int Adresse1, string Art, int steuer, string Vorgangsnummer, string ZahlungsArt, double Betrag, double Bezahlt, double Porto, string Sendungsnummer = "", string Paypal_TransaktionsID = "", string L_Name = "", string L_Vorname = "", string L_Firma = "", string L_Strasse = "", string L_PLZ = "", string L_Ort = "", string L_Land = "", string KundenNotiz = "", string BestellNummer = "", string BestellDatum = "", string OrderNumber = "")
        {
            // Stays 0 unless the insert succeeds and the identity lookup returns, so callers can
            // treat 0 as "no row".
            int output = 0;
            string sConnection = Create_AFS_ConnectionStrg();
            // Returns before any settings are read or any connection is attempted.
            if (string.IsNullOrEmpty(sConnection)) return output;
          
            // These parses run outside the try block, so a setting that is not a valid integer
            // throws to the caller instead of being logged. Nummerkreis later picks both the
            // insert query form and the identity query.
            int Nummerkreis = int.Parse(MyFunctions.Get_InI("AFS-Database","Type" , "1",""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            
            // Defaults to 99 when the INI entry is missing, and is written to the Mitarbeiter
            // column.
            int Mitarbeiter= int.Parse(MyFunctions.Get_InI("AFS-Database", "Mitarbeiter", "99", ""));

            DateTime dt;
            // TryParse uses the current culture. A null, empty or unparseable BestellDatum falls
            // back to today's date at midnight, so Bestelldatum is never NULL.
            if (!DateTime.TryParse(BestellDatum, out dt))
            {
                dt = System.DateTime.Now.Date;
            }

            // The order of these names matters. OdbcCommand binds parameters by position, not by
            // name, so the Parameters.Add calls below must follow this list one for one. Adding,
            // removing or reordering a column here needs the same change in the parameter list.
            string SQLSpalten = "Mandant,Art,Adresse1,Version,Filiale,Filiale2,Projektverwaltung,Status,Geraet,VersandMwSt,";
            SQLSpalten += "Projektnr,Vorgangsnummer,Auftragsnummer,AuftragABNr,Angebotsnr,Lieferscheinnr,Rechnungsnr,Gutschriftsnr,ShopID,AuftragInfos,Währung,Faktor,Konto,";
            SQLSpalten += "Dokument,Bestellart,Zahlungsart,Mitarbeiter,Vertreter,Vertreter2,VProv2,Steuer,Verrechnet,Lieferart,GELANG_STATUS,Bestellnummer,Bestelldatum,Auftragsdatum,";
            SQLSpalten += "Vorgangsdatum,Vorgangszeit,USTDatum,Buchdatum,Valutadatum,Eingangsdatum,Lieferdatum,Betrag,Bezahlt,BezahlungProjekt,BezahlungDirekt,Offen,Skonto,VBetrag,";
            SQLSpalten += "Minderung,Rohertrag,Netto,Abo,Porto,Verpackung,Versicherung,Eilzuschlag,Sendungsnummer,GRabatt,GXRabatt,Skonto1,Skonto2,Tage1,Tage2,Tage3,";
            SQLSpalten += "SkontoDatum1,SkontoDatum2,SkontoDatum3,SkontoBetrag1,SkontoBetrag2,Mindermengenzuschlag,Abgeschlossen,";
            SQLSpalten += "Gedruckt,Gefaxt,Gemailt,Lagergebucht,";
            SQLSpalten += "Lagerreserviert,Lagerrueckstand,Lagerabgeschlossen,Fibu_Forderung,Fibu_Verbindlichkeit,FibuBuchung1,FibuBuchung2,Storniert,Fortgefuehrt,ZBericht,Verbucht,";
            SQLSpalten += "NichtMahnen,GutVerrechnet,EDI_Gesendet,LI_Bestellt,MailbotStop,MailbotLastOffer,Selekt,Mody,";
            SQLSpalten += "Bonus,Kostenstelle,Wiedervorlage,Start,Ende,Deaktiviert,Sort,Vertiebskosten,Paypal_TransaktionsID,Mandatsnummer,L_Firma,L_Firma2,L_Name,";
            SQLSpalten += "L_Vorname,L_Strasse,L_Land,L_Plz,L_Ort,L_Pakstationsnummer,L_Postnummer,R_Firma1,R_Firma2,R_Name,R_Vorname,R_Strasse,R_Land,R_Plz,R_Ort,";
            SQLSpalten += "FREIGABE_STATUS,AngebotsManager,ZENTRALE,Inc_min,Hinweis,Hinweisfort,STATUS_INFO,Vortext,Nachtext,";
            SQLSpalten += "Update,Lieferanschrift,Bemerkung1,Bemerkung2";



            // Maps the caller's Art code to a document-type label. The switch below compares that
            // label against fixed German names to decide which number column receives OrderNumber.
            string Art_DT = Get_DataTable_AuftragArt(Art);

            // When no separate order number is given, the Vorgangsnummer is reused, so the
            // type-specific number column matches the process number.
            if (string.IsNullOrEmpty(OrderNumber))
            {
                OrderNumber = Vorgangsnummer;
            }

            try
            {
                // The connection is opened only after all parameters are bound. It stays open for
                // both the insert and the identity query, and the using block closes it
                // afterwards.
                using (OdbcConnection connection = new OdbcConnection(sConnection))
                {

                    // Nummerkreis is passed through so GenerateInsertQuery can shape the
                    // statement. The same value later selects the identity query.
                    string SQLInsert = GenerateInsertQuery(SQLSpalten, "auftrag", Nummerkreis);
                    
                    using (OdbcCommand command = new OdbcCommand(SQLInsert, connection))
                    {


                        
                        
                        
                        // From here on, every Add call corresponds to the column at the same
                        // position in SQLSpalten. The parameter names are labels only and do not
                        // need to match the columns.
                        command.Parameters.Add("Mandant", OdbcType.Int).Value = Mandant;
                        command.Parameters.Add("Art", OdbcType.SmallInt).Value = Art;
                        command.Parameters.Add("Adresse1", OdbcType.Int).Value = Adresse1;
                        command.Parameters.Add("Version", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Filiale", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Filiale2", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Projektverwaltung", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Status", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Geraet", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("VersandMwSt", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Projektnr", OdbcType.VarChar).Value = DBNull.Value;

                        // With no Vorgangsnummer, all seven number columns are NULL, even when the
                        // caller passed its own OrderNumber. Each branch below adds exactly these
                        // seven parameters in the same order, keeping the positional binding
                        // aligned.
                        if(string.IsNullOrEmpty(Vorgangsnummer))
                        {
                            command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = DBNull.Value;
                            command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = DBNull.Value;
                            command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                            command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = DBNull.Value;
                            command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = DBNull.Value;
                            command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = DBNull.Value;
                            command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = DBNull.Value;

                        }
                        else
                        {
                        
                            // Exactly one of the number columns receives OrderNumber, chosen by
                            // the document-type label. For example, Art_DT "Rechnung" with
                            // Vorgangsnummer "V100" and no OrderNumber writes "V100" to both
                            // Vorgangsnummer and Rechnungsnr. AuftragABNr is NULL in every branch.
                            switch(Art_DT)
                            {
                                case "Auftragsbestätigung":
                                    command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                                    command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = OrderNumber;
                                    command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    break;
                                case "Angebot":
                                    command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                                    command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = OrderNumber;
                                    command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    break;
                                case "Lieferschein":
                                    command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                                    command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = OrderNumber;
                                    command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    break;
                                case "Rechnung":
                                    command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                                    command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = OrderNumber;
                                    command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    break;
                                case "Gutschrift":
                                    command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                                    command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = OrderNumber;
                                    break;
                                // Any label not matched above keeps the Vorgangsnummer but leaves
                                // all six type-specific number columns NULL.
                                default:
                                    command.Parameters.Add("Vorgangsnummer", OdbcType.VarChar).Value = Vorgangsnummer;
                                    command.Parameters.Add("Auftragsnummer", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("AuftragABNr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Angebotsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Lieferscheinnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Rechnungsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    command.Parameters.Add("Gutschriftsnr", OdbcType.VarChar).Value = DBNull.Value;
                                    break;

                            }
                            
                        }
                        // The remaining columns are mostly fixed defaults: NULL, 0, empty strings,
                        // or today's date and time. Only a few come from the caller.
                        command.Parameters.Add("ShopID", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("AuftragInfos", OdbcType.VarChar).Value = DBNull.Value;
                        // Currency code and exchange factor are constants, so every inserted order
                        // carries the same currency setting with a factor of 1.
                        command.Parameters.Add("Währung", OdbcType.Int).Value = 2;
                        command.Parameters.Add("Faktor", OdbcType.Double).Value = 1;
                        command.Parameters.Add("Konto", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Dokument", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Bestellart", OdbcType.Int).Value = 1;
                        // Convert.ToInt32 returns 0 for a null string and throws FormatException
                        // for non-numeric text. That exception is caught below, logged, and the
                        // method returns 0.
                        command.Parameters.Add("Zahlungsart", OdbcType.Int).Value = Convert.ToInt32(ZahlungsArt);
                        command.Parameters.Add("Mitarbeiter", OdbcType.Int).Value = Mitarbeiter;
                        command.Parameters.Add("Vertreter", OdbcType.Int).Value = 0;
                        command.Parameters.Add("Vertrete2", OdbcType.Int).Value = 0;
                        command.Parameters.Add("VProv2", OdbcType.Double).Value = DBNull.Value;
                        // The raw steuer flag is stored. It also decides further down whether
                        // Netto is reduced from the gross amount.
                        command.Parameters.Add("Steuer", OdbcType.Int).Value = steuer;
                        command.Parameters.Add("Verrechnet", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Lieferart", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("GELANG_STATUS", OdbcType.Int).Value = DBNull.Value;
                        // BestellNummer defaults to an empty string, so the column holds "" rather
                        // than NULL when no customer order number is given.
                        command.Parameters.Add("Bestellnummer", OdbcType.VarChar).Value = BestellNummer;
                        // Holds either the parsed BestellDatum or today's date from the fallback
                        // above.
                        command.Parameters.Add("Bestelldatum", OdbcType.Date).Value = dt;
                        command.Parameters.Add("Auftragsdatum", OdbcType.Date).Value = DBNull.Value;
                        // Vorgangsdatum and Vorgangszeit record the insert moment, split into date
                        // and time of day. They come from two separate reads of the clock.
                        command.Parameters.Add("Vorgangsdatum", OdbcType.Date).Value = System.DateTime.Now.Date;
                        command.Parameters.Add("Vorgangszeit", OdbcType.Time).Value = System.DateTime.Now.TimeOfDay;
                        command.Parameters.Add("USTDatum", OdbcType.Date).Value = DBNull.Value;
                        // An order counts as settled when Bezahlt is at least Betrag. Only then
                        // does Buchdatum get today's date; otherwise it stays NULL. The same test
                        // decides Offen below.
                        if (Bezahlt >= Betrag)
                        {
                            command.Parameters.Add("Buchdatum", OdbcType.Date).Value = System.DateTime.Now.Date;
                        }
                        else
                        {
                            command.Parameters.Add("Buchdatum", OdbcType.Date).Value = DBNull.Value;
                        }
                        command.Parameters.Add("Valutadatum", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Eingangsdatum", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Lieferdatum", OdbcType.VarChar).Value = "";
                        // Betrag and Bezahlt are stored exactly as passed, without rounding.
                        command.Parameters.Add("Betrag", OdbcType.Double).Value = Betrag;
                        command.Parameters.Add("Bezahlt", OdbcType.Double).Value = Bezahlt;
                        command.Parameters.Add("BezahlungProjekt", OdbcType.Double).Value = 0;
                        command.Parameters.Add("BezahlungDirekt", OdbcType.Double).Value = 0;
                        // Offen is either 0 or the full Betrag, never the difference. For example,
                        // Betrag 50 and Bezahlt 20 store Offen 50, while Betrag 50 and Bezahlt 50
                        // store Offen 0.
                        if (Bezahlt >= Betrag)
                        {
                            command.Parameters.Add("Offen", OdbcType.Double).Value = 0;
                        }
                        else
                        {
                            command.Parameters.Add("Offen", OdbcType.Double).Value = Betrag;
                        }
                        command.Parameters.Add("Skonto", OdbcType.Double).Value = 0;
                        command.Parameters.Add("VBetrag", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Minderung", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Rohertrag", OdbcType.Double).Value = 1;//Keine Ahnung
                        // When steuer is 1, Netto is Betrag divided by (100 + MWST19) / 100. Any
                        // other steuer value stores Betrag unchanged as Netto.
                        if (steuer == 1)
                        {
                            command.Parameters.Add("Netto", OdbcType.Double).Value = Betrag / ((100 + MWST19) / 100);
                        }
                        else
                        {
                            command.Parameters.Add("Netto", OdbcType.Double).Value = Betrag;
                        }
                        command.Parameters.Add("Abo", OdbcType.Double).Value = DBNull.Value;
                        // Porto is stored as passed; it is not added to or taken from Betrag or
                        // Netto.
                        command.Parameters.Add("Porto", OdbcType.Double).Value = Porto;
                        command.Parameters.Add("Verpackung", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Versicherung", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Eilzuschlag", OdbcType.Double).Value = DBNull.Value;
                        // The parameter Sendungsnummer defaults to an empty string, so the column holds an
                        // empty string rather than NULL when no tracking number is passed.
                        command.Parameters.Add("Sendungsnummer", OdbcType.VarChar).Value = Sendungsnummer;
                        // Discounts and surcharges start at 0.
                        command.Parameters.Add("GRabatt", OdbcType.Double).Value = 0;
                        command.Parameters.Add("GXRabatt", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Skonto1", OdbcType.Double).Value = 0;
                        command.Parameters.Add("Skonto2", OdbcType.Double).Value = 0;
                        // The three day counts are fixed at 7, 14 and 21 for every order.
                        command.Parameters.Add("Tage1", OdbcType.SmallInt).Value = 7;
                        command.Parameters.Add("Tage2", OdbcType.SmallInt).Value = 14;
                        command.Parameters.Add("Tage3", OdbcType.SmallInt).Value = 21;
                        // All three Skonto dates are set to today, whatever the day counts above.
                        command.Parameters.Add("SkontoDatum1", OdbcType.Date).Value = System.DateTime.Now.Date;
                        command.Parameters.Add("SkontoDatum2", OdbcType.Date).Value = System.DateTime.Now.Date;
                        command.Parameters.Add("SkontoDatum3", OdbcType.Date).Value = System.DateTime.Now.Date;
                        // Both Skonto amounts are the full Betrag, since no discount is applied at
                        // insert time.
                        command.Parameters.Add("SkontoBetrag1", OdbcType.Double).Value = Betrag;
                        command.Parameters.Add("SkontoBetrag2", OdbcType.Double).Value = Betrag;
                        command.Parameters.Add("Mindermengenzuschlag", OdbcType.Double).Value = 0;
                        // Every status flag (closed, printed, faxed, mailed, stock, accounting,
                        // cancelled and similar) starts at 0, so a new record is unprocessed in
                        // all of them.
                        command.Parameters.Add("Abgeschlossen", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Gedruckt", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Gefaxt", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Gemailt", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Lagergebucht", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Lagerreserviert", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Lagerrueckstand", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Lagerabgeschlossen", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Fibu_Forderung", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Fibu_Verbindlichkeit", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("FibuBuchung1", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("FibuBuchung2", OdbcType.Int).Value = DBNull.Value;
                        command.Parameters.Add("Storniert", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Fortgefuehrt", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("ZBericht", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Verbucht", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("NichtMahnen", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("GutVerrechnet", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("EDI_Gesendet", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("LI_Bestellt", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("MailbotStop", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("MailbotLastOffer", OdbcType.DateTime).Value = DBNull.Value;
                        command.Parameters.Add("Selekt", OdbcType.SmallInt).Value = DBNull.Value;
                        command.Parameters.Add("Mody", OdbcType.SmallInt).Value = DBNull.Value;
                        command.Parameters.Add("Bonus", OdbcType.Double).Value = DBNull.Value;
                        command.Parameters.Add("Kostenstelle", OdbcType.VarChar).Value = DBNull.Value;
                        command.Parameters.Add("Wiedervorlage", OdbcType.Date).Value = DBNull.Value;
                        command.Parameters.Add("Start", OdbcType.DateTime).Value = DBNull.Value;
                        command.Parameters.Add("Ende", OdbcType.DateTime).Value = DBNull.Value;
                        command.Parameters.Add("Deaktiviert", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Sort", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("Vertiebskosten", OdbcType.Double).Value = 0;
                        // The optional PayPal ID and the delivery address fields go in exactly as
                        // passed. An omitted value is stored as an empty string, not NULL.
                        command.Parameters.Add("Paypal_TransaktionsID", OdbcType.VarChar).Value = Paypal_TransaktionsID;
                        command.Parameters.Add("Mandatsnummer", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("L_Firma", OdbcType.VarChar).Value = L_Firma;
                        command.Parameters.Add("L_Firma2", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("L_Name", OdbcType.VarChar).Value = L_Name;
                        command.Parameters.Add("L_Vorname", OdbcType.VarChar).Value = L_Vorname;
                        command.Parameters.Add("L_Strasse", OdbcType.VarChar).Value = L_Strasse;
                        command.Parameters.Add("L_Land", OdbcType.VarChar).Value = L_Land;
                        command.Parameters.Add("L_Plz", OdbcType.VarChar).Value = L_PLZ;
                        command.Parameters.Add("L_Ort", OdbcType.VarChar).Value = L_Ort;
                        command.Parameters.Add("L_Pakstationsnummer", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("L_Postnummer", OdbcType.VarChar).Value = "";
                        // All billing-address (R_) columns are empty strings. Only the delivery
                        // address (L_) comes from the caller.
                        command.Parameters.Add("R_Firma1", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Firma2", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Name", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Vorname", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Strasse", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Land", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Plz", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("R_Ort", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("FREIGABE_STATUS", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("AngebotsManager", OdbcType.VarChar).Value = "";
                        command.Parameters.Add("ZENTRALE", OdbcType.TinyInt).Value = 0;
                        command.Parameters.Add("Inc_min", OdbcType.Double).Value = 0;

                        // Text columns are bound as OdbcType.Text. All but Bemerkung1 are NULL.
                        command.Parameters.Add("Hinweis", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Hinweisfort", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("STATUS_INFO", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Vortext", OdbcType.Text).Value = DBNull.Value;
                        command.Parameters.Add("Nachtext", OdbcType.Text).Value = DBNull.Value;


                        // Stores the full current date and time, unlike the date-only columns
                        // above.
                        command.Parameters.Add("Update", OdbcType.DateTime).Value = DateTime.Now;


                        command.Parameters.Add("Lieferanschrift", OdbcType.Text).Value = DBNull.Value;
                        // KundenNotiz goes into Bemerkung1 and defaults to an empty string.
                        command.Parameters.Add("Bemerkung1", OdbcType.Text).Value = KundenNotiz;
                        command.Parameters.Add("Bemerkung2", OdbcType.Text).Value = DBNull.Value;






                        // The connection is opened only now, so nothing touches the database while
                        // parameters are being bound.
                        connection.Open();
                        // A result of 0 affected rows skips the ID lookup and leaves output at 0.
                        if (command.ExecuteNonQuery() > 0)
                        {


                            // The identity functions report the last ID generated on the current
                            // connection, so this query must run on the same still-open connection
                            // as the insert. Nummerkreis 0 uses @@IDENTITY; any other value uses
                            // LAST_INSERT_ID().
                            using (OdbcCommand get_LastID = new OdbcCommand(Nummerkreis == 0 ? "SELECT @@IDENTITY" : "SELECT LAST_INSERT_ID()", connection))
                            {
                                // ExecuteScalar returns the generated ID, which Convert.ToInt32
                                // turns into the method's return value.
                                int Auftrag_id = Convert.ToInt32(get_LastID.ExecuteScalar());
                                output = Auftrag_id;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the exception message and the method name are logged. The exception is not
                // rethrown, so callers see just a 0 return.
                MyFunctions.LogError(ex.Message, "Insert_Auftrag");
               
            }
            // Either the new row's ID or 0, as set above.
            return output;
        }

    }
}
