/*
 * Tests the AFS database routines against two live databases, "afs" and "internet", plus an
 * "export" database that the export writes into. Each test seeds rows through Neu_Zeile or
 * TestBasis.Sql, calls one or more AFS methods, and then reads the resulting rows back with Eine
 * or Anzahl to check them. xUnit builds a new instance for every test and disposes it afterwards,
 * so Aufraeumen runs before and after each test. The rows all share the Mandant numbers 977 and
 * 978, the "AFSTEST" prefix, or the fixed keys 977 and 'XT' in lookup tables, which lets cleanup
 * find them. Several tests also write INI settings that the AFS methods read.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Garlevex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Die Datenbank-Aufgaben von AFS (Export, Internet-Abgleich, Auftragsimport, Dokumente, Mandanten-Einstellungen,
    /// Verbindungsprüfung) gegen die Ersatz-Datenbanken. Alle Zeilen dieser Tests gehören dem Mandanten 977 (978 als
    /// fremder Mandant) oder tragen "AFSTEST" in Nummer/Titel; jeder Test räumt sie vorher und nachher weg.
    /// </summary>
    public class AfsDatenbankTests : IDisposable
    {
        /// <summary>
        /// The tenant that every seeded row belongs to; the constructor writes it to the INI so the
        /// AFS methods work on this tenant. Lookup rows reuse 977 as their key so that cleanup can
        /// find them by the same number.
        /// </summary>
        private const int Mandant = 977;
        /// <summary>
        /// Alt is one day before Neu; the two are the Update stamps the sync tests compare to
        /// decide which side of a row is newer.
        /// </summary>
        private static readonly DateTime Alt = new DateTime(2024, 5, 1, 10, 0, 0);
        private static readonly DateTime Neu = new DateTime(2024, 5, 2, 10, 0, 0);

        /// <summary>
        /// The constructor points the code at the test databases, sets the tenant, and clears rows
        /// left over from an aborted earlier run, which would otherwise break the Single() calls in
        /// Eine.
        /// </summary>
        public AfsDatenbankTests()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", Mandant.ToString());
            Aufraeumen();
        }

        public void Dispose() => Aufraeumen();

        /// <summary>
        /// The first list cleans the source database and the second cleans the shop database; the
        /// export database gets no cleanup here, and the export tests rely on Export_AFS to replace
        /// its contents.
        /// </summary>
        private static void Aufraeumen()
        {
            // Tables without a tenant column are matched by the AFSTEST prefix, and lookup tables
            // by the fixed key 977 or the country code 'XT'.
            foreach (string sql in new[]
            {
                "DELETE FROM adressen WHERE Mandant IN (977, 978) OR Nummer LIKE 'AFSTEST%'",
                "DELETE FROM artikel WHERE Mandant IN (977, 978) OR Artikelnummer LIKE 'AFSTEST%'",
                "DELETE FROM auftrag WHERE Mandant IN (977, 978) OR Vorgangsnummer LIKE 'AFSTEST%'",
                "DELETE FROM positionen WHERE Bestellnummer LIKE 'AFSTEST%' OR PBezeichnung LIKE 'AFSTEST%'",
                "DELETE FROM dokument WHERE Titel LIKE 'AFSTEST%'",
                "DELETE FROM seriennummer WHERE Seriennummer LIKE 'AFSTEST%'",
                "DELETE FROM nummern WHERE MANDANT = 977",
                "DELETE FROM mandant WHERE Mandant = 977",
                "DELETE FROM zahlart WHERE Zahlungsart = 977",
                "DELETE FROM mwst WHERE MwSt_Satz = 977",
                "DELETE FROM auftrag_art WHERE Art = 977",
                "DELETE FROM land WHERE Land = 'XT'",
            }) TestBasis.Sql("afs", sql);
            foreach (string sql in new[]
            {
                "DELETE FROM ivg_artikel WHERE Artikelnummer LIKE 'AFSTEST%'",
                "DELETE FROM ivg_adressen WHERE Nummer LIKE 'AFSTEST%'",
                "DELETE FROM privemex_artikel WHERE Artikelnummer LIKE 'AFSTEST%'",
                "DELETE FROM privemex_dokument WHERE Titel LIKE 'AFSTEST%'",
            }) TestBasis.Sql("internet", sql);
        }

        /// <summary>Fügt eine Zeile ein und gibt ihre neue Nummer (LAST_INSERT_ID) zurück.</summary>
        private static int Neu_Zeile(string datenbank, string tabelle, string spalten, params object[] werte)
        {
            // Column names are split at commas, trimmed and quoted with backticks, so names such
            // as Update, which is a reserved word in SQL, still work. Each value gets one "?"
            // placeholder, so the values must be given in the same order as the columns.
            string sql = $"INSERT INTO `{tabelle}` ({string.Join(",", spalten.Split(',').Select(s => "`" + s.Trim() + "`"))}) VALUES ({string.Join(",", werte.Select(_ => "?"))})";
            // LAST_INSERT_ID is tracked per connection, so the insert and the ID query must run on
            // this one connection.
            using (var conn = new OdbcConnection($"Driver={{MySQL ODBC 3.51 Driver}};Server=127.0.0.1;Database={datenbank};User=dms;Password=dms;Option=3;"))
            using (var cmd = new OdbcCommand(sql, conn))
            {
                // ODBC parameters are bound by position, not by name; a C# null is sent as DBNull
                // so that the column is stored as SQL NULL.
                foreach (object wert in werte) cmd.Parameters.Add(new OdbcParameter { Value = wert ?? DBNull.Value });
                conn.Open();
                cmd.ExecuteNonQuery();
                // The insert counts on an auto-increment key; the result is converted to int.
                using (var id = new OdbcCommand("SELECT LAST_INSERT_ID()", conn)) return Convert.ToInt32(id.ExecuteScalar());
            }
        }

        /// <summary>
        /// Single() throws when there are no rows or more than one, so every call to Eine also
        /// asserts that the query matches exactly one row.
        /// </summary>
        private static DataRow Eine(string datenbank, string sql, params object[] werte) => TestBasis.Sql(datenbank, sql, werte).Rows.Cast<DataRow>().Single();

        private static int Anzahl(string datenbank, string sql, params object[] werte) => TestBasis.Sql(datenbank, sql, werte).Rows.Count;

        [Fact]
        public async Task Export_AFS_kopiert_den_Mandanten_schreibt_die_Tabellenlisten_und_entfernt_Waisen()
        {
            // This address belongs to the exported tenant. The row with tenant 978 on the next
            // line is the foreign one that must not show up in the export.
            int adresse = Neu_Zeile("afs", "adressen", "Mandant,Nummer,Firma1,Update", Mandant, "AFSTEST-EXP-1", "Export GmbH", Neu);
            Neu_Zeile("afs", "adressen", "Mandant,Nummer,Update", 978, "AFSTEST-EXP-2", Neu);
            int artikel = Neu_Zeile("afs", "artikel", "Mandant,Artikelnummer,Bezeichnung,VK1", Mandant, "AFSTEST-EXP-ART", "Exportartikel", 12.5);
            int auftrag = Neu_Zeile("afs", "auftrag", "Mandant,Adresse1,Vorgangsnummer,Betrag", Mandant, adresse, "AFSTEST-EXP-V1", 99.9);
            int posten = Neu_Zeile("afs", "positionen", "Auftrag,Bestellnummer", auftrag, "AFSTEST-EXP-P1");
            // Each position, document and serial number row with an ID of 2000000000 or above
            // points at a row that the test never creates. These are the orphans that the cleanup
            // step is expected to delete, while NULL or 0 references must stay.
            Neu_Zeile("afs", "positionen", "Auftrag,Bestellnummer", 2000000000, "AFSTEST-EXP-P2");
            Neu_Zeile("afs", "positionen", "Auftrag,Bestellnummer", null, "AFSTEST-EXP-P3");
            Neu_Zeile("afs", "dokument", "Adresse,Artikel,Titel", adresse, null, "AFSTEST-EXP-D1");
            Neu_Zeile("afs", "dokument", "Adresse,Artikel,Titel", 2000000001, null, "AFSTEST-EXP-D2");
            // An address reference of 0 next to a valid article: the row survives because only one
            // of its references is checked against an existing target.
            Neu_Zeile("afs", "dokument", "Adresse,Artikel,Titel", 0, artikel, "AFSTEST-EXP-D3");
            Neu_Zeile("afs", "dokument", "Adresse,Artikel,Titel", null, 2000000002, "AFSTEST-EXP-D4");
            Neu_Zeile("afs", "seriennummer", "Seriennummer,Artikel,Posten", "AFSTEST-SN1", artikel, posten);
            // SN2 points at a position that does not exist, so only SN1 is expected to remain
            // after the export.
            Neu_Zeile("afs", "seriennummer", "Seriennummer,Artikel,Posten", "AFSTEST-SN2", artikel, 2000000003);
            TestBasis.Sql("afs", "INSERT INTO zahlart (Zahlungsart, Art) VALUES (977, 'AFSTEST-Zahlart')");
            int nummer = Neu_Zeile("afs", "nummern", "ART,MANDANT,NEXT,Nummer", 976, Mandant, 7, "AFSTEST-EXP-N");

            // The table lists are written to the common application data folder, under the folder
            // named by PKtFolderName.
            string ordner = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), MyFunctions.PKtFolderName);
            Directory.CreateDirectory(ordner);
            // The file is seeded with stale content so that the test can see it is rewritten
            // rather than appended to.
            File.WriteAllText(Path.Combine(ordner, "db_mandant.txt"), "alte Liste" + Environment.NewLine);
            // Arguments are the tenant, a flag set to true, and two callbacks that do nothing
            // here.
            await AFS.Export_AFS(Mandant, true, _ => { }, _ => { });

            // Die Adresse und der Nummernkreis des Mandanten sind kopiert und tragen im Export den Mandanten 1, die Adresse des fremden Mandanten nicht.
            DataRow kopie = Eine("export", "SELECT * FROM adressen WHERE Nummer LIKE 'AFSTEST%'");
            // The exported address keeps its source key, while its Mandant column is set to 1.
            Assert.Equal(adresse, Convert.ToInt32(kopie["Adresse"]));
            Assert.Equal(1, Convert.ToInt32(kopie["Mandant"]));
            Assert.Equal("Export GmbH", kopie["Firma1"]);
            Assert.Equal(1, Convert.ToInt32(Eine("export", "SELECT MANDANT FROM nummern WHERE ZAEHLER = ?", nummer)[0])); // Spalte in Großbuchstaben
            Assert.Equal(12.5, Convert.ToDouble(Eine("export", "SELECT VK1 FROM artikel WHERE Artikel = ?", artikel)[0]));
            Assert.Equal(99.9, Convert.ToDouble(Eine("export", "SELECT Betrag FROM auftrag WHERE Auftrag = ?", auftrag)[0]));
            // zahlart steht fast am Ende der Liste: Tabellen, die es nicht gibt, halten den Lauf nicht auf.
            Assert.Equal(1, Anzahl("export", "SELECT * FROM zahlart WHERE Zahlungsart = 977"));

            // Bereinigung: Waisen sind weg, leere Verweise (NULL oder 0) bleiben.
            Assert.Equal(new[] { "AFSTEST-EXP-P1", "AFSTEST-EXP-P3" },
                TestBasis.Sql("export", "SELECT Bestellnummer FROM positionen WHERE Bestellnummer LIKE 'AFSTEST%' ORDER BY 1").Rows.Cast<DataRow>().Select(r => (string)r[0]));
            // D2 has an orphan address and D4 has an orphan article, so both are deleted. D1 has a
            // valid address and D3 has an address of 0 with a valid article, so both stay.
            Assert.Equal(new[] { "AFSTEST-EXP-D1", "AFSTEST-EXP-D3" },
                TestBasis.Sql("export", "SELECT Titel FROM dokument WHERE Titel LIKE 'AFSTEST%' ORDER BY 1").Rows.Cast<DataRow>().Select(r => (string)r[0]));
            Assert.Equal("AFSTEST-SN1", Eine("export", "SELECT Seriennummer FROM seriennummer WHERE Seriennummer LIKE 'AFSTEST%'")[0]);

            // Die Tabellenlisten der Export-Datenbank sind neu geschrieben.
            string[] mitMandant = File.ReadAllLines(Path.Combine(ordner, "db_mandant.txt"));
            // The list file must now hold table names only, with the stale line gone; the delete
            // file holds one statement per tenant table that targets tenant 1.
            Assert.DoesNotContain("alte Liste", mitMandant);
            Assert.Contains("adressen", mitMandant);
            Assert.Contains("DELETE FROM `adressen` WHERE `Mandant` = 1;", File.ReadAllLines(Path.Combine(ordner, "db_delete_mandant.txt")));
            Assert.Contains("positionen", File.ReadAllLines(Path.Combine(ordner, "db_ohne_mandant.txt")));
        }

        [Fact]
        public void Export_Table_Mandant_gibt_auch_dem_zweiten_Satz_mit_demselben_Schluessel_den_neuen_Mandanten()
        {
            // Two rows share the key value Nummer, so the export meets the same key twice.
            Neu_Zeile("afs", "adressen", "Mandant,Nummer", Mandant, "AFSTEST-EXP-DOPPELT");
            Neu_Zeile("afs", "adressen", "Mandant,Nummer", Mandant, "AFSTEST-EXP-DOPPELT");

            // Schlüssel Nummer: der zweite Satz geht den Weg des Updates.
            Assert.Equal(2, AFS.Export_Table_Mandant("adressen", "Nummer", Mandant, 1, null));
            // Eine fails unless the export holds exactly one row for the key, so this also proves
            // the second record did not create a duplicate. The count of 2 above is the number of
            // source rows handled.
            Assert.Equal(1, Convert.ToInt32(Eine("export", "SELECT Mandant FROM adressen WHERE Nummer = 'AFSTEST-EXP-DOPPELT'")[0]));
        }

        [Fact]
        public async Task Export_ins_Internet_schreibt_neuere_Artikel_Kunden_und_Dokumente_und_laesst_aeltere()
        {
            // Only documents whose Thema matches this category are exported, so the row with Thema
            // "Andere" below is expected to be left out.
            MyFunctions.Write_INI("PRIVEMEX-Products", "DokumentKategorie", "AfsTestKategorie");
            const string artikelSpalten = "Mandant,Art,Artikelnummer,Bezeichnung,VK1,Warengruppe,Gesperrt,Update";
            // Each article case compares the AFS stamp with the shop stamp. NEU has no shop row,
            // so it is inserted. UPD is Neu in AFS against Alt in the shop, so it is overwritten.
            // ALT is Alt in AFS against Neu in the shop, so the shop text "Shop" stays.
            int artNeu = Neu_Zeile("afs", "artikel", artikelSpalten, Mandant, 0, "AFSTEST-INT-NEU", "Neu", 10.0, 5, 0, Neu);
            int artAktuell = Neu_Zeile("afs", "artikel", artikelSpalten, Mandant, 0, "AFSTEST-INT-UPD", "Neuer in AFS", 11.0, 5, 0, Neu);
            int artAelter = Neu_Zeile("afs", "artikel", artikelSpalten, Mandant, 0, "AFSTEST-INT-ALT", "Älter in AFS", 12.0, 5, 0, Alt);
            // Warengruppe 3 rather than 5: the asserted key list leaves this article out of the
            // shop.
            Neu_Zeile("afs", "artikel", artikelSpalten, Mandant, 0, "AFSTEST-INT-WG", "Warengruppe zu klein", 13.0, 3, 0, Neu);
            const string shopArtikel = "Artikel,Artikelnummer,Bezeichnung,VK1,Gesperrt,Update";
            Neu_Zeile("internet", "privemex_artikel", shopArtikel, artAktuell, "AFSTEST-INT-UPD", "Shop", 1.0, 0, Alt);
            Neu_Zeile("internet", "privemex_artikel", shopArtikel, artAelter, "AFSTEST-INT-ALT", "Shop", 1.0, 0, Neu);
            // A locked shop row with no AFS counterpart; it is missing from the asserted keys, so
            // the export is expected to remove it.
            Neu_Zeile("internet", "privemex_artikel", shopArtikel, 2000000010, "AFSTEST-INT-GESPERRT", "Gesperrt", 1.0, 1, Neu);
            // Zielzeilen ohne Update (NULL) gelten als älter.
            int artOhne = Neu_Zeile("afs", "artikel", artikelSpalten, Mandant, 0, "AFSTEST-INT-NULL", "Aus AFS", 14.0, 5, 0, Neu);
            Neu_Zeile("internet", "privemex_artikel", shopArtikel, artOhne, "AFSTEST-INT-NULL", "Shop", 1.0, 0, null);

            // Customers follow the same stamp rule. The customer with VK 1 (AFSTEST-K-VK1) is
            // missing from the expected keys, while those with VK 2 and 3 are exported.
            const string kundenSpalten = "Mandant,Art,Nummer,Plz,VK,Update,uid";
            int kdNeu = Neu_Zeile("afs", "adressen", kundenSpalten, Mandant, 0, "AFSTEST-K-NEU", "10115", 2, Neu, "uid-neu");
            int kdAktuell = Neu_Zeile("afs", "adressen", kundenSpalten, Mandant, 0, "AFSTEST-K-UPD", "20095", 3, Neu, "uid-upd");
            int kdAelter = Neu_Zeile("afs", "adressen", kundenSpalten, Mandant, 0, "AFSTEST-K-ALT", "80331", 3, Alt, "uid-alt");
            Neu_Zeile("afs", "adressen", kundenSpalten, Mandant, 0, "AFSTEST-K-VK1", "50667", 1, Neu, "uid-vk1");
            const string shopKunden = "Adresse,Mandant,Art,Nummer,Plz,VK,Update,uid";
            Neu_Zeile("internet", "ivg_adressen", shopKunden, kdAktuell, Mandant, 0, "AFSTEST-K-UPD", "00000", 3, Alt, "uid-upd");
            Neu_Zeile("internet", "ivg_adressen", shopKunden, kdAelter, Mandant, 0, "AFSTEST-K-ALT", "00000", 3, Neu, "uid-alt");
            int kdOhne = Neu_Zeile("afs", "adressen", kundenSpalten, Mandant, 0, "AFSTEST-K-NULL", "10117", 2, Neu, "uid-null");
            Neu_Zeile("internet", "ivg_adressen", shopKunden, kdOhne, Mandant, 0, "AFSTEST-K-NULL", "00000", 2, null, "uid-null");

            // Documents follow the same stamp rule. The PNG row is missing from the expected
            // titles, so only the PDF rows are expected to reach the shop.
            const string dokSpalten = "Artikel,Titel,Dateiname,Thema,Update";
            int dokNeu = Neu_Zeile("afs", "dokument", dokSpalten, artNeu, "AFSTEST-D-NEU.pdf", "/dms/neu.pdf", "AfsTestKategorie", Neu);
            int dokAktuell = Neu_Zeile("afs", "dokument", dokSpalten, artNeu, "AFSTEST-D-UPD.pdf", "/dms/upd-neu.pdf", "AfsTestKategorie", Neu);
            int dokAelter = Neu_Zeile("afs", "dokument", dokSpalten, artNeu, "AFSTEST-D-ALT.pdf", "/dms/alt-afs.pdf", "AfsTestKategorie", Alt);
            Neu_Zeile("afs", "dokument", dokSpalten, artNeu, "AFSTEST-D-THEMA.pdf", "/dms/thema.pdf", "Andere", Neu);
            Neu_Zeile("afs", "dokument", dokSpalten, artNeu, "AFSTEST-D-BILD.png", "/dms/bild.png", "AfsTestKategorie", Neu);
            const string shopDok = "Zaehler,Artikel,Titel,Dateiname,Thema,Update";
            Neu_Zeile("internet", "privemex_dokument", shopDok, dokAktuell, artNeu, "AFSTEST-D-UPD.pdf", "/dms/upd-shop.pdf", "AfsTestKategorie", Alt);
            Neu_Zeile("internet", "privemex_dokument", shopDok, dokAelter, artNeu, "AFSTEST-D-ALT.pdf", "/dms/alt-shop.pdf", "AfsTestKategorie", Neu);
            // Ein Dokument ohne Update, schon einmal exportiert.
            int dokOhne = Neu_Zeile("afs", "dokument", dokSpalten, artNeu, "AFSTEST-D-NULL.pdf", "/dms/null.pdf", "AfsTestKategorie", null);
            // With both stamps NULL, the test only checks that the row is still present; it makes
            // no claim about its content.
            Neu_Zeile("internet", "privemex_dokument", shopDok, dokOhne, artNeu, "AFSTEST-D-NULL.pdf", "/dms/null.pdf", "AfsTestKategorie", null);

            // The three exports run in sequence; the asserts below read the shop tables after all
            // of them have finished.
            await AFS.Export_To_Internet_Artikel();
            await AFS.Export_To_Internet_Kunden();
            await AFS.Export_To_Internet_Dokumente();

            var artikel = TestBasis.Sql("internet", "SELECT Artikelnummer, Bezeichnung, VK1, `Update` FROM privemex_artikel WHERE Artikelnummer LIKE 'AFSTEST%' ORDER BY 1")
                .Rows.Cast<DataRow>().ToDictionary(r => (string)r[0]);
            // The keys come out in the ORDER BY order, so the comparison also fixes their order:
            // WG and GESPERRT are absent, and NULL is present because it was overwritten.
            Assert.Equal(new[] { "AFSTEST-INT-ALT", "AFSTEST-INT-NEU", "AFSTEST-INT-NULL", "AFSTEST-INT-UPD" }, artikel.Keys);
            Assert.Equal(10.0, Convert.ToDouble(artikel["AFSTEST-INT-NEU"]["VK1"]));
            // The AFS Update stamp is copied to the shop row unchanged.
            Assert.Equal(Neu, artikel["AFSTEST-INT-NEU"]["Update"]);
            Assert.Equal("Neuer in AFS", artikel["AFSTEST-INT-UPD"]["Bezeichnung"]);
            Assert.Equal(11.0, Convert.ToDouble(artikel["AFSTEST-INT-UPD"]["VK1"]));
            Assert.Equal("Shop", artikel["AFSTEST-INT-ALT"]["Bezeichnung"]);
            Assert.Equal("Aus AFS", artikel["AFSTEST-INT-NULL"]["Bezeichnung"]);

            var kunden = TestBasis.Sql("internet", "SELECT Nummer, Adresse, Plz, VK, uid FROM ivg_adressen WHERE Nummer LIKE 'AFSTEST%' ORDER BY 1")
                .Rows.Cast<DataRow>().ToDictionary(r => (string)r[0]);
            Assert.Equal(new[] { "AFSTEST-K-ALT", "AFSTEST-K-NEU", "AFSTEST-K-NULL", "AFSTEST-K-UPD" }, kunden.Keys);
            Assert.Equal(kdNeu, Convert.ToInt32(kunden["AFSTEST-K-NEU"]["Adresse"]));
            Assert.Equal("uid-neu", kunden["AFSTEST-K-NEU"]["uid"]);
            Assert.Equal("20095", kunden["AFSTEST-K-UPD"]["Plz"]);
            // K-ALT keeps the shop postcode "00000" because its shop row is newer, while K-NULL
            // gets the AFS postcode because its shop stamp is NULL.
            Assert.Equal("00000", kunden["AFSTEST-K-ALT"]["Plz"]);
            Assert.Equal("10117", kunden["AFSTEST-K-NULL"]["Plz"]);

            var dokumente = TestBasis.Sql("internet", "SELECT Titel, Zaehler, Dateiname FROM privemex_dokument WHERE Titel LIKE 'AFSTEST%' ORDER BY 1")
                .Rows.Cast<DataRow>().ToDictionary(r => (string)r[0]);
            Assert.Equal(new[] { "AFSTEST-D-ALT.pdf", "AFSTEST-D-NEU.pdf", "AFSTEST-D-NULL.pdf", "AFSTEST-D-UPD.pdf" }, dokumente.Keys);
            Assert.Equal(dokNeu, Convert.ToInt32(dokumente["AFSTEST-D-NEU.pdf"]["Zaehler"]));
            // UPD carries the AFS file name because AFS is newer, and ALT keeps the shop file name
            // because the shop is newer.
            Assert.Equal("/dms/upd-neu.pdf", dokumente["AFSTEST-D-UPD.pdf"]["Dateiname"]);
            Assert.Equal("/dms/alt-shop.pdf", dokumente["AFSTEST-D-ALT.pdf"]["Dateiname"]);
        }

        [Fact]
        public async Task Export_To_Internet_aktualisiert_eine_Zielzeile_ohne_Update()
        {
            // The shop row below is inserted without an Update value, so its stamp is NULL.
            int kunde = Neu_Zeile("afs", "adressen", "Mandant,Nummer,Plz,Update", Mandant, "AFSTEST-T-NULL", "10117", Neu);
            Neu_Zeile("internet", "ivg_adressen", "Adresse,Nummer,Plz", kunde, "AFSTEST-T-NULL", "00000");

            // This is the generic form: it takes the source table and its key column, and the test
            // expects the target row to be matched through Adresse.
            await AFS.Export_To_Internet("adressen", "Adresse");

            Assert.Equal("10117", Eine("internet", "SELECT Plz FROM ivg_adressen WHERE Adresse = ?", kunde)[0]);
        }

        [Fact]
        public void Import_aus_dem_Internet_legt_Artikel_an_und_aktualisiert_neuere()
        {
            using (var http = new HttpListener())
            {
                // Die Internet-Prüfung ([Main] InternetTestUrl) fragt einen Webserver auf 127.0.0.1.
                var frei = new TcpListener(IPAddress.Loopback, 0);
                frei.Start();
                int port = ((IPEndPoint)frei.LocalEndpoint).Port;
                frei.Stop();
                http.Prefixes.Add($"http://127.0.0.1:{port}/");
                http.Start();
                // The background loop answers every request with an empty response. When
                // http.Stop() runs, GetContext throws, the catch ends the loop, and the task
                // finishes.
                Task.Run(() =>
                {
                    try { while (true) http.GetContext().Response.Close(); }
                    catch (Exception) { }
                });
                // The UUID must match the uid of the shop customer seeded below; that customer's
                // VK of 3 picks the price tier that becomes EK for new articles.
                MyFunctions.Write_INI("Main", "InternetTestUrl", $"http://127.0.0.1:{port}/");
                MyFunctions.Write_INI("Main", "UUID", "afstest-uuid-977");
                // SyncField names the AFS column that holds the shop article ID as text; the AFS
                // rows below store 2000000102 to 2000000104 there, which links them to their shop
                // rows.
                MyFunctions.Write_INI("Main", "SyncField", "ZusatzFeld9");
                MyFunctions.Write_INI("Main", "Sahl", "0");
                MyFunctions.Write_INI("Main", "SyncReset", "0");
                MyFunctions.Write_INI("Main", "DownloadPictures", "1");
                MyFunctions.Write_INI("Main", "ExcludeUpdate", "Bild1");
                string bild = Path.Combine(TestBasis.NeuerOrdner("import-bild"), "bild1.jpg");
                File.WriteAllText(bild, "Bild");

                // The customer whose uid matches the configured UUID, with price tier 3.
                Neu_Zeile("internet", "ivg_adressen", "Adresse,Mandant,Art,Nummer,VK,Update,uid", 2000000020, 1, 0, "AFSTEST-IMP", 3, Neu, "afstest-uuid-977");
                const string shop = "Artikel,Mandant,Art,Artikelnummer,Bezeichnung,Warengruppe,VK1,VK2,VK3,Werbetext1,Update";
                // The text after the div with the id AFSDOKUMENTS must be cut off, so the imported
                // Werbetext1 is expected to be "<p>Text</p>".
                Neu_Zeile("internet", "ivg_artikel", shop, 2000000101, 1, 0, "AFSTEST-IMP-NEU", "Neu aus dem Shop", 5, 10.0, 9.0, 7.5,
                    "<p>Text</p><div id=\"AFSDOKUMENTS\"></div><a>Dokumente</a>", Neu);
                // Only this shop row carries Bild1, which holds the path of a local file written
                // above.
                Neu_Zeile("internet", "ivg_artikel", shop + ",Bild1", 2000000102, 1, 0, "AFSTEST-IMP-UPD", "Neuer Text", 5, 20.0, 19.0, 8.0, "", Neu, bild);
                Neu_Zeile("internet", "ivg_artikel", shop, 2000000104, 1, 0, "AFSTEST-IMP-NULL", "Neu statt NULL", 5, 40.0, 39.0, 9.5, "", Neu);
                Neu_Zeile("internet", "ivg_artikel", shop, 2000000103, 1, 0, "AFSTEST-IMP-ALT", "Shop", 5, 30.0, 29.0, 9.0, "", Alt);
                const string afs = "Mandant,Artikelnummer,Bezeichnung,VK1,EK,ZusatzFeld9,Update";
                // Import cases by stamp: UPD is Alt in AFS against Neu in the shop, so it is
                // updated. ALT is Neu in AFS against Alt in the shop, so it is left as it is. NULL
                // has no AFS stamp, so it is updated.
                int aktuell = Neu_Zeile("afs", "artikel", afs, Mandant, "AFSTEST-IMP-UPD", "Alter Text", 1.0, 1.0, "2000000102", Alt);
                int aelter = Neu_Zeile("afs", "artikel", afs, Mandant, "AFSTEST-IMP-ALT", "AFS", 1.0, 1.0, "2000000103", Neu);
                int ohneUpdate = Neu_Zeile("afs", "artikel", afs, Mandant, "AFSTEST-IMP-NULL", "AFS", 1.0, 1.0, "2000000104", null);

                AFS.Import_From_Internet_Artikel();

                // Neu angelegt: EK ist der Preis der Preisstufe VK3 des Kunden, der Werbetext endet vor den Dokumenten.
                DataRow neu = Eine("afs", "SELECT * FROM artikel WHERE ZusatzFeld9 = '2000000101'");
                Assert.Equal("AFSTEST-IMP-NEU", neu["Artikelnummer"]);
                Assert.Equal(Mandant, Convert.ToInt32(neu["Mandant"]));
                Assert.Equal(10.0, Convert.ToDouble(neu["VK1"]));
                // EK 7.5 is the shop VK3, matching the customer's price tier 3. VK2 stays NULL
                // even though the shop row has 9.0.
                Assert.Equal(7.5, Convert.ToDouble(neu["EK"]));
                Assert.Equal(DBNull.Value, neu["VK2"]);
                Assert.Equal("<p>Text</p>", neu["Werbetext1"]);
                Assert.NotEqual(DBNull.Value, neu["Update"]);

                DataRow upd = Eine("afs", "SELECT * FROM artikel WHERE Artikel = ?", aktuell);
                Assert.Equal("Neuer Text", upd["Bezeichnung"]);
                // EK becomes 8.0, the shop VK3 of this row, replacing the AFS value of 1.0.
                Assert.Equal(8.0, Convert.ToDouble(upd["EK"]));
                Assert.Equal(20.0, Convert.ToDouble(upd["VK1"]));
                Assert.Equal(bild, upd["Bild1"]); // Bild1 steht zuletzt in ExcludeUpdate, wird aber mit DownloadPictures übernommen
                Assert.Equal("Neu statt NULL", Eine("afs", "SELECT Bezeichnung FROM artikel WHERE Artikel = ?", ohneUpdate)[0]);
                DataRow alt = Eine("afs", "SELECT * FROM artikel WHERE Artikel = ?", aelter);
                // The newer AFS row keeps both its text and its EK of 1.0.
                Assert.Equal("AFS", alt["Bezeichnung"]);
                Assert.Equal(1.0, Convert.ToDouble(alt["EK"]));

                // Ein Fehler im Lauf (ein SyncField, das es in AFS nicht gibt) steht im Protokoll.
                string log = Path.Combine(TestBasis.NeuerOrdner("import-log"), "log.txt");
                LogManager.AddProvider(new FileLogProvider(log, 100000));
                // ZusatzFeld99 does not exist in the AFS table. The test expects the import to log
                // the error, with no exception reaching the test.
                MyFunctions.Write_INI("Main", "SyncField", "ZusatzFeld99");
                AFS.Import_From_Internet_Artikel();
                Assert.Contains("Fehler in Import_From_Internet_Artikel", File.ReadAllText(log));
                // Stopping the listener ends the background loop; the using block then disposes
                // it.
                http.Stop();
            }
        }

        [Fact]
        public void Auftragsimport_Adresse_anlegen_finden_und_aendern()
        {
            // The country table row lets the address code look up the name for the code 'XT'.
            TestBasis.Sql("afs", "INSERT INTO land (Land, LandName) VALUES ('XT', 'Testland')");
            // These two settings hold the numbers 7 and 8. The asserts below find the two SAAS
            // values in ZusatzFeld7 and ZusatzFeld8, so the numbers pick those columns.
            MyFunctions.Write_INI("SonneNext", "ConsumerID", "7");
            MyFunctions.Write_INI("SonneNext", "Consumer_VertragsID", "8");

            // The first address block is the billing address and the second is the delivery
            // address, which ends up in the L_ fields such as L_Ort.
            int id = AFS.Insert_Adresse("AFSTEST-KD-1", "Frau", "Dr.", "Muster", "Erika", "", "Hauptstr. 1", "12345", "Berlin", "XT",
                "030 1", "030 2", "0170 3", "erika@example.test", "Muster", "Erika", "", "Lieferweg 2", "54321", "Potsdam", "DE",
                "DE02100100100006820101", "PBNKDEFF", 1, 0, "SAAS-K1", "SAAS-V1");

            Assert.True(id > 0);
            DataRow zeile = Eine("afs", "SELECT * FROM adressen WHERE Adresse = ?", id);
            Assert.Equal(Mandant, Convert.ToInt32(zeile["Mandant"]));
            Assert.Equal("AFSTEST-KD-1", zeile["Nummer"]);
            // The Suchbegriff is built from last name and first name ("Muster Erika"), and the
            // salutation from the title word and last name ("Sehr geehrte Frau Muster").
            Assert.Equal("Muster Erika", zeile["Suchbegriff"]);
            Assert.Equal("Sehr geehrte Frau Muster", zeile["Briefanrede"]);
            // The country name goes into Land and the code into LandName, which is the reverse of
            // what the column names suggest; the asserts pin this down.
            Assert.Equal("Testland", zeile["Land"]);
            Assert.Equal("XT", zeile["LandName"]);
            // The one e-mail argument is stored in both the general and the invoice e-mail column.
            Assert.Equal("erika@example.test", zeile["E-Mail"]);
            Assert.Equal("erika@example.test", zeile["EMailRechnung"]);
            Assert.Equal("DE02100100100006820101", zeile["IBAN"]);
            Assert.Equal("Potsdam", zeile["L_Ort"]);
            Assert.Equal("SAAS-K1", zeile["ZusatzFeld7"]);
            Assert.Equal("SAAS-V1", zeile["ZusatzFeld8"]);

            // The address can be found through the customer-number search and through the generic
            // lookup by column name.
            Assert.Equal(id, AFS.Search_Customer_by_Kundennummer("AFSTEST-KD-1"));
            Assert.Equal(id, AFS.Get_AdressID("AFSTEST-KD-1", "Nummer"));

            // Ein unbekanntes Land wird zu Deutschland.
            Assert.True(AFS.Update_Adresse(id, "Herr", "", "Beispiel", "Max", "Beispiel AG", "Nebenstr. 3", "20095", "Hamburg", "ZZ",
                "040 1", "", "", "max@example.test", "", "", "", "", "", "", "", "", ""));
            // Update_AdressTable takes the ID as a string and writes a single named column.
            Assert.True(AFS.Update_AdressTable(id.ToString(), "Telefon", "040 99"));
            // Only the ZusatzFeld7 value changes; the assert below shows ZusatzFeld8 keeps
            // "SAAS-V1".
            Assert.True(AFS.Update_Tarife_Adresse(id, "SAAS-K2"));
            zeile = Eine("afs", "SELECT * FROM adressen WHERE Adresse = ?", id);
            Assert.Equal("Beispiel AG", zeile["Firma1"]);
            Assert.Equal("Hamburg", zeile["Ort"]);
            Assert.Equal("Sehr geehrter Herr Beispiel", zeile["Briefanrede"]);
            Assert.Equal("Deutschland", zeile["Land"]);
            Assert.Equal("DE", zeile["LandName"]);
            Assert.Equal("040 99", zeile["Telefon"]);
            Assert.Equal("SAAS-K2", zeile["ZusatzFeld7"]);
            Assert.Equal("SAAS-V1", zeile["ZusatzFeld8"]);
        }

        [Fact]
        public void Auftragsimport_Nummer_Zahlart_Auftrag_anlegen_finden_und_aendern()
        {
            // Ein fremder Nummernkreis vor dem eigenen: der eigene hat nie den Zähler 1.
            TestBasis.Sql("afs", "INSERT INTO nummern (ART, MANDANT, `NEXT`, Nummer) VALUES (976, 977, 7, 'AFSTEST-A-{NUMMER}')");
            // NEXT is 41, so the next call is expected to return 42, with the counter written back
            // each time.
            TestBasis.Sql("afs", "INSERT INTO nummern (ART, MANDANT, `NEXT`, Nummer) VALUES (977, 977, 41, 'AFSTEST-R-{NUMMER}')");
            TestBasis.Sql("afs", "INSERT INTO auftrag_art (Art, Bezeichnung) VALUES (977, 'Rechnung')");
            TestBasis.Sql("afs", "INSERT INTO zahlart (Zahlungsart, Art) VALUES (977, 'AFSTEST-Vorkasse')");
            int adresse = Neu_Zeile("afs", "adressen", "Mandant,Nummer", Mandant, "AFSTEST-KD-2");

            // Jeder Aufruf zählt den eigenen Nummernkreis weiter.
            Assert.Equal("AFSTEST-R-42", AFS.Get_Next_Number(977));
            // Second call: the counter moves from 42 to 43, the {NUMMER} placeholder is replaced,
            // and the stored NEXT becomes 43, while the foreign range stays at 7.
            string nummer = AFS.Get_Next_Number(977);
            Assert.Equal("AFSTEST-R-43", nummer);
            Assert.Equal(43, Convert.ToInt32(Eine("afs", "SELECT `NEXT` FROM nummern WHERE ART = 977 AND MANDANT = 977")[0]));
            Assert.Equal(7, Convert.ToInt32(Eine("afs", "SELECT `NEXT` FROM nummern WHERE ART = 976 AND MANDANT = 977")[0]));
            // The payment type is looked up by its text and returns its key, 977.
            int zahlart = AFS.Get_Zahlart("AFSTEST-Vorkasse");
            Assert.Equal(977, zahlart);

            // Arguments include gross and paid amount 119.0 and postage 4.9; the order date is
            // given as text and later read back as a date.
            int auftrag = AFS.Insert_Auftrag(adresse, "977", 1, "AFSTEST-V-1", zahlart.ToString(), 119.0, 119.0, 4.9, "SN-1", "PAYPAL-1",
                "Muster", "Erika", "", "Lieferweg 2", "54321", "Potsdam", "DE", "Bitte klingeln", "B-77", "2024-05-01", nummer);

            Assert.True(auftrag > 0);
            DataRow zeile = Eine("afs", "SELECT * FROM auftrag WHERE Auftrag = ?", auftrag);
            Assert.Equal(Mandant, Convert.ToInt32(zeile["Mandant"]));
            Assert.Equal(977, Convert.ToInt32(zeile["Art"]));
            Assert.Equal(adresse, Convert.ToInt32(zeile["Adresse1"]));
            Assert.Equal("AFSTEST-V-1", zeile["Vorgangsnummer"]);
            // The generated number goes into Rechnungsnr, while Auftragsnummer stays NULL until
            // Update_Auftrag fills it.
            Assert.Equal(nummer, zeile["Rechnungsnr"]);
            Assert.Equal(DBNull.Value, zeile["Auftragsnummer"]);
            Assert.Equal(977, Convert.ToInt32(zeile["Zahlungsart"]));
            // Paid equals the gross amount, so Offen is 0. Netto 119.0 / 1.19 rounds to 100.00,
            // which is the value asserted below.
            Assert.Equal(0.0, Convert.ToDouble(zeile["Offen"]));
            Assert.Equal(100.0, Math.Round(Convert.ToDouble(zeile["Netto"]), 2));
            Assert.Equal(4.9, Convert.ToDouble(zeile["Porto"]));
            Assert.Equal("SN-1", zeile["Sendungsnummer"]);
            Assert.Equal("PAYPAL-1", zeile["Paypal_TransaktionsID"]);
            Assert.Equal("B-77", zeile["Bestellnummer"]);
            Assert.Equal(new DateTime(2024, 5, 1), zeile["Bestelldatum"]);
            // Buchdatum is the day the test runs, not the order date.
            Assert.Equal(DateTime.Today, zeile["Buchdatum"]);
            Assert.Equal("Potsdam", zeile["L_Ort"]);
            Assert.Equal("Bitte klingeln", zeile["Bemerkung1"]);

            // Both lookups return the ID as a string.
            Assert.Equal(auftrag.ToString(), AFS.Get_AuftragsID("AFSTEST-V-1"));
            Assert.Equal(adresse.ToString(), AFS.Get_Auftrags_Adresse(auftrag.ToString()));

            // The update writes the new code into both Vorgangsnummer and Auftragsnummer and sets
            // Betrag to 200.0, with Offen still 0 because the paid amount is also 200.0.
            Assert.True(AFS.Update_Auftrag(auftrag, adresse, "AFSTEST-V-2", zahlart, 200.0, 200.0, 0));
            zeile = Eine("afs", "SELECT * FROM auftrag WHERE Auftrag = ?", auftrag);
            Assert.Equal("AFSTEST-V-2", zeile["Vorgangsnummer"]);
            Assert.Equal("AFSTEST-V-2", zeile["Auftragsnummer"]);
            Assert.Equal(200.0, Convert.ToDouble(zeile["Betrag"]));
            Assert.Equal(0.0, Convert.ToDouble(zeile["Offen"]));
            Assert.False(AFS.Update_Auftrag(-1, adresse, "AFSTEST-V-2", zahlart, 200.0, 200.0, 0)); // kein solcher Auftrag
        }

        [Fact]
        public void Auftragsimport_Artikel_und_Positionen_anlegen_finden_und_aendern()
        {
            // A VAT row under the test key 977, with a rate of 7.7, is read back through Get_MWST.
            TestBasis.Sql("afs", "INSERT INTO mwst (MwSt_Satz, NEU_MWST) VALUES (977, 7.7)");
            int auftrag = Neu_Zeile("afs", "auftrag", "Mandant,Vorgangsnummer", Mandant, "AFSTEST-V-3");
            int adresse = Neu_Zeile("afs", "adressen", "Mandant,Nummer", Mandant, "AFSTEST-KD-3");

            // The manufacturer is passed as "keiner" and stored as an empty string; the unit
            // defaults to "Stück". The numeric arguments start with the prices, so VK2 is 9.
            int artikel = AFS.Insert_Artikel("AFSTEST-ART-1", "Testartikel", "keiner", 10, 9, 8, 7, 6, 5, 1, 5, 1);
            Assert.True(artikel > 0);
            DataRow zeile = Eine("afs", "SELECT * FROM artikel WHERE Artikel = ?", artikel);
            Assert.Equal(Mandant, Convert.ToInt32(zeile["Mandant"]));
            Assert.Equal("", zeile["Hersteller"]);
            Assert.Equal(9.0, Convert.ToDouble(zeile["VK2"]));
            Assert.Equal("Stück", zeile["Einheit"]);

            Assert.Equal(artikel, AFS.Search_Artikel("AFSTEST-ART-1"));
            Assert.Equal(artikel.ToString(), AFS.Get_ArtikelID("AFSTEST-ART-1"));
            // Price tier 3 returns the third price argument: 10, 9, 8 gives 8.0.
            Assert.Equal(8.0, AFS.Get_ArtikelPreis(artikel.ToString(), 3));
            Assert.Equal(7.7, AFS.Get_MWST(977));

            // The update changes name, manufacturer, VK1 (to 11) and Warengruppe (to 6), and
            // returns false for an ID with no row.
            Assert.True(AFS.Update_Artikel(artikel, "AFSTEST-ART-1", "Geänderter Artikel", "Hersteller X", 11, 9, 8, 7, 6, 5, 1, 6));
            zeile = Eine("afs", "SELECT * FROM artikel WHERE Artikel = ?", artikel);
            Assert.Equal("Geänderter Artikel", zeile["Bezeichnung"]);
            Assert.Equal("Hersteller X", zeile["Hersteller"]);
            Assert.Equal(11.0, Convert.ToDouble(zeile["VK1"]));
            Assert.Equal(6, Convert.ToInt32(zeile["Warengruppe"]));
            Assert.False(AFS.Update_Artikel(-1, "AFSTEST-ART-1", "Geänderter Artikel", "Hersteller X", 11, 9, 8, 7, 6, 5, 1, 6)); // kein solcher Artikel

            // Worked totals: quantity 3 at price 4.0 gives GPreis 12.0, and 3 at purchase price
            // 2.5 gives GEK 7.5.
            int posten = AFS.Insert_Positionen(auftrag, adresse, "1", artikel, "AFSTEST-ART-1", "Testartikel", 3, 4.0, 2.5);
            // A text line: article 0 is stored as NULL and the line type becomes 2. The purchase
            // price of 2 is passed but EK and GEK are expected to be 0, and the last argument goes
            // to Zusatztext1.
            int text = AFS.Insert_Positionen(auftrag, adresse, "2", 0, "", "AFSTEST-Gutschein", 1, -5, 2, "Gutschein ABC");
            // Positions get ascending IDs, so the text line inserted second has the larger one.
            Assert.True(posten > 0 && text > posten);
            zeile = Eine("afs", "SELECT * FROM positionen WHERE Zaehler = ?", posten);
            Assert.Equal(auftrag, Convert.ToInt32(zeile["Auftrag"]));
            Assert.Equal(artikel, Convert.ToInt32(zeile["Artikel"]));
            Assert.Equal(adresse, Convert.ToInt32(zeile["Adresse"]));
            Assert.Equal(0, Convert.ToInt32(zeile["Art"]));
            Assert.Equal("AFSTEST-ART-1", zeile["Bestellnummer"]);
            Assert.Equal(3.0, Convert.ToDouble(zeile["Anzahl"]));
            Assert.Equal(7.5, Convert.ToDouble(zeile["GEK"]));
            Assert.Equal(12.0, Convert.ToDouble(zeile["GPreis"]));
            zeile = Eine("afs", "SELECT * FROM positionen WHERE Zaehler = ?", text);
            Assert.Equal(DBNull.Value, zeile["Artikel"]);
            Assert.Equal(2, Convert.ToInt32(zeile["Art"]));
            Assert.Equal("Gutschein ABC", zeile["Zusatztext1"]);
            Assert.Equal((0.0, 0.0), (Convert.ToDouble(zeile["EK"]), Convert.ToDouble(zeile["GEK"])));

            // After the update, 4 × 5.0 gives GPreis 20.0 and 4 × 2.0 gives GEK 8.0.
            Assert.True(AFS.Update_Positionen(posten, "1", "AFSTEST-ART-1", "Testartikel neu", 4, 5.0, 2.0));
            zeile = Eine("afs", "SELECT * FROM positionen WHERE Zaehler = ?", posten);
            Assert.Equal("Testartikel neu", zeile["PBezeichnung"]);
            Assert.Equal(20.0, Convert.ToDouble(zeile["GPreis"]));
            Assert.Equal(8.0, Convert.ToDouble(zeile["GEK"]));
            Assert.False(AFS.Update_Positionen(-1, "1", "AFSTEST-ART-1", "Testartikel neu", 4, 5.0, 2.0)); // keine solche Position
        }

        [Fact]
        public void InsertFileName_to_AFS_legt_das_Dokument_einmal_unter_dem_Auftrag_ab()
        {
            int adresse = Neu_Zeile("afs", "adressen", "Mandant,Nummer", Mandant, "AFSTEST-KD-4");
            TestBasis.Sql("afs", "INSERT INTO auftrag_art (Art, Bezeichnung) VALUES (977, 'Rechnung')");
            int auftrag = Neu_Zeile("afs", "auftrag", "Mandant,Art,Adresse1,Vorgangsnummer,Rechnungsnr", Mandant, 977, adresse, "AFSTEST-V-4", "R-4711");
            // The tenant's Zusatz2 holds INI text. The Rechnung key in its [Email] section is a
            // template whose placeholders name a table and a column, filled from the order and its
            // order type.
            TestBasis.Sql("afs", "INSERT INTO mandant (Mandant, Zusatz2) VALUES (977, ?)", "[Email]\r\nRechnung={tbl_auftrag.Rechnungsnr}_{tbl_auftrag_art.Bezeichnung}\r\n");
            string datei = Path.Combine(TestBasis.NeuerOrdner("dms"), "AFSTEST-Rechnung 4711.pdf");
            File.WriteAllText(datei, "%PDF-1.4");

            // Filling the template gives "R-4711" from the order's Rechnungsnr and "Rechnung" from
            // the auftrag_art name, joined by the underscore.
            Assert.Equal("R-4711_Rechnung", AFS.Get_Email_Filename(auftrag.ToString(), "Email", "Rechnung"));
            Assert.True(AFS.InsertFileName_to_AFS(auftrag.ToString(), datei));
            // A second call with the same order and file returns false; Eine below then confirms
            // that only one document row exists.
            Assert.False(AFS.InsertFileName_to_AFS(auftrag.ToString(), datei));

            DataRow dokument = Eine("afs", "SELECT * FROM dokument WHERE Auftrag = ?", auftrag);
            Assert.Equal(adresse, Convert.ToInt32(dokument["Adresse"]));
            // The title is the file name without its extension, and Dateiname is the full path.
            Assert.Equal("AFSTEST-Rechnung 4711", dokument["Titel"]);
            Assert.Equal(datei, dokument["Dateiname"]);
            Assert.Equal(1, Convert.ToInt32(dokument["Art"]));
        }

        [Fact]
        public void Write_AFS_Settings_To_INI_schreibt_die_Einstellungen_des_Mandanten()
        {
            string einstellungen = "[Druck]\r\nDrucker=Büro 2\r\n[Email]\r\nBetreff=Ihre Rechnung\r\n";
            TestBasis.Sql("afs", "INSERT INTO mandant (Mandant, Zusatz2) VALUES (977, ?)", einstellungen);
            // The INI file is seeded with other content to show that it is replaced as a whole,
            // not merged.
            File.WriteAllText(AFS.AFS_Ini_File, "[Alt]\r\nWert=1\r\n");
            // The connection string is set before the call so that the method reads the test
            // database.
            AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();

            Assert.True(AFS.Write_AFS_Settings_To_INI());

            // The file must hold exactly the Zusatz2 text, encoded in code page 1252, which stores
            // "ü" as a single byte.
            Assert.Equal(Encoding.GetEncoding(1252).GetBytes(einstellungen), File.ReadAllBytes(AFS.AFS_Ini_File));
        }

        [Fact]
        public void IstAFSDatenbank_und_IstSourceDatenbank_erkennen_die_richtige_Datenbank()
        {
            // The mandant row is what marks the afs database, and the ivg rows below are what mark
            // the internet database.
            TestBasis.Sql("afs", "INSERT INTO mandant (Mandant, Zusatz2) VALUES (977, '')");
            Neu_Zeile("internet", "ivg_adressen", "Adresse,Nummer", 2000000030, "AFSTEST-PRUEF");
            Neu_Zeile("internet", "ivg_artikel", "Artikel,Artikelnummer", 2000000130, "AFSTEST-PRUEF");
            string afs = AFS.Create_AFS_ConnectionStrg();
            string internet = AFS.Create_Source_ConnectionStrg();
            // Same server and database as the AFS connection, but with a wrong password.
            string falschesPasswort = AFS.Get_AFSConnectionStrg(1, "127.0.0.1", "afs", "", "dms", "falsch", true);

            Assert.True(AFS.IstAFSDatenbank(afs, 1));
            Assert.False(AFS.IstAFSDatenbank(internet, 1));
            // A failed login is expected to return false rather than throw.
            Assert.False(AFS.IstAFSDatenbank(falschesPasswort, 1));
            Assert.True(AFS.IstSourceDatenbank(internet, 1));
            Assert.False(AFS.IstSourceDatenbank(afs, 1));
        }
    }
}
