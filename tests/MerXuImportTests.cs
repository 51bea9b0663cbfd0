/*
 * Tests the Excel price-list and special-list imports and the merXu export, price comparison and
 * product fetch against the test database, always on articles of one dedicated client number. Each
 * test instance clears that client's articles and their price tiers and writes the client into the
 * INI file. Dispose sets the client back to 1, so the INI client setting is state that every test
 * changes and then restores. Articles are seeded with Artikel and read back column by column with
 * Wert, and Excel inputs are built with Excel. The merXu tests also build a MerXuDienst from a
 * JSON file with MerXu, which points the merXu INI settings at it.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dienste;
using Garlevex;
using OfficeOpenXml;
using Xunit;

namespace Tests
{
    /// <summary>Excel-Importe (Preisliste, Sonderliste) und merXu (Import-Datei, Preisvergleich, Produkte) im eigenen Mandanten.</summary>
    public class MerXuImportTests : IDisposable
    {
        /// <summary>
        /// Dedicated client number; the constructor deletes every article of it, and their tiers,
        /// before each test.
        /// </summary>
        private const int Mandant = 8310;

        /// <summary>
        /// xUnit creates a new instance for every test, so this setup and the reset in Dispose
        /// surround each single test.
        /// </summary>
        public MerXuImportTests()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", Mandant.ToString());
            // Tiers are deleted first because their subquery finds the client's articles only
            // while those still exist; deleting the articles first would leave their tiers behind.
            TestBasis.Sql("afs", "DELETE FROM vk_staffel WHERE Artikel IN (SELECT Artikel FROM artikel WHERE Mandant = ?)", Mandant);
            TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = ?", Mandant);
        }

        /// <summary>
        /// Only the client setting is reset; the merXu and ZusatzFeldName settings written by the
        /// tests stay as written.
        /// </summary>
        public void Dispose() => MyFunctions.Write_INI("AFS-Database", "Mandant", "1");

        /// <summary>
        /// Inserts an article with Internet 1 and fixed prices (EK 1, VK1 30, VK3 15, VK4 14), plus
        /// the given VK2, EAN and image path. It then returns the generated Artikel key by looking
        /// the number up again, so a number must be unique within the client, because Wert reads
        /// only the first row.
        /// </summary>
        private static int Artikel(string nr, double vk2, string ean = "", string bild = "")
        {
            TestBasis.Sql("afs", "INSERT INTO artikel (Mandant, Art, Artikelnummer, Bezeichnung, Hersteller, Warengruppe, Internet, EK, VK1, VK2, VK3, VK4, EANNummer, Bild1) " +
                "VALUES (?, 0, ?, ?, 'Hersteller', 10, 1, 1, 30, ?, 15, 14, ?, ?)", Mandant, nr, "Bezeichnung " + nr, vk2, ean, bild);
            return Convert.ToInt32(Wert("Artikel", nr));
        }

        /// <summary>
        /// The column name goes into the SQL text in backticks, while client and number are passed
        /// as parameters. Reading Rows[0] throws when no article matches.
        /// </summary>
        private static object Wert(string spalte, string nr) =>
            TestBasis.Sql("afs", $"SELECT `{spalte}` FROM artikel WHERE Mandant = ? AND Artikelnummer = ?", Mandant, nr).Rows[0][0];

        // Je Zeile abwechselnd Spaltennummer (C = 3) und Wert; Zeile 1 ist die Kopfzeile.
        private static string Excel(params object[][] zeilen)
        {
            string datei = Path.Combine(TestBasis.NeuerOrdner("excel"), "liste.xlsx");
            using (var package = new ExcelPackage(new FileInfo(datei)))
            {
                ExcelWorksheet blatt = package.Workbook.Worksheets.Add("Liste");
                blatt.Cells[1, 3].Value = "Artikelnummer";
                // Data starts at sheet row 2 and each array is read in pairs, so { 3, "MXT-1", 13,
                // 9.5 } puts MXT-1 into C2 and 9.5 into M2. Each column entry must be a boxed int
                // and each array must have even length, or the cast or the index throws.
                for (int r = 0; r < zeilen.Length; r++)
                    for (int i = 0; i < zeilen[r].Length; i += 2)
                        blatt.Cells[r + 2, (int)zeilen[r][i]].Value = zeilen[r][i + 1];
                package.Save();
            }
            return datei;
        }

        /// <summary>
        /// Writes the JSON into a new folder and builds a MerXuDienst from that file. It then
        /// stores the service URL and the encrypted key in the merXu INI section, and the caller
        /// disposes the returned service with using.
        /// </summary>
        private static MerXuDienst MerXu(string json)
        {
            string datei = Path.Combine(TestBasis.NeuerOrdner("merxu"), "produkte.json");
            File.WriteAllText(datei, json);
            var dienst = new MerXuDienst(0, datei, "geheim");
            MyFunctions.Write_INI("merXu", "URL", dienst.Url);
            MyFunctions.Write_INI("merXu", "ApiKey", MyFunctions.Encrypt("geheim"));
            return dienst;
        }

        [Fact]
        public void Preisliste_aendert_bekannte_Artikel_und_schreibt_unbekannte_in_missing_txt()
        {
            Artikel("MXT-1", 25);
            Artikel("MXT-2", 25);
            // C Artikelnummer, M EK, L VK1, E VK2, F VK3, G VK4, P Kosten
            string datei = Excel(new object[] { 3, "MXT-1", 13, 9.5, 12, 40.0, 5, 35.0, 6, 33.0, 7, 31.0, 16, 2.0 },
                new object[] { 3, "MXT-9", 13, 1.0, 12, 2.0 },
                new object[] { 3, "MXT-2", 13, 8.0, 12, 39.0, 5, 34.0, 6, 32.0, 7, 30.0 });
            // Collects every progress value the import reports; only the last one is checked.
            var fortschritt = new System.Collections.Generic.List<int>();

            // 2 equals the two known numbers; the unknown MXT-9 in the middle row is not counted
            // and goes to the missing file instead.
            Assert.Equal(2, ExportExcel_EPPlus.Import_PreisListe(datei, fortschritt.Add));

            // VK5 is not in the sheet, yet it ends at 31.0, the VK4 value; the Kosten column P is
            // filled but not checked.
            Assert.Equal(new object[] { 9.5, 40.0, 35.0, 33.0, 31.0, 31.0 }, new[] { "EK", "VK1", "VK2", "VK3", "VK4", "VK5" }.Select(s => Wert(s, "MXT-1")));
            Assert.Equal(new object[] { 8.0, 39.0, 34.0, 32.0, 30.0 }, new[] { "EK", "VK1", "VK2", "VK3", "VK4" }.Select(s => Wert(s, "MXT-2")));
            Assert.Equal(new[] { "MXT-9" }, File.ReadAllLines(ExportExcel_EPPlus.MissingFile()));
            Assert.Equal(100, fortschritt.Last());
        }

        [Fact]
        public void Sonderliste_aendert_Hersteller_EAN_und_Gewichte_bekannter_Artikel()
        {
            Artikel("MXT-1", 25);
            Artikel("MXT-2", 25, "4000000000001");
            // C Artikelnummer, D Hersteller, E EAN, F Bruttogewicht, G Nettogewicht
            string datei = Excel(new object[] { 3, "MXT-1", 4, "Neu GmbH", 5, "4000000000009", 6, 1.5, 7, 1.25 },
                new object[] { 3, "MXT-2", 6, 3.0 },
                new object[] { 3, "MXT-8", 4, "Keiner" });

            // A null progress callback is accepted; 2 again counts MXT-1 and MXT-2, while MXT-8
            // ends up in the missing file.
            Assert.Equal(2, ExportExcel_EPPlus.Import_Fegime_PreisListe(datei, null));

            Assert.Equal(new object[] { "Neu GmbH", "4000000000009", 1.5, 1.25 }, new[] { "Hersteller", "EANNummer", "Bruttogewicht", "Nettogewicht" }.Select(s => Wert(s, "MXT-1")));
            // Empty cells leave values alone: MXT-2 keeps its Hersteller and EAN, its net weight
            // stays NULL, and only the gross weight 3.0 is written.
            Assert.Equal(new object[] { "Hersteller", "4000000000001", 3.0, DBNull.Value }, new[] { "Hersteller", "EANNummer", "Bruttogewicht", "Nettogewicht" }.Select(s => Wert(s, "MXT-2")));
            Assert.Equal(new[] { "MXT-8" }, File.ReadAllLines(ExportExcel_EPPlus.MissingFile()));
        }

        [Fact]
        public void Export_To_merXu_schreibt_die_Artikel_mit_Bild_Staffeln_und_Produkt_ID()
        {
            // The image path lies under the LocalPictureDirectory set below, which is what lets
            // column 14 hold a web address.
            int id = Artikel("MXT-1", 25, "4000000000001", @"C:\PRIVEMEX-Webshop-Bilder\mxt\1.jpg");
            Artikel("MXT-2", 25);
            // Two VK2 tiers, inserted with the larger quantity first, plus one VK3 tier that does
            // not show up among columns 6 to 10.
            TestBasis.Sql("afs", "INSERT INTO vk_staffel (Artikel, VK, Menge, Preis) VALUES (?, 2, 50, 21), (?, 2, 10, 23), (?, 3, 5, 1)", id, id, id);
            TestBasis.Sql("afs", "UPDATE artikel SET ZusatzFeld9 = 'MX-1' WHERE Artikel = ?", id);
            // Maps ZusatzFeld9, set to MX-1 above, to the value expected in column 15.
            MyFunctions.Write_INI("merXu", "ZusatzFeldName1", "ZusatzFeld9");
            MyFunctions.Write_INI("merXu", "BildUrl", "https://bilder.test/Produktbilder/");
            MyFunctions.Write_INI("merXu", "LocalPictureDirectory", @"C:\PRIVEMEX-Webshop-Bilder");

            string datei = MerXu_Main.Export_To_merXu(true);

            using (var package = new ExcelPackage(new FileInfo(datei)))
            {
                ExcelWorksheet blatt = package.Workbook.Worksheets[1];
                // The last used row is 2, a header plus MXT-1 only; MXT-2, which has no EAN,
                // image, tiers or ZusatzFeld9 value, is not exported.
                Assert.Equal(2, blatt.Dimension.End.Row);
                Assert.Equal(new object[] { "MXT-1", "4000000000001", "Hersteller", "Bezeichnung MXT-1" }, Enumerable.Range(1, 4).Select(s => blatt.Cells[2, s].Value));
                // Column 6 is VK2 25.0, followed by the VK2 tiers as quantity and price pairs
                // sorted by quantity: 10/23 comes before 50/21, although 50 was inserted first.
                Assert.Equal(new object[] { 25.0, 10.0, 23.0, 50.0, 21.0 }, Enumerable.Range(6, 5).Select(s => blatt.Cells[2, s].Value));
                // The local folder prefix is replaced by BildUrl and backslashes become slashes,
                // so the path ending in \mxt\1.jpg becomes the base plus mxt/1.jpg.
                Assert.Equal("https://bilder.test/Produktbilder/mxt/1.jpg", blatt.Cells[2, 14].Value);
                Assert.Equal("MX-1", blatt.Cells[2, 15].Value);
            }
        }

        [Fact]
        public async Task Preisvergleich_schreibt_je_Artikel_eine_Zeile_und_die_Excel_Datei()
        {
            int id = Artikel("MXT-1", 25);
            Artikel("MXT-2", 18);
            TestBasis.Sql("afs", "INSERT INTO vk_staffel (Artikel, VK, Menge, Preis) VALUES (?, 2, 10, 17)", id);
            // One product for MXT-1 with two offers; MXT-2 has no product in the JSON.
            using (MerXu("[{\"id\":\"MX-1\",\"sku\":\"MXT-1\",\"offers\":[{\"seller\":\"A\",\"price\":21.0},{\"seller\":\"B\",\"price\":19.5}]}]"))
            {
                string csv = Path.Combine(MerXu_Main.MerXuFolder(), "merXu_preise.csv");
                // wie BackgroundWorker_merXu_Preise_DoWork/_RunWorkerCompleted im Hauptprogramm
                MerXu_Main.WriteSingleLineHeader(csv);
                var merXuMain = new MerXu_Main();
                int count = 0;
                foreach (string nr in new[] { "MXT-1", "MXT-2" })
                {
                    // The lowest price is 17 for MXT-1, because its VK2 tier beats VK2 25, and 18
                    // for MXT-2, which has no tier.
                    string VK2 = AFS.Get_NiedrigsterPreis(nr);
                    // Only positive results are counted, so the article without a merXu product
                    // adds nothing.
                    if (await merXuMain.Get_merXu_Preis(nr, VK2, csv) > 0) count++;
                }
                // Writes an .xlsx file with the same name beside the CSV; it is read back below.
                MerXu_Main.Convert_CSV_to_Excel(csv);

                Assert.Equal(1, count);
                string[] zeilen = File.ReadAllLines(csv);
                Assert.Equal(3, zeilen.Length);
                // Line layout: number, own lowest price, lowest offer, difference, product ID.
                // 19.5 beats 21.0, and 17 - 19.5 = -2.5. The expected text uses the current
                // culture, for example 19,50 under a German culture.
                Assert.Equal(string.Join(";", "MXT-1", 17.0, 19.5.ToString("0.00"), (-2.5).ToString("0.00"), "MX-1"), zeilen[1]);
                // Without a merXu product the three comparison fields stay empty.
                Assert.Equal(string.Join(";", "MXT-2", 18.0, "", "", ""), zeilen[2]);
                using (var package = new ExcelPackage(new FileInfo(Path.ChangeExtension(csv, ".xlsx"))))
                {
                    ExcelWorksheet blatt = package.Workbook.Worksheets[1];
                    Assert.Equal(new object[] { "Artikelnummer", "MXT-1", "MXT-2" }, Enumerable.Range(1, 3).Select(r => blatt.Cells[r, 1].Value));
                    // In the workbook the offer is a number again, not the text from the CSV.
                    Assert.Equal(19.5, blatt.Cells[2, 3].Value);
                }
            }
        }

        [Fact]
        public async Task GetProducts_fuellt_Produkt_ID_und_Kategorie_ohne_vorhandene_ID_zu_ueberschreiben()
        {
            Artikel("MXT-1", 25, "", "1.jpg");
            Artikel("MXT-2", 25, "4000000000002", "2.jpg");
            // MXT-2 already has a product ID, and the test checks that it is kept.
            TestBasis.Sql("afs", "UPDATE artikel SET ZusatzFeld9 = 'ALT' WHERE Mandant = ? AND Artikelnummer = 'MXT-2'", Mandant);
            MyFunctions.Write_INI("merXu", "ZusatzFeldName1", "ZusatzFeld9");
            MyFunctions.Write_INI("merXu", "ZusatzFeldName2", "ZusatzFeld10");
            // MX-1 matches by sku, MX-2 only by EAN, and MX-3 names a number that has no article.
            using (MerXu("[{\"id\":\"MX-1\",\"sku\":\"MXT-1\",\"category\":\"Werkzeug\"}," +
                "{\"id\":\"MX-2\",\"ean\":\"4000000000002\",\"category\":\"Elektro\"},{\"id\":\"MX-3\",\"sku\":\"MXT-404\"}]"))
            {
                // 3 counts every product received, including MX-3, which matches no article.
                Assert.Equal(3, await new MerXu_Main().GetProducts());
            }
            // These checks run after the service is disposed; the values are already in the
            // database.
            Assert.Equal(new object[] { "MX-1", "Werkzeug" }, new[] { "ZusatzFeld9", "ZusatzFeld10" }.Select(s => Wert(s, "MXT-1")));
            // MXT-2 keeps ALT but still gets its category, so an existing ID survives while the
            // other field is filled.
            Assert.Equal(new object[] { "ALT", "Elektro" }, new[] { "ZusatzFeld9", "ZusatzFeld10" }.Select(s => Wert(s, "MXT-2")));
        }
    }
}
