/*
 * Builds a settings window from a static table of INI entries plus three XML list files and writes
 * back only what the user changed. The static constructor fills Eintraege in page order; the
 * constructor turns each distinct page into a panel of label and input rows, each list into an
 * unbound grid, and adds one navigation button per page, while the three form pages are created on
 * first click in ZeigeSeite. Every control's loaded value is kept in geladen and every grid's
 * loaded text in tabellen. Speichern compares current values with these snapshots, writes the
 * differences and refreshes the snapshots; Verbindungstest saves first, then tests the database
 * connection built from the new values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garlevex;
using WelleNia;

namespace DMS_Server
{
    /// <summary>
    /// Das Einstellungsfenster (BtnEinstellungen): links die Seiten, rechts ihr Inhalt. Die INI-Seiten entstehen aus der
    /// Tabelle Eintraege; geschrieben wird nur, was geändert wurde, so gelten für unberührte Schlüssel weiter die
    /// Vorgaben der Aufrufer. Passwörter werden mit MyFunctions.Encrypt gespeichert. Die lokalen Ordner, SharePoint-Konten
    /// und SharePoint-Ordner gehen als DataTable mit Schema in die Dateien, die die Models lesen. Benutzer, Auto-Dokumente
    /// und Auto-Training sind die vorhandenen Formulare FrmAccounts, FrmDMSAuto und FrmDMSAutoTrain als Seiten.
    /// </summary>
    public partial class FrmEinstellungen : DunklesFenster
    {
        /// <summary>
        /// Text is a plain box; Passwort a masked box stored encrypted; Schalter a check box stored
        /// as "1" or "0"; Liste a fixed drop-down stored as the index; Wahl an editable drop-down
        /// stored as its text.
        /// </summary>
        private enum Art { Text, Passwort, Schalter, Liste, Wahl }

        /// <summary>Eine Zeile einer INI-Seite. Liste speichert die Nummer der Auswahl, Wahl ihren Text (auch frei eingegeben).</summary>
        private sealed class Eintrag
        {
            /// <summary>
            /// Seite groups rows onto one navigation page, Abschnitt and Schluessel address the INI
            /// key, Text is the label and Vorgabe is passed to Get_InI as the default for a missing
            /// key.
            /// </summary>
            public string Seite, Abschnitt, Schluessel, Text, Vorgabe;
            public Art Art;
            /// <summary>
            /// An empty array for entries without choices, since E passes its params array straight
            /// through.
            /// </summary>
            public string[] Auswahl;
        }

        /// <summary>
        /// Used as a Liste, so the INI holds 0 or 1; the default "1" selects the second entry.
        /// </summary>
        private static readonly string[] DbTypen = { "SQL Server", "MySQL / MariaDB" };
        /// <summary>
        /// Used as a Wahl, so the INI holds the text and a value typed by hand is kept as well.
        /// </summary>
        private static readonly string[] Connectoren = { "80 32Bit", "3.51", "8.0 32Bit Unicode", "8.0 32Bit Ansi", "8.1 64Bit Unicode", "8.1 64Bit Ansi" };
        /// <summary>
        /// Filled once by the static constructor; its order fixes both the order of the pages and
        /// the order of the rows on each page.
        /// </summary>
        private static readonly List<Eintrag> Eintraege = new List<Eintrag>();

        /// <summary>
        /// Short helper: without further arguments an entry is a plain text row with an empty
        /// default.
        /// </summary>
        private static void E(string seite, string abschnitt, string schluessel, string text, string vorgabe = "", Art art = Art.Text, params string[] auswahl) =>
            Eintraege.Add(new Eintrag { Seite = seite, Abschnitt = abschnitt, Schluessel = schluessel, Text = text, Vorgabe = vorgabe, Art = art, Auswahl = auswahl });

        /// <summary>
        /// Adds the common connection rows of a database page; with mitTyp false the page has no
        /// Type row and Verbindungstest then reads the default "1".
        /// </summary>
        private static void Datenbank(string seite, string abschnitt, bool mitTyp)
        {
            if (mitTyp) E(seite, abschnitt, "Type", "Datenbanktyp", "1", Art.Liste, DbTypen);
            E(seite, abschnitt, "Server", "Server");
            E(seite, abschnitt, "Port", "Port");
            E(seite, abschnitt, "Database", "Datenbank");
            E(seite, abschnitt, "Benutzername", "Benutzername");
            E(seite, abschnitt, "Passwort", "Passwort", "", Art.Passwort);
            E(seite, abschnitt, "Connector", "ODBC-Treiber (MySQL)", "80 32Bit", Art.Wahl, Connectoren);
        }

        /// <summary>
        /// Pages appear in the order their first entry is added, and one page may mix sections, as
        /// "FTP / Bilder" does with FTP and Extra.
        /// </summary>
        static FrmEinstellungen()
        {
            // Added first, so this page is namen[0] and is shown when the window opens.
            Datenbank("AFS-Datenbank", "AFS-Database", true);
            E("AFS-Datenbank", "AFS-Database", "Mandant", "Mandant", "1");
            E("AFS-Datenbank", "AFS-Database", "Mitarbeiter", "Mitarbeiter", "99");
            E("AFS-Datenbank", "AFS-Database", "Art", "Auftragsart beim Import", "3");
            Datenbank("Internet-Datenbank", "Source-Database", true);
            E("Internet-Datenbank", "Source-Database", "ArtikelTabelle", "Artikeltabelle", "privemex_artikel");
            E("Internet-Datenbank", "Source-Database", "DokumentTabelle", "Dokumenttabelle", "privemex_dokument");
            E("Internet-Datenbank", "Source-Database", "KundenTabelle", "Kundentabelle", "privemex_adressen");
            E("Internet-Datenbank", "Source-Database", "Min-Warengruppe", "Kleinste Warengruppe", "4");
            E("Internet-Datenbank", "Source-Database", "Exclude-Warengruppe", "Ausgeschlossene Warengruppen");
            // No type row here, the export test opens an ODBC connection directly.
            Datenbank("Export-Datenbank", "Export-Database", false);

            E("FTP / Bilder", "FTP", "Server", "FTP-Server");
            E("FTP / Bilder", "FTP", "Username", "Benutzername");
            E("FTP / Bilder", "FTP", "Passwort", "Passwort", "", Art.Passwort);
            // Same page as the FTP rows above but a different INI section; the field name
            // "Extra/LokalDirectory" keeps them apart.
            E("FTP / Bilder", "Extra", "LokalDirectory", "Lokaler Bilderordner");
            E("FTP / Bilder", "Extra", "BildUrl", "Bild-URL");
            E("FTP / Bilder", "Extra", "remoteDirectoryPicture", "Bilderordner auf dem FTP-Server");

            E("DMS", "DMS", "localDirectoryDMS", "Lokaler Dokumentordner");
            E("DMS", "DMS", "remoteDirectoryDMS", "Dokumentordner auf dem FTP-Server");
            E("DMS", "DMS", "DocUrl", "Dokument-URL");
            E("DMS", "DMS", "MarkerField", "Markierungsfeld", "FREIFELD10");
            // A DMS-page row that lives in another INI section.
            E("DMS", "PRIVEMEX-Products", "DokumentKategorie", "Dokumentkategorien", "Zertifikate,Datenblätter,Anleitungen");
            E("DMS", "DMS", "Dokumentlink", "Dokumentlink", "<a class=\"privemex-btn\" href=\"[LINK]\" target=\"_blank\" rel=\"noreferrer noopener\">[TITLE]</a>");
            E("DMS", "DMS", "Separator", "Trenner", "<div id=\"AFSDOKUMENTS\"></div>");
            E("DMS", "DMS", "WordpressSeparator", "Trenner Wordpress", "<div id=\"description2\"></div>");
            E("DMS", "DMS", "ReplaceTag", "Ersetzungs-Tag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>");
            E("DMS", "DMS", "SearchTag", "Such-Tag", "<div class=\"privemex-downloads\"></div>");
            E("DMS", "DMS", "UpdateTag", "Aktualisierungs-Tag", "<div class=\"privemex-downloads\"><div class=\"afsdokuments\">[AFSDOKUMENTS]</div></div>");
            E("DMS", "CSS", "table", "CSS-Klasse der Tabellen", "divProduct");
            E("DMS", "CSS", "title", "Überschrift der Produkt-Informationen", "<br><h4>Weitere Produkt-Informationen</h4><br>");

            // The first section of this page is "AFS", which does not end in "-Database", so the
            // page gets no connection-test button.
            E("AFS / Bereinigung", "AFS", "Hersteller", "Hersteller-Zusatzfeld");
            E("AFS / Bereinigung", "AFS", "DokumentEingang", "Dokument-Eingang (lokale AFS Verarbeitung)");
            E("AFS / Bereinigung", "AFS", "DokumentAblage", "Dokument-Ablage (lokale AFS Verarbeitung)");
            E("AFS / Bereinigung", "AFS", "DateinameAbschnitt", "Dateiname: Abschnitt");
            E("AFS / Bereinigung", "AFS", "DateinameSchluessel", "Dateiname: Schlüssel");
            // Switches default to "0"; an unset key shows unchecked and stays unwritten until the
            // box is toggled.
            E("AFS / Bereinigung", "AFS", "Bereinige_AFS_Adressen", "Adressen bereinigen", "0", Art.Schalter);
            E("AFS / Bereinigung", "AFS", "Bereinige_AFS_Artikel", "Artikel bereinigen", "0", Art.Schalter);
            E("AFS / Bereinigung", "Extra", "ReplaceFolderAndFiles", "Bilddateien umbenennen", "0", Art.Schalter);
            E("AFS / Bereinigung", "Extra", "Upload_Picture", "Umbenannte Bilder hochladen", "0", Art.Schalter);
            E("AFS / Bereinigung", "DMS", "Update_Artikel_Dokuments", "Artikel-Dokumente aktualisieren", "0", Art.Schalter);
            E("AFS / Bereinigung", "DMS", "Reset_Werbetext", "Werbetext zurücksetzen (Update DMS)", "0", Art.Schalter);

            E("merXu", "merXu", "URL", "merXu URL");
            E("merXu", "merXu", "ApiKey", "API-Schlüssel", "", Art.Passwort);
            E("merXu", "merXu", "ZusatzFeldName1", "Zusatzfeld Produkt-ID");
            E("merXu", "merXu", "ZusatzFeldName2", "Zusatzfeld Kategorie");
            E("merXu", "merXu", "BildUrl", "Bild-URL", "https://shop.example//Produktbilder/");
            E("merXu", "merXu", "LocalPictureDirectory", "Lokaler Bilderordner", "C:\\PRIVEMEX-Webshop-Bilder\\");
            E("merXu", "merXu", "UpdateProductID", "Produkt-IDs in AFS aktualisieren", "0", Art.Schalter);

            E("USt-IdNr-Prüfung", "UstIDCheck", "Enabled", "Prüfung im Dienst aktiv", "0", Art.Schalter);
            E("USt-IdNr-Prüfung", "UstIDCheck", "EigeneUStIdNr", "Eigene USt-IdNr.");
            E("USt-IdNr-Prüfung", "UstIDCheck", "Laender", "Länder (mit Komma getrennt)");
            E("USt-IdNr-Prüfung", "UstIDCheck", "URL", "Adresse des Bestätigungsdienstes", "https://evatr.bff-online.de/evatrRPC");
            E("USt-IdNr-Prüfung", "UstIDCheck", "DocumentenAblage", "Dokumentenablage", @"C:\AFS-Software\AFS-Manager\DMS");
            // A Wahl with fixed suggestions; the stored value is the text "PNG" or "PDF".
            E("USt-IdNr-Prüfung", "UstIDCheck", "Art", "Nachweis als", "PNG", Art.Wahl, "PNG", "PDF");
            E("USt-IdNr-Prüfung", "UstIDCheck", "ErgebnissPath", "Ordner der Berichte");
            E("USt-IdNr-Prüfung", "UstIDCheck", "EmailReciever", "Berichte an (E-Mail)");
            E("USt-IdNr-Prüfung", "UstIDCheck", "Mitarbeiter", "Mitarbeiter", "-99");

            E("E-Mail / Protokoll", "EmailSettings", "Enabled", "E-Mail-Versand aktiv", "0", Art.Schalter);
            E("E-Mail / Protokoll", "EmailSettings", "From", "Absender (E-Mail)");
            // The default is taken from MyFunctions.PKtName once, when the static constructor
            // runs.
            E("E-Mail / Protokoll", "EmailSettings", "FromName", "Absendername", MyFunctions.PKtName);
            E("E-Mail / Protokoll", "EmailSettings", "SMTP-Server", "SMTP-Server");
            E("E-Mail / Protokoll", "EmailSettings", "SMTP-Server-Port", "SMTP-Port", "25");
            E("E-Mail / Protokoll", "EmailSettings", "Username", "Benutzername");
            E("E-Mail / Protokoll", "EmailSettings", "Passwort", "Passwort", "", Art.Passwort);
            E("E-Mail / Protokoll", "EmailSettings", "SSL", "SSL verwenden", "0", Art.Schalter);
            // Stored as an index: "Nie" = 0 up to "Bei jedem Start" = 4, so reordering these texts
            // changes the meaning of saved values.
            E("E-Mail / Protokoll", "LoggingSettings", "Interval", "Protokoll senden", "0", Art.Liste, "Nie", "Täglich", "Wöchentlich", "Monatlich", "Bei jedem Start");
            E("E-Mail / Protokoll", "LoggingSettings", "EmailReciever", "Protokoll an (E-Mail, leer = Absender)");

            E("Shop / Abgleich", "PRIVEMEX-Wordpress", "URL", "Shop-URL", "https://shop.example");
            E("Shop / Abgleich", "PRIVEMEX-Wordpress", "Username", "Shop-Benutzername");
            E("Shop / Abgleich", "PRIVEMEX-Wordpress", "Passwort", "Shop-Passwort", "", Art.Passwort);
            E("Shop / Abgleich", "Main", "UUID", "Kunden-UUID (Artikel-Import)");
            E("Shop / Abgleich", "Main", "SyncField", "Abgleichfeld");
            E("Shop / Abgleich", "Main", "ExcludeUpdate", "Nicht aktualisieren (Felder)");
            E("Shop / Abgleich", "Main", "ExcludeInsert", "Nicht einfügen (Felder)");
            E("Shop / Abgleich", "Main", "DownloadPictures", "Bilder herunterladen", "0", Art.Schalter);
            E("Shop / Abgleich", "Main", "SyncReset", "Abgleich zurücksetzen", "0", Art.Schalter);
            E("Shop / Abgleich", "Main", "Sahl", "Sahl", "0", Art.Schalter);

            E("Fachhandelspartner", "SonneNext", "ConsumerID", "Consumer-ID");
            E("Fachhandelspartner", "SonneNext", "Consumer_VertragsID", "Consumer-Vertrags-ID");
            E("Fachhandelspartner", "SonneNext", "ProducerID", "Producer-ID");
            E("Fachhandelspartner", "SonneNext", "Producer_VertragsID", "Producer-Vertrags-ID");
            E("Fachhandelspartner", "SonneNext", "FHP_Nummer", "Zusatzfeld-Nr. Nummer");
            E("Fachhandelspartner", "SonneNext", "FHP_Company", "Zusatzfeld-Nr. Firma");
            E("Fachhandelspartner", "SonneNext", "FHP_Name", "Zusatzfeld-Nr. Name");
            E("Fachhandelspartner", "SonneNext", "FHP_Street", "Zusatzfeld-Nr. Straße");
            E("Fachhandelspartner", "SonneNext", "FHP_City", "Zusatzfeld-Nr. Ort");

            // Intervals are in seconds; 3600 is one hour.
            E("Dienst", "Settings", "LocalDelay", "Lokale Ordner alle (Sekunden)", "3600");
            E("Dienst", "Settings", "SharepointDelay", "SharePoint alle (Sekunden)", "3600");
            E("Dienst", "Settings", "AFSDelay", "Lokale AFS Verarbeitung alle (Sekunden)", "3600");
            E("Dienst", "Settings", "StaffelDelay", "Staffelpreise alle (Sekunden)", "3600");
            E("Dienst", "Cron", "Export_Hourly", "Stündlicher Export", "0", Art.Schalter);
            E("Dienst", "Cron", "Import_Artikel", "Täglich: Artikel importieren", "0", Art.Schalter);
            E("Dienst", "Cron", "Export_Seriennummern", "Täglich: Seriennummern exportieren", "0", Art.Schalter);
            E("Dienst", "Cron", "Update_Hersteller", "Täglich: Hersteller aktualisieren", "0", Art.Schalter);
            // Last entry, so "Dienst" is the last INI page in the navigation.
            E("Dienst", "OCR", "TessData", "Ordner der Tesseract-Sprachdaten");
        }

        /// <summary>Die Listen in den Dateien der Models: Seite, Datei, Tabellenname, Spalten und ihre Überschriften.</summary>
        private static readonly (string Seite, Func<string> Datei, string Tabelle, string[] Spalten, string[] Titel)[] Listen =
        {
            ("Lokale Ordner", () => MyFunctions.myLokalFolderFile, "DMSLocalSettings",
                new[] { "LocalName", "Eingang", "Ausgang", "Archiv", "Unprocessed" }, new[] { "Name", "Eingang", "Ausgang", "Archiv", "Unverarbeitet" }),
            ("SharePoint-Konten", () => MyFunctions.myAccountFile, "SharePointAccounts",
                new[] { "Art", "SharePointUrl", "Username", "Passwort" }, new[] { "Anmeldung", "SharePoint URL", "Benutzername", "Passwort" }),
            ("SharePoint-Ordner", () => MyFunctions.mySharePointFile, "SharePointFolder",
                new[] { "ProcessingType", "SharePointEingang", "Ausgang", "SharePointAusgang", "AccountID" },
                new[] { "Verarbeitung", "SharePoint Eingang", "Ausgang (lokal)", "SharePoint Ausgang", "Konto (Zeile ab 0)" }),
        };

        /// <summary>Die Auswahl der Spalten Art und ProcessingType; die Zelle zeigt den Text, gespeichert wird die Nummer (wie die Models sie lesen).</summary>
        private static readonly Dictionary<string, string[]> SpaltenAuswahl = new Dictionary<string, string[]>
        {
            ["Art"] = new[] { "Sharepoint Office 365", "Sharepoint On Premise", "Webbrower Based (MFA, Claims usw..)", "Sharepoint AppOnlyAuthenticated" },
            ["ProcessingType"] = new[] { "0: Ausgang lokal", "1: Ausgang lokal", "2: Ausgang SharePoint", "3: Ausgang SharePoint", "4: Ergebnis im Eingang" },
        };

        /// <summary>
        /// Background of the current navigation button; Button_MouseLeave restores it after a
        /// hover.
        /// </summary>
        private static readonly Color AktivFarbe = Color.FromArgb(80, 80, 80);
        /// <summary>
        /// Maps every INI input control to its entry; Speichern walks this to find the INI key.
        /// </summary>
        private readonly Dictionary<Control, Eintrag> felder = new Dictionary<Control, Eintrag>();
        /// <summary>
        /// The value each control had when loaded or last saved, in the format of Wert, so a
        /// comparison with Wert tells whether the user changed it.
        /// </summary>
        private readonly Dictionary<Control, string> geladen = new Dictionary<Control, string>();
        /// <summary>
        /// Keyed by file path; Geladen is the grid text from Inhalt at load or last save, used to
        /// detect changes.
        /// </summary>
        private readonly Dictionary<string, (DataTable Tabelle, DataGridView Grid, string[] Spalten, string Geladen)> tabellen =
            new Dictionary<string, (DataTable, DataGridView, string[], string)>();
        /// <summary>
        /// Keyed by navigation text; INI and list pages are built in the constructor, the three
        /// form pages are added on first use.
        /// </summary>
        private readonly Dictionary<string, Control> seiten = new Dictionary<string, Control>();
        private Button aktiverNavButton;

        public FrmEinstellungen()
        {
            // Building all pages reads the INI and list files up front; the wait cursor is reset
            // when Load fires.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            BackColor = MainColorVars.RGBColors.DarkBackColor;
            // Goes through DunklesFenster.OnTextChanged and becomes the title-bar caption.
            Text = MyFunctions.PKtName + " Einstellungen";
            // Die Titelleiste von DunklesFenster wird zuerst oben angedockt, vor Navigation und Inhalt.
            PanelTitleBar.SendToBack();

            // INI pages in first-appearance order, then the three list pages, then the three form
            // pages; e.g. namen[0] is "AFS-Datenbank".
            var namen = Eintraege.Select(e => e.Seite).Distinct().Concat(Listen.Select(l => l.Seite))
                .Concat(new[] { "Benutzer", "Auto-Dokumente", "Auto-Training" }).ToList();
            foreach (string seite in Eintraege.Select(e => e.Seite).Distinct()) seiten[seite] = IniSeite(seite);
            // Datei() is evaluated here, and that path is the key of the grid's entry in tabellen.
            foreach (var liste in Listen) seiten[liste.Seite] = ListenSeite(liste.Seite, liste.Datei(), liste.Tabelle, liste.Spalten, liste.Titel);
            // All pages fill PanelInhalt on top of each other; ZeigeSeite decides which one is in
            // front.
            PanelInhalt.Controls.AddRange(seiten.Values.ToArray());
            // Die Navigation liegt über dem Speichern-Knopf: in umgekehrter Reihenfolge oben angedockt.
            for (int i = namen.Count - 1; i >= 0; i--)
            {
                // The shared Name "NavButton" is what ChangeColor uses below to style all
                // navigation buttons together.
                var nav = new Button { Name = "NavButton", Text = namen[i], Dock = DockStyle.Top, Height = 27, TextAlign = ContentAlignment.MiddleLeft,
                    Font = new Font("Microsoft Sans Serif", 9.75F), Padding = new Padding(8, 0, 0, 0), TabStop = false };
                nav.FlatAppearance.BorderSize = 0;
                nav.Click += (s, e) => ZeigeSeite((Button)s);
                nav.MouseHover += Button_MouseHover;
                nav.MouseLeave += Button_MouseLeave;
                PanelNavigation.Controls.Add(nav);
            }
            MyFunctions.ChangeColor(this, "NavButton");
            // Selects the first page by button text, so page names have to stay unique.
            ZeigeSeite(PanelNavigation.Controls.OfType<Button>().First(b => b.Text == namen[0]));
            Load += (s, e) => Cursor.Current = Cursors.Default;
        }

        #region Seiten
        private void ZeigeSeite(Button nav)
        {
            // Form pages are missing from seiten until the first click, so this branch runs once
            // per form page.
            if (!seiten.TryGetValue(nav.Text, out Control seite))
            {
                // Die vorhandenen Formulare werden erst beim ersten Aufruf erzeugt, als Seite ohne eigenes Fenster.
                Form form = nav.Text == "Benutzer" ? new FrmAccounts() : nav.Text == "Auto-Dokumente" ? new FrmDMSAuto() : (Form)new FrmDMSAutoTrain();
                // A Form has to be non-top-level before Windows Forms lets it be added as a child
                // control.
                form.TopLevel = false;
                form.FormBorderStyle = FormBorderStyle.None;
                form.Dock = DockStyle.Fill;
                PanelInhalt.Controls.Add(form);
                // A child form stays invisible until shown.
                form.Show();
                // Cached so later clicks reuse the same form and its state.
                seiten[nav.Text] = seite = form;
            }
            // Only the frontmost of the stacked pages is visible.
            seite.BringToFront();
            // Returns the previous button to the normal color before the new one is marked.
            if (aktiverNavButton != null) aktiverNavButton.BackColor = MainColorVars.RGBColors.ButtonBackColor;
            aktiverNavButton = nav;
            nav.BackColor = AktivFarbe;
        }

        /// <summary>
        /// AutoScroll lets pages with more rows than the height scroll.
        /// </summary>
        private static Panel NeueSeite() => new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = MainColorVars.RGBColors.DarkBackColor };

        /// <summary>
        /// Label sits 3 pixels lower than its 24-pixel field so the texts line up.
        /// </summary>
        private static Label NeuesLabel(string text, int y) => new Label
        {
            Text = text + ":", Location = new Point(20, y + 3), Size = new Size(290, 20), ForeColor = Color.FromArgb(224, 224, 224),
            Font = new Font("Microsoft Sans Serif", 9.75F)
        };

        /// <summary>
        /// Buttons made here use the shared hover handlers, which turn them back to ButtonBackColor
        /// on leave because none of them is the active navigation button.
        /// </summary>
        private Button NeuerButton(string text, int x, int y, int breite, EventHandler klick)
        {
            var button = new Button { Text = text, Location = new Point(x, y), Size = new Size(breite, 32), FlatStyle = FlatStyle.Flat,
                BackColor = MainColorVars.RGBColors.ButtonBackColor, ForeColor = Color.Gainsboro, Font = new Font("Microsoft Sans Serif", 9.75F) };
            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = MainColorVars.RGBColors.MouseHover;
            button.Click += klick;
            button.MouseHover += Button_MouseHover;
            button.MouseLeave += Button_MouseLeave;
            return button;
        }

        /// <summary>Eine Zeile Beschriftung und Eingabefeld je Eintrag der Seite; das Feld heißt "Abschnitt/Schlüssel".</summary>
        private Control IniSeite(string name)
        {
            // Rows start at y = 20 and are 30 pixels apart, e.g. the third row is at y = 80.
            Panel seite = NeueSeite();
            int y = 20;
            foreach (Eintrag eintrag in Eintraege.Where(e => e.Seite == name))
            {
                string wert = MyFunctions.Get_InI(eintrag.Abschnitt, eintrag.Schluessel, eintrag.Vorgabe);
                Control feld;
                switch (eintrag.Art)
                {
                    case Art.Schalter:
                        // Only "1" checks the box; any other stored text reads as "0" and is
                        // written as "0" only when the box is toggled and back is not the loaded
                        // state.
                        feld = new CheckBox { Checked = wert == "1", Size = new Size(24, 24) };
                        break;
                    case Art.Liste:
                    case Art.Wahl:
                        // Tag keeps the raw INI text so Wert can return it when no choice matches.
                        var box = new ComboBox { Tag = wert, DropDownStyle = eintrag.Art == Art.Liste ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown, FlatStyle = FlatStyle.Flat };
                        box.Items.AddRange(eintrag.Auswahl);
                        if (eintrag.Art == Art.Wahl) box.Text = wert;
                        else if (int.TryParse(wert, out int nr) && nr >= 0 && nr < eintrag.Auswahl.Length) box.SelectedIndex = nr;
                        feld = box;
                        break;
                    default:
                        // Only non-empty passwords are decrypted; an empty stored value stays
                        // empty.
                        feld = new TextBox { UseSystemPasswordChar = eintrag.Art == Art.Passwort, BorderStyle = BorderStyle.FixedSingle,
                            Text = eintrag.Art == Art.Passwort && wert != "" ? MyFunctions.Decrypt(wert) : wert };
                        break;
                }
                // e.g. "FTP/Passwort"; sections share key names, so the section is part of the
                // name.
                feld.Name = eintrag.Abschnitt + "/" + eintrag.Schluessel;
                feld.Location = new Point(320, y);
                // Check boxes keep their 24 by 24 size.
                if (!(feld is CheckBox)) feld.Size = new Size(480, 24);
                feld.BackColor = Color.FromArgb(32, 32, 32);
                feld.ForeColor = Color.Gainsboro;
                feld.Font = new Font("Microsoft Sans Serif", 9.75F);
                seite.Controls.Add(NeuesLabel(eintrag.Text, y));
                seite.Controls.Add(feld);
                felder[feld] = eintrag;
                // The snapshot is taken through Wert, so an untouched field compares equal on save
                // and is not written.
                geladen[feld] = Wert(feld);
                y += 30;
            }
            // The first entry's section decides the test button; the three database pages qualify.
            string abschnitt = Eintraege.First(e => e.Seite == name).Abschnitt;
            if (abschnitt.EndsWith("-Database"))
                seite.Controls.Add(NeuerButton("Speichern und Verbindung testen", 320, y + 10, 260, async (s, e) => await Verbindungstest((Button)s, abschnitt)));
            return seite;
        }

        /// <summary>
        /// Turns a control into the string written to the INI: "1" or "0" for a check box, the
        /// index for a Liste, otherwise the text, which covers Wahl and text boxes.
        /// </summary>
        private string Wert(Control feld)
        {
            if (feld is CheckBox check) return check.Checked ? "1" : "0";
            // Ein Listenwert, der keiner Auswahl entspricht, bleibt, wie er ist (Tag: der gelesene Wert).
            if (feld is ComboBox box && box.DropDownStyle == ComboBoxStyle.DropDownList) return box.SelectedIndex < 0 ? (string)box.Tag : box.SelectedIndex.ToString();
            return feld.Text;
        }

        /// <summary>
        /// Die Zeilen der Datei in einer Tabelle zum Bearbeiten (ohne Datenbindung, die Zeile der Datei im Tag, so bleiben
        /// weitere Spalten der Datei erhalten).
        /// </summary>
        private Control ListenSeite(string name, string datei, string tabelle, string[] spalten, string[] titel)
        {
            // The table name must match the name written in the file for ReadXml to load its rows.
            var dt = new DataTable(tabelle);
            try
            {
                // A missing or empty file is skipped, leaving an empty table.
                if (File.Exists(datei) && new FileInfo(datei).Length > 0) dt.ReadXml(datei);
            }
            catch (Exception ex)
            {
                // A file that cannot be read is logged and the page opens with an empty table
                // instead of failing the window.
                MyFunctions.LogError(datei + ": " + ex.Message, "FrmEinstellungen");
            }
            // Ensures every shown column exists even without a file, so cell and row access by
            // column name works.
            foreach (string spalte in spalten)
                if (!dt.Columns.Contains(spalte)) dt.Columns.Add(spalte);

            var grid = new DataGridView
            {
                Name = name, Dock = DockStyle.Fill,
                BackgroundColor = Color.FromArgb(32, 32, 32), BorderStyle = BorderStyle.None, GridColor = Color.FromArgb(64, 64, 64),
                EnableHeadersVisualStyles = false, RowHeadersWidth = 24, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, SelectionMode = DataGridViewSelectionMode.RowHeaderSelect
            };
            grid.DefaultCellStyle.BackColor = Color.FromArgb(48, 48, 48);
            grid.DefaultCellStyle.ForeColor = Color.White;
            grid.DefaultCellStyle.SelectionBackColor = MainColorVars.RGBColors.MouseHover;
            grid.ColumnHeadersDefaultCellStyle.BackColor = MainColorVars.RGBColors.ButtonBackColor;
            grid.ColumnHeadersDefaultCellStyle.ForeColor = Color.Gainsboro;
            grid.RowHeadersDefaultCellStyle.BackColor = MainColorVars.RGBColors.ButtonBackColor;
            for (int i = 0; i < spalten.Length; i++)
            {
                DataGridViewColumn spalte;
                // Art and ProcessingType become drop-down columns with texts from SpaltenAuswahl.
                if (SpaltenAuswahl.TryGetValue(spalten[i], out string[] auswahl))
                {
                    var auswahlSpalte = new DataGridViewComboBoxColumn { FlatStyle = FlatStyle.Flat };
                    auswahlSpalte.Items.AddRange(auswahl);
                    spalte = auswahlSpalte;
                }
                else
                    spalte = new DataGridViewTextBoxColumn();
                spalte.Name = spalten[i];
                spalte.HeaderText = titel[i];
                grid.Columns.Add(spalte);
            }
            foreach (DataRow zeile in dt.Rows)
            {
                // Rows.Add() returns the index of the new empty row.
                DataGridViewRow neu = grid.Rows[grid.Rows.Add()];
                // The file row is kept so saving copies its columns that are not shown here.
                neu.Tag = zeile;
                foreach (string spalte in spalten)
                {
                    // An empty or DBNull cell becomes "".
                    string wert = zeile[spalte].ToString();
                    // The grid holds the plain password; CellFormatting masks it on screen and
                    // Speichern encrypts it again.
                    if (spalte == "Passwort" && wert != "") wert = MyFunctions.Decrypt(wert);
                    else if (SpaltenAuswahl.TryGetValue(spalte, out string[] auswahl) && int.TryParse(wert, out int nr) && nr >= 0 && nr < auswahl.Length) wert = auswahl[nr];
                    neu.Cells[spalte].Value = wert;
                }
            }
            // Passwörter erscheinen als Punkte, auch während der Eingabe.
            grid.CellFormatting += (s, e) =>
            {
                // Only the display changes to one dot per character; the cell value stays the
                // plain text.
                if (grid.Columns[e.ColumnIndex].Name == "Passwort" && e.Value is string pw) { e.Value = new string('●', pw.Length); e.FormattingApplied = true; }
            };
            grid.EditingControlShowing += (s, e) =>
            {
                // The grid reuses its editing text box across columns, so the mask is set or
                // cleared on every edit.
                if (e.Control is TextBox tb) tb.UseSystemPasswordChar = grid.CurrentCell.OwningColumn.Name == "Passwort";
            };
            // Suppresses the exception a drop-down cell raises for a value not in its items, such
            // as a kept out-of-range number.
            grid.DataError += (s, e) => e.ThrowException = false;
            // Neue Zeilen beginnen mit der ersten Auswahl und Konto 0 (ein leeres Konto liest das Model nicht).
            grid.DefaultValuesNeeded += (s, e) =>
            {
                // Fills only the choice columns and AccountID, with the first choice text and "0".
                foreach (string spalte in spalten.Where(sp => SpaltenAuswahl.ContainsKey(sp) || sp == "AccountID"))
                    e.Row.Cells[spalte].Value = SpaltenAuswahl.TryGetValue(spalte, out string[] auswahl) ? auswahl[0] : "0";
            };
            // Snapshot after the rows are filled, so an unedited grid compares equal in Speichern.
            tabellen[datei] = (dt, grid, spalten, Inhalt(grid, spalten));

            Panel seite = NeueSeite();
            seite.AutoScroll = false;
            seite.Padding = new Padding(20);
            // The new-row placeholder cannot be removed, so it is filtered out; the list is copied
            // because removing rows changes SelectedRows.
            Button loeschen = NeuerButton("Ausgewählte Zeilen löschen", 0, 0, 260, (s, e) =>
            {
                foreach (DataGridViewRow zeile in grid.SelectedRows.Cast<DataGridViewRow>().Where(z => !z.IsNewRow).ToList()) grid.Rows.Remove(zeile);
            });
            // Added last, so it docks first at the very bottom, then the 12-pixel spacer above it,
            // then the grid fills the rest.
            loeschen.Dock = DockStyle.Bottom;
            seite.Controls.Add(grid);
            seite.Controls.Add(new Panel { Dock = DockStyle.Bottom, Height = 12 });
            seite.Controls.Add(loeschen);
            return seite;
        }

        /// <summary>
        /// Rows joined by line breaks and cells by tabs, without the new-row placeholder; used only
        /// as a change fingerprint and holds display texts and plain passwords.
        /// </summary>
        private static string Inhalt(DataGridView grid, string[] spalten) =>
            string.Join("\n", grid.Rows.Cast<DataGridViewRow>().Where(z => !z.IsNewRow).Select(z => string.Join("\t", spalten.Select(sp => z.Cells[sp].Value))));
        #endregion

        #region Speichern
        private void BtnSpeichern_Click(object sender, EventArgs e)
        {
            Speichern();
        }

        /// <summary>
        /// Schreibt die geänderten INI-Werte und die drei Listen. Hat sich etwas an E-Mail oder Protokoll geändert, stellt
        /// das Hauptfenster seinen Protokoll-Zeitgeber neu ein.
        /// </summary>
        private void Speichern()
        {
            // Set when any changed field belongs to EmailSettings or LoggingSettings.
            bool protokoll = false;
            foreach (var feld in felder)
            {
                string wert = Wert(feld.Key);
                // Unchanged fields are skipped, so untouched keys stay absent from the INI and
                // callers keep using their own defaults.
                if (wert == geladen[feld.Key]) continue;
                Eintrag eintrag = feld.Value;
                // Non-empty passwords are written encrypted; an emptied password is written as
                // empty text.
                MyFunctions.Write_INI(eintrag.Abschnitt, eintrag.Schluessel, eintrag.Art == Art.Passwort && wert != "" ? MyFunctions.Encrypt(wert) : wert);
                // Updating the snapshot stops a second save from writing the same value again.
                geladen[feld.Key] = wert;
                protokoll |= eintrag.Abschnitt == "EmailSettings" || eintrag.Abschnitt == "LoggingSettings";
            }
            // Iterates a copy because the entry for each file is replaced at the end of the loop.
            foreach (var liste in tabellen.ToList())
            {
                var (dt, grid, spalten, geladenerInhalt) = liste.Value;
                // Commits a cell still being edited so its value is in Inhalt and in the rows
                // below.
                grid.EndEdit();
                // Nur eine geänderte Liste wird geschrieben.
                if (Inhalt(grid, spalten) == geladenerInhalt) continue;
                // Clone copies the columns and the schema but no rows.
                DataTable neu = dt.Clone();
                // Zeilen ohne Text (nur die Vorgaben der Auswahl) werden nicht gespeichert.
                foreach (DataGridViewRow zeile in grid.Rows.Cast<DataGridViewRow>().Where(z => !z.IsNewRow
                    && spalten.Any(sp => !SpaltenAuswahl.ContainsKey(sp) && sp != "AccountID" && $"{z.Cells[sp].Value}" != "")))
                {
                    DataRow daten = neu.NewRow();
                    // Starts from the file row so columns not shown in the grid survive.
                    if (zeile.Tag is DataRow alt) daten.ItemArray = alt.ItemArray;
                    foreach (string spalte in spalten)
                    {
                        string wert = $"{zeile.Cells[spalte].Value}";
                        // Turns a choice text back into its index, e.g. "Sharepoint On Premise"
                        // into "1"; text matching no choice is written as it is.
                        if (SpaltenAuswahl.TryGetValue(spalte, out string[] auswahl) && Array.IndexOf(auswahl, wert) >= 0) wert = Array.IndexOf(auswahl, wert).ToString();
                        daten[spalte] = spalte == "Passwort" && wert != "" ? MyFunctions.Encrypt(wert) : wert;
                    }
                    neu.Rows.Add(daten);
                }
                // Creates the target folder if needed before writing.
                Directory.CreateDirectory(Path.GetDirectoryName(liste.Key));
                // With the schema, the next ReadXml restores the columns even when the file has no
                // rows.
                neu.WriteXml(liste.Key, XmlWriteMode.WriteSchema);
                // The new fingerprint marks this grid as saved.
                tabellen[liste.Key] = (dt, grid, spalten, Inhalt(grid, spalten));
            }
            // Only an open main window gets its logging timer reset; with none open nothing
            // happens.
            if (protokoll) Application.OpenForms.OfType<ManagerForm>().FirstOrDefault()?.SetLoggingTimer();
            // Shows the time of the last save in the navigation bar.
            LblStatus.Text = "Gespeichert " + DateTime.Now.ToString("HH:mm:ss");
            MyFunctions.AddPurMessage("Einstellungen gespeichert");
        }

        /// <summary>Speichert und prüft dann die Verbindung so, wie die Aufgaben sie aus den Einstellungen bauen.</summary>
        private async Task Verbindungstest(Button button, string abschnitt)
        {
            // Saving first makes the connection-string builders read the values just entered.
            Speichern();
            // Disabled while the test runs so it cannot be started twice.
            button.Enabled = false;
            // A missing or non-numeric type falls back to 1.
            int typ = int.TryParse(MyFunctions.Get_InI(abschnitt, "Type", "1"), out int t) ? t : 1;
            // The test runs off the UI thread; after await the code is back on the UI thread, so
            // the button and message box can be touched.
            bool ok = await Task.Run(() =>
            {
                switch (abschnitt)
                {
                    case "AFS-Database":
                        return AFS.IstAFSDatenbank(AFS.Create_AFS_ConnectionStrg(), typ);
                    case "Source-Database":
                        return AFS.IstSourceDatenbank(AFS.Create_Source_ConnectionStrg(), typ);
                    default:
                        try
                        {
                            // Opening and closing once is the whole export test; any exception is
                            // logged and reported as failure.
                            using (var conn = new OdbcConnection(AFS.Get_ExportConnectionStrg())) conn.Open();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            MyFunctions.LogError(ex.Message, "Export-Datenbank");
                            return false;
                        }
                }
            });
            button.Enabled = true;
            // Uses the current page title, e.g. "AFS-Datenbank", and the section name if no page
            // is selected.
            string name = aktiverNavButton?.Text ?? abschnitt;
            CustomMessageBox.Show(ok ? "Die Verbindung zur " + name + " ist in Ordnung" : "Die Verbindung zur " + name + " ist nicht in Ordnung (Einstellungen, Tabellen und Protokoll prüfen)", MyFunctions.PKtName);
        }
        #endregion

        #region Fenster
        private void FrmEinstellungen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Clears the flag when the window closes; the DunklesFenster override saves the
            // position before this event is raised.
            MainVars.SettingsOpen = false;
        }

        private void Button_MouseHover(object sender, EventArgs e)
        {
            // Hover color for any button wired to this handler, including the active navigation
            // button.
            if (sender is Button button) button.BackColor = MainColorVars.RGBColors.MouseHover;
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            // On leave the active navigation button gets its highlight back, all other buttons the
            // normal color.
            if (sender is Button button) button.BackColor = button == aktiverNavButton ? AktivFarbe : MainColorVars.RGBColors.ButtonBackColor;
        }
        #endregion
    }
}
