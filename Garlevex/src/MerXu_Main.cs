/*
 * Builds an Excel upload file from the AFS article table over ODBC, compares the program's own
 * prices with offers from a JSON web API in a semicolon CSV, and writes product IDs and categories
 * from that API back into AFS fields. Export_To_merXu reads all price tiers with Staffeln first,
 * then streams the articles one row at a time. The price comparison expects WriteSingleLineHeader
 * first, then one Get_merXu_Preis call per article, then Convert_CSV_to_Excel. Both API methods go
 * through Abfragen and its single static HttpClient.
 */
using System;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using OfficeOpenXml;

namespace Garlevex
{
    /// <summary>
    /// merXu: die Import-Datei aus den AFS-Artikeln, der Preisvergleich mit merXu und das Einlesen der merXu-Produkte
    /// in die AFS-Zusatzfelder. Die Schnittstelle steht in [merXu] URL und ApiKey (mit MyFunctions.Encrypt geschützt);
    /// [merXu] ZusatzFeldName1 nimmt die Produkt-ID auf, ZusatzFeldName2 die Kategorie.
    /// </summary>
    public class MerXu_Main
    {
        /// <summary>
        /// One client serves the whole process and is never disposed. Each request puts its
        /// Authorization header on its own message, not on the client.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>Der Ordner der merXu-Dateien: Dokumente\&lt;PKtFolderName&gt;\merXu (wird angelegt).</summary>
        public static string MerXuFolder()
        {
            // Personal is the user's Documents folder. CreateDirectory does nothing when the
            // folder already exists, so the method can be called repeatedly.
            string ordner = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), MyFunctions.PKtFolderName, "merXu");
            Directory.CreateDirectory(ordner);
            return ordner;
        }

        /// <summary>
        /// Schreibt die Import-Datei für merXu (merXu_Import.xlsx im merXu-Ordner) mit allen Internet-Artikeln des
        /// Mandanten, wie sie der Preisvergleich wählt; mit nurMitBild nur die mit Bild1. Gibt den Pfad zurück,
        /// "" bei einem Fehler.
        /// </summary>
        public static string Export_To_merXu(bool nurMitBild)
        {
            string connectionString = AFS.Create_AFS_ConnectionStrg();
            if (connectionString == "") return "";
            // These int.Parse calls sit before the try, so a setting that is not a number throws
            // to the caller instead of being logged. Type 0 selects bracket-quoted identifiers,
            // and any other value selects backtick-quoted ones.
            int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            string bild = nurMitBild ? " AND COALESCE(Bild1,'') <> ''" : "";
            // The ? is a positional ODBC parameter, filled below with the Mandant value. The
            // optional Bild1 filter is appended before ORDER BY, so it becomes part of the WHERE
            // clause.
            string query = (type == 0
                ? "SELECT * FROM [artikel] WHERE [Mandant] = ? AND COALESCE([Artikelnummer],'') <> '' AND COALESCE([Hersteller],'') <> '' AND [VK1] > 0 AND COALESCE([Internet],0) = 1 AND COALESCE([Art],0) = 0 AND [Warengruppe] > 1 AND [Warengruppe] < 9999"
                : "SELECT * FROM `artikel` WHERE `Mandant` = ? AND COALESCE(`Artikelnummer`,'') <> '' AND COALESCE(`Hersteller`,'') <> '' AND `VK1` > 0 AND COALESCE(`Internet`,0) = 1 AND COALESCE(`Art`,0) = 0 AND `Warengruppe` > 1 AND `Warengruppe` < 9999")
                + bild + " ORDER BY Artikelnummer";
            string datei = Path.Combine(MerXuFolder(), "merXu_Import.xlsx");
            string[] kopf = { "Artikelnummer", "EAN", "Hersteller", "Bezeichnung", "Beschreibung", "Preis", "Staffel 1 ab", "Staffel 1 Preis",
                "Staffel 2 ab", "Staffel 2 Preis", "Bestand", "Nettogewicht", "Bruttogewicht", "Bilder", "merXu Produkt-ID", "Kategorie" };
            // An empty field name leaves its column null. A name that matches no column in the
            // result makes reader[...] throw, and the whole export returns "".
            string feldID = MyFunctions.MerXuZusatzFeldName1;
            string feldKategorie = MyFunctions.Get_InI("merXu", "ZusatzFeldName2", "", "");
            try
            {
                // A file that cannot be removed, for example one still open elsewhere, stops the
                // export before anything is written.
                if (!FileSystem.SafeFileDelete(datei)) return "";
                using (var package = new ExcelPackage(new FileInfo(datei)))
                using (var con = new OdbcConnection(connectionString))
                using (var cmd = new OdbcCommand(query, con))
                {
                    ExcelWorksheet blatt = package.Workbook.Worksheets.Add("merXu");
                    for (int i = 0; i < kopf.Length; i++) blatt.Cells[1, i + 1].Value = kopf[i];
                    blatt.Row(1).Style.Font.Bold = true;
                    cmd.Parameters.Add(new OdbcParameter("Mandant", mandant));
                    con.Open();
                    // The tier query runs to the end and its reader closes before the article
                    // reader opens, so both queries use the one connection in turn.
                    Dictionary<string, List<object>> staffeln = Staffeln(con, type);
                    int row = 1;
                    using (OdbcDataReader reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            row++;
                            // The key is the article ID as text, the same ToString form that
                            // Staffeln uses. An article without tiers gets null here.
                            staffeln.TryGetValue(reader["Artikel"].ToString(), out List<object> staffel);
                            // Padding with four nulls makes sure indexes 0 to 3 exist. Two tiers
                            // give 8 entries, and only the first 4 are used. One tier gives Menge,
                            // Preis, null, null. No tiers give four nulls.
                            staffel = (staffel ?? new List<object>()).Concat(new object[4]).ToList();
                            // The order must match kopf column for column. The price column takes
                            // VK2, the same price level as the tiers.
                            object[] werte = { reader["Artikelnummer"], reader["EANNummer"], reader["Hersteller"], reader["Bezeichnung"], reader["Werbetext1"], reader["VK2"],
                                staffel[0], staffel[1], staffel[2], staffel[3], reader["Bestand"], reader["Nettogewicht"], reader["Bruttogewicht"],
                                AFS.GetImageUrls(reader, 1, 11), feldID == "" ? null : reader[feldID], feldKategorie == "" ? null : reader[feldKategorie] };
                            // DBNull becomes null, so a database NULL leaves the cell empty.
                            for (int i = 0; i < werte.Length; i++) blatt.Cells[row, i + 1].Value = werte[i] is DBNull ? null : werte[i];
                        }
                    }
                    package.Save();
                }
                // Only reached after Save, so a returned path always points at a complete file.
                return datei;
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Export_To_merXu");
                return "";
            }
        }

        // Die ersten zwei VK2-Staffeln jedes Artikels (Menge, Preis, Menge, Preis), nach Artikel-ID.
        private static Dictionary<string, List<object>> Staffeln(OdbcConnection con, int type)
        {
            var staffeln = new Dictionary<string, List<object>>();
            string query = type == 0
                ? "SELECT [Artikel], [Menge], [Preis] FROM [vk_staffel] WHERE [VK] = 2 ORDER BY [Artikel], [Menge]"
                : "SELECT `Artikel`, `Menge`, `Preis` FROM `vk_staffel` WHERE `VK` = 2 ORDER BY `Artikel`, `Menge`";
            using (var cmd = new OdbcCommand(query, con))
            using (OdbcDataReader reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    string artikel = reader["Artikel"].ToString();
                    // The new list is stored in the dictionary and held in werte in the same step,
                    // so later rows of the same article extend it.
                    if (!staffeln.TryGetValue(artikel, out List<object> werte)) staffeln[artikel] = werte = new List<object>();
                    // Rows come sorted by article and quantity, so the first two rows of an
                    // article are its two smallest quantities. For example, tiers at 10, 50 and
                    // 100 pieces keep 10 and 50 with their prices and drop 100.
                    if (werte.Count < 4) werte.AddRange(new[] { reader["Menge"], reader["Preis"] });
                }
            }
            return staffeln;
        }

        /// <summary>Legt die CSV-Datei des Preisvergleichs mit ihrer Kopfzeile neu an.</summary>
        public static void WriteSingleLineHeader(string file)
        {
            // Overwrites any existing file, which starts a new comparison. The five columns match
            // the values Get_merXu_Preis appends.
            File.WriteAllText(file, "Artikelnummer;Niedrigster Preis;merXu Preis;Differenz;merXu Produkt-ID" + Environment.NewLine, Encoding.UTF8);
        }

        /// <summary>Schreibt die CSV-Datei (Trenner ';') als .xlsx mit demselben Namen daneben.</summary>
        public static void Convert_CSV_to_Excel(string csvFile)
        {
            string xlsx = Path.ChangeExtension(csvFile, ".xlsx");
            // EPPlus opens an existing file as a package, so deleting the file first makes sure a
            // fresh workbook is built.
            FileSystem.SafeFileDelete(xlsx);
            using (var package = new ExcelPackage(new FileInfo(xlsx)))
            {
                ExcelWorksheet blatt = package.Workbook.Worksheets.Add("merXu Preise");
                // Without a CSV the sheet stays empty, but the .xlsx is still saved.
                if (File.Exists(csvFile))
                {
                    // Parsing with the current culture matches how Get_merXu_Preis formats its
                    // numbers. The ';' delimiter keeps a comma used as decimal separator from
                    // splitting a field.
                    var format = new ExcelTextFormat { Delimiter = ';', EOL = Environment.NewLine, Culture = CultureInfo.CurrentCulture, Encoding = Encoding.UTF8 };
                    blatt.Cells["A1"].LoadFromText(File.ReadAllText(csvFile, Encoding.UTF8), format);
                    blatt.Row(1).Style.Font.Bold = true;
                }
                package.Save();
            }
        }

        /// <summary>
        /// Fragt die merXu-Angebote zur Artikelnummer ab und hängt eine Zeile an die CSV-Datei: Artikelnummer, der
        /// niedrigste eigene Preis (vk2), der niedrigste merXu-Preis, die Differenz und die merXu Produkt-ID.
        /// Gibt 1 zurück, wenn ein merXu-Preis gefunden wurde, sonst 0.
        /// </summary>
        public async Task<int> Get_merXu_Preis(string artikelnummer, string vk2, string file)
        {
            // These stay empty, so their CSV columns are blank when no offer is found or the
            // request fails.
            string merXuPreis = "", differenz = "", produktID = "";
            int rc = 0;
            try
            {
                // Abfragen throws on a missing URL, an HTTP error status or a body that is not an
                // array. Every one of these ends in the catch, and a line is still appended.
                JArray produkte = await Abfragen("products?sku=" + Uri.EscapeDataString(artikelnummer));
                // Each offer is paired with the ID of its product. Products without an offers
                // array add nothing. An offer without a price makes the cast throw, which drops
                // the whole article into the catch.
                var angebote = produkte.SelectMany(p => p["offers"] ?? new JArray(), (p, o) => new { id = (string)p["id"], preis = (double)o["price"] }).ToList();
                if (angebote.Count > 0)
                {
                    // The lowest price wins across all products returned for the SKU. OrderBy is
                    // stable, so on equal prices the first offer in list order is kept.
                    var billigstes = angebote.OrderBy(a => a.preis).First();
                    merXuPreis = billigstes.preis.ToString("0.00");
                    produktID = billigstes.id;
                    // Both parsing vk2 and ToString("0.00") use the current culture. For example,
                    // with a comma culture, vk2 "12,50" and an offer at 11.90 give "11,90" and a
                    // difference of "0,60"; a negative difference means the own price is lower. If
                    // vk2 does not parse, the difference stays blank but rc is still 1.
                    if (double.TryParse(vk2, NumberStyles.Any, CultureInfo.CurrentCulture, out double eigener))
                        differenz = (eigener - billigstes.preis).ToString("0.00");
                    rc = 1;
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(artikelnummer + ": " + ex.Message, "Get_merXu_Preis");
            }
            // This sits outside the try, so each article appends exactly one line even after an
            // error. An exception from the append itself reaches the caller.
            File.AppendAllText(file, string.Join(";", artikelnummer, vk2, merXuPreis, differenz, produktID) + Environment.NewLine, Encoding.UTF8);
            return rc;
        }

        /// <summary>
        /// Liest alle merXu-Produkte und schreibt die Produkt-ID in das Zusatzfeld [merXu] ZusatzFeldName1 (nur wo es leer
        /// ist) und die Kategorie in ZusatzFeldName2 der Artikel mit derselben Artikelnummer (sku), bei Produkten ohne sku der
        /// mit derselben EAN-Nummer. Gibt die Zahl der eingelesenen Produkte zurück.
        /// </summary>
        public async Task<int> GetProducts()
        {
            int count = 0;
            try
            {
                // The whole product list comes in one request. Any failure here or in the loop
                // ends in the catch, which returns the count reached so far.
                JArray produkte = await Abfragen("products");
                string feldKategorie = MyFunctions.Get_InI("merXu", "ZusatzFeldName2", "", "");
                foreach (JToken produkt in produkte)
                {
                    // A missing or null sku becomes "", which makes the EAN the match key.
                    // Products with neither value are skipped and not counted.
                    string sku = (string)produkt["sku"] ?? "";
                    string feld = sku != "" ? "Artikelnummer" : "EANNummer";
                    string wert = sku != "" ? sku : (string)produkt["ean"] ?? "";
                    if (wert == "") continue;
                    // The database updates run on a pool thread, but each one is awaited before
                    // the next product starts, so they never overlap.
                    await Task.Run(() =>
                    {
                        AFS.Update_merXu_ProductID_in_AFS(feld, wert, (string)produkt["id"]);
                        AFS.Update_merXu_Zusatzfelder_in_AFS(feld, wert, feldKategorie, (string)produkt["category"]);
                    });
                    // Counts products handed to the updates, not the AFS rows that actually
                    // changed.
                    count++;
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "GetProducts");
            }
            return count;
        }

        // GET auf die merXu-Schnittstelle ([merXu] URL) mit dem Schlüssel als Bearer-Token; die Antwort ist eine JSON-Liste.
        private static async Task<JArray> Abfragen(string pfad)
        {
            string url = MyFunctions.Get_InI("merXu", "URL", "", "");
            // The URL check comes before the key is read or decrypted, so a missing URL fails
            // first.
            if (url == "") throw new InvalidOperationException("[merXu] URL ist nicht eingerichtet");
            string schluessel = MyFunctions.Decrypt(MyFunctions.Get_InI("merXu", "ApiKey", "", ""));
            using (var anfrage = new HttpRequestMessage(HttpMethod.Get, MyFunctions.AddSlash(url) + pfad))
            {
                anfrage.Headers.Authorization = new AuthenticationHeaderValue("Bearer", schluessel);
                // Without ConfigureAwait, continuations resume on the caller's context when it has
                // one.
                using (HttpResponseMessage antwort = await client.SendAsync(anfrage))
                {
                    string text = await antwort.Content.ReadAsStringAsync();
                    // The message carries the status code and the response body, which the callers
                    // write to the log.
                    if (!antwort.IsSuccessStatusCode) throw new HttpRequestException((int)antwort.StatusCode + " " + text);
                    // Throws when the body is JSON but not an array, for example an error object
                    // sent with a success status.
                    return JArray.Parse(text);
                }
            }
        }
    }
}
