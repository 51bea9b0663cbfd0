/*
 * Exercises the account editor and the two automatic document type editors through their real
 * WinForms controls. Each test shows a form, fills controls looked up by name, clicks buttons and
 * pumps the message loop until list views show the expected rows. A Dialoge instance, created
 * before the form, answers every modal dialog from a timer, so clicks that open message boxes or
 * folder pickers return; the collected message texts are asserted afterwards. The tests change
 * static MainForm state (AutoDocCount, name arrays, accounts) and files on disk, and restore them
 * in finally blocks or by deleting again through the editor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DMS_Server;
using Garlevex;
using Xunit;

namespace Tests
{
    /// <summary>Die Editoren der Konten (FrmAccounts) und der automatischen Dokumenttypen (FrmDMSAuto, FrmDMSAutoTrain).</summary>
    public class AutoDokumenteTests
    {
        /// <summary>
        /// Beantwortet jeden Dialog, solange der Test läuft: Meldungen mit OK (ihr Text wird gesammelt), den
        /// Ordner-Dialog mit dem gewünschten Ordner.
        /// </summary>
        private sealed class Dialoge : IDisposable
        {
            /// <summary>
            /// A WinForms timer ticks on the UI thread. While a modal dialog runs its own message
            /// loop, the tick still fires every 50 ms and can answer that dialog.
            /// </summary>
            private readonly Timer timer = new Timer { Interval = 50 };
            public readonly List<string> Texte = new List<string>();
            public string Ordner;

            public Dialoge()
            {
                timer.Tick += (s, e) =>
                {
                    // The last modal form in the open-forms list is taken as the dialog to answer.
                    // If no modal form is open, the tick does nothing.
                    Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (dlg == null) return;
                    TreeView baum = WelleNiaTests.Alle(dlg).OfType<TreeView>().FirstOrDefault();
                    // Returning here retries on the next tick, 50 ms later, instead of confirming
                    // a folder dialog whose tree is still empty.
                    if (baum != null && (!dlg.Visible || baum.Nodes.Count == 0)) return; // Baum noch nicht gefüllt
                    if (baum != null)
                    {
                        // Mono's Ordner-Dialog: der Baum kennt seinen Dialog, dort steht der gewählte Ordner.
                        var dialog = (FolderBrowserDialog)baum.GetType().GetField("parentDialog", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(baum);
                        // The path is set before OK is clicked, so the caller's dialog returns the
                        // Ordner chosen by the test.
                        dialog.SelectedPath = Ordner;
                    }
                    else
                        Texte.Add(string.Join(" ", WelleNiaTests.Alle(dlg).OfType<Label>().Select(l => l.Text)));
                    // First throws if the dialog has no button with the text OK.
                    WelleNiaTests.Alle(dlg).OfType<Button>().First(b => b.Text == "OK").PerformClick();
                };
                timer.Start();
            }

            /// <summary>
            /// Disposing stops the timer, so it does not keep answering dialogs of later tests.
            /// </summary>
            public void Dispose() => timer.Dispose();
        }

        /// <summary>
        /// Polls every 20 ms and pumps messages in between, so list updates and the dialog timer
        /// can run. After the deadline (10 s by default) the condition is asserted once more, so a
        /// timeout fails the test instead of returning quietly.
        /// </summary>
        private static void Warte(Func<bool> bedingung, int sekunden = 10)
        {
            DateTime ende = DateTime.Now.AddSeconds(sekunden);
            while (!bedingung() && DateTime.Now < ende)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
            Assert.True(bedingung());
        }

        /// <summary>
        /// Searches child controls recursively. Single fails if the name is missing or occurs
        /// twice, and the cast fails on a control of another type.
        /// </summary>
        private static T Feld<T>(Form f, string name) where T : Control => (T)f.Controls.Find(name, true).Single();

        private static void Klick(Form f, string button) => Feld<Button>(f, button).PerformClick();

        /// <summary>
        /// Turns each row into its sub-item texts joined by "=", e.g. item "Rechnung" with sub-item
        /// "Rechnungsnummer" becomes "Rechnung=Rechnungsnummer". Contains on the result compares
        /// whole rows, not substrings.
        /// </summary>
        private static string[] Zeilen(Form f, string liste) =>
            Feld<ListView>(f, liste).Items.Cast<ListViewItem>().Select(i => string.Join("=", i.SubItems.Cast<ListViewItem.ListViewSubItem>().Select(s => s.Text))).ToArray();

        /// <summary>
        /// Clears the in-memory name list and count, then loads the settings as at program start.
        /// The result therefore reflects only what was saved, as one "name/password/type" string
        /// per account.
        /// </summary>
        private static string[] KontenNachDemStart()
        {
            Array.Clear(MainForm._Username, 0, MainForm._Username.Length);
            MainForm._UserCount = 0;
            MyFunctions.Load_MainVars(false);
            return Enumerable.Range(0, MainForm._UserCount).Select(i => MainForm._Username[i] + "/" + MainForm._Password[i] + "/" + MainForm._AccountType[i]).ToArray();
        }

        /// <summary>
        /// Writes an account file holding a single SharePoint row with the given URL, schema
        /// included. The settings folder is created first so the write has a directory to go to.
        /// </summary>
        private static void SharePointKonto(string url)
        {
            var dt = new DataTable("SharePointAccounts");
            foreach (string spalte in new[] { "Art", "SharePointUrl", "Username" }) dt.Columns.Add(spalte);
            dt.Rows.Add("0", url, "dms");
            Directory.CreateDirectory(MyFunctions.SettingsFolder);
            dt.WriteXml(MyFunctions.myAccountFile, XmlWriteMode.WriteSchema);
        }

        [Fact]
        public void Konten_aus_dem_Editor_kommen_beim_Start_zurueck_und_bleiben_beim_Oeffnen_erhalten()
        {
            // Accounts that already exist form the baseline, and the new ones are expected to be
            // appended after them.
            string[] vorher = KontenNachDemStart();
            using (var f = new FrmAccounts())
            {
                f.Show();
                foreach (var (name, passwort, art) in new[] { ("anna-autodoc", "geheim1", "Admin"), ("bernd-autodoc", "pw 2", "Inspector") })
                {
                    Feld<TextBox>(f, "AcUsernametb").Text = name;
                    Feld<TextBox>(f, "AcPasswordtb").Text = passwort;
                    // Setting SelectedItem to a string selects it only if the combo box holds an
                    // equal item.
                    Feld<ComboBox>(f, "AcAccountTypetb").SelectedItem = art;
                    Klick(f, "AddAccountbtn");
                }
                // Waits for the second name, the last one added.
                Warte(() => Zeilen(f, "Accountlist").Contains("bernd-autodoc"));
            }

            // Both accounts must come back in order after the existing ones, including the space
            // in "pw 2", which shows the editor saved them.
            Assert.Equal(vorher.Concat(new[] { "anna-autodoc/geheim1/Admin", "bernd-autodoc/pw 2/Inspector" }), KontenNachDemStart());

            // Das Öffnen schreibt die Datei neu, mit den geladenen Konten; gelöscht wird das gewählte.
            using (var f = new FrmAccounts())
            {
                f.Show();
                Warte(() => Zeilen(f, "Accountlist").Contains("anna-autodoc"));
                // Index vorher.Length is the first row after the existing accounts, which here is
                // anna-autodoc.
                Feld<ListView>(f, "Accountlist").Items[vorher.Length].Selected = true;
                Klick(f, "DeleteAccountbtn");
                Warte(() => !Zeilen(f, "Accountlist").Contains("anna-autodoc"));
            }
            // Only bernd-autodoc remains appended, so the delete was saved too.
            Assert.Equal(vorher.Concat(new[] { "bernd-autodoc/pw 2/Inspector" }), KontenNachDemStart());

            // Aufräumen, ebenso im Editor.
            using (var f = new FrmAccounts())
            {
                f.Show();
                Warte(() => Zeilen(f, "Accountlist").Contains("bernd-autodoc"));
                Feld<ListView>(f, "Accountlist").Items[vorher.Length].Selected = true;
                Klick(f, "DeleteAccountbtn");
                Warte(() => !Zeilen(f, "Accountlist").Contains("bernd-autodoc"));
            }
            // After the second delete the account list equals the baseline again.
            Assert.Equal(vorher, KontenNachDemStart());
        }

        [Fact]
        public void Dokumenttyp_wird_gelistet_und_im_gelesenen_Bild_erkannt()
        {
            // Registers a type directly at the next free index. Resetting AutoDocCount in finally
            // hides the entry again.
            int anzahl = MainForm.AutoDocCount;
            MainForm.DocumentTypeNames[anzahl] = "Rechnung";
            MainForm.WordsCollectionNames[anzahl] = "Rechnungsnummer";
            MainForm.AutoDocCount++;
            // Das Bild, das "Convert" liest (Pictures/Train/scimg.png), in einem eigenen Bilder-Ordner.
            string bilder = Environment.GetEnvironmentVariable("XDG_PICTURES_DIR");
            Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", TestBasis.NeuerOrdner("autodoc-bilder"));
            string train = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Train");
            Directory.CreateDirectory(train);
            try
            {
                // The drawn text contains "Mahnung" but not "Rechnungsnummer".
                OcrTests.ZeichneBild(train, "scimg", "Zweite Mahnung");
                using (var dialoge = new Dialoge())
                using (var f = new FrmDMSAuto())
                {
                    f.Show();
                    // The pre-registered type appears once the form has loaded its list.
                    Warte(() => Zeilen(f, "AutoDocList").Contains("Rechnung=Rechnungsnummer"));

                    Feld<ComboBox>(f, "DocumentTypesbox").Text = "Mahnung";
                    Feld<RichTextBox>(f, "WordsCollectiontb").Text = "Mahnung";
                    Klick(f, "AddAutoDocbtn");
                    Warte(() => Zeilen(f, "AutoDocList").Contains("Mahnung=Mahnung"));

                    // Recognition reads scimg.png. Its result box is answered by Dialoge, and the
                    // text shows that only Mahnung matched.
                    Klick(f, "Button10");
                    Assert.Contains("DMS Server This Document is: Mahnung", dialoge.Texte);
                    Assert.DoesNotContain(dialoge.Texte, t => t.Contains("This Document is: Rechnung"));
                }
            }
            finally
            {
                // Runs even when an assertion fails, so later tests see the original count and
                // pictures folder.
                MainForm.AutoDocCount = anzahl;
                Environment.SetEnvironmentVariable("XDG_PICTURES_DIR", bilder);
            }
        }

        [Fact]
        public void Update_prueft_die_Site_des_Kontos()
        {
            string site = TestBasis.NeuerOrdner("autodoc-site");
            using (var dialoge = new Dialoge())
            using (var f = new FrmDMSAuto())
            {
                f.Show();
                var typen = Feld<ComboBox>(f, "DocumentTypesbox");
                int vorher = typen.Items.Count;

                // The account file is rewritten before each click, so Button8 reads the URL
                // written just before it.
                SharePointKonto("file://" + site);
                Klick(f, "Button8");
                Assert.Empty(dialoge.Texte);
                // A reachable site adds five entries and opens no dialog.
                Assert.Equal(vorher + 5, typen.Items.Count);

                SharePointKonto("file://" + site + "-fehlt");
                // The WebException escapes the click directly, with the site URL in its message.
                // The item count stays unchanged, so nothing is added for an unreachable site.
                Assert.Equal("Die Site file://" + site + "-fehlt ist nicht erreichbar.", Assert.Throws<System.Net.WebException>(() => Klick(f, "Button8")).Message);
                Assert.Equal(vorher + 5, typen.Items.Count);
            }
        }

        [Fact]
        public void Training_sammelt_die_Woerter_vergleicht_Strukturen_und_speichert_Typ_und_Begriffe()
        {
            string ordner = TestBasis.NeuerOrdner("autodoc-train");
            OcrTests.ZeichneBild(ordner, "rechnung", "Rechnung IBAN DE12 3456 Betrag");
            // The PDF is renamed to a name with two dots.
            File.Move(OcrTests.ZeichnePdf(TestBasis.NeuerOrdner("autodoc-pdf"), "Rechnung Nummer 7 Kunde"), Path.Combine(ordner, "zweite.rechnung.pdf"));
            // Mehr als 100 verschiedene Wörter (die Zahlen 1000 bis 1119) und eine Datei, die kein Dokument ist.
            using (var bmp = new System.Drawing.Bitmap(1400, 800))
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                // Draws the 120 numbers 1000 to 1119, which pushes the word list above 100 rows.
                g.DrawString(string.Join(" ", Enumerable.Range(1000, 120)), new System.Drawing.Font("DejaVu Sans", 40, System.Drawing.GraphicsUnit.Pixel), System.Drawing.Brushes.Black, new System.Drawing.RectangleF(40, 40, 1320, 720));
                bmp.Save(Path.Combine(ordner, "zahlen.png"));
            }
            File.WriteAllBytes(Path.Combine(ordner, "Thumbs.db"), new byte[] { 1, 2, 3, 4, 5 });
            string vorlagen = Path.Combine(Path.GetDirectoryName(typeof(FrmDMSAutoTrain).Assembly.Location), "Template");
            Directory.CreateDirectory(vorlagen);
            // Template files sit in the Template folder beside the assembly. The form lists them
            // under their names without extension.
            File.WriteAllText(Path.Combine(vorlagen, "autodoc-iban.txt"), "word iban\ncheck 2\nresult 0 == length 4\nresult 1 == contains.number\nexecute\n");
            // Das Wort nach "rechnung" ("iban" oder "nummer") enthält keine Ziffer: die Struktur passt nicht.
            File.WriteAllText(Path.Combine(vorlagen, "autodoc-nummer.txt"), "word rechnung\ncheck 1\nresult 0 == contains.number\nexecute\n");
            // Das letzte Wort der Liste ("betrag" oder "kunde") hat kein Wort dahinter: der Wert ist leer.
            File.WriteAllText(Path.Combine(vorlagen, "autodoc-ende.txt"), "word betrag,kunde\ncheck 1\nexecute\n");
            int anzahl = MainForm.AutoDocCount;
            try
            {
                using (var dialoge = new Dialoge { Ordner = ordner })
                using (var f = new FrmDMSAutoTrain())
                {
                    f.Show();
                    // Dialoge answers the folder picker with ordner.
                    Klick(f, "TrainSelectFolderbtn");
                    Assert.Equal("Anzahl: 4", Feld<Label>(f, "TrainFilelbl").Text);

                    Klick(f, "Trainbtn");
                    // Training can take long, so up to 120 s are allowed.
                    Warte(() => Zeilen(f, "AutoTrainlist").Length > 0, 120);
                    string[] woerter = Zeilen(f, "AutoTrainlist");
                    // Rows are "word=count". Words are lowercased, and "rechnung" occurs in both
                    // documents.
                    Assert.Contains("rechnung=2", woerter);
                    Assert.Contains("iban=1", woerter);
                    Assert.Contains("kunde=1", woerter);
                    // No row may have an empty word.
                    Assert.DoesNotContain(woerter, w => w.StartsWith("="));
                    Assert.True(woerter.Length > 100);

                    // Zweiter Lauf ohne die Zahlen: "Abbrechen", dann "Train"; die Zähler beginnen neu.
                    File.Delete(Path.Combine(ordner, "zahlen.png"));
                    Klick(f, "TrainSelectFolderbtn");
                    Klick(f, "Trainbtn");
                    // The first click cancels the running training and the second starts it anew.
                    Klick(f, "Trainbtn");
                    // Clearing the list makes the wait below see only rows of the new run.
                    Feld<ListView>(f, "AutoTrainlist").Items.Clear();
                    Warte(() => Zeilen(f, "AutoTrainlist").Length > 0, 120);
                    woerter = Zeilen(f, "AutoTrainlist");
                    Assert.Contains("rechnung=2", woerter);
                    // "rechnung" is still 2, not 4, so the counters restarted; without zahlen.png
                    // the list stays below 100.
                    Assert.True(woerter.Length < 100);

                    foreach (var (name, vorlage) in new[] { ("IBAN", "autodoc-iban"), ("Nummer", "autodoc-nummer"), ("Ende", "autodoc-ende") })
                    {
                        Feld<TextBox>(f, "Structtypetb").Text = name;
                        Feld<ComboBox>(f, "Templatelist").SelectedItem = vorlage;
                        Klick(f, "AutoTrainSearchAddbtn");
                    }
                    // Waits for the row of the last structure added.
                    Warte(() => Zeilen(f, "AutoTrainSearchlist").Contains("--> Ende"));

                    Klick(f, "Comparebtn");
                    // The two words after "iban", "de12" (length 4) and "3456" (contains a
                    // number), meet both result rules and are reported joined as de123456.
                    Assert.Contains("DMS Server IBAN: de123456", dialoge.Texte);
                    Klick(f, "Takebtn");
                    Feld<ComboBox>(f, "DocumentTypesbox2").Text = "Rechnung";
                    Klick(f, "AutoTrainSavebtn");
                }
                Assert.Equal(anzahl + 1, MainForm.AutoDocCount);
                Assert.Equal("Rechnung", MainForm.DocumentTypeNames[anzahl]);
                // Each structure is stored as "{name;value}," in the order added. Nummer is
                // missing because its structure did not match, and Ende is kept with an empty
                // value.
                Assert.Equal("{IBAN;de123456},{Ende;},", MainForm.WordsCollectionNames[anzahl]);
            }
            finally
            {
                // Restores the count and removes the templates even when an assertion fails.
                MainForm.AutoDocCount = anzahl;
                File.Delete(Path.Combine(vorlagen, "autodoc-iban.txt"));
                File.Delete(Path.Combine(vorlagen, "autodoc-nummer.txt"));
                File.Delete(Path.Combine(vorlagen, "autodoc-ende.txt"));
            }
        }
    }
}
