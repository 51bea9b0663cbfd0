/*
 * Drives the server's main control window: a frameless form that the user drags by its title bar,
 * with four hover menus that open button panels, five status lights, CPU, RAM and disk gauges, and
 * a tray icon. Each long job (price imports, cleanups, exports, uploads, folder clearing) runs on
 * its own BackgroundWorker. A click handler checks IsBusy, rebuilds the shared AFS connection
 * string, relabels its button and starts the worker; DoWork calls into AFS or other helpers;
 * RunWorkerCompleted reports through CustomMessageBox and restores the button. Stoppable jobs
 * share a static ManualResetEvent with the helpers and switch their button text between the normal
 * label and "Stop". Status lights are fed by MyTasks events and kept both in static fields and in
 * a name-keyed dictionary that the mouse handlers read, while settings persist through MyFunctions
 * INI calls and RegistryHandler.
 */
using Garlevex;
using WelleNia;
using Microsoft.WindowsAPICodePack.Dialogs;
using QRCoder;
using SautinSoft.Document;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Odbc;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Management;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static Garlevex.ExportExcel_EPPlus;
using Color = System.Drawing.Color;
using Point = System.Drawing.Point;

namespace DMS_Server
{
    public partial class ManagerForm : Form
    {
        /// <summary>
        /// Shared by both Excel import progress handlers. It counts progress reports rather than
        /// storing a percentage, and wraps back to 0 after 100, so the taskbar bar cycles during
        /// long imports.
        /// </summary>
        public int currentProgress = 0;
        /// <summary>
        /// Set by a left press on the title bar, its caption or a status light, and cleared on left
        /// release; while it is true, MyMouseMove moves the form.
        /// </summary>
        private bool isDragging = false;
        /// <summary>
        /// Cursor position at the press, in the coordinates of the pressed control; MyMouseMove
        /// measures every move against it.
        /// </summary>
        private Point startPoint;

        /// <summary>
        /// Created on a pool thread in InitializePerformanceCountersAndSettingsAsync and read every
        /// second by TimerTickHandler, which therefore must not run before they exist. cpuCounter
        /// and performanceCounterRAM serve on Windows; ramGesamt and ramFrei are created and used
        /// only on other platforms.
        /// </summary>
        private static System.Diagnostics.PerformanceCounter cpuCounter = null;
        private static System.Diagnostics.PerformanceCounter performanceCounterRAM = null;
        private static System.Diagnostics.PerformanceCounter ramGesamt = null;
        private static System.Diagnostics.PerformanceCounter ramFrei = null;
        /// <summary>
        /// Names of the buttons that live inside the drop-down panels. Button_MouseHover only
        /// recolours these and returns early, so hovering an entry does not close the panel the
        /// user is working in.
        /// </summary>
        private readonly HashSet<string> DoNothingButtons = new HashSet<string> { "BtnQRScan", "BtnOCRScan", "BtnDeleteFolder", "BtnUstID", "BtnContactSync", "BtnAFSStaffelpreise", "BtnInternetExport", "BtnMerXuPreise", "BtnFHP", "BtnMerXuExport", "BtnMerXuUpdate", "BtnBereinigung", "BtnUpdate_DMS", "BtnAnpassen", "BtnImportpreise", "BtnPictureUpload", "BtnFegime" };
        /// <summary>
        /// Last known state of each status light. The dictionary below is filled with copies of
        /// these values when the type initializes, so the two stores agree only because every
        /// UpdateServerNButtonStatus handler writes both.
        /// </summary>
        public static bool Server1Info = false;
        public static bool Server2Info = false;
        public static bool Server3Info = false;
        public static bool Server4Info = false;
        public static bool Server5Info = false;

        // Convert your tuple list to a dictionary for better lookup performance
        private static readonly Dictionary<string, bool> ServerStatuses = new Dictionary<string, bool>
        {
            { "Server1Infobtn", Server1Info },
            { "Server2Infobtn", Server2Info },
            { "Server3Infobtn", Server3Info },
            { "Server4Infobtn", Server4Info },
            { "Server5Infobtn", Server5Info }
        };

        /// <summary>
        /// One stop signal per stoppable job. The Stop click sets it, the DoWork methods that test
        /// it skip all work when it is already set, and the AFS helpers receive it so they can end
        /// early; being a ManualResetEvent it stays set until the completed handler resets it.
        /// _shutdownEvent_CheckSerial is only passed by BtnTestFunktion_Click, and no handler in
        /// this form sets or resets it.
        /// </summary>
        public static ManualResetEvent _shutdownEvent_Bereinigung = new(false);
        public static ManualResetEvent _shutdownEvent_DeleteFolder = new(false);
        public static ManualResetEvent _shutdownEvent_DMS = new(false);
        public static ManualResetEvent _shutdownEvent_Internet = new(false);
        public static ManualResetEvent _shutdownEvent_PictureUpload = new(false);
        public static ManualResetEvent _shutdownEvent_CheckSerial = new(false);

        /// <summary>
        /// Builds the form hidden and with a wait cursor. Visibility returns at the end of
        /// InitializePerformanceCountersAndSettingsAsync, and the cursor is reset in MyForm_Load.
        /// </summary>
        public ManagerForm()
        {
            // Kept hidden until the async load handler has created the performance counters and
            // started the gauge timer.
            Visible = false;
            Cursor.Current = Cursors.WaitCursor;
            // Initialisieren der UI
            InitializeComponent();
            // Runs before the first read of PKtName, the mode flags and the INI values further
            // down in this constructor.
            MyFunctions.Load_MainVars(false);
            // Effektive Verwendung von asynchronem Code
            Load += async (sender, e) => await InitializePerformanceCountersAndSettingsAsync();
            System.Reflection.AssemblyName assembly = System.Reflection.Assembly.GetExecutingAssembly().GetName();
            string version = assembly.Version.ToString();
            string[] split = version.Split('.');
            LabelCaption.Text = $"{MyFunctions.PKtName} Version {split[0]}.{split[1]}{split[2]}";
            Text = $"{MyFunctions.PKtName} Version {split[0]}.{split[1]}{split[2]}";
            // Leaving the form closes every open drop-down panel.
            MouseLeave += ManagerForm_MouseLeave;
            // The four menu buttons sit side by side under the title bar with 2 px gaps. Example
            // with 111 px wide buttons: Tools at x=0, AFS at x=113, merXu at x=226, PRIVEMEX at
            // x=339.
            BtnExtra.Location = new System.Drawing.Point(0, PanelTitleBar.Height);
            BtnAFS.Location = new System.Drawing.Point(BtnExtra.Width + 2, PanelTitleBar.Height);
            BtnMerXu.Location = new System.Drawing.Point(BtnExtra.Width + BtnAFS.Width + 4, PanelTitleBar.Height);
            BtnPRIVEMEX.Location = new System.Drawing.Point(BtnExtra.Width + BtnAFS.Width + BtnMerXu.Width + 6, PanelTitleBar.Height);
            PanelExtra.Location = new System.Drawing.Point(0, PanelTitleBar.Height + BtnExtra.Height);
            PanelAFS.Location = new System.Drawing.Point(BtnExtra.Width + 2, PanelTitleBar.Height + BtnAFS.Height);
            PanelMerXu.Location = new System.Drawing.Point(BtnExtra.Width + BtnAFS.Width + 4, PanelTitleBar.Height + BtnMerXu.Height);
            // The PRIVEMEX panel is aligned to the right edge of its button, because the button
            // sits at the right end of the form. Example: button at x=339, 59 px wide, panel 159
            // px wide gives a panel left edge of 339 + 59 − 159 = 239.
            PanelPRIVEMEX.Location = new System.Drawing.Point(BtnPRIVEMEX.Left + BtnPRIVEMEX.Width - PanelPRIVEMEX.Width, PanelTitleBar.Height + BtnPRIVEMEX.Height);
            // All four panels start closed; Button_MouseHover opens one at a time.
            PanelMerXu.Visible = false;
            PanelAFS.Visible = false;
            PanelExtra.Visible = false;
            PanelPRIVEMEX.Visible = false;
            // Restores the window position from the INI file; ManagerForm_FormClosing saves it
            // again through MyFunctions.Save_Form when the window is not minimized.
            MyFunctions.SetFormPositionFromIni(this);
            Helpbtn.Visible = false;
            // A new ToolTip, separate from the designer's toolTip1 field and its Popup handler,
            // carries every tooltip set in this constructor: it appears after 1 s, stays 5 s,
            // needs 0.5 s between neighbouring controls and also shows while the form is inactive.
            ToolTip toolTip1 = new()
            {
                AutoPopDelay = 5000,
                InitialDelay = 1000,
                ReshowDelay = 500,
                ShowAlways = true
            };
            toolTip1.SetToolTip(Server1Infobtn, "Status des DMS Servers");
            toolTip1.SetToolTip(Server2Infobtn, "Status Sharepoint Verarbeitung");
            toolTip1.SetToolTip(Server3Infobtn, "Status Lokale Verarbeitung");
            toolTip1.SetToolTip(Server4Infobtn, "Status Lokale AFS Verarbeitung");
            toolTip1.SetToolTip(Server5Infobtn, "Status Cron Verarbeitung");
            toolTip1.SetToolTip(BtnBereinigung, "1. Ersetzt in Werbetexten 'Tables' durch 'DIV'-Objekte.\r\n2. Fügt spezielle 'DIV'-Tags zum Werbetext hinzu.\r\n3. Ersetzt spezielle 'DIV'-Tags im Werbetext durch Links zu hochgeladenen Dokumenten (*.pdf).\r\n4. Bereinigt Kundenstamm:\r\n   - Bereinigt Leerzeichen am Anfang und am Ende bei Firma1, Firma2, Name, Vorname, Straße, PLZ, Ort, E-Mail.\r\n   - Fügt fehlendes Land hinzu.\r\n5. Bereinigt Artikelstamm:\r\n   - Bereinigt Leerzeichen am Anfang und am Ende in Artikelnummer, Bezeichnungen (1-5) und EAN-Nummer.");
            toolTip1.SetToolTip(BtnInternetExport, "Lädt die aktuellen Produktdaten sowie folgende Teile des Kundenstamms in die Internet-Datenbank:\r\n- Kunden-Nummer\r\n- VK - Staffel\r\n- Update Datum\r\n- uid");
            toolTip1.SetToolTip(BtnAFSStaffelpreise, "Aktualisiert oder korrigiert die Preistaffeln (VK2 und VK3) für die Artikel.");
            toolTip1.SetToolTip(BtnUpdate_DMS, "1. Ergänzt fehlende spezielle DIV-Tags im Werbetext.\r\n2. Setzt den Werbetext in AFS zurück, falls in der .ini-Datei so konfiguriert.\r\n3. Aktualisiert die Bemerkungen bei den Artikeldokumenten.\r\n4. Lädt fehlende Artikeldokumente ins Internet hoch und aktualisiert den Werbetext.");
            toolTip1.SetToolTip(BtnAnpassen, "Diese Punkte werden für die angegebene Artikelnummer durchgeführt:\r\n1. Ergänzt fehlende spezielle DIV-Tags im Werbetext.\r\n2. Setzt den Werbetext zurück, falls in der .ini-Datei so konfiguriert.\r\n3. Aktualisiert die Bemerkungen bei den Artikeldokumenten.\r\n4. Lädt fehlende Artikeldokumente ins Internet hoch und aktualisiert den Werbetext.\r\n");
            toolTip1.SetToolTip(BtnMerXuExport, "Generiert eine aktuelle Excel-Datei für den Webimport von merXu.\r\nund führt zuvor folgende Schritte durch:\r\n1. Ersetzung von Tabellen durch DIV-Tabllen sofern im Werbetext vorhanden.\r\n2. Update der Preisstaffeln.\r\n3. Update von fehlenden Herstellern.");
            toolTip1.SetToolTip(BtnMerXuPreise, "Generiert eine aktuelle CSV-Datei und eine Excel für alle Artikel aus der AFS-Datenbank mit niedrigster Preis und den Preisen aus merXu.\r\n1. Preise werden aus der merXu Webseite ausgelesen\r\n2. Daten in die merXu_preise.csv geschrieben\r\n3. Konvertiert die merXu_preise.csv in merXu_preise.xlsx");
            toolTip1.SetToolTip(BtnMerXuUpdate, "Aktualisiert die merXu-Kategorien und Produkt-IDs in den AFS-Artikelstammdaten gemäß den in der .ini definierten Zusatzfeldern.");
            // Only feeds the BtnImportpreise tooltip text: C:\Temp\missing.txt when C:\Temp
            // exists, otherwise missing.txt in the user's temp folder.
            string txtFile;
            if (Directory.Exists(@"C:\Temp"))
            {
                txtFile = Path.Combine(@"C:\Temp", "missing.txt");
            }
            else
            {
                txtFile = Path.Combine(Path.GetTempPath(), "missing.txt");
            }
            toolTip1.SetToolTip(BtnImportpreise, "Importiert die ausgewählte Excel-Datei und aktualisiert die Preise in den AFS-Artikelstammdaten." + Environment.NewLine +
            "um ein Update der Preise zu gewährleisten ist folgendes erforderlich:" + Environment.NewLine +
            " - Artikelnummer in Spalte C" + Environment.NewLine +
            " - EK in Spalte M" + Environment.NewLine +
            " - VK1 in Spalte L" + Environment.NewLine +
            " - VK2 in Spalte E" + Environment.NewLine +
            " - VK3 in Spalte F" + Environment.NewLine +
            " - VK4 in Spalte G" + Environment.NewLine +
            " - Kosten in Spalte P" + Environment.NewLine +
            "Artikel, die nicht in der AFS Datenbank gefunden wurden, werden die Datei " + txtFile + " geschrieben");
            toolTip1.SetToolTip(BtnStartServer, "Startet den Server");
            toolTip1.SetToolTip(BtnDebug, "Öffnet ein Debug Fenster");
            toolTip1.SetToolTip(BtnEinstellungen, "Öffnet ein Fenster für die verschiedenen Einstellungen");

            // Lets the dark title bar colour show through the minimise, close and help icons.
            IconPictureBox1.BackColor = Color.Transparent;
            IconPictureBox2.BackColor = Color.Transparent;
            IconPictureBox3.BackColor = Color.Transparent;

            // Check If program is running from VSStudio
            if (!MyFunctions.IsRunningFromIDE())
            {
                // Outside the IDE the menu buttons start hidden. The feature checks below can show
                // AFS and merXu again. ManagerForm_Load decides PRIVEMEX's visibility afresh, so
                // this line does not settle it.
                BtnPRIVEMEX.Visible = false;
                BtnMerXu.Visible = false;
                BtnAFS.Visible = false;
            }

            // With Feature6 or PRIVEMEXMode the AFS and merXu menus are shown in every
            // environment, inside or outside the IDE.
            if (MyFunctions.Feature6 || MyFunctions.PRIVEMEXMode)
            {
                BtnMerXu.Visible = true;
                BtnAFS.Visible = true;
            }

            // PRIVEMEXMode alone shows Server4/Server5 here. Statustm_Tick hides them again
            // whenever Feature6 is off.
            if (MyFunctions.Feature6 || MyFunctions.PRIVEMEXMode)
            {
                Server4Infobtn.Visible = true;
                Server5Infobtn.Visible = true;
            }
            else
            {
                Server4Infobtn.Visible = false;
                Server5Infobtn.Visible = false;
            }
            // Sets up the log-mail timer from the INI while the form is still being built; with
            // interval 4 this already sends the log file here.
            SetLoggingTimer();
            // MyTasks raises these events when a server part changes state, possibly from worker
            // threads; each handler marshals itself to the UI thread before touching the buttons.
            MyTasks.OnServer1InfoChanged += UpdateServer1ButtonStatus;
            MyTasks.OnServer2InfoChanged += UpdateServer2ButtonStatus;
            MyTasks.OnServer3InfoChanged += UpdateServer3ButtonStatus;
            MyTasks.OnServer4InfoChanged += UpdateServer4ButtonStatus;
            MyTasks.OnServer5InfoChanged += UpdateServer5ButtonStatus;

            // The counter and table-name labels sit under the Logging button and stay hidden and
            // empty until Export_DataBase shows them during an export.
            LblCounter.Location = new System.Drawing.Point(BtnDebug.Left, LblCounter.Top);
            LblCounter.Text = "";
            LblCounter.Visible = false;
            LblTablename.Location = new System.Drawing.Point(BtnDebug.Left, LblTablename.Top);
            LblTablename.Text = "";
            LblTablename.Visible = false;
            // Stacks each panel's buttons and sizes the panel to fit, replacing the designer
            // heights; the order in each array is the top-to-bottom order.
            ArrangeButtonsInPanel(PanelExtra, new[] { BtnQRScan, BtnOCRScan, BtnDeleteFolder });
            ArrangeButtonsInPanel(PanelAFS, new[] { BtnAFSStaffelpreise, BtnInternetExport, BtnBereinigung, BtnUpdate_DMS, BtnFHP });
            ArrangeButtonsInPanel(PanelPRIVEMEX, new[] { BtnAnpassen, BtnImportpreise, BtnPictureUpload, BtnFegime, BtnUstID });
            ArrangeButtonsInPanel(PanelMerXu, new[] { BtnMerXuExport, BtnMerXuUpdate, BtnMerXuPreise });
            // Load handlers run in subscription order: ManagerForm_Load from InitializeComponent,
            // then the async counter setup added above, then this one, which resets the cursor as
            // soon as the async handler yields at its first await.
            Load += new EventHandler(MyForm_Load);
        }
        /// <summary>
        /// Adds a drop shadow, since FormBorderStyle is None and the window has no frame of its
        /// own.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ClassStyle |= 0x20000; // CS_DROPSHADOW
                return cp;
            }
        }

        /// <summary>
        /// Runs the per-article maintenance on a pool thread for the number typed in
        /// BtnAnpassen_Click: extra fields, price tiers, missing tags, advert text reset, then the
        /// document update. Only the document update's count reaches the result, as an (article
        /// number, count) tuple. A non-string argument leaves Result null, which the completed
        /// handler reports as no result.
        /// </summary>
        private void BackgroundWorker_Artikel_Anpassen_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (e.Argument is string articleNumber)
            {
                AFS.Execute_Update_Zusatzfelder(articleNumber);
                AFS.Execute_Update_AFS_Preisstaffel(articleNumber);
                AFS.Insert_Missing_Tags_in_Werbetext(articleNumber);
                AFS.Reset_Werbetext(articleNumber);
                int count = AFS.Update_Artikel_Dokuments(articleNumber);
                e.Result = new Tuple<string, int>(articleNumber, count);
            }
        }
        /// <summary>
        /// Runs on the UI thread after the worker ends. A count above 0 reports the advert text as
        /// changed, 0 reports that nothing was changed, and the button is re-enabled in every
        /// branch.
        /// </summary>
        private void BackgroundWorker_Artikel_Anpassen_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Artikel Anpassen ist ein Fehler aufgetreten: " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Result is Tuple<string, int> result)
            {
                string articleNumber = result.Item1;
                int count = result.Item2;
                if (count > 0)
                {
                    CustomMessageBox.Show("Werbetext angepasst für Artikelnummer " + articleNumber + ".");
                }
                else
                {
                    CustomMessageBox.Show("Es wurde keine Anpassung für die Artikelnummer " + articleNumber + " durchgeführt.");
                }
            }
            else
            {
                CustomMessageBox.Show("Es wurde kein Ergebnis vom Hintergrundprozess zurückgegeben.", MyFunctions.PKtName);
            }
            BtnAnpassen.Text = "Artikel anpassen";
            BtnAnpassen.Enabled = true;
        }
        /// <summary>
        /// Cleanup sequence. The table-to-DIV step and the missing-tag step always run; each later
        /// step depends on a key that is first passed to Write_Missing_INI with default "0" and
        /// then read back, and runs only when the value is exactly "1". If the stop event is
        /// already set, nothing runs at all.
        /// </summary>
        private void BackgroundWorker_Bereinigung_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            // WaitOne(0) only tests the event and never blocks.
            if (!_shutdownEvent_Bereinigung.WaitOne(0))
            {
                AFS.Replace_Table_to_DIV_in_Werbetext(_shutdownEvent_Bereinigung);
                AFS.Insert_Missing_Tags_in_Werbetext("", _shutdownEvent_Bereinigung);
                MyFunctions.Write_Missing_INI("Extra", "ReplaceFolderAndFiles", "0");
                // Example: with ReplaceFolderAndFiles=1 and the call returning 3 replaced links,
                // the picture links are updated and, with Upload_Picture=1, the local picture
                // folder is uploaded; with 0 links both picture steps are skipped even if
                // Upload_Picture is 1.
                if (MyFunctions.Get_InI("Extra", "ReplaceFolderAndFiles", "0") == "1")
                {
                    var anzLinks = AFS.ReplaceFolderAndFiles();
                    if (anzLinks > 0)
                    {
                        AFS.Update_AFS_Artikel_BilderLink(_shutdownEvent_Bereinigung);
                        MyFunctions.Write_Missing_INI("Extra", "Upload_Picture", "0");
                        if (MyFunctions.Get_InI("Extra", "Upload_Picture", "0") == "1")
                        {
                            AFS.Upload_LocalPictureFolder_to_Internet(_shutdownEvent_Bereinigung);
                        }
                    }
                }
                // Document remarks for all articles are updated only when
                // DMS/Update_Artikel_Dokuments is "1"; an empty article number means all articles
                // here.
                MyFunctions.Write_Missing_INI("DMS", "Update_Artikel_Dokuments", "0");
                if (MyFunctions.Get_InI("DMS", "Update_Artikel_Dokuments", "0") == "1")
                {
                    AFS.Update_Artikel_Dokuments("", _shutdownEvent_Bereinigung);
                }
                // Address and article cleanups each have their own AFS key and run independently
                // of each other.
                MyFunctions.Write_Missing_INI("AFS", "Bereinige_AFS_Adressen", "0");
                if (MyFunctions.Get_InI("AFS", "Bereinige_AFS_Adressen", "0") == "1")
                {
                    AFS.Bereinige_AFS_Adressen(_shutdownEvent_Bereinigung);
                }
                MyFunctions.Write_Missing_INI("AFS", "Bereinige_AFS_Artikel", "0");
                if (MyFunctions.Get_InI("AFS", "Bereinige_AFS_Artikel", "0") == "1")
                {
                    AFS.Bereinige_AFS_Artikel(_shutdownEvent_Bereinigung);
                }
            }
        }
        /// <summary>
        /// Reports an error or a cancellation, then puts the button back into start mode, because
        /// BtnBereinigung_Click decides between start and stop by reading this text.
        /// </summary>
        private void BackgroundWorker_Bereinigung_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim der AFS Bereinigung ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Die AFS Bereinigung wurde abgebrochen", MyFunctions.PKtName);
            }
            // Nach "Stop" bleibt das Ereignis sonst gesetzt, und jeder weitere Lauf endet sofort.
            _shutdownEvent_Bereinigung.Reset();
            BtnBereinigung.Text = "Bereinigen";
            BtnBereinigung.Enabled = true;
        }
        /// <summary>
        /// Clears the folder chosen in BtnDeleteFolder_Click, passing false and the stop event on
        /// to ClearFolder.
        /// </summary>
        private void BackgroundWorker_DeleteFolder_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (e.Argument is string Path)
            {
                MyFunctions.ClearFolder(Path, false, _shutdownEvent_DeleteFolder);
            }
        }
        /// <summary>
        /// Resets the stop event and restores the label that BtnDeleteFolder_Click reads to decide
        /// between start and stop.
        /// </summary>
        private void BackgroundWorker_DeleteFolder_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Ordner leeren ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Das Ordner leeren wurde abgebrochen", MyFunctions.PKtName);
            }
            _shutdownEvent_DeleteFolder.Reset();
            BtnDeleteFolder.Text = "Ordner leeren";
        }
        /// <summary>
        /// Product description update in a fixed order: document remarks, missing tags, an optional
        /// advert text reset when DMS/Reset_Werbetext is "1", then Update_DMS, each given the stop
        /// event.
        /// </summary>
        private void BackgroundWorker_DMS_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!_shutdownEvent_DMS.WaitOne(0))
            {
                AFS.Aktualisiere_DMS_Bemerkung(false, "", _shutdownEvent_DMS);
                AFS.Insert_Missing_Tags_in_Werbetext("", _shutdownEvent_DMS);
                MyFunctions.Write_Missing_INI("DMS", "Reset_Werbetext", "0");
                if (MyFunctions.Get_InI("DMS", "Reset_Werbetext", "0") == "1")
                {
                    AFS.Reset_Werbetext("", _shutdownEvent_DMS);
                }
                AFS.Update_DMS("", _shutdownEvent_DMS);
            }
        }
        /// <summary>
        /// Same pattern as the other stoppable jobs: report, reset the event, restore the label
        /// that selects start or stop.
        /// </summary>
        private void BackgroundWorker_DMS_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Update der Produktbeschreibungen ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Das Update der Produktbeschreibungen wurde abgebrochen", MyFunctions.PKtName);
            }
            _shutdownEvent_DMS.Reset();
            BtnUpdate_DMS.Text = "Update DMS";
        }
        /// <summary>
        /// The file path comes from BtnImportpreise_Click. Import_PreisListe calls the lambda for
        /// progress, and ReportProgress, enabled for this worker in the designer, raises
        /// BackgroundWorker_ExcelImport_ProgressChanged on the UI thread. The result pairs the file
        /// with the number of changed records.
        /// </summary>
        private void BackgroundWorker_ExcelImport_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (e != null)
            {
                string filePath = e.Argument as string;
                int count = ExportExcel_EPPlus.Import_PreisListe(filePath, (int progress) => { ((BackgroundWorker)sender).ReportProgress(progress); });
                e.Result = new Tuple<string, int>(filePath, count);
            }
        }
        /// <summary>
        /// Ignores the reported percentage: each report advances currentProgress by one and wraps
        /// from 101 back to 0, so after n reports the bar shows n mod 101. Example: 250 reports end
        /// at 48. Only done on Windows 7 or later with taskbar support.
        /// </summary>
        private void BackgroundWorker_ExcelImport_ProgressChanged(object? sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (OSVersionHelper.IsWindows7OrLater())
            {
                if (Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
                {
                    currentProgress++;
                    if (currentProgress > 100)
                    {
                        currentProgress = 0;
                    }
                    UpdateProgress(currentProgress);
                }
            }
        }
        /// <summary>
        /// Shows the count or a nothing-changed message, clears the taskbar progress that the
        /// ProgressChanged handler set, and re-enables the button.
        /// </summary>
        private void BackgroundWorker_ExcelImport_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Excel Import ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else
            {
                var result = e.Result as Tuple<string, int>;
                string filePath = result.Item1;
                int count = result.Item2;
                if (count > 0)
                {
                    CustomMessageBox.Show("Fertig, " + Environment.NewLine + filePath + " wurde verarbeitet" + Environment.NewLine + count + " Datensätze wurden angepasst", MyFunctions.PKtName);
                }
                else
                {
                    CustomMessageBox.Show("Fertig, keine Datensätze wurden angepasst", MyFunctions.PKtName);
                }
            }
            if (OSVersionHelper.IsWindows7OrLater())
            {
                if (Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
                {
                    Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.NoProgress);
                }
            }
            BtnImportpreise.Text = "Excel Preis Import";
            BtnImportpreise.Enabled = true;
        }
        /// <summary>
        /// Prepares and runs the merXu export: tables become DIVs, extra fields and price tiers are
        /// updated, and the export file path from Export_To_merXu becomes the result. No stop event
        /// is used, so this job cannot be stopped from the form.
        /// </summary>
        private void BackgroundWorker_Export_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            AFS.Replace_Table_to_DIV_in_Werbetext();
            AFS.Execute_Update_Zusatzfelder();
            AFS.Execute_Update_AFS_Preisstaffel();
            e.Result = MerXu_Main.Export_To_merXu(true);
        }
        /// <summary>
        /// An empty result path means the export file was not created; otherwise the user may open
        /// the containing folder in Explorer.
        /// </summary>
        private void BackgroundWorker_Export_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim merXu Export ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("merXu Export wurde abgebrochen", MyFunctions.PKtName);
            }
            else
            {
                var exportFile = e.Result.ToString();
                if (exportFile != "")
                {
                    string Ordner = Path.GetDirectoryName(exportFile);
                    DialogResult dr;
                    dr = CustomMessageBox.Show("Fertig, " + Environment.NewLine + exportFile + Environment.NewLine + "erstellt" + Environment.NewLine + "Ordner " + Ordner + " öffnen?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        Ordner = Path.GetDirectoryName(exportFile);
                        System.Diagnostics.Process.Start("explorer.exe", Ordner);
                    }
                }
                else
                {
                    CustomMessageBox.Show("Fehler beim erstellen der Export-Datei", MyFunctions.PKtName);
                }
            }
            BtnMerXuExport.Enabled = true;
            BtnMerXuExport.Text = "merXu Export";

        }
        /// <summary>
        /// Same flow as the price-list import but through Import_Fegime_PreisListe; it tests
        /// e.Argument, so a missing path leaves Result null.
        /// </summary>
        private void BackgroundWorker_FegimeExcelImport_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (e.Argument != null)
            {
                string filePath = e.Argument as string;
                int count = ExportExcel_EPPlus.Import_Fegime_PreisListe(filePath, (int progress) => { ((BackgroundWorker)sender).ReportProgress(progress); });
                e.Result = new Tuple<string, int>(filePath, count);
            }
        }
        /// <summary>
        /// Shares currentProgress with the other import, so both advance one counter.
        /// </summary>
        private void BackgroundWorker_FegimeExcelImport_ProgressChanged(object? sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            if (OSVersionHelper.IsWindows7OrLater())
            {
                if (Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
                {
                    currentProgress++;
                    if (currentProgress > 100)
                    {
                        currentProgress = 0;
                    }
                    UpdateProgress(currentProgress);
                }
            }
        }
        /// <summary>
        /// Same reporting and button reset as the other import's completion, for BtnFegime.
        /// </summary>
        private void BackgroundWorker_FegimeExcelImport_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Sonder Excel Import ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else
            {
                var result = e.Result as Tuple<string, int>;
                string filePath = result.Item1;
                int count = result.Item2;
                if (count > 0)
                {
                    CustomMessageBox.Show("Fertig, " + Environment.NewLine + filePath + " wurde verarbeitet" + Environment.NewLine + count + " Datensätze wurden angepasst", MyFunctions.PKtName);
                }
                else
                {
                    CustomMessageBox.Show("Fertig, keine Datensätze wurden angepasst", MyFunctions.PKtName);
                }
            }
            if (OSVersionHelper.IsWindows7OrLater())
            {
                if (Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.IsPlatformSupported)
                {
                    Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.NoProgress);
                }
            }
            BtnFegime.Text = "Sonder Import";
            BtnFegime.Enabled = true;
        }
        /// <summary>
        /// Sync with the internet database in a fixed order: customers, articles, documents, then
        /// local pictures, each given the stop event so a Stop click can end the current step.
        /// </summary>
        private void BackgroundWorker_Internet_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!_shutdownEvent_Internet.WaitOne(0))
            {
                AFS.Export_To_Internet_Kunden(_shutdownEvent_Internet);
                AFS.Export_To_Internet_Artikel(_shutdownEvent_Internet);
                AFS.Export_To_Internet_Dokumente(_shutdownEvent_Internet);
                AFS.Upload_LocalPictureFolder_to_Internet(_shutdownEvent_Internet);
            }
        }
        /// <summary>
        /// Resets the stop event and changes the button text away from "Stop", which
        /// BtnInternetExport_Click reads to choose its branch.
        /// </summary>
        private void BackgroundWorker_Internet_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Abgleich mit dem Internet ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Internet abgleichen wurde abgebrochen", MyFunctions.PKtName);
            }
            _shutdownEvent_Internet.Reset();
            BtnInternetExport.Text = "Export to Internet";
        }
        /// <summary>
        /// Collects merXu prices into merXu_preise.csv under Documents\{PKtFolderName}\merXu. The
        /// article list comes from the AFS database; for each article the lowest own price is
        /// fetched and Get_merXu_Preis appends a line to the CSV. The result is the number of
        /// articles for which that call returned a value above 0.
        /// </summary>
        private void BackgroundWorker_merXu_Preise_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            MerXu_Main merXuMain;
            int count = 0; // Zähler für die verarbeiteten Artikel
            string programFolder = MyFunctions.PKtFolderName;
            string myDocs = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
            string merXuFolder = Path.Combine(Path.Combine(myDocs, programFolder), "merXu");
            if (!Directory.Exists(merXuFolder))
            {
                Directory.CreateDirectory(merXuFolder);
            }
            string csvFilePath = Path.Combine(merXuFolder, "merXu_preise.csv");
            bool shouldContinue = true;
            if (File.Exists(csvFilePath))
            {
                // SafeFileDelete's answer is the go-ahead: if an old CSV exists and cannot be
                // removed, the query is skipped and the result is 0.
                shouldContinue = FileSystem.SafeFileDelete(csvFilePath);
            }
            if (shouldContinue)
            {
                // Zuerst alle Art.nummer einlesen die in der Datenbank als Internet verfügbar angelegt sind und nicht in den Gruppen 1,9999 enthalten sind
                int type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1"));
                // AFS-Database/Type selects the SQL quoting: 0 uses square brackets, any other
                // value backticks. Mandant is parsed to int, so only a number reaches the query; a
                // non-numeric value makes int.Parse throw and arrives at the completed handler as
                // e.Error. The filter keeps rows with a non-empty number and manufacturer, VK1
                // above 0, internet flag 1, Art 0 and a goods group strictly between 1 and 9999.
                int mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1"));
                string Query = type == 0
                    ? $"SELECT Distinct [Artikelnummer] FROM [artikel] WHERE [mandant] = {mandant} AND COALESCE([Artikelnummer],'') <> '' AND COALESCE([Hersteller],'') <> '' AND [VK1] > 0 AND COALESCE([Internet],0) = 1 AND COALESCE([Art],0) = 0 AND [warengruppe] > 1 AND [warengruppe] < 9999"
                    : $"SELECT Distinct `Artikelnummer` FROM `artikel` WHERE `mandant` = {mandant} AND COALESCE(`Artikelnummer`,'') <> '' AND COALESCE(`Hersteller`,'') <> '' AND `VK1` > 0 AND COALESCE(`Internet`,0) = 1 AND COALESCE(`Art`,0) = 0 AND `warengruppe` > 1 AND `warengruppe` < 9999";
                try
                {
                    using OdbcConnection con = new(AFS.DatabaseConnectionString);
                    con.Open();
                    using OdbcCommand comm = new(Query, con);
                    using OdbcDataReader reader = comm.ExecuteReader();
                    // No rows leaves the CSV unwritten, so the completed handler reports that no
                    // prices were fetched.
                    if (reader.HasRows)
                    {
                        // The header is written once before the loop; every Get_merXu_Preis call
                        // adds to the same file.
                        merXuMain = new();
                        // Schreibe die Kopfzeile in die CSV-Datei
                        MerXu_Main.WriteSingleLineHeader(csvFilePath);
                        while (reader.Read())
                        {
                            string Artikelnummer = reader["Artikelnummer"].ToString();
                            string VK2 = AFS.Get_NiedrigsterPreis(Artikelnummer);
                            // GetResult blocks this worker thread, not the UI, and rethrows a
                            // failure directly rather than wrapped in an AggregateException.
                            int rc = Task.Run(() => merXuMain.Get_merXu_Preis(Artikelnummer, VK2, csvFilePath)).GetAwaiter().GetResult();
                            if (rc > 0)
                            {
                                count++; // Artikel erfolgreich verarbeitet
                            }
                        }
                    }
                    // The using declarations also close and dispose the command, reader and
                    // connection at the end of the try block.
                    if (con.State == System.Data.ConnectionState.Open)
                    {
                        con.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Database errors end the loop and reach the completed handler as e.Error.
                    Console.WriteLine(ex.Message);
                    throw;
                }
            }
            e.Result = count; // Anzahl der verarbeiteten Artikel als Ergebnis zurückgeben
        }
        /// <summary>
        /// Decides success by whether the CSV exists, not by the count result. It converts the CSV
        /// to Excel on the UI thread and then offers to open the folder.
        /// </summary>
        private void BackgroundWorker_merXu_Preise_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Abfruf der Preise von merXu ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else
            {
                // Bestimme den Pfad zum merXu-Ordner in den Dokumenten
                string programFolder = MyFunctions.PKtFolderName;
                string myDocs = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                string merXuFolder = Path.Combine(Path.Combine(myDocs, programFolder), "merXu");
                if (!Directory.Exists(merXuFolder))
                {
                    Directory.CreateDirectory(merXuFolder);
                }
                // Setze den vollständigen Pfad zur merXu_preise.csv-Datei
                string csvFilePath = Path.Combine(merXuFolder, "merXu_preise.csv");
                if (File.Exists(csvFilePath))
                {
                    // Konvertiere die CSV-Datei in eine Excel-Datei
                    MerXu_Main.Convert_CSV_to_Excel(csvFilePath);
                    string Ordner = Path.GetDirectoryName(csvFilePath);
                    DialogResult dr;
                    dr = CustomMessageBox.Show("Fertig, " + Environment.NewLine + csvFilePath + Environment.NewLine + "erstellt" + Environment.NewLine + "Ordner " + Ordner + " öffnen?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
                    if (dr == DialogResult.Yes)
                    {
                        System.Diagnostics.Process.Start("explorer.exe", Ordner);
                    }
                }
                else
                {
                    CustomMessageBox.Show("Es wurden keine Preise abgerufen.");
                }
            }
            BtnMerXuPreise.Text = "merXu Preise";
            BtnMerXuPreise.Enabled = true;
        }
        /// <summary>
        /// Extra fields, then price tiers across all articles; no argument, result or stop event.
        /// </summary>
        private void BackgroundWorker_StaffelPreise_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            AFS.Execute_Update_Zusatzfelder();
            AFS.Execute_Update_AFS_Preisstaffel();
        }
        private void BackgroundWorker_StaffelPreise_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Preisstaffeln abgleichen ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Preisstaffeln abgleichen wurde abgebrochen", MyFunctions.PKtName);
            }
            BtnAFSStaffelpreise.Text = "AFS Staffelpreise";
            BtnAFSStaffelpreise.Enabled = true;
        }
        /// <summary>
        /// Uploads the local picture folder with the stop event, unless the event is already set.
        /// </summary>
        private void BackgroundWorker_UploadPicture_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (!_shutdownEvent_PictureUpload.WaitOne(0))
            {
                AFS.Upload_LocalPictureFolder_to_Internet(_shutdownEvent_PictureUpload);
            }
        }
        /// <summary>
        /// Resets the stop event and restores the text and state that BtnPictureUpload_Click
        /// checks.
        /// </summary>
        private void BackgroundWorker_UploadPicture_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Upload der Bilder ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Das Uploaden der Bilder wurde abgebrochen", MyFunctions.PKtName);
            }
            _shutdownEvent_PictureUpload.Reset();
            BtnPictureUpload.Text = "Upload Picture";
            BtnPictureUpload.Enabled = true;
        }
        /// <summary>
        /// Click pattern used by most job buttons: move focus off the clicked button to LblDummy,
        /// close the menu panel and let it repaint with DoEvents, refuse while the worker is busy,
        /// ask, rebuild the connection string and start. An empty connection string means the AFS
        /// settings are incomplete, and nothing starts.
        /// </summary>
        private void BtnAFSStaffelpreise_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelAFS.Visible = false;
            Application.DoEvents();
            if (BackgroundWorker_StaffelPreise.IsBusy)
            {
                CustomMessageBox.Show("Update für AFS Staffelpreise und Zusatzfelder läuft bereits", MyFunctions.PKtName);
                return;
            }
            var Result = CustomMessageBox.Show("Soll Update für AFS Staffelpreise und Zusatzfelder durchgeführt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
            if (Result == DialogResult.Yes)
            {
                // AFS.DatabaseConnectionString is a shared static; each job rebuilds it just
                // before starting, so it reflects the current settings.
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                if (AFS.DatabaseConnectionString != "")
                {
                    if (!BackgroundWorker_StaffelPreise.IsBusy)
                    {
                        BtnAFSStaffelpreise.Enabled = false;
                        BtnAFSStaffelpreise.Text = "Läuft";
                        BackgroundWorker_StaffelPreise.RunWorkerAsync();
                    }
                }
                else
                {
                    CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                }
            }
        }
        /// <summary>
        /// Asks for one article number, prefilled with the last one stored in the registry under
        /// this form's name, and stores the new one before starting. Cancel or an empty entry
        /// starts nothing, and a busy worker silently ignores the request.
        /// </summary>
        private void BtnAnpassen_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelPRIVEMEX.Visible = false;
            Application.DoEvents();
            string PARTNUMBER = RegistryHandler.ReadValue(this.Name, "Last_Artikelnummer", "");
            var Result = CustomMessageBox.ShowInputDialogAusführen("Bitte geben Sie die Artikelnummer ein, die Sie anpassen möchten", ref PARTNUMBER, this);
            if (Result == DialogResult.OK && PARTNUMBER != "")
            {
                RegistryHandler.WriteValue(this.Name, "Last_Artikelnummer", PARTNUMBER);
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                if (AFS.DatabaseConnectionString != "")
                {
                    if (!BackgroundWorker_Artikel_Anpassen.IsBusy)
                    {
                        BtnAnpassen.Enabled = false;
                        BtnAnpassen.Text = "Läuft";
                        BackgroundWorker_Artikel_Anpassen.RunWorkerAsync(PARTNUMBER);
                    }
                }
                else
                {
                    CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                }
            }
        }
        /// <summary>
        /// Toggle decided by the button text: "Stop" sets the stop event and requests cancellation,
        /// any other text starts a new run after confirmation and switches the text to "Stop".
        /// </summary>
        private void BtnBereinigung_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelAFS.Visible = false;
            Application.DoEvents();
            if (BtnBereinigung.Text == "Stop")
            {
                if (BackgroundWorker_Bereinigung.IsBusy)
                {
                    // The event is what the AFS helpers watch; CancelAsync by itself only sets
                    // CancellationPending, which this DoWork does not read.
                    _shutdownEvent_Bereinigung.Set();
                    BackgroundWorker_Bereinigung.CancelAsync();
                }
            }
            else
            {
                if (BackgroundWorker_Bereinigung.IsBusy)
                {
                    CustomMessageBox.Show("Update Bereinigung für AFS läuft bereits", MyFunctions.PKtName);
                    return;
                }
                var Result = CustomMessageBox.Show("Soll Bereinigung für AFS durchgeführt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
                if (Result == DialogResult.Yes)
                {
                    AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                    if (AFS.DatabaseConnectionString != "")
                    {
                        if (!BackgroundWorker_Bereinigung.IsBusy)
                        {
                            BtnBereinigung.Text = "Stop";
                            BackgroundWorker_Bereinigung.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the single log window after closing all menus, and refuses once the test period
        /// has expired. Debug and DebugFormOpen are set in both paths, so a window that is already
        /// open is also switched to logging.
        /// </summary>
        private void BtnDebug_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelExtra.Visible = false;
            PanelAFS.Visible = false;
            PanelPRIVEMEX.Visible = false;
            PanelMerXu.Visible = false;
            Application.DoEvents();
            if (MyFunctions.Expiered)
            {
                CustomMessageBox.Show("Die Testversion ist abgelaufen", MyFunctions.PKtName);
                return;
            }
            if (MyFunctions.IsFormOpenByName("FrmDebugScreen"))
            {
                MainVars.Debug = true;
                MainVars.DebugFormOpen = true;
                CustomMessageBox.Show("Logging ist bereits geöffnet", MyFunctions.PKtName);
                return;
            }
            MainVars.Debug = true;
            MainVars.DebugFormOpen = true;
            FrmDebugScreen.Instance.Show();
        }

        /// <summary>
        /// Toggle like the other stoppable jobs. Starting asks for a folder through
        /// ShowFolderDialog, beginning at the last folder stored in the INI, and saves the choice
        /// under this form's section before the worker starts. A cancelled dialog returns "" and
        /// nothing starts; unlike the other jobs there is no confirmation question.
        /// </summary>
        private void BtnDeleteFolder_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelExtra.Visible = false;
            Application.DoEvents();
            if (BtnDeleteFolder.Text == "Stop")
            {
                if (BackgroundWorker_DeleteFolder.IsBusy)
                {
                    _shutdownEvent_DeleteFolder.Set();
                    BackgroundWorker_DeleteFolder.CancelAsync();
                }
            }
            else
            {
                if (BackgroundWorker_DeleteFolder.IsBusy)
                {
                    CustomMessageBox.Show("Ordner leeren läuft bereits", MyFunctions.PKtName);
                    return;
                }
                string initialPath = this.GetLastSelectedPath();
                string Path = ShowFolderDialog(initialPath, this);
                if (Path != "")
                {
                    MyFunctions.Write_INI(this.Name, "Last_ClearFolder", Path);
                    if (!BackgroundWorker_DeleteFolder.IsBusy)
                    {
                        BtnDeleteFolder.Text = "Stop";
                        BackgroundWorker_DeleteFolder.RunWorkerAsync(Path);
                    }
                }
            }
        }
        /// <summary>
        /// Opens the settings window only while MainVars.SettingsOpen is false and then sets it
        /// true; this form never clears the flag.
        /// </summary>
        private void BtnEinstellungen_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelExtra.Visible = false;
            PanelAFS.Visible = false;
            PanelPRIVEMEX.Visible = false;
            PanelMerXu.Visible = false;
            Application.DoEvents();
            if (!MainVars.SettingsOpen)
            {
                MainVars.SettingsOpen = true;
                FrmEinstellungen frmEinstellungen = new();
                frmEinstellungen.Show();
            }
            else
            {
                CustomMessageBox.Show("Einstellungen sind bereits geöffnet", MyFunctions.PKtName);
            }
        }
        /// <summary>
        /// Picks an Excel file for the special import. The last folder is kept in the registry
        /// under this form's name and falls back to Documents when it no longer exists.
        /// </summary>
        private void BtnFegime_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelPRIVEMEX.Visible = false;
            Application.DoEvents();
            if (BackgroundWorker_FegimeExcelImport.IsBusy)
            {
                CustomMessageBox.Show("Fegime Excel Import läuft bereits", MyFunctions.PKtName);
                return;
            }
            string InitialDirectory = RegistryHandler.ReadValue(this.Name, "Last_Directory", "");
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Excel Files|*.xls;*.xlsx";
                openFileDialog.Title = "Wählen Sie eine Excel-Datei für den Fegime Import aus";
                openFileDialog.Multiselect = false;
                if (Directory.Exists(InitialDirectory))
                {
                    openFileDialog.InitialDirectory = InitialDirectory;
                }
                else
                {
                    openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Ausgewählter Ordner und Dateinamen
                    string filePath = openFileDialog.FileName;
                    RegistryHandler.WriteValue(this.Name, "Last_Directory", Path.GetDirectoryName(filePath));
                    AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                    if (AFS.DatabaseConnectionString != "")
                    {
                        if (!BackgroundWorker_FegimeExcelImport.IsBusy)
                        {
                            BtnFegime.Enabled = false;
                            BtnFegime.Text = "Läuft";
                            BackgroundWorker_FegimeExcelImport.RunWorkerAsync(filePath);
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                    }
                }
            }
        }
        /// <summary>
        /// Same file picking as BtnFegime_Click and the same Last_Directory registry value, so both
        /// imports open in whichever folder was used last.
        /// </summary>
        private void BtnImportpreise_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelPRIVEMEX.Visible = false;
            Application.DoEvents();
            if (BackgroundWorker_ExcelImport.IsBusy)
            {
                CustomMessageBox.Show("Excel Import läuft bereits", MyFunctions.PKtName);
                return;
            }
            string InitialDirectory = RegistryHandler.ReadValue(this.Name, "Last_Directory", "");
            using (OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.Filter = "Excel Files|*.xls;*.xlsx";
                openFileDialog.Title = "Wählen Sie eine Excel-Datei für den Import aus";
                openFileDialog.Multiselect = false;
                if (Directory.Exists(InitialDirectory))
                {
                    openFileDialog.InitialDirectory = InitialDirectory;
                }
                else
                {
                    openFileDialog.InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    // Ausgewählter Ordner und Dateinamen
                    string filePath = openFileDialog.FileName;
                    RegistryHandler.WriteValue(this.Name, "Last_Directory", Path.GetDirectoryName(filePath));
                    AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                    if (AFS.DatabaseConnectionString != "")
                    {
                        if (!BackgroundWorker_ExcelImport.IsBusy)
                        {
                            BtnImportpreise.Enabled = false;
                            BtnImportpreise.Text = "Läuft";
                            BackgroundWorker_ExcelImport.RunWorkerAsync(filePath);
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                    }
                }
            }
        }
        /// <summary>
        /// Start/stop toggle like BtnBereinigung_Click, for the internet sync.
        /// </summary>
        private void BtnInternetExport_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelAFS.Visible = false;
            Application.DoEvents();
            if (BtnInternetExport.Text == "Stop")
            {
                if (BackgroundWorker_Internet.IsBusy)
                {
                    _shutdownEvent_Internet.Set();
                    BackgroundWorker_Internet.CancelAsync();
                }
            }
            else
            {
                if (BackgroundWorker_Internet.IsBusy)
                {
                    CustomMessageBox.Show("Der Internet Export läuft bereits?", MyFunctions.PKtName);
                    return;
                }
                var Result = CustomMessageBox.Show("Sollen die AFS Artikel und Adressen mit dem Internet abgeglichen werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
                if (Result == DialogResult.Yes)
                {
                    AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                    if (AFS.DatabaseConnectionString != "")
                    {
                        if (!BackgroundWorker_Internet.IsBusy)
                        {
                            BtnInternetExport.Text = "Stop";
                            BackgroundWorker_Internet.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                    }
                }
            }
        }
        /// <summary>
        /// The button is disabled before the second IsBusy check; the busy case already returned
        /// above, so only the completed handler re-enables it.
        /// </summary>
        private void BtnMerXuExport_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelMerXu.Visible = false;
            Application.DoEvents();
            if (BackgroundWorker_Export.IsBusy)
            {
                CustomMessageBox.Show("Export für merXu läuft bereits?", MyFunctions.PKtName);
                return;
            }
            var Result = CustomMessageBox.Show("Soll der Export für merXu durchgeführt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
            if (Result == DialogResult.Yes)
            {
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                if (AFS.DatabaseConnectionString != "")
                {
                    BtnMerXuExport.Enabled = false;
                    BtnMerXuExport.Text = "Läuft";
                    if (!BackgroundWorker_Export.IsBusy)
                    {
                        BackgroundWorker_Export.RunWorkerAsync();
                    }
                }
                else
                {
                    CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                }
            }
        }
        /// <summary>
        /// Deletes any previous CSV on the UI thread before starting, and DoWork checks again with
        /// SafeFileDelete. The path is built identically here, in DoWork and in the completed
        /// handler: Documents\{PKtFolderName}\merXu\merXu_preise.csv.
        /// </summary>
        private void BtnMerXuPreise_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelMerXu.Visible = false;
            Application.DoEvents();
            if (BackgroundWorker_merXu_Preise.IsBusy)
            {
                CustomMessageBox.Show("Preisabfrage für merXu läuft bereits?", MyFunctions.PKtName);
                return;
            }
            var Result = CustomMessageBox.Show("Sollen Preise von merXu abgefragt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
            if (Result == DialogResult.Yes)
            {
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                if (AFS.DatabaseConnectionString != "")
                {
                    BtnMerXuPreise.Enabled = false;
                    BtnMerXuPreise.Text = "Läuft";
                    if (!BackgroundWorker_merXu_Preise.IsBusy)
                    {
                        // Bestimme den Pfad zum merXu-Ordner in den Dokumenten
                        string programFolder = MyFunctions.PKtFolderName;
                        string myDocs = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                        string merXuFolder = Path.Combine(Path.Combine(myDocs, programFolder), "merXu");
                        if (!Directory.Exists(merXuFolder))
                        {
                            Directory.CreateDirectory(merXuFolder);
                        }
                        string csvFilePath = Path.Combine(merXuFolder, "merXu_preise.csv");
                        if (File.Exists(csvFilePath))
                        {
                            // Datei löschen
                            File.Delete(csvFilePath);
                        }
                        BackgroundWorker_merXu_Preise.RunWorkerAsync();
                    }
                }
                else
                {
                    CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                }
            }
        }
        /// <summary>
        /// Awaits Update_merXu on the UI thread's context instead of using a worker; the returned
        /// text is shown as is, whether it reports success or an error.
        /// </summary>
        private async void BtnMerXuUpdate_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelMerXu.Visible = false;
            Application.DoEvents();
            var Result = CustomMessageBox.Show("Soll merXu Update durchgeführt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
            if (Result == DialogResult.Yes)
            {
                // There is no worker and no busy check here. The disabled button is what prevents
                // a second run while Update_merXu is awaited.
                BtnMerXuUpdate.Enabled = false;
                BtnMerXuUpdate.Text = "Läuft";
                Application.DoEvents();
                using (new WelleNia.CursorWait())
                {
                    string retStr = await Update_merXu();
                    CustomMessageBox.Show(retStr, MyFunctions.PKtName);
                }
                BtnMerXuUpdate.Enabled = true;
                BtnMerXuUpdate.Text = "merXu Update";
            }
        }
        /// <summary>
        /// The OCR window opens only while MainVars.ExtractFromPictureOpen is false, and this
        /// handler sets it true.
        /// </summary>
        private void BtnOCRScan_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelExtra.Visible = false;
            Application.DoEvents();
            if (!MainVars.ExtractFromPictureOpen)
            {
                MainVars.ExtractFromPictureOpen = true;
                FrmExtractFromPicture frm = new();
                frm.Show();
            }
            else
            {
                CustomMessageBox.Show("OCR Screen Scan ist bereits geöffnet", "");
            }
        }
        
        /// <summary>
        /// Upload toggle; the folder named in the question is Extra/LokalDirectory from the INI. No
        /// connection string is built here, unlike the database jobs.
        /// </summary>
        private void BtnPictureUpload_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelPRIVEMEX.Visible = false;
            Application.DoEvents();
            if (BtnPictureUpload.Text == "Stop")
            {
                if (BackgroundWorker_UploadPicture.IsBusy)
                {
                    _shutdownEvent_PictureUpload.Set();
                    BackgroundWorker_UploadPicture.CancelAsync();
                }
            }
            else
            {
                if (BackgroundWorker_UploadPicture.IsBusy)
                {
                    CustomMessageBox.Show("Der Bilder-Upload läuft bereits?", MyFunctions.PKtName);
                    return;
                }
                string? folderPath = MyFunctions.Get_InI("Extra", "LokalDirectory");
                var Result = CustomMessageBox.Show("Sollen die Bilder aus dem Verzeichnis " + Environment.NewLine + folderPath + Environment.NewLine + "hochgeladen werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
                if (Result == DialogResult.Yes)
                {
                    if (!BackgroundWorker_UploadPicture.IsBusy)
                    {
                        BtnPictureUpload.Text = "Stop";
                        BackgroundWorker_UploadPicture.RunWorkerAsync();
                    }
                }
            }
        }
        /// <summary>
        /// QR window, guarded like the OCR window, through MainVars.GetQRCodeOpen.
        /// </summary>
        private void BtnQRScan_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelExtra.Visible = false;
            Application.DoEvents();
            if (!MainVars.GetQRCodeOpen)
            {
                MainVars.GetQRCodeOpen = true;
                FrmGetQRCode frm = new();
                frm.Show();
            }
            else
            {
                CustomMessageBox.Show("QRCode Screen Scan ist bereits geöffnet", "");
            }
        }
        /// <summary>
        /// Toggle by button text, allowed when not expired or when registered. Before either start
        /// or stop it clears the cache folder beside the executable and the one under
        /// MainForm.BasisFolder, with 200 ms sleeps on the UI thread around that. Stopping is
        /// awaited, so the button stays disabled until MyTasks.StopAsync completes; green means
        /// ready to start, red means running.
        /// </summary>
        private async void BtnStartServer_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            Application.DoEvents();
            if ((!MyFunctions.Expiered) || (MyFunctions.Registriert))
            {
                BtnStartServer.Enabled = false;
                Thread.Sleep(200);
                MyFunctions.ClearDirectory(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), MainForm.CacheLocalFolderPath));
                MyFunctions.ClearDirectory(Path.Combine(MainForm.BasisFolder, MainForm.CacheLocalFolderPath));
                Thread.Sleep(200);
                if (BtnStartServer.Text == "Server Stoppen")
                {
                    Application.DoEvents();
                    await MyTasks.StopAsync();
                    BtnStartServer.Text = "Server Starten";
                    BtnStartServer.BackColor = Color.FromArgb(32, 120, 32);
                }
                else
                {
                    Application.DoEvents();
                    MyTasks.Start();
                    BtnStartServer.Text = "Server Stoppen";
                    BtnStartServer.BackColor = Color.FromArgb(120, 32, 32);
                }
                BtnStartServer.Enabled = true;
            }
        }
        /// <summary>
        /// Test hook whose visibility ManagerForm_Load decides. It runs the serial-number sync with
        /// a fixed argument and the check-serial event, then shows the returned record count.
        /// </summary>
        private async void BtnTestFunktion_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            Application.DoEvents();
            AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
            int count = await AFS.Execute_Sync_Seriennummern("00804000C8210745", _shutdownEvent_CheckSerial);
            CustomMessageBox.Show($"Check erledigt: {count} Datensätze", "Info");
        }
        /// <summary>
        /// Start/stop toggle like the other stoppable jobs, for the product description update.
        /// </summary>
        private void BtnUpdate_DMS_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelAFS.Visible = false;
            Application.DoEvents();
            if (BtnUpdate_DMS.Text == "Stop")
            {
                if (BackgroundWorker_DMS.IsBusy)
                {
                    _shutdownEvent_DMS.Set();
                    BackgroundWorker_DMS.CancelAsync();
                }
            }
            else
            {
                if (BackgroundWorker_DMS.IsBusy)
                {
                    CustomMessageBox.Show("Update für die Produktbeschreibungen läuft bereits", MyFunctions.PKtName);
                    return;
                }
                var Result = CustomMessageBox.Show("Soll für das Update für die Produktbeschreibungen durchgeführt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
                if (Result == DialogResult.Yes)
                {
                    AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                    if (AFS.DatabaseConnectionString != "")
                    {
                        if (!BackgroundWorker_DMS.IsBusy)
                        {
                            BtnUpdate_DMS.Text = "Stop";
                            BackgroundWorker_DMS.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                    }
                }
            }
        }
        /// <summary>
        /// Hover handler for menu and panel buttons. Every hovered button takes the hover colour;
        /// panel entries stop there, and any other button first closes all four panels and then
        /// opens its own, so at most one panel is open. BtnEinstellungen and BtnDebug only close
        /// panels, and errors are written to the console and ignored.
        /// </summary>
        private void Button_MouseHover(object sender, EventArgs e)
        {
            try
            {
                if (sender is Button btn)
                {
                    btn.BackColor = MainColorVars.RGBColors.MouseHover;
                    if (DoNothingButtons.Contains(btn.Name))
                    {
                        return;
                    }
                    PanelMerXu.Visible = false;
                    PanelExtra.Visible = false;
                    PanelAFS.Visible = false;
                    PanelPRIVEMEX.Visible = false;
                    switch (btn.Name)
                    {
                        case "BtnEinstellungen":
                        case "BtnDebug":
                            break;
                        case "BtnPRIVEMEX":
                            PanelPRIVEMEX.Visible = true;
                            Debug.WriteLine(PanelPRIVEMEX.Visible);
                            // BringToFront lifts the panel over the controls it overlaps, and
                            // Refresh paints it at once instead of on the next idle cycle.
                            PanelPRIVEMEX.BringToFront();
                            PanelPRIVEMEX.Refresh();
                            break;
                        case "BtnAFS":
                            PanelAFS.Visible = true;
                            Debug.WriteLine(PanelAFS.Visible);
                            PanelAFS.BringToFront();
                            PanelAFS.Refresh();
                            break;
                        case "BtnMerXu":
                            PanelMerXu.Visible = true;
                            Debug.WriteLine(PanelMerXu.Visible);
                            PanelMerXu.BringToFront();
                            PanelMerXu.Refresh();
                            break;
                        case "BtnExtra":
                            PanelExtra.Visible = true;
                            Debug.WriteLine(PanelExtra.Visible);
                            PanelExtra.BringToFront();
                            PanelExtra.Refresh();
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Restores the normal colour from MainColorVars after a hover.
        /// </summary>
        private void Button_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Button btn)
            {
                btn.BackColor = MainColorVars.RGBColors.ButtonBackColor;
            }
        }
        /// <summary>
        /// Writes the flag to MainForm.Autorestart and to Main/AutoReStart, which ManagerForm_Load
        /// reads back at the next start.
        /// </summary>
        private void CheckBoxAutorestart_Click(object? sender, EventArgs e)
        {
            MainForm.Autorestart = CheckBoxAutorestart.Checked;
            MyFunctions.Write_INI("Main", "AutoReStart", (CheckBoxAutorestart.Checked) ? "1" : "0");
        }
        /// <summary>
        /// Only the label changes here; the startup entry itself is written in
        /// CheckBoxAutoStart_Click.
        /// </summary>
        private void CheckBoxAutoStart_CheckedChanged(object? sender, EventArgs e)
        {
            CheckBoxAutoStart.Text = CheckBoxAutoStart.Checked ? "Autostart Eintrag ist vorhanden" : "Autostart Eintrag setzen";
        }
        /// <summary>
        /// Adds or removes the startup entry to match the box after the user's click.
        /// </summary>
        private void CheckBoxAutoStart_Click(object? sender, EventArgs e)
        {
            MyFunctions.RegisterInStartup(CheckBoxAutoStart.Checked);
        }
        /// <summary>
        /// Keeps MyFunctions.StartMinimized and Main/StartMinimized in step; ManagerForm_Load reads
        /// the key at startup and ticks the box from it.
        /// </summary>
        private void CheckBoxMinimized_Click(object? sender, EventArgs e)
        {
            if (CheckBoxMinimized.Checked)
            {
                MyFunctions.StartMinimized = true;
                MyFunctions.Write_INI("Main", "StartMinimized", "1");
            }
            else
            {
                MyFunctions.Write_INI("Main", "StartMinimized", "0");
                MyFunctions.StartMinimized = false;
            }
        }
        /// <summary>
        /// Same for StartServerOnStart and Main/StartServerAutomatically, which decide whether
        /// ManagerForm_Load calls StarteServer.
        /// </summary>
        private void CheckBoxServerAutoStart_Click(object? sender, EventArgs e)
        {
            if (CheckBoxServerAutoStart.Checked)
            {
                MyFunctions.StartServerOnStart = true;
                MyFunctions.Write_INI("Main", "StartServerAutomatically", "1");
            }
            else
            {
                MyFunctions.Write_INI("Main", "StartServerAutomatically", "0");
                MyFunctions.StartServerOnStart = false;
            }
        }
        /// <summary>
        /// Renders up to the first ten pages of a PDF at 300 DPI and writes them as JPEG files.
        /// Each page i goes to destinationPath without its extension, plus i, plus ".jpg"; example:
        /// C:\out\doc.png gives C:\out\doc0.jpg up to doc9.jpg. Indexes beyond the last page throw
        /// inside the try and are skipped, so a three-page PDF yields three files, and any other
        /// failure on a page is dropped silently.
        /// </summary>
        public void ConvertPDFtoPNG(string PdfPath, string destinationPath)
        {
            // Laden des PDF-Dokuments
            DocumentCore dc = DocumentCore.Load(PdfPath);

            // Der DocumentPaginator kann den zugeschriebenen Inhalt für verschiedene Seitengrößen positionieren
            DocumentPaginator pages = dc.GetPaginator(new PaginatorOptions());

            // Stellen Sie sicher, dass die DPI und andere Einstellungen korrekt sind
            ImageSaveOptions iso = new ImageSaveOptions() { DpiX = 300, DpiY = 300 };

            // Durchlaufen Sie die gewünschten Seiten
            for (int i = 0; i < 10; i++)
            {
                try
                {
                    var skBitmap = pages.Pages[i].Rasterize(iso, SautinSoft.Document.Color.White);

                    // Speichern Sie das Bild als .jpg
                    using (var fileStream = new FileStream(Path.ChangeExtension(destinationPath, null) + i.ToString() + ".jpg", FileMode.Create))
                    {
                        // Quality 100 is the top of SkiaSharp's 0 to 100 JPEG quality scale.
                        skBitmap.Encode(fileStream, SkiaSharp.SKEncodedImageFormat.Jpeg, 100);
                    }
                }
                catch
                {
                }
            }
        }
        /// <summary>
        /// Deaktiviert rekursiv alle Controls innerhalb des angegebenen Containers.
        /// </summary>
        /// <param name="container">Das übergeordnete Control.</param>
        private void DisableAllControls(Control container)
        {
            // Recursion goes only into children that are ContainerControl; a plain Panel is
            // disabled itself, which in WinForms already makes its children unusable.
            foreach (Control child in container.Controls)
            {
                child.Enabled = false;

                // Falls das Child ein Container besitzt, auch dessen Inhalte deaktivieren.
                if (child is ContainerControl)
                {
                    DisableAllControls(child);
                }
            }
        }

        /// <summary>
        /// Aktiviert rekursiv alle Controls innerhalb des angegebenen Containers.
        /// </summary>
        /// <param name="container">Das übergeordnete Control.</param>
        private void EnableAllControls(Control container)
        {
            // Mirror of DisableAllControls with the same recursion rule.
            foreach (Control child in container.Controls)
            {
                child.Enabled = true;

                // Falls das Child ein Container besitzt, auch dessen Inhalte aktivieren.
                if (child is ContainerControl)
                {
                    EnableAllControls(child);
                }
            }
        }
        /// <summary>
        /// Copies one AFS client (Mandant) into the database named in the Export-Database INI
        /// section. If Database is empty, all six keys are written empty so the section can be
        /// filled in, and it stops. The client number must parse as int, and the last one entered
        /// is kept in the registry. During the export BtnTestFunktion shows "Läuft" and the counter
        /// and table labels are fed by the two callbacks.
        /// </summary>
        public async void Export_DataBase()
        {
            if (string.IsNullOrEmpty(MyFunctions.Get_InI("Export-Database", "Database")))
            {
                MyFunctions.Write_INI("Export-Database", "Server", "");
                MyFunctions.Write_INI("Export-Database", "Port", "");
                MyFunctions.Write_INI("Export-Database", "Database", "");
                MyFunctions.Write_INI("Export-Database", "Benutzername", "");
                MyFunctions.Write_INI("Export-Database", "Passwort", "");
                MyFunctions.Write_INI("Export-Database", "Connector", "");
                CustomMessageBox.Show("Fehler, Export-Database in der .ini nicht definiert. Bitte Prüfen", MyFunctions.PKtName);
                return;
            }
            string Mandant = RegistryHandler.ReadValue(this.Name, "Last_Mandant", "");
            DialogResult Result = CustomMessageBox.ShowInputDialogAusführen("Welcher Mandant soll in die Datenbank " + MyFunctions.Get_InI("Export-Database", "Database") + " geschrieben werden?", ref Mandant, this);
            if (Result == DialogResult.OK && int.TryParse(Mandant, out int MandantNr))
            {
                RegistryHandler.WriteValue(this.Name, "Last_Mandant", Mandant);
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                if (AFS.DatabaseConnectionString != "")
                {
                    BtnTestFunktion.Text = "Läuft";
                    BtnTestFunktion.Refresh();
                    BtnTestFunktion.Enabled = false;
                    LblCounter.Visible = true;
                    LblTablename.Visible = true;

                    // UpdateCounterLabel and UpdateTableNameLabel may be called from another
                    // thread; both marshal through Invoke before touching the labels.
                    await AFS.Export_AFS(MandantNr, false, UpdateCounterLabel, UpdateTableNameLabel);

                    CustomMessageBox.Show("Fertig, alle Datensätze für Mandant " + Mandant + " in Ziel-Datenbank exportiert", MyFunctions.PKtName);

                    BtnTestFunktion.Enabled = true;
                    BtnTestFunktion.Text = "Test";
                    LblCounter.Visible = false;
                    LblTablename.Visible = false;
                }
                else
                {
                    CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                }
            }
        }
        /// <summary>
        /// Reads key Last_ClearFolder from the section named after this form, written by
        /// BtnDeleteFolder_Click; an empty or missing value falls back to Documents.
        /// </summary>
        private string GetLastSelectedPath()
        {
            string? lastPath = MyFunctions.Get_InI(this.Name, "Last_ClearFolder");
            if (!string.IsNullOrEmpty(lastPath))
            {
                return lastPath;
            }
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }
        private void IconPictureBox1_Click(object sender, EventArgs e) //Minimieren
        {
            this.WindowState = FormWindowState.Minimized;
        }
        /// <summary>
        /// Closing is refused while the server runs, a processing thread runs, or any listed worker
        /// is busy. When all are idle, Close raises FormClosing, which still asks for confirmation.
        /// </summary>
        private void IconPictureBox2_Click(object sender, EventArgs e) //Schließen
        {
            var taskStatuses = new[] {
                MainVars.ServerStarted,
                MainVars.ThreadIsRunning,
                MainVars.ThreadIsRunning_MerXu,
                BackgroundWorker_UploadPicture.IsBusy,
                BackgroundWorker_Internet.IsBusy,
                BackgroundWorker_Bereinigung.IsBusy,
                BackgroundWorker_Artikel_Anpassen.IsBusy,
                BackgroundWorker_DMS.IsBusy,
                BackgroundWorker_ExcelImport.IsBusy,
                BackgroundWorker_StaffelPreise.IsBusy,
                BackgroundWorker_Export.IsBusy,
                BackgroundWorker_DeleteFolder.IsBusy,
                BackgroundWorker_FegimeExcelImport.IsBusy,
                BackgroundWorker_merXu_Preise.IsBusy
            };

            if (taskStatuses.Any(task => task))
            {
                CustomMessageBox.Show("Programm kann nicht beendet werden, Tasks laufen noch.", MyFunctions.PKtName);
            }
            else
            {
                this.Close();
            }
        }
        /// <summary>
        /// Opens the help page in the help form.
        /// </summary>
        private void IconPictureBox3_Click(object sender, EventArgs e)
        {
            FrmHelp.ShowHelpForm("https://help.example/pages/start.php");
        }
        /// <summary>
        /// Initialisiert die Performance-Counter und Einstellungen asynchron.
        /// </summary>
        private async Task InitializePerformanceCountersAndSettingsAsync()
        {
            // Counter creation runs on a pool thread so the UI thread is not held; the code after
            // the await resumes on the UI thread, where SetupGaugesAndTimer and setting Visible
            // are allowed.
            await Task.Run(() =>
            {
                // Initialisieren der Performance-Counter
                cpuCounter = new PerformanceCounter
                {
                    CategoryName = "Processor",
                    CounterName = "% Processor Time",
                    InstanceName = "_Total"
                };

                // Percentage of committed memory in use; on Windows TimerTickHandler shows it
                // directly.
                performanceCounterRAM = new PerformanceCounter
                {
                    CounterName = "% Committed Bytes In Use",
                    CategoryName = "Memory"
                };
                // Unter Mono gibt es die Kategorie "Memory" nicht (NextValue liefert dort 0), aber "Mono Memory"
                if (Environment.OSVersion.Platform != PlatformID.Win32NT)
                {
                    ramGesamt = new PerformanceCounter("Mono Memory", "Total Physical Memory");
                    ramFrei = new PerformanceCounter("Mono Memory", "Available Physical Memory");
                }

                // Anfangswerte auslesen (um sicherzustellen, dass die Counter befüllt werden)
                cpuCounter.NextValue();
                // Rate counters such as % Processor Time return 0 on their first NextValue;
                // priming both here lets the first timer tick show a real value.
                performanceCounterRAM.NextValue();
            });

            // Diese Methode initialisiert alle GaugeControl-Objekte und den Timer.    
            SetupGaugesAndTimer();

            // Jetzt ist die Form vollständig initialisiert. Zeige sie erst am Ende an.
            this.Visible = true;
        }
        /// <summary>
        /// Runs every interval set by SetLoggingTimer. Daily sends once today is past the last send
        /// date, weekly once it is more than 7 days past, monthly once it is past by the length of
        /// the current month. Example: last send on day 10, weekly sends from day 18, because day
        /// 17 equals day 10 plus 7 and is not greater. LastLoggingDate is not changed here.
        /// </summary>
        private void InterValTimer_Tick(object? sender, EventArgs e)
        {
            bool sendlog = false;
            switch (MainVars.LoggingInterval)
            {
                case 1: // Täglich
                    if (DateTime.Now.Date > MainVars.LastLoggingDate.Date)
                    {
                        sendlog = true;
                    }
                    break;
                case 2: // Wöchentlich
                    if (DateTime.Now.Date > MainVars.LastLoggingDate.AddDays(7).Date)
                    {
                        sendlog = true;
                    }
                    break;
                case 3: // Monatlich
                    int daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                    if (DateTime.Now.Date > MainVars.LastLoggingDate.AddDays(daysInMonth).Date)
                    {
                        sendlog = true;
                    }
                    break;
                case 0: // Nie
                default:
                    break;
            }
            if (sendlog)
            {
                // Stopping and restarting around the send makes the next check a full interval
                // after the send finishes.
                InterValTimer.Stop();
                MainFunction.Send_LogFile();
                InterValTimer.Start();
            }
        }
        /// <summary>
        /// Leaving the title bar closes all panels.
        /// </summary>
        private void PanelTitleBar_MouseLeave(object sender, EventArgs e)
        {
            PanelAFS.Visible = false;
            PanelExtra.Visible = false;
            PanelMerXu.Visible = false;
            PanelPRIVEMEX.Visible = false;
        }
        private void ManagerForm_MouseLeave(object sender, EventArgs e)
        {
            PanelMerXu.Visible = false;
            PanelAFS.Visible = false;
            PanelExtra.Visible = false;
            PanelPRIVEMEX.Visible = false;
        }
        /// <summary>
        /// Asks for confirmation on every close, including the Close from IconPictureBox2_Click,
        /// and No cancels it. The window position is saved only when the window is not minimized.
        /// </summary>
        private void ManagerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            DialogResult dr;
            dr = CustomMessageBox.Show("Program verlassen?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
            if (dr == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }
            if (WindowState != FormWindowState.Minimized)
            {
                MyFunctions.Save_Form(this);
            }
        }
        /// <summary>
        /// Startup decisions. It first asks WMI whether the Windows service DMS-Server-Dienst is
        /// running; if so ServerDisable is set and the local server controls are disabled below,
        /// while WMI failures are only logged. Then it restores the check boxes from the INI when
        /// licensed, or clears and disables them and removes autostart when expired and
        /// unregistered. Finally it decides button visibility and, unless blocked, starts the
        /// server and shows the form.
        /// </summary>
        private void ManagerForm_Load(object? sender, EventArgs e)
        {
            this.Hide(); // Verstecke die Hauptform
            // Den Namen des Dienstes hier definieren
            string serviceName = "DMS-Server-Dienst";

            // Erstellen eines ManagementObjectSearcher zum Abrufen des Dienststatus
            string query = "SELECT * FROM Win32_Service WHERE Name = '" + serviceName + "'";
            using ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);

            try
            {
                bool serviceFound = false;

                using ManagementObjectCollection services = searcher.Get();
                // Each matched service object is disposed through the using alias; any state other
                // than "Running" is only logged.
                foreach (ManagementObject service in services)
                {
                    using ManagementObject dienst = service;
                    serviceFound = true;
                    string serviceState = service["State"].ToString();

                    if (serviceState == "Running")
                    {
                        MyFunctions.ServerDisable = true;
                        Console.WriteLine($"Der Dienst '{serviceName}' läuft.");
                    }
                    else
                    {
                        Console.WriteLine($"Der Dienst '{serviceName}' läuft nicht. Status: {serviceState}");
                    }
                }

                if (!serviceFound)
                {
                    Console.WriteLine($"Der Dienst '{serviceName}' wurde nicht gefunden.");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Ein Fehler ist aufgetreten: {ex.Message}");
            }
            // Licensed means not expired or registered; the else-if below is its exact complement,
            // so one of the two branches always runs.
            if ((!MyFunctions.Expiered) || (MyFunctions.Registriert))
            {
                // Each option comes from a Main key with default "0"; only "1" counts as on.
                MyFunctions.StartMinimized = (MyFunctions.Get_InI("Main", "StartMinimized", "0") == "1");
                if (MyFunctions.StartMinimized)
                {
                    CheckBoxMinimized.Checked = true;
                }

                MyFunctions.StartServerOnStart = (MyFunctions.Get_InI("Main", "StartServerAutomatically", "0") == "1");
                if (MyFunctions.StartServerOnStart)
                {
                    CheckBoxServerAutoStart.Checked = true;
                }
                MainForm.Autorestart = (MyFunctions.Get_InI("Main", "AutoReStart", "0") == "1");
                if (MainForm.Autorestart)
                {
                    CheckBoxAutorestart.Checked = true;
                }
                // The box reflects what CheckAutoRun reports, not an INI key.
                CheckBoxAutoStart.Checked = MyFunctions.CheckAutoRun();
            }
            else if ((MyFunctions.Expiered) && (!MyFunctions.Registriert))
            {
                // An expired, unregistered copy removes its startup entry and locks all four
                // options off.
                MyFunctions.RegisterInStartup(false);
                CheckBoxAutoStart.Enabled = false;
                CheckBoxServerAutoStart.Enabled = false;
                CheckBoxAutorestart.Enabled = false;
                CheckBoxMinimized.Enabled = false;
                CheckBoxAutoStart.Checked = false;
                CheckBoxServerAutoStart.Checked = false;
                CheckBoxAutorestart.Checked = false;
                CheckBoxMinimized.Checked = false;
                MyFunctions.StartMinimized = false;
            }
            BtnTestFunktion.Visible = false;
            BtnPRIVEMEX.Visible = false;
            // This overrides the constructor: BtnPRIVEMEX is shown only in PRIVEMEX mode, even when
            // run from the IDE.
            if (MyFunctions.PRIVEMEXMode)
            {
                BtnPRIVEMEX.Visible = true;
            }
            // The test button appears for one mode flag or when started from the IDE.
            if (MyFunctions.AlwinsMode || MyFunctions.IsRunningFromIDE())
            {
                BtnTestFunktion.Visible = true;
            }
            // Without admin rights or with the service running, this returns before StarteServer
            // and base.Show; the form still becomes visible when the async load handler sets
            // Visible.
            if (MyFunctions.ServerDisable || !MyFunctions.IsUserLocalOrDomainAdmin())
            {
                BtnStartServer.Enabled = false;
                CheckBoxAutoStart.Enabled = false;
                CheckBoxServerAutoStart.Enabled = false;
                CheckBoxAutorestart.Enabled = false;
                CheckBoxMinimized.Enabled = false;
                MyFunctions.StartMinimized = false;
                return;
            }
            else if ((!MyFunctions.Expiered) || (MyFunctions.Registriert))
            {
                if (MyFunctions.StartServerOnStart)
                {
                    StarteServer();
                }
            }
            // Shows the form again after the Hide at the top. Minimising afterwards triggers
            // ManagerForm_Resize, which moves the window to the tray.
            base.Show();
            // Minimize the form if the start minimized flag is set
            if (MyFunctions.StartMinimized)
            {
                this.WindowState = FormWindowState.Minimized;
                this.NotifyIcon1.Visible = true;
            }
        }
        /// <summary>
        /// Minimising sends the window to the tray: hidden, off the taskbar, with a balloon.
        /// NotifyIcon1_MouseDoubleClick reverses all three.
        /// </summary>
        private void ManagerForm_Resize(object? sender, EventArgs e)
        {
            if (this.WindowState == FormWindowState.Minimized)
            {
                this.Visible = false;
                this.ShowInTaskbar = false;
                ShowNotification();
            }
        }
        private void MyForm_Load(object? sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }
        /// <summary>
        /// Also wired to the status lights, whose colour is re-applied from ServerStatuses on each
        /// press, move and release so a flat button never shows another colour. Only the left
        /// button starts a drag.
        /// </summary>
        private void MyMouseDown(object? sender, MouseEventArgs e)
        {
            // Retrieve the current state of the button when the mouse button is pressed
            if (sender is Button btn && ServerStatuses.TryGetValue(btn.Name, out bool currentState))
            {
                SetButtonColor(btn, currentState);
            }
            if (e.Button == MouseButtons.Left) // Check if the left mouse button is pressed
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            }
        }
        /// <summary>
        /// Moves the form by the distance between the cursor and startPoint. The pressed control
        /// moves with the form, so afterwards the cursor is back at startPoint relative to it and
        /// startPoint can stay fixed. Example: press at (40, 10) and move to (45, 12): the form
        /// moves 5 px right and 2 px down.
        /// </summary>
        private void MyMouseMove(object? sender, MouseEventArgs e)
        {
            // Retrieve the current state of the button when the mouse moves over it
            if (sender is Button btn && ServerStatuses.TryGetValue(btn.Name, out bool currentState))
            {
                SetButtonColor(btn, currentState);
            }
            if (isDragging)
            {
                int dx = e.X - startPoint.X;
                int dy = e.Y - startPoint.Y;
                this.Location = new Point(this.Location.X + dx, this.Location.Y + dy);
            }
        }
        /// <summary>
        /// Releasing the left button ends the drag.
        /// </summary>
        private void MyMouseUp(object? sender, MouseEventArgs e)
        {
            // Retrieve the current state of the button when the mouse button is released
            if (sender is Button btn && ServerStatuses.TryGetValue(btn.Name, out bool currentState))
            {
                SetButtonColor(btn, currentState);
            }
            if (e.Button == MouseButtons.Left) // Check if the left mouse button is released
            {
                isDragging = false;
            }
        }
        /// <summary>
        /// Restores from the tray: shown, normal size, back in the taskbar, tray icon hidden.
        /// </summary>
        private void NotifyIcon1_MouseDoubleClick(object? sender, MouseEventArgs e)
        {
            this.Visible = true;
            this.WindowState = FormWindowState.Normal;
            this.NotifyIcon1.Visible = false;
            this.ShowInTaskbar = true;
        }
        /// <summary>
        /// Öffnet einen Ordnerauswahl-Dialog mit den besten verfügbaren Optionen für die aktuelle Umgebung.
        /// </summary>
        /// <param name="defaultPath">Der Startpfad für die Ordnerauswahl.</param>
        /// <returns>Der ausgewählte Pfad oder ein leerer String, falls der Benutzer abbricht.</returns>
        private static string ShowFolderDialog(string defaultPath, Control uiControl)
        {
            // The lambda writes the chosen folder into this variable; Invoke runs it
            // synchronously, so the value is set before the return. "" means the user cancelled.
            string path = string.Empty;

            Action uiAction = () =>
            {
                // CommonOpenFileDialog needs the Vista-style shell dialogs. Otherwise the older
                // FolderBrowserDialog is used, rooted at the desktop; it ignores defaultPath.
                if (CommonFileDialog.IsPlatformSupported)
                {
                    // Unterstützt moderne Ordnerauswahl für WPF und WinForms
                    using CommonOpenFileDialog dialog = new()
                    {
                        IsFolderPicker = true,
                        Multiselect = false,
                        DefaultDirectory = defaultPath
                    };
                    if (dialog.ShowDialog() == CommonFileDialogResult.Ok)
                    {
                        path = dialog.FileName;
                    }
                }
                else
                {
                    // Alternative für ältere Systeme
                    using FolderBrowserDialog folderDialog = new()
                    {
                        RootFolder = Environment.SpecialFolder.Desktop,
                    };
                    if (folderDialog.ShowDialog() == DialogResult.OK)
                    {
                        path = folderDialog.SelectedPath;
                    }
                }
            };
            // Falls das aufrufende Control auf einem anderen Thread läuft, den UI-Thread nutzen
            if (uiControl.InvokeRequired)
                uiControl.Invoke(uiAction);
            else
                uiAction();

            return path;
        }
        private void PanelAFS_MouseLeave(object? sender, EventArgs e)
        {
            if (!PanelAFS.ClientRectangle.Contains(PanelAFS.PointToClient(Cursor.Position)))
            {
                PanelAFS.Visible = false;
            }
        }
        /// <summary>
        /// MouseLeave also fires when the cursor moves from the panel onto one of its buttons, so
        /// the panel closes only if the cursor is really outside its client area.
        /// </summary>
        private void PanelExtra_MouseLeave(object? sender, EventArgs e)
        {
            if (!PanelExtra.ClientRectangle.Contains(PanelExtra.PointToClient(Cursor.Position)))
            {
                PanelExtra.Visible = false;
            }
        }
        private void PanelPRIVEMEX_MouseLeave(object? sender, EventArgs e)
        {
            if (!PanelPRIVEMEX.ClientRectangle.Contains(PanelPRIVEMEX.PointToClient(Cursor.Position)))
            {
                PanelPRIVEMEX.Visible = false;
            }
        }
        private void PanelMerXu_MouseLeave(object? sender, EventArgs e)
        {
            if (!PanelMerXu.ClientRectangle.Contains(PanelMerXu.PointToClient(Cursor.Position)))
            {
                PanelMerXu.Visible = false;
            }
        }
        /// <summary>
        /// Wired to hovering the title bar and the form background; closes all four panels.
        /// </summary>
        private void PanelsClosing(object? sender, EventArgs e)
        {
            PanelMerXu.Visible = false;
            PanelAFS.Visible = false;
            PanelExtra.Visible = false;
            PanelPRIVEMEX.Visible = false;
        }
        /// <summary>
        /// Re-applies the status colour on hover and leave so the flat button keeps showing its
        /// state.
        /// </summary>
        private void Serverbtn_MouseHover(object sender, EventArgs e)
        {
            // Retrieve the current state of the button
            if (sender is Button btn && ServerStatuses.TryGetValue(btn.Name, out bool currentState))
            {
                SetButtonColor(btn, currentState);
            }
        }
        private void Serverbtn_MouseLeave(object sender, EventArgs e)
        {
            // Retrieve the current state of the button
            if (sender is Button btn && ServerStatuses.TryGetValue(btn.Name, out bool currentState))
            {
                SetButtonColor(btn, currentState);
            }
        }
        /// <summary>
        /// Status lights carry no action; a click only moves focus away.
        /// </summary>
        private void ServerButtons_Click(object? sender, EventArgs e)
        {
            LblDummy.Focus();
            Application.DoEvents();
        }
        /// <summary>
        /// Sets the normal, hover and pressed colours to the same value, so a status light shows
        /// only its state: ServerAktiv when true, ServerNotAktiv when false.
        /// </summary>
        private void SetButtonColor(Button btn, bool status)
        {
            if (status)
            {
                btn.BackColor = MainColorVars.RGBColors.ServerAktiv;
                btn.FlatAppearance.MouseOverBackColor = MainColorVars.RGBColors.ServerAktiv;
                btn.FlatAppearance.MouseDownBackColor = MainColorVars.RGBColors.ServerAktiv;
            }
            else
            {
                btn.BackColor = MainColorVars.RGBColors.ServerNotAktiv;
                btn.FlatAppearance.MouseOverBackColor = MainColorVars.RGBColors.ServerNotAktiv;
                btn.FlatAppearance.MouseDownBackColor = MainColorVars.RGBColors.ServerNotAktiv;
            }
        }
        /// <summary>
        /// Reads the log-mail settings. Mail disabled or interval 0 turns the timer off, and
        /// interval 4 sends the log file right away and leaves the timer as it is. Otherwise the
        /// last send date is read, today when the key is empty, and DateTime.Parse throws on a
        /// value it cannot read.
        /// </summary>
        public void SetLoggingTimer()
        {
            if (MyFunctions.Get_InI("EmailSettings", "Enabled", "0") != "1")
            {
                InterValTimer.Enabled = false;
                return;
            }
            /// 0 = Nie
            /// 1 = Täglich
            /// 2 = Wöchentlich
            /// 3 = Monatlich
            /// 4 = OnQuit
            MainVars.LoggingInterval = Convert.ToInt32(MyFunctions.Get_InI("LoggingSettings", "Interval", "0"));
            if (MainVars.LoggingInterval == 0)
            {
                InterValTimer.Enabled = false;
                return;
            }
            if (MainVars.LoggingInterval == 4)
            {
                MainFunction.Send_LogFile();
                return;
            }
            string last = MyFunctions.Get_InI("LoggingSettings", "LastEmailDeliver", "");
            MainVars.LastLoggingDate = string.IsNullOrEmpty(last)
                                ? DateTime.Now.Date // Oder ein anderer Default, falls gewünscht
                                : DateTime.Parse(last).Date;
            // Overrides the designer's 5000 ms: one check per minute, every 6 s when run from the
            // IDE.
            InterValTimer.Interval = MyFunctions.IsRunningFromIDE() ? 6000 : 60000;
            InterValTimer.Enabled = true;
            InterValTimer.Start();
        }
        /// <summary>
        /// Replaces the designer's red gauges and 90 % threshold with blue, a magenta warning and
        /// 85 %, and starts a local 1 s timer that is never stopped. It must run after the counters
        /// exist, because the first tick reads them.
        /// </summary>
        private void SetupGaugesAndTimer()
        {
            // Konfiguration für gaugeControl1 (CPU)
            gaugeControl1.TextVisible = false;            // Keine numerische Anzeige
            gaugeControl1.GaugeColor = Color.RoyalBlue;   // Normale Farbe, z. B. Blau
            gaugeControl1.WarningColor = Color.Magenta;   // Warnfarbe bei Überschreiten des Schwellwertes
            gaugeControl1.WarningThreshold = 85f;          // Schwellwert für Warnung

            // Konfiguration für gaugeControl2 (RAM)
            gaugeControl2.TextVisible = false;
            gaugeControl2.GaugeColor = Color.RoyalBlue;
            gaugeControl2.WarningColor = Color.Magenta;
            gaugeControl2.WarningThreshold = 85f;

            // Konfiguration für gaugeControl3 (HDD)
            gaugeControl3.TextVisible = false;
            gaugeControl3.GaugeColor = Color.RoyalBlue;
            gaugeControl3.WarningColor = Color.Magenta;
            gaugeControl3.WarningThreshold = 85f;

            // Timer, der gaugeControl1, gaugeControl2 und gaugeControl3 aktualisiert.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 1000; // z.B. jede Sekunde
            timer.Tick += TimerTickHandler;
            timer.Start();
        }
        /// <summary>
        /// Balloon shown for 5 s whenever the window goes to the tray.
        /// </summary>
        private void ShowNotification()
        {
            NotifyIcon1.Visible = true;
            NotifyIcon1.BalloonTipTitle = MyFunctions.PKtName;
            NotifyIcon1.BalloonTipText = $"{MyFunctions.PKtName} wurde minimiert läuft aber weiter!";
            NotifyIcon1.ShowBalloonTip(5000);
        }
        /// <summary>
        /// Start-only variant of BtnStartServer_Click, used by ManagerForm_Load for the automatic
        /// start: same licence check, cache clearing and sleeps, then the button switches to its
        /// stop state.
        /// </summary>
        private void StarteServer()
        {
            if ((!MyFunctions.Expiered) || (MyFunctions.Registriert))
            {
                Thread.Sleep(200);
                MyFunctions.ClearDirectory(Path.Combine(Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), MainForm.CacheLocalFolderPath));
                MyFunctions.ClearDirectory(Path.Combine(MainForm.BasisFolder, MainForm.CacheLocalFolderPath));
                Thread.Sleep(200);
                Application.DoEvents();
                MyTasks.Start();
                BtnStartServer.Text = "Server Stoppen";
                BtnStartServer.BackColor = Color.FromArgb(120, 32, 32);
            }
        }
        private void Statustm_Tick(object? sender, EventArgs e)
        {
            // Server 4 and 5 are coloured only with Feature6. Without it they are hidden on every
            // tick, which also overrides the PRIVEMEXMode setting from the constructor.
            SetButtonColor(Server1Infobtn, Server1Info);
            SetButtonColor(Server2Infobtn, Server2Info);
            SetButtonColor(Server3Infobtn, Server3Info);
            if (MyFunctions.Feature6)
            {
                SetButtonColor(Server4Infobtn, Server4Info);
                SetButtonColor(Server5Infobtn, Server5Info);
            }
            else
            {
                Server4Infobtn.Visible = false;
                Server5Infobtn.Visible = false;
            }
        }
        /// <summary>
        /// Rebuilds the connection string, then reads merXu products only when
        /// merXu/UpdateProductID is "1" and the first extra field name is set. The key is first
        /// passed to Write_Missing_INI with default "0". Every path returns a message text for the
        /// caller to show.
        /// </summary>
        public async Task<string> Update_merXu()
        {
            AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
            string retStr;
            if (AFS.DatabaseConnectionString != "")
            {
                MerXu_Main merXuMain = new();
                MyFunctions.Write_Missing_INI("merXu", "UpdateProductID", "0");
                if (MyFunctions.Get_InI("merXu", "UpdateProductID", "0") == "1" && MyFunctions.MerXuZusatzFeldName1 != "")
                {
                    int count = await merXuMain.GetProducts();
                    retStr = "Fertig" + Environment.NewLine + count + " Artikel aus der merXu Online Datenbank eingelesen";
                }
                else
                {
                    retStr = "Fehler, Zusatzfeld1 oder das Produkt-Update nicht korrekt eingerichtet bzw. die merXu && AFS Einstellungen wurden noch nicht gespeichert";
                }
            }
            else
            {
                retStr = "Fehler, Datenbank Verbindung zu AFS nicht korrekt eingerichtet";
            }
            return retStr;
        }
        /// <summary>
        /// Runs every second on the UI thread. CPU comes straight from its counter; RAM on Windows
        /// from the committed-bytes counter, elsewhere as (total − free) / total × 100, e.g. 8 GiB
        /// total and 2 GiB free give 75. Disk use of C, or of / elsewhere, uses the same formula;
        /// the casts to float come before the division so the result is not cut to an integer.
        /// </summary>
        private void TimerTickHandler(object? sender, EventArgs e)
        {
            gaugeControl1.Value = cpuCounter.NextValue();
            // Belegung des Arbeitsspeichers in Prozent (unter Mono: gesamter minus freier Speicher, geteilt durch den gesamten)
            gaugeControl2.Value = Environment.OSVersion.Platform == PlatformID.Win32NT ? performanceCounterRAM.NextValue()
                : (float)(ramGesamt.RawValue - ramFrei.RawValue) / ramGesamt.RawValue * 100f;
            // Belegung des Laufwerks C in Prozent (ohne Laufwerksbuchstaben, unter Mono: das Wurzelverzeichnis)
            DriveInfo drive = new DriveInfo(Environment.OSVersion.Platform == PlatformID.Win32NT ? "C" : "/");
            float usedPercent = (float)(drive.TotalSize - drive.TotalFreeSpace) / drive.TotalSize * 100f;
            gaugeControl3.Value = usedPercent;
            gaugeControl1.Invalidate();
            gaugeControl2.Invalidate();
            gaugeControl3.Invalidate();
        }
        /// <summary>
        /// Designer-wired Popup handler that does nothing.
        /// </summary>
        private void ToolTip1_Popup(object sender, PopupEventArgs e)
        {

        }
        /// <summary>
        /// Progress callback for AFS.Export_AFS; Invoke waits until the label is set.
        /// </summary>
        public void UpdateCounterLabel(int count)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => LblCounter.Text = count.ToString()));
            }
            else
            {
                LblCounter.Text = count.ToString();
            }
        }

        /// <summary>
        /// Static so both progress handlers can call it. It sets the taskbar button's value out of
        /// 100, where 100 clears the progress state and any other value shows normal progress;
        /// errors are only written to the console.
        /// </summary>
        public static void UpdateProgress(int percentage)
        {
            try
            {
                Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressValue(percentage, 100);
                if (percentage == 100)
                {
                    Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.NoProgress);
                }
                else
                {
                    Microsoft.WindowsAPICodePack.Taskbar.TaskbarManager.Instance.SetProgressState(Microsoft.WindowsAPICodePack.Taskbar.TaskbarProgressBarState.Normal);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        /// <summary>
        /// Updates the background color of the specified button based on its active status.
        /// This method ensures that the update is performed on the UI thread if necessary.
        /// </summary>
        /// <param name="isActive">A boolean value indicating the active status of the button.</param>
        private void UpdateServer1ButtonStatus(bool isActive)
        {
            // Check if the calling thread needs to invoke the method on the main UI thread
            if (this.InvokeRequired)
            {
                // Invoke the method on the correct thread
                this.Invoke(new Action(() => UpdateServer1ButtonStatus(isActive)));
                return;
            }
            // Writes both the static field and the dictionary; the mouse handlers read only the
            // dictionary, so updating one without the other would let a hover repaint the old
            // state.
            Server1Info = ServerStatuses[Server1Infobtn.Name] = isActive;
            SetButtonColor(Server1Infobtn, isActive);
        }

        /// <summary>
        /// Updates the background color of the specified button based on its active status.
        /// This method ensures that the update is performed on the UI thread if necessary.
        /// </summary>
        /// <param name="isActive">A boolean value indicating the active status of the button.</param>
        private void UpdateServer2ButtonStatus(bool isActive)
        {
            // Check if the calling thread needs to invoke the method on the main UI thread
            if (this.InvokeRequired)
            {
                // Invoke the method on the correct thread
                this.Invoke(new Action(() => UpdateServer2ButtonStatus(isActive)));
                return;
            }
            // Same dual write as for light 1, so hover and tick agree for light 2.
            Server2Info = ServerStatuses[Server2Infobtn.Name] = isActive;
            SetButtonColor(Server2Infobtn, isActive);
        }

        /// <summary>
        /// Updates the background color of the specified button based on its active status.
        /// This method ensures that the update is performed on the UI thread if necessary.
        /// </summary>
        /// <param name="isActive">A boolean value indicating the active status of the button.</param>
        private void UpdateServer3ButtonStatus(bool isActive)
        {
            // Check if the calling thread needs to invoke the method on the main UI thread
            if (this.InvokeRequired)
            {
                // Invoke the method on the correct thread
                this.Invoke(new Action(() => UpdateServer3ButtonStatus(isActive)));
                return;
            }
            // Same dual write for light 3.
            Server3Info = ServerStatuses[Server3Infobtn.Name] = isActive;
            SetButtonColor(Server3Infobtn, isActive);
        }

        /// <summary>
        /// Same pattern for light 4: marshal to the UI thread, then update field, dictionary and
        /// colour.
        /// </summary>
        private void UpdateServer4ButtonStatus(bool isActive)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => UpdateServer4ButtonStatus(isActive)));
                return;
            }
            Server4Info = ServerStatuses[Server4Infobtn.Name] = isActive;
            SetButtonColor(Server4Infobtn, isActive);
        }

        /// <summary>
        /// Same pattern for light 5.
        /// </summary>
        private void UpdateServer5ButtonStatus(bool isActive)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => UpdateServer5ButtonStatus(isActive)));
                return;
            }
            Server5Info = ServerStatuses[Server5Infobtn.Name] = isActive;
            SetButtonColor(Server5Infobtn, isActive);
        }
        /// <summary>
        /// Table-name callback for AFS.Export_AFS, marshalled like UpdateCounterLabel.
        /// </summary>
        public void UpdateTableNameLabel(string tableName)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => LblTablename.Text = tableName));
            }
            else
            {
                LblTablename.Text = tableName;
            }
        }

        /// <summary>
        /// Runs the VAT ID check on the UI context; the button stays disabled until the check
        /// finishes.
        /// </summary>
        private async void BtnUstID_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelPRIVEMEX.Visible = false;
            Application.DoEvents();

            BtnUstID.Enabled = false;
            await AFS.Umsatzsteuer_Identifikationsnummer();
            CustomMessageBox.Show("Fertig, Umsatzsteuer Identifikationsnummern Prüfung abgeschlossen");
            BtnUstID.Enabled = true;
        }
        /// <summary>
        /// Ordnet alle Buttons in einem Panel untereinander an,
        /// überspringt Buttons mit Tag="false" und passt die Panel-Höhe an.
        /// </summary>
        /// <param name="panel">Das Panel, in dem die Buttons liegen.</param>
        /// <param name="buttons">Die anzuordnenden Buttons.</param>
        private void ArrangeButtonsInPanel(Panel panel, Button[] buttons)
        {
            // Example: a 159 px wide panel with three 30 px buttons places them at y = 2, 35 and
            // 68, each 155 px wide, and sets the panel height to 101. A button with Tag "false" in
            // any letter case keeps its place and size but takes no row.
            int marginTop = 2;      // Abstand oben im Panel
            int spacing = 3;        // Abstand zwischen Buttons
            int paddingLeft = 2;    // Innenabstand links
            int paddingRight = 2;   // Innenabstand rechts

            foreach (var button in buttons)
            {
                // Falls der Button mit Tag="false" markiert ist, überspringen.
                if (string.Equals(button.Tag?.ToString(), "false", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                // Button an x=2, y=currentY positionieren
                button.Location = new Point(paddingLeft, marginTop);
                button.Width = panel.Width - (paddingLeft + paddingRight);

                // currentY für die Position des jeweils nächsten Buttons erhöhen
                marginTop += button.Height + spacing;
            }

            // Panel-Höhe anpassen
            panel.Height = marginTop;
        }

        /// <summary>
        /// No click action; BtnExtra opens its panel on hover.
        /// </summary>
        private void BtnExtra_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Same for BtnMerXu.
        /// </summary>
        private void BtnMerXu_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Starts the partner update with the usual busy check, confirmation and connection string;
        /// there is no stop option.
        /// </summary>
        private void BtnFHP_Click(object sender, EventArgs e)
        {
            LblDummy.Focus();
            PanelAFS.Visible = false;
            Application.DoEvents();
            if (BackgroundWorker_FHP.IsBusy)
            {
                CustomMessageBox.Show("Update für Update FHP läuft bereits", MyFunctions.PKtName);
                return;
            }
            var Result = CustomMessageBox.Show("Soll Update für AFS FHP durchgeführt werden?", MyFunctions.PKtName, MessageBoxButtons.YesNo);
            if (Result == DialogResult.Yes)
            {
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                if (AFS.DatabaseConnectionString != "")
                {
                    if (!BackgroundWorker_FHP.IsBusy)
                    {
                        BtnFHP.Enabled = false;
                        BtnFHP.Text = "Läuft";
                        BackgroundWorker_FHP.RunWorkerAsync();
                    }
                }
                else
                {
                    CustomMessageBox.Show("Fehler, AFS Datenbankeinstellungen sind nicht korrekt. Bitte Prüfen", MyFunctions.PKtName);
                }
            }
        }

        /// <summary>
        /// No argument, result or stop event. The designer does not enable WorkerReportsProgress
        /// for this worker, so the empty ProgressChanged handler is never raised.
        /// </summary>
        private void BackgroundWorker_FHP_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            AFS.Execute_Update_Fachhandelspartner();
        }

        private void BackgroundWorker_FHP_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
        {
            
        }

        /// <summary>
        /// Restores the label and enabled state for the next run.
        /// </summary>
        private void BackgroundWorker_FHP_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                CustomMessageBox.Show("Beim Fachhandelspartner abgleichen ist ein Fehler aufgetreten " + e.Error.Message, MyFunctions.PKtName);
            }
            else if (e.Cancelled)
            {
                CustomMessageBox.Show("Fachhandelspartner abgleichen wurde abgebrochen", MyFunctions.PKtName);
            }
            BtnFHP.Text = "Update FHP";
            BtnFHP.Enabled = true;
        }
    }
}
