/*
 * These tests run the server service end to end and call its scheduled task methods directly. A
 * real mono-service process empties a local inbox, and the tests also cover AFS document filing,
 * the once-a-day cron run, the log-mail timer, tier prices and the hourly address export.
 * LokalerOrdnersatz writes the folder-set file the service reads, and ManagerFormTests reuses it;
 * Warte polls a condition without pumping messages. All tests share the program's INI file and
 * myLokalFolderFile, so several of them switch keys back off in finally blocks or at the end. The
 * database tests call TestBasis.DatenbankEinstellen first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using DMS_Server_Service;
using Garlevex;
using Xunit;

namespace Tests
{
    public class DienstTests
    {
        /// <summary>Ein lokaler Ordnersatz (Eingang, Ausgang, Archiv, Unverarbeitet) in der Datei, die LocalFolder liest.</summary>
        internal static Dictionary<string, string> LokalerOrdnersatz(string basis)
        {
            // Creates the four folders under basis and overwrites myLokalFolderFile with a one-row
            // DMSLocalSettings table. Rows.Add is positional, so the values must follow the column
            // order LocalName, Eingang, Ausgang, Archiv, Unprocessed. The fourth column is called
            // Unprocessed, while the dictionary key is Unverarbeitet. The returned dictionary lets
            // callers address each folder by its German key.
            var ordner = new[] { "Eingang", "Ausgang", "Archiv", "Unverarbeitet" }.ToDictionary(n => n, n => Path.Combine(basis, n));
            foreach (string o in ordner.Values) Directory.CreateDirectory(o);
            var tabelle = new DataTable("DMSLocalSettings");
            foreach (string spalte in new[] { "LocalName", "Eingang", "Ausgang", "Archiv", "Unprocessed" }) tabelle.Columns.Add(spalte);
            tabelle.Rows.Add("Scans", ordner["Eingang"], ordner["Ausgang"], ordner["Archiv"], ordner["Unverarbeitet"]);
            // WriteSchema stores the column definitions with the data, so a plain
            // DataTable.ReadXml, as in the service test below, rebuilds the columns before new
            // rows are appended.
            tabelle.WriteXml(MyFunctions.myLokalFolderFile, XmlWriteMode.WriteSchema);
            return ordner;
        }

        /// <summary>
        /// Checks bedingung at most sekunden * 10 times, 100 ms apart, then evaluates it once more
        /// so the result reflects the state after the last sleep. For example, sekunden = 120
        /// allows up to 1200 sleeps, about two minutes. The condition is called repeatedly and must
        /// not fail when its target is not there yet.
        /// </summary>
        private static bool Warte(Func<bool> bedingung, int sekunden)
        {
            for (int i = 0; i < sekunden * 10 && !bedingung(); i++) Thread.Sleep(100);
            return bedingung();
        }

        /// <summary>
        /// Starts the built service as a background daemon, waits for the inbox to empty, stops it
        /// with SIGTERM through the pid in the lock file, and only then checks the processed files
        /// and the log lines.
        /// </summary>
        [Fact]
        public void Dienst_unter_mono_service_verarbeitet_den_Eingang_und_endet_mit_SIGTERM()
        {
            string basis = TestBasis.NeuerOrdner("dienst");
            var ordner = LokalerOrdnersatz(basis);
            // The inbox receives a generated PDF, which must reach Ausgang with readable text and
            // also land in Archiv. It also receives a text file that must end up in Unverarbeitet.
            File.Copy(OcrTests.ZeichnePdf(basis, "Rechnung Garten"), Path.Combine(ordner["Eingang"], "brief.pdf"));
            File.WriteAllText(Path.Combine(ordner["Eingang"], "notiz.txt"), "kein Dokument");
            // Ein zweiter Ordnersatz, bei dem nur der Eingang eingetragen ist: sein Fehler gehört ins Protokoll.
            var saetze = new DataTable();
            // Reads back the table just written, schema included, and appends a row whose Ausgang,
            // Archiv and Unprocessed values are empty strings. The fax.txt file puts a file into
            // that set's inbox.
            saetze.ReadXml(MyFunctions.myLokalFolderFile);
            string fax = Directory.CreateDirectory(Path.Combine(basis, "Fax")).FullName;
            File.WriteAllText(Path.Combine(fax, "fax.txt"), "Fax");
            saetze.Rows.Add("Fax", fax, "", "", "");
            saetze.WriteXml(MyFunctions.myLokalFolderFile, XmlWriteMode.WriteSchema);
            string lockDatei = Path.Combine(basis, "dienst.lock");
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            // The service log is expected as service-log.txt inside the folder returned for
            // WelviZoFolderName.
            string logDatei = Path.Combine(FileSystem.Create_System_Folder(MyFunctions.WelviZoFolderName), "service-log.txt");

            // -l names the lock file, from which the pid is read later, and -d names the directory
            // holding DMSServerService.exe. The service keeps running after WaitForExit returns,
            // which is why every following check polls.
            Process.Start(new ProcessStartInfo("mono-service", $"-l:{lockDatei} -d:{bin} DMSServerService.exe") { UseShellExecute = false }).WaitForExit();
            // The inbox counts as done only when both files have left it; the 120 seconds leave
            // room for OCR.
            Assert.True(Warte(() => Directory.GetFiles(ordner["Eingang"]).Length == 0, 120));
            // The log is read while the service still runs, but this result is asserted only after
            // the kill, so a missing line never leaves the daemon running.
            bool fehlerProtokolliert = Warte(() => File.ReadAllText(logDatei).Contains("Fehler in WorkerMethod"), 30);
            string pid = File.ReadAllText(lockDatei).Trim();
            Process.Start("kill", "-TERM " + pid).WaitForExit();
            // On Linux a process has a /proc/<pid> directory while it exists, so the directory's
            // disappearance shows that the service has exited after SIGTERM.
            Assert.True(Warte(() => !Directory.Exists("/proc/" + pid), 30));
            Assert.True(fehlerProtokolliert);

            Assert.Contains("Garten", OcrTests.PdfText(File.ReadAllBytes(Path.Combine(ordner["Ausgang"], "brief.pdf"))));
            Assert.True(File.Exists(Path.Combine(ordner["Archiv"], "brief.pdf")));
            Assert.True(File.Exists(Path.Combine(ordner["Unverarbeitet"], "notiz.txt")));
            string log = File.ReadAllText(logDatei);
            // Both lines must appear in the log; "Service stopped" shows that SIGTERM led to an
            // orderly stop.
            Assert.Contains("Service started", log);
            Assert.Contains("Service stopped", log);
        }

        /// <summary>
        /// Sets the AFS inbox, the filing folder and the INI section and key that select the file
        /// name template. Mandant 1 stores that template in Zusatz2 as INI text. The file
        /// 880001_Druck.pdf starts with order number 880001, so it must be filed as
        /// Rechnung_RE-77.pdf with a dokument row. ohne_nummer.pdf carries no number and must stay
        /// in the inbox.
        /// </summary>
        [Fact]
        public void Lokale_AFS_Verarbeitung_legt_das_Dokument_unter_seinem_Auftrag_ab()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mitarbeiter", "5");
            string basis = TestBasis.NeuerOrdner("afs-dokumente");
            MyFunctions.Write_INI("AFS", "DokumentEingang", Path.Combine(basis, "AFS"));
            MyFunctions.Write_INI("AFS", "DokumentAblage", Path.Combine(basis, "Ablage"));
            MyFunctions.Write_INI("AFS", "DateinameAbschnitt", "Dokumente");
            MyFunctions.Write_INI("AFS", "DateinameSchluessel", "Rechnung");
            // Deleting the earlier dokument rows keeps the Single() check below valid on reruns;
            // REPLACE makes the address and order inserts repeatable.
            TestBasis.Sql("afs", "DELETE FROM dokument WHERE Auftrag = 880001");
            TestBasis.Sql("afs", "REPLACE INTO adressen (Adresse, Mandant, Nummer) VALUES (880001, 1, 'K880001')");
            TestBasis.Sql("afs", "REPLACE INTO auftrag (Auftrag, Mandant, Adresse1, Rechnungsnr) VALUES (880001, 1, 880001, 'RE-77')");
            // The upsert writes the template whether or not mandant 1 already exists; the value
            // uses \r\n line breaks.
            TestBasis.Sql("afs", "INSERT INTO mandant (Mandant, Zusatz2) VALUES (1, ?) ON DUPLICATE KEY UPDATE Zusatz2 = VALUES(Zusatz2)",
                "[Dokumente]\r\nRechnung=Rechnung_{auftrag.Rechnungsnr}\r\n");
            Directory.CreateDirectory(Path.Combine(basis, "AFS"));
            File.WriteAllText(Path.Combine(basis, "AFS", "880001_Druck.pdf"), "%PDF-1.4");
            File.WriteAllText(Path.Combine(basis, "AFS", "ohne_nummer.pdf"), "%PDF-1.4");

            // Runs one pass synchronously with an unsignalled ManualResetEvent, so nothing asks
            // the pass to stop.
            MyTasks.Dienst_ProcessAFSFiles(0, 0, new ManualResetEvent(false));

            string ziel = Path.Combine(basis, "Ablage", "Rechnung_RE-77.pdf");
            Assert.True(File.Exists(ziel));
            Assert.True(File.Exists(Path.Combine(basis, "AFS", "ohne_nummer.pdf")));
            DataTable dokumente = TestBasis.Sql("afs", "SELECT Adresse, Dateiname FROM dokument WHERE Auftrag = 880001");
            // The stored Dateiname must be the full target path, and Adresse must come from
            // auftrag.Adresse1 (880001).
            Assert.Equal(ziel, dokumente.Rows.Cast<DataRow>().Single()["Dateiname"]);
            Assert.Equal(880001, Convert.ToInt32(dokumente.Rows[0]["Adresse"]));
        }

        /// <summary>
        /// LetzterLauf set to yesterday makes the cron run due, and Update_Hersteller=1 switches on
        /// the manufacturer update. The article's Bezeichnung contains the listed manufacturer
        /// "Cronmarke", so after the run its Hersteller must read Cronmarke instead of alt.
        /// </summary>
        [Fact]
        public void Cron_laeuft_einmal_am_Tag_mit_den_eingeschalteten_Aufgaben()
        {
            TestBasis.DatenbankEinstellen();
            TestBasis.Sql("afs", "REPLACE INTO artikel (Artikel, Mandant, Artikelnummer, Art, Hersteller, Bezeichnung) VALUES (880101, 1, 'CRON-1', 0, 'alt', 'Akkuschrauber Cronmarke 18V')");
            MyFunctions.Write_INI("AFS", "Hersteller", "Cronmarke;"); // der leere Eintrag hinter dem Trenner ändert nichts
            MyFunctions.Write_INI("Cron", "Update_Hersteller", "1");
            MyFunctions.Write_INI("Cron", "LetzterLauf", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));

            MyTasks.Dienst_ProcessCronOperations(new ManualResetEvent(false));
            Assert.Equal("Cronmarke", TestBasis.Sql("afs", "SELECT Hersteller FROM artikel WHERE Artikel = 880101").Rows[0][0]);
            // The test never writes Import_Artikel, yet it expects the key to read "0" after the
            // run rather than the default "".
            Assert.Equal("0", MyFunctions.Get_InI("Cron", "Import_Artikel", ""));

            // Am selben Tag läuft nichts mehr.
            TestBasis.Sql("afs", "UPDATE artikel SET Hersteller = 'alt' WHERE Artikel = 880101");
            // LetzterLauf is now today, so the second call must leave the reset value 'alt'
            // untouched.
            MyTasks.Dienst_ProcessCronOperations(new ManualResetEvent(false));
            Assert.Equal("alt", TestBasis.Sql("afs", "SELECT Hersteller FROM artikel WHERE Artikel = 880101").Rows[0][0]);
            // Switched off again because later tests read the same INI file.
            MyFunctions.Write_INI("Cron", "Update_Hersteller", "0");
        }

        /// <summary>
        /// Interval 1 with the last delivery three days back makes a mail due. Delivered mails
        /// appear as files in postfach. The private OnTimedEvent handler is called twice by
        /// reflection with null sender and arguments. The first call must send exactly one mail,
        /// and the second must not send another.
        /// </summary>
        [Fact]
        public void Protokoll_Zeitgeber_des_Dienstes_sendet_wenn_faellig_und_dann_nicht_mehr()
        {
            string postfach = TestBasis.NeuerOrdner("dienst-mail");
            using (TestBasis.MailEinstellen(postfach))
            {
                MyFunctions.Write_INI("LoggingSettings", "Interval", "1");
                MyFunctions.Write_INI("LoggingSettings", "LastEmailDeliver", DateTime.Now.AddDays(-3).ToString());
                MyFunctions.Write_INI("LoggingSettings", "EmailReciever", "admin@localhost");
                // A file provider with a 100000-byte limit supplies the service-log.txt that is
                // sent as the attachment; the message gives it content.
                LogManager.AddProvider(new FileLogProvider(Path.Combine(TestBasis.NeuerOrdner("dienst-log"), "service-log.txt"), 100000));
                MyFunctions.AddPurMessage("Eintrag für den Versand");
                try
                {
                    using (var dienst = new Service1())
                    {
                        MethodInfo tick = typeof(Service1).GetMethod("OnTimedEvent", BindingFlags.Instance | BindingFlags.NonPublic);
                        tick.Invoke(dienst, new object[] { null, null });
                        // Das Protokoll geht als Anhang an den Empfänger aus [LoggingSettings].
                        string mail = File.ReadAllText(Directory.GetFiles(postfach).Single());
                        Assert.Contains("To: admin@localhost", mail);
                        Assert.Contains("filename=service-log.txt", mail);
                        tick.Invoke(dienst, new object[] { null, null });
                        Assert.Single(Directory.GetFiles(postfach));
                    }
                }
                finally
                {
                    // Both keys live in the shared INI file, and leaving mail enabled would affect
                    // later tests.
                    MyFunctions.Write_INI("EmailSettings", "Enabled", "0");
                    MyFunctions.Write_INI("LoggingSettings", "Interval", "0");
                }
            }
        }

        /// <summary>
        /// Mandant 881 maps the two extra field names to ZusatzFeld5 and ZusatzFeld6. The article
        /// has two tiers for price list 2: quantity 1 at 10 and quantity 25 at 9. After the tier
        /// job the fields must read "1" and "25", the tier quantities. The hourly job must then
        /// copy the address with Plz 10115 into ivg_adressen.
        /// </summary>
        [Fact]
        public void Staffelpreise_und_stuendlicher_Export_des_Dienstes()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", "881");
            MyFunctions.Write_INI("AFS", "ZusatzFeldName1", "ZusatzFeld5");
            MyFunctions.Write_INI("AFS", "ZusatzFeldName2", "ZusatzFeld6");
            // The tier rows go first, because their subquery finds the articles through Mandant
            // 881 and would match nothing once the articles are deleted.
            TestBasis.Sql("afs", "DELETE FROM vk_staffel WHERE Artikel IN (SELECT Artikel FROM artikel WHERE Mandant = 881)");
            TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = 881");
            TestBasis.Sql("afs", "DELETE FROM adressen WHERE Mandant = 881");
            TestBasis.Sql("internet", "DELETE FROM ivg_adressen WHERE Nummer = 'DIENST-K1'");
            try
            {
                TestBasis.Sql("afs", "INSERT INTO artikel (Mandant, Art, Artikelnummer, VK1, VK2, VK3, Internet) VALUES (881, 0, 'DIENST-ST', 20, 10, 0, 1)");
                // Artikel is assigned by the insert; it is read back to link the tier rows.
                object artikel = TestBasis.Sql("afs", "SELECT Artikel FROM artikel WHERE Mandant = 881").Rows[0][0];
                TestBasis.Sql("afs", "INSERT INTO vk_staffel (Artikel, VK, Menge, Preis) VALUES (?, 2, 1, 10), (?, 2, 25, 9)", artikel, artikel);
                TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Art, Nummer, Plz, VK, `Update`, uid) VALUES (881, 0, 'DIENST-K1', '10115', 2, NOW(), 'uid-dienst')");

                MyTasks.Dienst_ProcessCronStaffelPreise(new ManualResetEvent(false));
                DataRow zeile = TestBasis.Sql("afs", "SELECT ZusatzFeld5, ZusatzFeld6 FROM artikel WHERE Mandant = 881").Rows[0];
                Assert.Equal(("1", "25"), (zeile[0].ToString(), zeile[1].ToString()));

                MyTasks.Dienst_ProcessIntervallOperations(new ManualResetEvent(false));
                Assert.Equal("10115", TestBasis.Sql("internet", "SELECT Plz FROM ivg_adressen WHERE Nummer = 'DIENST-K1'").Rows[0][0]);
            }
            finally
            {
                // Mandant is shared through the INI file and goes back to 1; the copied address is
                // removed from the internet database.
                MyFunctions.Write_INI("AFS-Database", "Mandant", "1");
                TestBasis.Sql("internet", "DELETE FROM ivg_adressen WHERE Nummer = 'DIENST-K1'");
            }
        }
    }
}
