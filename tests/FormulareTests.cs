/*
 * These tests cover the small forms. The QR and OCR forms are fed picture files through
 * BildAuswerten, the help form is opened without a browser, and the update forms show modal
 * dialogs. Each dialog is answered by a WelleNiaTests.KlickeImDialog call registered before it
 * opens. Ergebnis reads a form's result from its only TextBox.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DMS_Server;
using Garlevex;
using Newtonsoft.Json.Linq;
using QRCoder;
using Xunit;
using static Tests.WelleNiaTests;

namespace Tests
{
    /// <summary>Die kleinen Fenster des Hauptprogramms: QR-Code, OCR, Hilfe, Update.</summary>
    public class FormulareTests
    {
        /// <summary>
        /// Assumes the form has exactly one TextBox; Single throws otherwise.
        /// </summary>
        private static string Ergebnis(Form frm) => Alle(frm).OfType<TextBox>().Single().Text;

        [Fact]
        public void QR_Code_aus_einem_Bild_und_Schliessen_gibt_die_Sperre_frei()
        {
            string ordner = TestBasis.NeuerOrdner("qr");
            string qr = Path.Combine(ordner, "qr.png");
            // QRCoder builds the code at error correction level M with 5 pixels per module and
            // writes it as PNG. The text contains a non-ASCII letter, which the decoder must keep.
            using (var generator = new QRCodeGenerator())
            using (QRCodeData daten = generator.CreateQrCode("https://dms.example/beleg/4711?kunde=Müller", QRCodeGenerator.ECCLevel.M))
                File.WriteAllBytes(qr, new PngByteQRCode(daten).GetGraphic(5));

            MainVars.GetQRCodeOpen = true; // wie BtnQRScan_Click
            var frm = new FrmGetQRCode();
            frm.Show();
            frm.BildAuswerten(qr);
            Assert.Equal("https://dms.example/beleg/4711?kunde=Müller", Ergebnis(frm));

            // This picture has drawn text but no code, so the form must show its not-found
            // message.
            frm.BildAuswerten(OcrTests.ZeichneBild(ordner, "ohne", "Kein Code hier"));
            Assert.Equal("Kein QR-Code gefunden.", Ergebnis(frm));

            frm.Close();
            // Closing the form must reset the flag set above.
            Assert.False(MainVars.GetQRCodeOpen);
        }

        [Fact]
        public void OCR_Text_aus_einem_Bild_und_Schliessen_gibt_die_Sperre_frei()
        {
            string bild = OcrTests.ZeichneBild(TestBasis.NeuerOrdner("ocr-form"), "beleg", "Rechnung Garten");

            MainVars.ExtractFromPictureOpen = true; // wie BtnOCRScan_Click
            var frm = new FrmExtractFromPicture();
            frm.Show();
            frm.BildAuswerten(bild);
            Assert.Contains("Rechnung Garten", Ergebnis(frm));

            frm.Close();
            Assert.False(MainVars.ExtractFromPictureOpen);
        }

        [Fact]
        public void Hilfe_ohne_Browser_zeigt_die_Adresse()
        {
            // Hier gibt es weder xdg-open noch einen Browser: das Fenster zeigt die Adresse zum Kopieren.
            FrmHelp.ShowHelpForm("https://help.example/pages/start.php");
            // The form is looked up among the open forms because ShowHelpForm returns nothing to
            // the test.
            Form frm = Application.OpenForms.OfType<FrmHelp>().Single();
            Assert.Equal("https://help.example/pages/start.php", Ergebnis(frm));
            frm.Close();
        }

        [Fact]
        public void Update_zeigt_die_Versionen_und_Spaeter_gibt_Cancel()
        {
            // The update info has no downloadUrl; the dynamic JObject is passed straight to
            // ShowUpdateForm.
            dynamic info = JObject.Parse("{ \"latestVersion\": \"9.1.0\", \"releaseNotes\": [\"Neu: QR-Code lesen\", \"Behoben: Hilfe\"] }");
            string[] texte = null;
            string status = null;
            // The callback runs while the dialog is open. It collects every control text, clicks
            // the update button and reads LblStatus; its findings are checked only after
            // ShowUpdateForm returns Cancel for "Später".
            KlickeImDialog("Später", dlg =>
            {
                texte = Alle(dlg).Select(c => c.Text).ToArray();
                // Ohne downloadUrl lädt "Jetzt aktualisieren" nichts, das Fenster bleibt offen.
                Alle(dlg).OfType<Button>().Single(b => b.Text == "Jetzt aktualisieren").PerformClick();
                status = Alle(dlg).OfType<Label>().Single(l => l.Name == "LblStatus").Text;
            });
            var checker = new UpdateChecker();

            Assert.Equal(DialogResult.Cancel, checker.ShowUpdateForm(info, checker));
            Assert.Contains("Installierte Version: " + Application.ProductVersion, texte);
            Assert.Contains("Neue Version: 9.1.0", texte);
            // Both release notes must appear joined by Environment.NewLine in one control.
            Assert.Contains("Neu: QR-Code lesen" + Environment.NewLine + "Behoben: Hilfe", texte);
            Assert.Contains("downloadUrl", status);
        }

        /// <summary>
        /// The FileShare.None stream holds the error log exclusively for the whole check; the check
        /// must still finish with NoUpdateFound rather than throw.
        /// </summary>
        [Fact]
        public void Update_Pruefung_ohne_Server_bei_gesperrtem_Fehlerlog_findet_kein_Update()
        {
            // Die Update-Adresse ist hier nicht erreichbar; der Fehler kommt ins ErrorLog.txt im Temp-Ordner, das gesperrt ist.
            using (new FileStream(Path.Combine(Path.GetTempPath(), "ErrorLog.txt"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None))
                Assert.Equal(UpdateChecker.UpdateCheckResult.NoUpdateFound, new UpdateChecker().CheckForUpdateAsync().GetAwaiter().GetResult());
        }

        [Fact]
        public void Jetzt_aktualisieren_laedt_und_startet_das_Setup()
        {
            // Das "Setup" ist ein kleines Programm (die Ersatz-Dienste: ohne Argumente zeigen sie nur ihren Aufruf).
            string name = "dms-setup-" + Guid.NewGuid().ToString("N").Substring(0, 8) + ".exe";
            // The eight-character random part keeps the downloaded copy in the temp folder from
            // colliding with earlier runs. The source file's file URI serves as downloadUrl.
            string quelle = Path.Combine(TestBasis.NeuerOrdner("update"), name);
            File.Copy(typeof(Dienste.SmtpEmpfaenger).Assembly.Location, quelle);
            string geladen = Path.Combine(Path.GetTempPath(), name);

            var frm = new FrmUpdate();
            frm.SetUpdateInfo(JObject.Parse("{ \"latestVersion\": \"9.1.0\", \"downloadUrl\": \"" + new Uri(quelle).AbsoluteUri + "\" }"));
            bool fertig = false;
            frm.UpdateCompleted += (s, e) => fertig = true;
            // Registered before ShowDialog so the button is clicked once the dialog is up; the
            // test expects a download, UpdateCompleted, SetupStarted and DialogResult.OK.
            KlickeImDialog("Jetzt aktualisieren");
            try
            {
                Assert.Equal(DialogResult.OK, frm.ShowDialog());
                Assert.True(fertig);
                Assert.True(UpdateChecker.SetupStarted);
                // The file downloaded to the temp folder must keep the source file's name and
                // equal it byte for byte.
                Assert.Equal(File.ReadAllBytes(quelle), File.ReadAllBytes(geladen));
            }
            finally
            {
                // The downloaded copy is deleted even if an assertion fails.
                File.Delete(geladen);
            }
        }
    }
}
