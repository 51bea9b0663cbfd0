using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Garlevex;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    /// <summary>Die SharePoint-Verarbeitung gegen den Ersatz in stubs/SharePoint (eine Site ist ein Ordner, file://).</summary>
    public class SharePointTests
    {
        /// <summary>
        /// Schreibe adds row values by position, so every account row must list Art, URL, user and
        /// password in exactly this order.
        /// </summary>
        private static readonly string[] KontoSpalten = { "Art", "SharePointUrl", "Username", "Passwort" };
        /// <summary>
        /// Folder rows use the same positional rule: processing type, input folder, local output,
        /// SharePoint output, account id.
        /// </summary>
        private static readonly string[] OrdnerSpalten = { "ProcessingType", "SharePointEingang", "Ausgang", "SharePointAusgang", "AccountID" };

        /// <summary>Schreibt eine Einstellungsdatei so, wie die Models sie lesen (DataTable mit Schema).</summary>
        private static void Schreibe(string datei, string tabelle, string[] spalten, params string[][] zeilen)
        {
            var dt = new DataTable(tabelle);
            foreach (string spalte in spalten) dt.Columns.Add(spalte);
            // A row array with more values than there are columns makes Rows.Add throw.
            foreach (string[] zeile in zeilen) dt.Rows.Add(zeile);
            Directory.CreateDirectory(Path.GetDirectoryName(datei));
            // WriteSchema stores the column definitions next to the rows, so the reader gets the
            // same columns back. The directory is created first because WriteXml does not create
            // missing folders.
            dt.WriteXml(datei, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// File names are sorted so the assertions can compare against an exact array, whatever
        /// order the file system lists them in.
        /// </summary>
        private static string[] Namen(string ordner) => Directory.GetFiles(ordner).Select(Path.GetFileName).OrderBy(n => n).ToArray();

        /// <summary>
        /// Import mode is enough to count pages, and opening fails if the output is not a readable
        /// PDF.
        /// </summary>
        private static int Seiten(string datei) => PdfReader.Open(datei, PdfDocumentOpenMode.Import).Pages.Count;

        [Fact]
        public void Datei_im_Eingang_kommt_verarbeitet_in_den_Ausgang_das_Original_ins_Archiv()
        {
            string site = TestBasis.NeuerOrdner("sharepoint-site");
            string eingang = Path.Combine(site, "Dokumente", "Eingang");
            string ausgang = Path.Combine(site, "Dokumente", "Ausgang");
            Directory.CreateDirectory(eingang);
            Directory.CreateDirectory(ausgang);
            OcrTests.ZeichneBild(eingang, "beleg", "Rechnung Garten");
            // This file is not an image, so it is expected to end up in Unverarbeitet instead of
            // being processed.
            System.IO.File.WriteAllText(Path.Combine(eingang, "notiz.txt"), "kein Scan");
            // The only account row holds 1 in its Art column, while the folder below uses
            // AccountID 0. The test still expects the site to be found. The password is stored
            // encrypted.
            Schreibe(MyFunctions.myAccountFile, "SharePointAccounts", KontoSpalten, new[] { "1", "file://" + site, "dms", MyFunctions.Encrypt("geheim") });
            // Eingang relativ zur Site, Ausgang serverrelativ.
            Schreibe(MyFunctions.mySharePointFile, "SharePointFolder", OrdnerSpalten, new[] { "2", "Dokumente/Eingang", "", ausgang, "0" });

            MyTasks.Dienst_ProcessSharePoint(1, 1, null);

            Assert.Equal(new[] { "beleg.pdf" }, Namen(ausgang));
            Assert.Equal(1, Seiten(Path.Combine(ausgang, "beleg.pdf")));
            // The input folder must end up empty. The scan leaves as a PDF plus an archived
            // original, and the text file leaves as unprocessed.
            Assert.Empty(Namen(eingang));
            Assert.Equal(new[] { "beleg.png" }, Namen(Path.Combine(eingang, "Archiv")));
            Assert.Equal(new[] { "notiz.txt" }, Namen(Path.Combine(eingang, "Unverarbeitet")));
        }

        [Fact]
        public void Ordner_nehmen_ihr_Konto_Art_0_legt_lokal_ab_Art_4_verarbeitet_ein_Ergebnis_nicht_noch_einmal()
        {
            string site = TestBasis.NeuerOrdner("sharepoint-site");
            string eingang4 = Path.Combine(site, "Art4");
            string eingang0 = Path.Combine(site, "Art0");
            string lokal = Path.Combine(TestBasis.NeuerOrdner("sharepoint-lokal"), "Ausgang");
            Directory.CreateDirectory(eingang4);
            Directory.CreateDirectory(eingang0);
            OcrTests.ZeichneBild(eingang4, "scan", "Lieferschein Kunde");
            OcrTests.ZeichneBild(eingang0, "scan", "Rechnung Garten");
            // Konto 0 zeigt auf eine Site, die es nicht gibt: die Ordner gehören zu Konto 1.
            Schreibe(MyFunctions.myAccountFile, "SharePointAccounts", KontoSpalten,
                new[] { "0", "file://" + site + "-fehlt", "falsch", "" }, new[] { "1", "file://" + site, "dms", "" });
            // Type 4 has neither a local nor a SharePoint output. Type 0 has only the local path,
            // which the test never creates, so the run is expected to create it.
            Schreibe(MyFunctions.mySharePointFile, "SharePointFolder", OrdnerSpalten,
                new[] { "4", "Art4", "", "", "1" }, new[] { "0", "Art0", lokal, "", "1" });

            MyTasks.Dienst_ProcessSharePoint(1, 1, null);
            // The second run checks the last part of the test name. With type 4 the PDF stays in
            // its input folder, and after this run it must still be the only file there, still
            // with one page, while Archiv holds only the first original.
            MyTasks.Dienst_ProcessSharePoint(1, 1, null);

            Assert.Equal(new[] { "scan.pdf" }, Namen(eingang4));
            Assert.Equal(1, Seiten(Path.Combine(eingang4, "scan.pdf")));
            Assert.Equal(new[] { "scan.png" }, Namen(Path.Combine(eingang4, "Archiv")));
            Assert.Equal(new[] { "scan.pdf" }, Namen(lokal));
            Assert.Empty(Namen(eingang0));
            Assert.Equal(new[] { "scan.png" }, Namen(Path.Combine(eingang0, "Archiv")));
        }

        [Fact]
        public void Eine_nicht_erreichbare_Site_wird_protokolliert_und_der_Schritt_endet()
        {
            string ordner = TestBasis.NeuerOrdner("sharepoint-fehlt");
            string logDatei = Path.Combine(ordner, "log.txt");
            // Logging goes to a file so the message can be searched after the run.
            LogManager.AddProvider(new FileLogProvider(logDatei, 100000));
            string url = "file://" + Path.Combine(ordner, "keine-site");
            Schreibe(MyFunctions.myAccountFile, "SharePointAccounts", KontoSpalten, new[] { "0", url, "dms", "" });
            Schreibe(MyFunctions.mySharePointFile, "SharePointFolder", OrdnerSpalten, new[] { "3", "Dokumente/Eingang", "", "Dokumente/Ausgang", "0" });
            // Collects every value the status event reports, in order.
            var lampe = new List<bool>();
            Action<bool> merken = an => lampe.Add(an);
            MyTasks.OnServer2InfoChanged += merken;
            try
            {
                MyTasks.Dienst_ProcessSharePoint(1, 1, null);
            }
            finally
            {
                // The event is static, so the handler is removed in finally; a leftover handler
                // would keep collecting during later tests.
                MyTasks.OnServer2InfoChanged -= merken;
            }

            // Exactly one switch-on followed by one switch-off is expected: the status is reset
            // even though the site cannot be reached.
            Assert.Equal(new[] { true, false }, lampe);
            // The log line must name both the step and the unreachable URL.
            Assert.Contains(System.IO.File.ReadAllLines(logDatei), z => z.Contains("Dienst_ProcessSharePoint") && z.Contains(url));

            // Ohne Kontodatei werden die Ordner trotzdem gelesen, das fehlende Konto wird protokolliert.
            System.IO.File.Delete(MyFunctions.myAccountFile);
            MyTasks.Dienst_ProcessSharePoint(1, 1, null);
            Assert.Contains(System.IO.File.ReadAllLines(logDatei), z => z.Contains("Kein Konto 0 für Dokumente/Eingang"));
        }
    }
}
