/*
 * These tests drive the settings form as a user would: they open a page through its button, fill
 * controls found by name, click BtnSpeichern and close. INI-backed fields are named "Section/Key",
 * and grids are named after their page. The tests then check the program INI, the local folder
 * file and the SharePoint account file.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DMS_Server;
using DMS_Server.Models;
using Garlevex;
using Xunit;

namespace Tests
{
    /// <summary>Das Einstellungsfenster, bedient über seine Felder und den Knopf Speichern.</summary>
    public class EinstellungenTests
    {
        /// <summary>
        /// Searches all child controls of the form; Single throws when no control or several
        /// controls carry the name, and the cast throws when the type differs.
        /// </summary>
        private static T Feld<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true).Single();

        /// <summary>
        /// Clicks the first button whose text equals the page name, then runs DoEvents so the
        /// switch is handled. Fields on other pages remain reachable through Feld, as the merXu
        /// fields below show.
        /// </summary>
        private static FrmEinstellungen Oeffnen(string seite)
        {
            var form = new FrmEinstellungen();
            form.Show();
            WelleNiaTests.Alle(form).OfType<Button>().First(b => b.Text == seite).PerformClick();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void Geaenderte_Werte_landen_in_der_INI_Passwort_geschuetzt_Ordnersatz_fuer_LocalFolder_Schliessen_gibt_frei()
        {
            string basis = TestBasis.NeuerOrdner("einstellungen");
            // The value is unique per run because it comes from the fresh temp folder, so a value
            // from an earlier run cannot pass the checks.
            string zusatzfeld = "ZF_" + Path.GetFileName(basis);
            // Without the old file the grid starts empty, so after saving LocalFolder.GetList
            // holds only the row added here.
            File.Delete(MyFunctions.myLokalFolderFile);
            // Set the way the opening button would set it, so the test can check that closing the
            // form resets it.
            MainVars.SettingsOpen = true;
            FrmEinstellungen form = Oeffnen("Lokale Ordner");
            Feld<TextBox>(form, "merXu/ZusatzFeldName1").Text = zusatzfeld;
            Feld<TextBox>(form, "merXu/ApiKey").Text = "geheim-" + zusatzfeld;
            Feld<ComboBox>(form, "LoggingSettings/Interval").SelectedIndex = 2;
            Feld<DataGridView>(form, "Lokale Ordner").Rows.Add("Scanner", basis + "/Eingang", basis + "/Ausgang", basis + "/Archiv", basis + "/Unverarbeitet");
            Feld<Button>(form, "BtnSpeichern").PerformClick();
            form.Close();

            Assert.False(MainVars.SettingsOpen);
            Assert.Equal(zusatzfeld, MyFunctions.MerXuZusatzFeldName1);
            Assert.Equal("2", MyFunctions.Get_InI("LoggingSettings", "Interval", "0"));
            string apiKey = MyFunctions.Get_InI("merXu", "ApiKey", "");
            // The API key must be stored in protected form rather than as plain text, yet Decrypt
            // must return the value that was typed.
            Assert.DoesNotContain(zusatzfeld, apiKey);
            Assert.Equal("geheim-" + zusatzfeld, MyFunctions.Decrypt(apiKey));
            // Unberührte Schlüssel bleiben ungeschrieben: dort gelten weiter die Vorgaben der Aufrufer.
            Assert.Equal("fehlt", MyFunctions.Get_InI("Source-Database", "KundenTabelle", "fehlt"));
            LocalFolder ordner = new LocalFolder().GetList().Single();
            Assert.Equal(("Scanner", basis + "/Eingang", basis + "/Unverarbeitet"), (ordner.Name, ordner.Eingang, ordner.Unverarbeitet));

            // Beim nächsten Öffnen stehen die gespeicherten Werte (das Passwort lesbar) wieder in den Feldern.
            form = Oeffnen("merXu");
            Assert.Equal("geheim-" + zusatzfeld, Feld<TextBox>(form, "merXu/ApiKey").Text);
            Assert.Equal("Scanner", Feld<DataGridView>(form, "Lokale Ordner").Rows[0].Cells["LocalName"].Value);
            form.Close();
        }

        [Fact]
        public void SharePoint_Konten_behalten_weitere_Spalten_Passwoerter_verschluesselt_unveraenderte_Listen_bleiben_wie_sie_sind()
        {
            // Seeds the account file with an extra Bemerkung column and an already encrypted
            // password, and puts marker text in mySharePointFile. The grid must show the decrypted
            // password. The new row is added with a plain password.
            var konten = new DataTable("SharePointAccounts");
            foreach (string spalte in new[] { "Art", "SharePointUrl", "Username", "Passwort", "Bemerkung" }) konten.Columns.Add(spalte);
            konten.Rows.Add("1", "file:///tmp/site-a", "anna", MyFunctions.Encrypt("pw-anna"), "Zentrale");
            konten.WriteXml(MyFunctions.myAccountFile, XmlWriteMode.WriteSchema);
            File.WriteAllText(MyFunctions.mySharePointFile, "unverändert");

            FrmEinstellungen form = Oeffnen("SharePoint-Konten");
            DataGridView grid = Feld<DataGridView>(form, "SharePoint-Konten");
            Assert.Equal("pw-anna", grid.Rows[0].Cells["Passwort"].Value);
            grid.Rows.Add("Sharepoint AppOnlyAuthenticated", "file:///tmp/site-b", "bert", "pw-bert");
            Feld<Button>(form, "BtnSpeichern").PerformClick();
            form.Close();

            var gelesen = new SharePointUser().GetList();
            // The stored type "1" must read back as "Sharepoint On Premise", and the new row keeps
            // its type text.
            Assert.Equal(new[] { "Sharepoint On Premise", "Sharepoint AppOnlyAuthenticated" }, gelesen.Select(k => k.SignUpType));
            Assert.Equal(new[] { "pw-anna", "pw-bert" }, gelesen.Select(k => MyFunctions.Decrypt(k.Passwort)));
            Assert.DoesNotContain("pw-bert", File.ReadAllText(MyFunctions.myAccountFile));
            var datei = new DataTable("SharePointAccounts");
            datei.ReadXml(MyFunctions.myAccountFile);
            // The extra Bemerkung column must survive a save through the form.
            Assert.Equal("Zentrale", datei.Rows[0]["Bemerkung"]);
            // The SharePoint list was not edited, so saving must leave its file unchanged.
            Assert.Equal("unverändert", File.ReadAllText(MyFunctions.mySharePointFile));
        }
    }
}
