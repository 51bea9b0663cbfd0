/*
 * Runs AFS.Umsatzsteuer_Identifikationsnummer against a UstIdDienst on a local port and, in the
 * first test, against an SMTP receiver that writes mails into a folder. Einrichten clears and
 * refills the address rows of one dedicated Mandant in the afs database and writes the UstIDCheck
 * settings. It must therefore run before the check and before Bericht, which reads the result
 * folder from those settings. The tests then inspect the filed proof files, the dokument rows,
 * both HTML reports, the sent mails and the next execution date. Dispose resets the shared
 * settings afterwards.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Dienste;
using Garlevex;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Die USt-IdNr-Prüfung (AFS.Umsatzsteuer_Identifikationsnummer) gegen den Ersatz-Bestätigungsdienst und den
    /// SMTP-Empfänger; die Kunden stehen unter einem eigenen Mandanten in der Ersatz-Datenbank afs.
    /// </summary>
    public class UstIdPruefungTests : IDisposable
    {
        /// <summary>
        /// Every row these tests create carries this Mandant, so the rows can be deleted as a group
        /// without touching other data in afs.
        /// </summary>
        private const int Mandant = 961;
        /// <summary>
        /// These entries are handed to UstIdDienst, with fields separated by semicolons in the
        /// order number, company, city, postcode, street. The first is the own number written under
        /// EigeneUStIdNr, and the second matches the company and address inserted for every
        /// customer.
        /// </summary>
        private static readonly string[] Register =
        {
            "DE811111111;Eigene Handels GmbH;Berlin;10115;Hauptstr. 1",
            "ATU12345678;Muster Handel GmbH;Wien;1010;Ringstrasse 5",
        };

        private static string Einrichten(UstIdDienst dienst, string art, params (string nummer, string land, string ustid)[] kunden)
        {
            TestBasis.DatenbankEinstellen();
            // This must follow DatenbankEinstellen, which sets Mandant to 1.
            MyFunctions.Write_INI("AFS-Database", "Mandant", Mandant.ToString());
            // Documents are deleted before addresses because the subquery finds them through their
            // addresses; the reverse order would leave them behind.
            TestBasis.Sql("afs", "DELETE FROM dokument WHERE Adresse IN (SELECT Adresse FROM adressen WHERE Mandant = ?)", Mandant);
            TestBasis.Sql("afs", "DELETE FROM adressen WHERE Mandant = ?", Mandant);
            foreach (var k in kunden)
                TestBasis.Sql("afs", "INSERT INTO adressen (Mandant, Art, Nummer, Firma1, Strasse, Plz, Ort, LandName, EGID) VALUES (?, 0, ?, 'Muster Handel GmbH', 'Ringstrasse 5', '1010', 'Wien', ?, ?)",
                    Mandant, k.nummer, k.land, k.ustid);
            // A fresh folder for each run, so a test can demand that it holds only the files of
            // this run.
            string ablage = TestBasis.NeuerOrdner("ustid-ablage");
            // The test customers use AT and FR, both of which are listed here.
            MyFunctions.Write_INI("UstIDCheck", "Laender", "AT, FR");
            MyFunctions.Write_INI("UstIDCheck", "DocumentenAblage", ablage);
            MyFunctions.Write_INI("UstIDCheck", "Art", art);
            // This folder is also fresh, so any report file that exists must come from this test.
            MyFunctions.Write_INI("UstIDCheck", "ErgebnissPath", TestBasis.NeuerOrdner("ustid-ergebnis"));
            MyFunctions.Write_INI("UstIDCheck", "URL", "http://127.0.0.1:" + dienst.Port + "/evatrRPC");
            MyFunctions.Write_INI("UstIDCheck", "EigeneUStIdNr", "DE811111111");
            // Mail stays off unless a test switches it on after setup.
            MyFunctions.Write_INI("EmailSettings", "Enabled", "0");
            return ablage;
        }

        /// <summary>
        /// xUnit calls this after each test. The settings file is shared with other test classes,
        /// so mail is switched off again and Mandant goes back to 1.
        /// </summary>
        public void Dispose()
        {
            MyFunctions.Write_INI("EmailSettings", "Enabled", "0");
            MyFunctions.Write_INI("AFS-Database", "Mandant", "1");
        }

        /// <summary>
        /// The report name holds the kind and today's date: kind InOrdnung gives
        /// UStIdNr_Prüfung_InOrdnung_, then the date as year_month_day, then .html.
        /// </summary>
        private static string Bericht(string art) => Path.Combine(MyFunctions.Get_InI("UstIDCheck", "ErgebnissPath", ""),
            "UStIdNr_Prüfung_" + art + "_" + DateTime.Now.ToString("yyyy_MM_dd") + ".html");

        [Fact]
        public async Task Pruefung_legt_Nachweis_nur_fuer_gueltige_Nummer_ab_und_meldet_per_Mail()
        {
            string postfach = TestBasis.NeuerOrdner("ustid-mail");
            using (var dienst = new UstIdDienst(0, Register))
            using (TestBasis.MailEinstellen(postfach))
            {
                string ablage = Einrichten(dienst, "PNG",
                    ("U961-1", "AT", "ATU 123 456 78"),   // gültig und im Register
                    ("U961-2", "FR", "FR12345678901"),    // richtig aufgebaut, nicht im Register
                    ("U961-3", "AT", "DE123456789"),      // Länderkennzeichen passt nicht zum Land
                    ("U961-4", "AT", "1"));               // zu kurz
                MyFunctions.Write_INI("UstIDCheck", "EmailReciever", "buchhaltung@localhost");
                MyFunctions.Write_INI("UstIDCheck", "NextExecutionDate", "01.06.2026");
                MyFunctions.Write_INI("EmailSettings", "Enabled", "1");
                await AFS.Umsatzsteuer_Identifikationsnummer();

                string nachweis = Path.Combine(ablage, "U961-1", "U961-1_ustid_" + MyFunctions.GetNextDate() + ".png");
                Assert.True(File.Exists(nachweis));
                // Searching all subfolders proves that only the valid number got a proof file.
                Assert.Equal(new[] { nachweis }, Directory.GetFiles(ablage, "*", SearchOption.AllDirectories));
                var dokumente = TestBasis.Sql("afs", "SELECT a.Nummer, d.Dateiname FROM dokument d JOIN adressen a ON a.Adresse = d.Adresse WHERE a.Mandant = ?", Mandant);
                Assert.Single(dokumente.Rows);
                Assert.Equal("U961-1", dokumente.Rows[0]["Nummer"]);
                // The document row stores the full path of the proof file.
                Assert.Equal(nachweis, dokumente.Rows[0]["Dateiname"]);

                // Reports are compared after HtmlDecode, so characters such as ü may be encoded in
                // the file.
                string inOrdnung = WebUtility.HtmlDecode(File.ReadAllText(Bericht("InOrdnung")));
                string fehlerhaft = WebUtility.HtmlDecode(File.ReadAllText(Bericht("Fehlerhafte")));
                // The number appears in the report without the spaces it was stored with.
                Assert.Contains("<td>U961-1</td><td>AT</td><td>ATU12345678</td><td>Die angefragte USt-IdNr. ist gültig.</td>", inOrdnung);
                Assert.DoesNotContain("U961-2", inOrdnung);
                Assert.DoesNotContain("U961-3", inOrdnung);
                // A well-formed number that is missing from the register gets the service's error
                // code in the report.
                Assert.Contains("<td>U961-2</td><td>FR</td><td>FR12345678901</td><td>USt-IdNr ungültig - ErrorCode: 201", fehlerhaft);
                // Both the DE prefix on an AT customer and the one-character number fail the
                // syntax check.
                Assert.Contains("<td>U961-3</td><td>AT</td><td>DE123456789</td><td>USt-IdNr Syntax falsch</td>", fehlerhaft);
                Assert.Contains("<td>U961-4</td><td>AT</td><td>1</td><td>USt-IdNr Syntax falsch</td>", fehlerhaft);
                Assert.DoesNotContain("U961-1", fehlerhaft);

                // Je Bericht eine Mail an den Empfänger.
                string[] mails = Directory.GetFiles(postfach).Select(File.ReadAllText).ToArray();
                Assert.Equal(2, mails.Length);
                Assert.All(mails, mail => Assert.Contains("To: buchhaltung@localhost", mail));
                // The mail body is compared against the undecoded report text.
                Assert.Contains(mails, mail => mail.Contains(File.ReadAllText(Bericht("InOrdnung"))));
                Assert.Contains(mails, mail => mail.Contains(File.ReadAllText(Bericht("Fehlerhafte"))));

                // Der nächste Termin, so wie der Dienst ihn liest (Service1: DateTime.TryParse, deutsche Schreibweise).
                DateTime heute = DateTime.Now.Date;
                // A run from January through May expects June 1 of the same year, and any later
                // month expects January 1 of the next year. For example, a run in March gives June
                // 1, and a run in August gives January 1 of the following year.
                DateTime erwartet = heute.Month <= 5 ? new DateTime(heute.Year, 6, 1) : new DateTime(heute.Year + 1, 1, 1);
                // The date is parsed with the German culture, the way the service reads it,
                // instead of being compared as a string.
                Assert.True(DateTime.TryParse(MyFunctions.Get_InI("UstIDCheck", "NextExecutionDate", ""), new CultureInfo("de-DE"), DateTimeStyles.None, out DateTime naechster));
                Assert.Equal(erwartet, naechster);
            }
        }

        [Fact]
        public async Task Pdf_Nachweis_und_zweiter_Lauf_fragt_nicht_erneut()
        {
            string nachweis;
            // The service is disposed once the first run ends, so later runs find no service.
            using (var dienst = new UstIdDienst(0, Register))
            {
                string ablage = Einrichten(dienst, "PDF", ("U961-11", "AT", "ATU12345678"));
                nachweis = Path.Combine(ablage, "U961-11", "U961-11_ustid_" + MyFunctions.GetNextDate() + ".pdf");
                await AFS.Umsatzsteuer_Identifikationsnummer();
            }
            // PdfPig reads the words of page 1 to confirm that the proof contains the number.
            using (var pdf = UglyToad.PdfPig.PdfDocument.Open(nachweis))
                Assert.Contains("ATU12345678", pdf.GetPage(1).GetWords().Select(w => w.Text));

            // Der Dienst ist beendet: die schon abgelegte Datei zählt als geprüft, ohne Anfrage und ohne zweite Ablage.
            await AFS.Umsatzsteuer_Identifikationsnummer();
            // With the proof file present, the customer is listed as already checked instead of
            // being queried.
            Assert.Contains("<td>U961-11</td><td>AT</td><td>ATU12345678</td><td>wurde bereits geprüft</td>", WebUtility.HtmlDecode(File.ReadAllText(Bericht("InOrdnung"))));
            // Only a valid customer exists, so neither run may produce an error report.
            Assert.False(File.Exists(Bericht("Fehlerhafte")));
            // There is still one dokument row, because the second run filed nothing new.
            Assert.Single(TestBasis.Sql("afs", "SELECT d.Zaehler FROM dokument d JOIN adressen a ON a.Adresse = d.Adresse WHERE a.Mandant = ?", Mandant).Rows);

            // Ohne Nachweis muss der beendete Dienst gefragt werden: der Lauf scheitert, der Termin bleibt für die Wiederholung.
            File.Delete(nachweis);
            // Once the proof is deleted, the run has to query the stopped service and fails. The
            // test expects the execution date written here to stay unchanged, so the check is
            // retried.
            MyFunctions.Write_INI("UstIDCheck", "NextExecutionDate", "01.06.2026");
            await AFS.Umsatzsteuer_Identifikationsnummer();
            Assert.Equal("01.06.2026", MyFunctions.Get_InI("UstIDCheck", "NextExecutionDate", ""));
        }
    }
}
