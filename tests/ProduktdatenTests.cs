/*
 * Each test instance clears client 505's tiers, documents, serial numbers, articles and addresses,
 * writes that client and the FTP login into the INI, and draws a fresh kennung. That kennung keeps
 * article numbers and remote folders of one run apart from earlier runs. Articles are seeded with
 * Artikel and tiers with Staffel, and rows are read back with Zeile. The tests call the AFS jobs,
 * several of them in a fixed sequence of steps, and then check the database, the FTP folder or the
 * WordpressSeriennummern service.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dienste;
using Garlevex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Die Produktdaten-Aufträge (Staffelpreise, Werbetext, DMS, Bilder, Bereinigung, Preise, merXu, Fachhandelspartner,
    /// Seriennummern) auf der Ersatz-Datenbank afs, in einem eigenen Mandanten, damit die Läufe über "alle Artikel"
    /// nur die Zeilen dieser Tests sehen.
    /// </summary>
    public class ProduktdatenTests
    {
        private const int Mandant = 505;
        private const string FtpOrdner = "/srv/dms-ftp"; // der Ordner des Benutzers dmsftp von .ci/ftp.sh
        /// <summary>
        /// A new value for each test instance, for example PD3f09ab; article numbers, document
        /// links and remote folder names below are built from it.
        /// </summary>
        private readonly string kennung = "PD" + Guid.NewGuid().ToString("N").Substring(0, 6);

        public ProduktdatenTests()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", Mandant.ToString());
            // Child rows go first, because each delete finds its articles through a subquery on
            // artikel, and that subquery would come back empty once the articles are gone.
            foreach (string tabelle in new[] { "vk_staffel", "dokument", "seriennummer" })
                TestBasis.Sql("afs", $"DELETE FROM {tabelle} WHERE Artikel IN (SELECT Artikel FROM artikel WHERE Mandant = ?)", Mandant);
            TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = ?", Mandant);
            TestBasis.Sql("afs", "DELETE FROM adressen WHERE Mandant = ?", Mandant);
            // FTP login used by the upload tests; the password is stored through
            // MyFunctions.Encrypt.
            MyFunctions.Write_INI("FTP", "Server", "127.0.0.1:2121");
            MyFunctions.Write_INI("FTP", "Username", "dmsftp");
            MyFunctions.Write_INI("FTP", "Passwort", MyFunctions.Encrypt("dmsftp"));
        }

        /// <summary>Legt einen Artikel des Test-Mandanten an ("Spalte=Wert" mit ?-Werten) und gibt seine ID zurück.</summary>
        private static int Artikel(string nummer, string spalten = "", params object[] werte)
        {
            // spalten is a comma-separated column list, and one placeholder is added per value.
            // For example, "VK2,VK3" with two values gives (..., Internet,VK2,VK3) VALUES (?, 0,
            // ?, 20, 1,?,?), so column and value counts must match. Every article gets VK1 20 and
            // Internet 1.
            string liste = spalten == "" ? "" : "," + spalten;
            string fragen = string.Concat(Enumerable.Repeat(",?", werte.Length));
            TestBasis.Sql("afs", $"INSERT INTO artikel (Mandant, Art, Artikelnummer, VK1, Internet{liste}) VALUES (?, 0, ?, 20, 1{fragen})",
                new object[] { Mandant, nummer }.Concat(werte).ToArray());
            // MAX(Artikel) is taken over all clients and picks the newest row with that number;
            // kennung keeps the number unique to the run.
            return Convert.ToInt32(TestBasis.Sql("afs", "SELECT MAX(Artikel) FROM artikel WHERE Artikelnummer = ?", nummer).Rows[0][0]);
        }

        /// <summary>
        /// Table and key column go into the SQL text; the first matching row is returned, and the
        /// call throws when there is none.
        /// </summary>
        private static DataRow Zeile(string tabelle, string schluessel, int id) =>
            TestBasis.Sql("afs", $"SELECT * FROM {tabelle} WHERE {schluessel} = ?", id).Rows[0];

        /// <summary>
        /// One vk_staffel row for price level vk with quantity menge and price preis.
        /// </summary>
        private static void Staffel(int artikel, int vk, double menge, double preis) =>
            TestBasis.Sql("afs", "INSERT INTO vk_staffel (Artikel, VK, Menge, Preis) VALUES (?, ?, ?, ?)", artikel, vk, menge, preis);

        [Fact]
        public void Staffelpreise_Mengenpaar_in_Zusatzfeldern_und_VK2_VK3_Staffeln_korrigiert()
        {
            // ZusatzFeld5 and ZusatzFeld6 receive the quantities of the VK2 tier pair, 1 and 25,
            // as checked below.
            MyFunctions.Write_INI("AFS", "ZusatzFeldName1", "ZusatzFeld5");
            MyFunctions.Write_INI("AFS", "ZusatzFeldName2", "ZusatzFeld6");
            int paar = Artikel(kennung + "-P", "VK2,VK3", 10.0, 0.0);
            Staffel(paar, 2, 1, 10);
            Staffel(paar, 2, 25, 9);
            // falsch differs in three ways: its quantity-1 VK2 tier costs 12 instead of VK2 10,
            // its 10-piece tier appears twice, and VK3 8 has no quantity-1 tier.
            int falsch = Artikel(kennung + "-F", "VK2,VK3", 10.0, 8.0);
            Staffel(falsch, 2, 1, 12);
            Staffel(falsch, 2, 10, 9);
            Staffel(falsch, 2, 10, 9);
            Staffel(falsch, 3, 5, 7);

            // wie BackgroundWorker_StaffelPreise_DoWork
            AFS.Execute_Update_Zusatzfelder();
            AFS.Execute_Update_AFS_Preisstaffel();

            DataRow p = Zeile("artikel", "Artikel", paar);
            Assert.Equal(("1", "25"), (p["ZusatzFeld5"].ToString(), p["ZusatzFeld6"].ToString()));
            var staffeln = TestBasis.Sql("afs", "SELECT VK, Menge, Preis FROM vk_staffel WHERE Artikel = ? ORDER BY VK, Menge", falsch).Rows
                .Cast<DataRow>().Select(r => $"{r[0]}:{r[1]}:{r[2]}").ToArray();
            // After the correction the quantity-1 VK2 price equals VK2 10, the duplicate 10-piece
            // tier is gone, a quantity-1 VK3 tier at VK3 8 is added, and the 5-piece VK3 tier
            // stays.
            Assert.Equal(new[] { "2:1:10", "2:10:9", "3:1:8", "3:5:7" }, staffeln);
            // The additional fields were filled before the correction, while falsch still had
            // three VK2 tiers; for it they stay empty.
            Assert.Equal("", Zeile("artikel", "Artikel", falsch)["ZusatzFeld5"].ToString());
        }

        [Fact]
        public void Werbetext_Tabelle_wird_DIV_und_bekommt_die_Tags()
        {
            int id = Artikel(kennung, "Bild1,Werbetext1", "bild.jpg",
                "<p>Intro</p><h4>Technische Daten:</h4><table><tr><td>a</td></tr></table><h4>Technische Daten:</h4><p>Teil 2</p><div class=\"privemex-downloads\"></div>");

            // The table conversion takes no article number, while tag insertion and reset are
            // limited to kennung.
            AFS.Replace_Table_to_DIV_in_Werbetext();
            AFS.Insert_Missing_Tags_in_Werbetext(kennung);
            AFS.Reset_Werbetext(kennung);

            string text = Zeile("artikel", "Artikel", id)["Werbetext1"].ToString();
            Assert.DoesNotContain("<table", text);
            Assert.Contains("<div class=\"table\"><div class=\"row\"><div class=\"cell\">a</div></div></div>", text);
            // description2 goes between the intro and the first technical-data heading.
            Assert.Contains("<p>Intro</p><div id=\"description2\"></div><h4>Technische Daten:</h4>", text);
            Assert.Contains("</div><h4>Technische Daten:</h4><p>Teil 2</p>", text); // die zweite Überschrift bleibt mit dem Text danach
            // The document anchor and the placeholder are appended, and the existing downloads div
            // also gets a placeholder inside it.
            Assert.Contains("<div id=\"AFSDOKUMENTS\"></div><div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", text);
            Assert.Contains("<div class=\"privemex-downloads\"><div class=\"afsdokuments\">[AFSDOKUMENTS]</div></div>", text);

            // Mit Trennstring, ohne Suchtext: alles hinter dem Trennstring wird durch den Update-Tag ersetzt.
            int ohne = Artikel(kennung + "-T", "Werbetext1", "<p>Intro</p><div id=\"AFSDOKUMENTS\"></div><p>alt</p>");
            AFS.Reset_Werbetext(kennung + "-T");
            Assert.Equal("<p>Intro</p><div id=\"AFSDOKUMENTS\"></div><div class=\"privemex-downloads\"><div class=\"afsdokuments\">[AFSDOKUMENTS]</div></div>",
                Zeile("artikel", "Artikel", ohne)["Werbetext1"]);
        }

        [Fact]
        public void DMS_Bemerkung_und_Update_DMS_laden_das_PDF_hoch_und_schreiben_den_Link()
        {
            string lokal = TestBasis.NeuerOrdner("dms");
            string remote = "dms-" + kennung;
            MyFunctions.Write_INI("DMS", "localDirectoryDMS", lokal);
            MyFunctions.Write_INI("DMS", "remoteDirectoryDMS", remote);
            MyFunctions.Write_INI("DMS", "DocUrl", "http://127.0.0.1/dokumente");
            MyFunctions.Write_INI("PRIVEMEX-Products", "DokumentKategorie", "Zertifikate,Datenblätter");
            int id = Artikel(kennung, "Werbetext1,Bild1", "<p>Text</p><div id=\"AFSDOKUMENTS\"></div><div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", "bild.jpg");
            // The name contains a space, an umlaut and ß; the uploaded file and the link use
            // Datenblatt-Groesse.pdf.
            string pdf = Path.Combine(lokal, "Artikel", kennung, "Datenblatt Größe.pdf");
            Directory.CreateDirectory(Path.GetDirectoryName(pdf));
            File.WriteAllText(pdf, "%PDF-1.4 Test " + kennung);
            // Both rows point at the same file: this one has no Bemerkung, the next one a custom
            // Bemerkung that has to survive.
            TestBasis.Sql("afs", "INSERT INTO dokument (Artikel, Titel, Dateiname, Thema) VALUES (?, 'Datenblatt Größe.pdf', ?, 'Datenblätter')", id, pdf);
            TestBasis.Sql("afs", "INSERT INTO dokument (Artikel, Titel, Dateiname, Thema, Bemerkung) VALUES (?, 'Zertifikat.pdf', ?, 'Zertifikate', 'Eigene')", id, pdf);

            // zweimal "Update DMS", wie BackgroundWorker_DMS_DoWork, danach zweimal mit [DMS] Reset_Werbetext=1
            for (int lauf = 0; lauf < 4; lauf++)
            {
                AFS.Aktualisiere_DMS_Bemerkung(false, "", null);
                AFS.Insert_Missing_Tags_in_Werbetext();
                // Runs 2 and 3 also reset the description, which replaces everything after the
                // document anchor, as the Werbetext test shows.
                if (lauf >= 2) AFS.Reset_Werbetext("");
                AFS.Update_DMS("");
                // Checks run only after runs 1 and 3, that is, after each pair of runs.
                if (lauf % 2 == 0) continue;
                string text = Zeile("artikel", "Artikel", id)["Werbetext1"].ToString();
                string titel = $">Datenblatt (DE) {kennung}</a>";
                // The link is DocUrl plus the folder below the local DMS root and the renamed
                // file.
                Assert.Contains($"href=\"http://127.0.0.1/dokumente/Artikel/{kennung}/Datenblatt-Groesse.pdf\"", text);
                Assert.Contains(titel, text);
                Assert.DoesNotContain("[AFSDOKUMENTS]", text);
                Assert.Equal(text.IndexOf(titel), text.LastIndexOf(titel)); // nur ein Dokumentblock, auch nach dem zweiten Lauf
            }

            var bemerkungen = TestBasis.Sql("afs", "SELECT Bemerkung FROM dokument WHERE Artikel = ? ORDER BY Zaehler", id).Rows.Cast<DataRow>().Select(r => r[0].ToString());
            // The document without a Bemerkung gets "Datenblatt (DE)" plus the article number,
            // while the one with Eigene keeps it.
            Assert.Equal(new[] { "Datenblatt (DE) " + kennung, "Eigene" }, bemerkungen);
            string hochgeladen = Path.Combine(FtpOrdner, remote, "Artikel", kennung, "Datenblatt-Groesse.pdf");
            // The upload sits under the remote folder with the renamed path, and its content is
            // unchanged.
            Assert.Equal(File.ReadAllText(pdf), File.ReadAllText(hochgeladen));

            AFS.DatabaseConnectionString = ""; // wie beim Start, bevor eine andere Aufgabe sie gesetzt hat
            // Still finds the renamed file by article key, with a null second argument and an
            // empty connection string.
            Assert.Contains("Datenblatt-Groesse.pdf", AFS.Generate_Links_From_Dokuments(id.ToString(), null));
        }

        [Fact]
        public void Bilder_umbenennen_Links_nachziehen_und_per_FTP_hochladen()
        {
            string lokal = TestBasis.NeuerOrdner("bilder");
            string remote = "bilder-" + kennung;
            MyFunctions.Write_INI("Extra", "LokalDirectory", lokal);
            // BildUrl equals the local folder, so the rewritten link is the new local path itself.
            MyFunctions.Write_INI("Extra", "BildUrl", lokal + "/");
            MyFunctions.Write_INI("Extra", "remoteDirectoryPicture", remote);
            Directory.CreateDirectory(Path.Combine(lokal, "Neu Ordner"));
            File.WriteAllText(Path.Combine(lokal, "Neu Ordner", "Bild-1 (a).jpg"), "Bild " + kennung);
            int id = Artikel(kennung, "Bild1", Path.Combine(lokal, "Neu Ordner", "Bild-1 (a).jpg"));

            // 2 matches the one folder and the one file whose names contain spaces, hyphens or
            // parentheses.
            Assert.Equal(2, AFS.ReplaceFolderAndFiles());
            Assert.Equal(1, AFS.Update_AFS_Artikel_BilderLink());
            AFS.Upload_LocalPictureFolder_to_Internet();

            // Space, hyphen and both parentheses each become an underscore: Bild-1 (a).jpg turns
            // into Bild_1__a_.jpg, and Neu Ordner into Neu_Ordner.
            string neu = Path.Combine(lokal, "Neu_Ordner", "Bild_1__a_.jpg");
            Assert.True(File.Exists(neu));
            Assert.Equal(neu, Zeile("artikel", "Artikel", id)["Bild1"].ToString());
            Assert.Equal("Bild " + kennung, File.ReadAllText(Path.Combine(FtpOrdner, remote, "Neu_Ordner", "Bild_1__a_.jpg")));
        }

        [Fact]
        public void Bereinigung_trimmt_Adressen_und_Artikel_und_ergaenzt_das_Land()
        {
            // INSERT IGNORE keeps reruns from failing on the existing country row.
            TestBasis.Sql("afs", "INSERT IGNORE INTO land (Land, LandName) VALUES ('X5', 'Produktland')");
            TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Nummer, Firma1, Name, `E-Mail`, LandName) VALUES (?, ?, ' Firma GmbH ', 'Name ', ' a@b.de', 'X5')", Mandant, kennung + "1");
            TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Nummer, Ort, Land) VALUES (?, ?, ' Ort', '')", Mandant, kennung + "2");
            int id = Artikel(" " + kennung + " ", "Bezeichnung,Bezeichnung2,EANNummer", "Bez ", " zwei", " 4001 ");

            // With a signalled event nothing is changed, so Ort keeps its leading space.
            AFS.Bereinige_AFS_Adressen(new ManualResetEvent(true));
            Assert.Equal(" Ort", TestBasis.Sql("afs", "SELECT Ort FROM adressen WHERE Nummer = ?", kennung + "2").Rows[0][0]);

            // With unsignalled events both clean-ups change the rows.
            AFS.Bereinige_AFS_Adressen(new ManualResetEvent(false));
            AFS.Bereinige_AFS_Artikel(new ManualResetEvent(false));

            var a = TestBasis.Sql("afs", "SELECT Firma1, Name, `E-Mail`, Land, LandName, Ort FROM adressen WHERE Mandant = ? ORDER BY Nummer", Mandant).Rows;
            // Values are trimmed and Land gets the country name looked up from the code X5 in
            // LandName; NULL columns stay NULL.
            Assert.Equal(new object[] { "Firma GmbH", "Name", "a@b.de", "Produktland", "X5", DBNull.Value }, a[0].ItemArray);
            // The empty Land is filled with Deutschland and the code DE, and Ort is trimmed.
            Assert.Equal(new object[] { DBNull.Value, DBNull.Value, DBNull.Value, "Deutschland", "DE", "Ort" }, a[1].ItemArray);
            DataRow art = Zeile("artikel", "Artikel", id);
            Assert.Equal(new[] { kennung, "Bez", "zwei", "4001" }, new[] { "Artikelnummer", "Bezeichnung", "Bezeichnung2", "EANNummer" }.Select(s => art[s].ToString()));
        }

        [Fact]
        public void Update_AFS_Artikel_Preise_schreibt_nur_abweichende_Preise()
        {
            // `Update` needs backticks because it is an SQL keyword; its fixed old value shows
            // whether the row was written.
            int id = Artikel(kennung, "EK,VK2,VK3,VK4,`Update`", 5.0, 11.0, 10.0, 9.0, new DateTime(2020, 1, 1));

            // Arguments three to six equal VK1 to VK4, so nothing is written, false comes back and
            // Update keeps its value; the 6 passed next to EK 5 does not count as a difference.
            Assert.False(AFS.Update_AFS_Artikel_Preise(id.ToString(), "6", "20", "11", "10", "9", "1", false));
            Assert.Equal(new DateTime(2020, 1, 1), Zeile("artikel", "Artikel", id)["Update"]);

            Assert.True(AFS.Update_AFS_Artikel_Preise(id.ToString(), "6", "20", "12", "10", "8", "1", false));
            DataRow r = Zeile("artikel", "Artikel", id);
            // VK2 and VK4 changed, VK5 follows VK4 at 8, and EK stays 5 although 6 was passed.
            Assert.Equal(new object[] { 5.0, 20.0, 12.0, 10.0, 8.0, 8.0 }, new[] { "EK", "VK1", "VK2", "VK3", "VK4", "VK5" }.Select(s => r[s]));
            Assert.True((DateTime)r["Update"] > new DateTime(2020, 1, 1));
        }

        [Fact]
        public void MerXu_Felder_niedrigster_Preis_und_Bildadressen()
        {
            MyFunctions.Write_INI("merXu", "ZusatzFeldName1", "ZusatzFeld7");
            MyFunctions.Write_INI("merXu", "BildUrl", "http://127.0.0.1/bilder");
            MyFunctions.Write_INI("merXu", "LocalPictureDirectory", @"C:\Webshop-Bilder");
            int id = Artikel(kennung, "Bezeichnung,VK2,Bild1,Bild3", "merXu " + kennung, 10.0, @"C:\Webshop-Bilder\a\b.jpg", @"D:\anders.jpg");
            Staffel(id, 2, 10, 8);

            // The article is found by its Bezeichnung, and MX-1 goes into ZusatzFeld7.
            Assert.True(AFS.Update_merXu_ProductID_in_AFS("Bezeichnung", "merXu " + kennung, "MX-1"));
            // A second ID is refused, and ZusatzFeld7 keeps MX-1.
            Assert.False(AFS.Update_merXu_ProductID_in_AFS("Bezeichnung", "merXu " + kennung, "MX-2"));
            // Writes the named column, here ZusatzFeld8, of the article found by number.
            Assert.True(AFS.Update_merXu_Zusatzfelder_in_AFS("Artikelnummer", kennung, "ZusatzFeld8", "Kategorie 4"));
            DataRow r = Zeile("artikel", "Artikel", id);
            Assert.Equal(("MX-1", "Kategorie 4"), (r["ZusatzFeld7"].ToString(), r["ZusatzFeld8"].ToString()));
            // 8, because the VK2 tier price beats VK2 10.
            Assert.Equal("8", AFS.Get_NiedrigsterPreis(kennung));

            using (var conn = new OdbcConnection(AFS.Create_AFS_ConnectionStrg()))
            using (var cmd = new OdbcCommand("SELECT * FROM artikel WHERE Artikel = " + id, conn))
            {
                conn.Open();
                using (OdbcDataReader reader = cmd.ExecuteReader())
                {
                    // GetImageUrls reads the current row, so the reader has to be moved onto it
                    // first.
                    reader.Read();
                    // Reads Bild1 to Bild4. Bild1, which lies under the local picture folder,
                    // becomes BildUrl plus a/b.jpg, and Bild3, outside that folder, only gets
                    // forward slashes. Empty Bild2 and Bild4 are left out, and the rest is joined
                    // with a semicolon.
                    Assert.Equal("http://127.0.0.1/bilder/a/b.jpg;D:/anders.jpg", AFS.GetImageUrls(reader, 1, 4));
                }
            }
        }

        [Fact]
        public void Fachhandelspartner_wird_in_die_Adressen_eingetragen()
        {
            // The partner number is read from additional field 3, and company, name, street and
            // city go into fields 4 to 7.
            foreach (var (schluessel, feld) in new[] { ("FHP_Nummer", "3"), ("FHP_Company", "4"), ("FHP_Name", "5"), ("FHP_Street", "6"), ("FHP_City", "7") })
                MyFunctions.Write_INI("SonneNext", schluessel, feld);
            // A random seven-digit partner number makes clashes with earlier runs unlikely.
            string partner = new Random().Next(9000000, 9999999).ToString();
            TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Nummer, Firma1, Name, Vorname, Strasse, Plz, Ort) VALUES (?, ?, 'Partner GmbH', 'Muster', 'Max', 'Weg 1', '12345', 'Stadt')", Mandant, partner);
            // The customer refers to the partner by number in ZusatzFeld3.
            TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Nummer, ZusatzFeld3) VALUES (?, ?, ?)", Mandant, kennung, partner);

            AFS.Execute_Update_Fachhandelspartner();

            DataRow k = TestBasis.Sql("afs", "SELECT ZusatzFeld4, ZusatzFeld5, ZusatzFeld6, ZusatzFeld7 FROM adressen WHERE Nummer = ?", kennung).Rows[0];
            // Name and Vorname are joined with a space, and likewise Plz and Ort.
            Assert.Equal(new object[] { "Partner GmbH", "Muster Max", "Weg 1", "12345 Stadt" }, k.ItemArray);

            // Die Variante sucht den Partner über seinen Adress-Schlüssel.
            TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Nummer) VALUES (?, ?)", Mandant, kennung + "2");
            int Schluessel(string nummer) => Convert.ToInt32(TestBasis.Sql("afs", "SELECT Adresse FROM adressen WHERE Nummer = ?", nummer).Rows[0][0]);
            int kunde = Schluessel(kennung + "2");
            // Takes the Adresse keys of customer and partner; the customer here has no partner
            // number in ZusatzFeld3.
            Assert.True(AFS.Update_Fachhandelspartner_In_Adressen1(kunde, Schluessel(partner)));
            k = TestBasis.Sql("afs", "SELECT ZusatzFeld4, ZusatzFeld5, ZusatzFeld6, ZusatzFeld7 FROM adressen WHERE Adresse = ?", kunde).Rows[0];
            Assert.Equal(new object[] { "Partner GmbH", "Muster Max", "Weg 1", "12345 Stadt" }, k.ItemArray);
        }

        [Fact]
        public async Task Seriennummern_erreichen_den_Shop_und_der_Abgleich_zaehlt_sie()
        {
            // The WordpressSeriennummern service receives the serial numbers, and ImShop asks it
            // directly with the same basic credentials.
            using (var shop = new WordpressSeriennummern(0, "shop", "geheim"))
            using (var web = new System.Net.WebClient())
            {
                // Die Antwort des Shops auf die Prüfung (GET ?serial=).
                web.Headers["Authorization"] = "Basic " + Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("shop:geheim"));
                // True when the answer to the check for that serial contains "found":true.
                bool ImShop(string nummer) => web.DownloadString(shop.Url + WordpressSeriennummern.Pfad + "?serial=" + nummer).Contains("\"found\":true");
                MyFunctions.Write_INI("PRIVEMEX-Wordpress", "URL", shop.Url);
                MyFunctions.Write_INI("PRIVEMEX-Wordpress", "Username", "shop");
                MyFunctions.Write_INI("PRIVEMEX-Wordpress", "Passwort", MyFunctions.Encrypt("geheim"));
                int id = Artikel(kennung, "Bezeichnung", "Wechselrichter");
                foreach (string s in new[] { "-1", "-2" })
                    TestBasis.Sql("afs", "INSERT INTO seriennummer (Seriennummer, Artikel) VALUES (?, ?)", kennung + s, id);

                // Sends both serial numbers of the article.
                AFS.Export_SerienNummern_to_Internet();
                Assert.True(ImShop(kennung + "-1") && ImShop(kennung + "-2"));

                TestBasis.Sql("afs", "INSERT INTO seriennummer (Seriennummer, Artikel) VALUES (?, ?)", kennung + "-3", id);
                // The sync counts matching serials: the new -3 gives 1, -1 gives 1 again although
                // the shop already has it, and a number without a row gives 0.
                Assert.Equal(1, await AFS.Execute_Sync_Seriennummern(kennung + "-3", null));
                Assert.Equal(1, await AFS.Execute_Sync_Seriennummern(kennung + "-1", null));
                Assert.Equal(0, await AFS.Execute_Sync_Seriennummern(kennung + "-fehlt", null));
                Assert.True(ImShop(kennung + "-3"));

                // Mit falschem Passwort weist der Shop ab: nichts wird eingetragen oder gezählt.
                TestBasis.Sql("afs", "INSERT INTO seriennummer (Seriennummer, Artikel) VALUES (?, ?)", kennung + "-4", id);
                // The INI now holds a password the service does not accept.
                MyFunctions.Write_INI("PRIVEMEX-Wordpress", "Passwort", MyFunctions.Encrypt("falsch"));
                Assert.Equal(0, await AFS.Execute_Sync_Seriennummern(kennung + "-4", null));
                Assert.False(ImShop(kennung + "-4"));
            }
        }
    }
}
