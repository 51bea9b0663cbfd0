/*
 * These tests exercise the main window, ManagerForm, much as a user would. They call its private
 * handlers by reflection and pump messages with Pumpe while background workers finish. Message
 * boxes are answered by WelleNiaTests.KlickeImDialog calls registered beforehand. Fenster creates
 * the window on the test thread with a WinForms synchronization context, and Schliessen closes it
 * with "Ja" and clears the static OnServer event fields of MyTasks. Other tests start the real
 * program under mono or in a separate AppDomain, and WaehleOrdner drives Mono's folder dialog
 * through a timer.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DMS_Server;
using Garlevex;
using WelleNia;
using Xunit;

namespace Tests
{
    /// <summary>Das Hauptfenster und seine Aufgaben, so wie ein Benutzer sie auslöst.</summary>
    public class ManagerFormTests
    {
        /// <summary>
        /// Reads an instance field by name, public or not, from the object's runtime type. A
        /// missing field makes GetField return null, so GetValue throws a NullReferenceException; a
        /// wrong T makes the cast throw.
        /// </summary>
        internal static T Feld<T>(object objekt, string name) =>
            (T)objekt.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(objekt);

        /// <summary>Ruft den Ereignis-Handler des Fensters auf, wie ein Klick ihn auslöst.</summary>
        internal static void Klick(Form fenster, string handler) =>
            fenster.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fenster, new object[] { fenster, EventArgs.Empty });

        /// <summary>Lässt die Nachrichten laufen, bis die Bedingung gilt (höchstens sekunden).</summary>
        internal static bool Pumpe(Func<bool> bedingung, int sekunden)
        {
            // Unlike DienstTests.Warte, this calls Application.DoEvents between checks, so
            // BackgroundWorker completions and Invoke calls aimed at this thread get processed. It
            // checks every 20 ms and returns one final evaluation.
            var uhr = Stopwatch.StartNew();
            while (!bedingung() && uhr.Elapsed.TotalSeconds < sekunden)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return bedingung();
        }

        /// <summary>
        /// Each call builds a new window; callers must pair it with Schliessen.
        /// </summary>
        internal static ManagerForm Fenster()
        {
            // Wie unter Application.Run: die BackgroundWorker melden ihr Ende über die Nachrichtenschleife dieses Threads.
            // Mono legt das Steuerelement dafür einmal je Prozess an, auf dem Thread, der WinForms zuerst benutzt: im
            // Programm der UI-Thread, im Testlauf womöglich ein Thread des Pools. Dann gehört es hierher.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // Reads Mono's private static invoke_control. If that field is missing, nothing
            // changes. If the control belongs to another thread, it is replaced by a new control
            // whose Handle is read at once, which creates the handle on this thread so marshalled
            // callbacks are delivered here.
            FieldInfo marshal = typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic);
            if (marshal?.GetValue(null) is Control fremd && fremd.InvokeRequired)
            {
                var eigen = new Control();
                _ = eigen.Handle;
                marshal.SetValue(null, eigen);
            }
            var fenster = new ManagerForm();
            fenster.Show();
            // The window counts as ready once it is visible and its InterValTimer field is set.
            Assert.True(Pumpe(() => fenster.Visible && Feld<System.Windows.Forms.Timer>(fenster, "InterValTimer") != null, 20));
            return fenster;
        }

        /// <summary>Schließt das Fenster und beantwortet "Program verlassen?" mit Ja.</summary>
        internal static void Schliessen(Form fenster)
        {
            // Registered before Close because closing asks a modal question; the result of the
            // Pumpe call below is ignored.
            WelleNiaTests.KlickeImDialog("Ja");
            fenster.Close();
            Pumpe(() => fenster.IsDisposed, 10);
            // Das Hauptfenster meldet sich nie von den Lampen ab; es lebt so lange wie das Programm.
            foreach (FieldInfo ereignis in typeof(MyTasks).GetFields(BindingFlags.Static | BindingFlags.NonPublic).Where(f => f.Name.StartsWith("OnServer")))
                ereignis.SetValue(null, null);
        }

        [Fact]
        public void Programmstart_zeigt_das_Fenster_und_schreibt_das_Log()
        {
            // Starts the program under mono with /disableupdate and polls the X window titles for
            // up to 60 s for one starting with the product name plus " Version". The logger line
            // and a still-running process are then expected, and finally kills the process if
            // needed.
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DMS_Server.exe");
            string log = Path.Combine(FileSystem.Create_System_Folder(MyFunctions.PKtFolderName), "application-log.txt");
            var programm = Process.Start(new ProcessStartInfo("mono", $"\"{exe}\" /disableupdate") { UseShellExecute = false });
            try
            {
                Assert.True(Pumpe(() => Fenstertitel().Any(t => t.StartsWith(MyFunctions.PKtName + " Version")), 60));
                Assert.Contains("Logger wurde initialisiert.", File.ReadAllText(log));
                Assert.False(programm.HasExited);
            }
            finally
            {
                if (!programm.HasExited) programm.Kill();
            }
        }

        [Fact]
        public void Unbehandelte_Ausnahme_steht_als_Fehler_im_Ereignisprotokoll()
        {
            // Mono schreibt das Ereignisprotokoll mit MONO_EVENTLOG_TYPE=local:<Ordner> in Dateien.
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + TestBasis.NeuerOrdner("ereignisse"));
            // CodeBase is a URI; LocalPath turns it into a file path whose directory is the
            // program folder.
            string ordner = Path.GetDirectoryName(new Uri(typeof(ManagerForm).Assembly.CodeBase).LocalPath);
            // A separate domain with the program folder as ApplicationBase lets DoCallBack prepare
            // the failing window and ExecuteAssembly run the program's entry point.
            // AppDomain.Unload in finally then discards both.
            AppDomain start = AppDomain.CreateDomain("Start mit Fehler", null, new AppDomainSetup { ApplicationBase = ordner });
            try
            {
                // Der Start des Programms, dessen Hauptfenster beim Schließen wirft.
                start.DoCallBack(YeastarClientTests.FehlerImFenster);
                start.ExecuteAssembly(Path.Combine(ordner, "DMS_Server.exe"));
                EventLogEntry[] eintraege = new EventLog("Anwendungsprotokoll").Entries.Cast<EventLogEntry>().ToArray();
                // Exactly two entries are expected, both of type Error, and one of them names
                // WirftBeimSchliessen.
                Assert.Equal(2, eintraege.Length);
                Assert.All(eintraege, e => Assert.Equal(EventLogEntryType.Error, e.EntryType));
                Assert.Contains(eintraege, e => e.Message.Contains(nameof(YeastarClientTests.WirftBeimSchliessen)));
            }
            finally
            {
                AppDomain.Unload(start);
                // Clearing the variable returns later tests to the default event log.
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            }
        }

        /// <summary>
        /// xwininfo -root -children prints one line per child window with its name in double
        /// quotes. Splitting a line like `id "Title": ...` at '"' gives three parts, and part 1 is
        /// "Title". Lines without a quoted name give fewer than three parts and are skipped.
        /// </summary>
        private static string[] Fenstertitel()
        {
            var xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-root -children") { UseShellExecute = false, RedirectStandardOutput = true });
            string ausgabe = xwininfo.StandardOutput.ReadToEnd();
            xwininfo.WaitForExit();
            return ausgabe.Split('\n').Select(z => z.Split('"')).Where(t => t.Length > 2).Select(t => t[1]).ToArray();
        }

        [Fact]
        public void Lampen_folgen_dem_Server_und_Schliessen_wartet_auf_ihn()
        {
            // A PNG with drawn text goes into the inbox of a fresh local folder set. The handlers
            // record lamp changes as server number plus state, for example "1True", and lock the
            // list because the events may come from server threads.
            string basis = TestBasis.NeuerOrdner("server");
            var ordner = DienstTests.LokalerOrdnersatz(basis);
            File.Copy(OcrTests.ZeichneBild(basis, "beleg", "Rechnung Garten"), Path.Combine(ordner["Eingang"], "beleg.png"));
            var fenster = Fenster();
            var lampen = new System.Collections.Generic.List<string>();
            MyTasks.OnServer1InfoChanged += an => { lock (lampen) lampen.Add("1" + an); };
            MyTasks.OnServer3InfoChanged += an => { lock (lampen) lampen.Add("3" + an); };
            try
            {
                Button lampe1 = Feld<Button>(fenster, "Server1Infobtn");
                MyTasks.Start();
                // Lamp 1 must turn ServerAktiv within 20 s of MyTasks.Start.
                Assert.True(Pumpe(() => lampe1.BackColor == MainColorVars.RGBColors.ServerAktiv, 20));
                // Die Maus über der Lampe ändert ihre Farbe nicht.
                fenster.GetType().GetMethod("Serverbtn_MouseHover", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(fenster, new object[] { lampe1, EventArgs.Empty });
                Assert.Equal(MainColorVars.RGBColors.ServerAktiv, lampe1.BackColor);
                // Der Server verarbeitet den lokalen Eingang.
                Assert.True(Pumpe(() => File.Exists(Path.Combine(ordner["Archiv"], "beleg.png")), 60));
                // The image is archived under its own name, while the output is a PDF with the
                // same base name.
                Assert.True(File.Exists(Path.Combine(ordner["Ausgang"], "beleg.pdf")));
                // Solange der Server läuft, schließt das Kreuz das Fenster nicht.
                WelleNiaTests.KlickeImDialog("OK");
                // The "OK" registered above answers the message box shown while the server runs;
                // the window must stay open.
                Klick(fenster, "IconPictureBox2_Click");
                Assert.False(fenster.IsDisposed);
                // Der Server meldet sich über Invoke ab: das Fenster muss dabei Nachrichten verarbeiten.
                Task stop = MyTasks.StopAsync();
                Assert.True(Pumpe(() => stop.IsCompleted, 30));
                Assert.True(Pumpe(() => lampe1.BackColor == MainColorVars.RGBColors.ServerNotAktiv, 20));
                // Servers 1 and 3 report on in that order and off in reverse order, so server 3
                // must stop before server 1.
                Assert.Equal(new[] { "1True", "3True", "3False", "1False" }, lampen);
                Assert.False(MainVars.ServerStarted);
            }
            finally
            {
                Schliessen(fenster);
            }
        }

        [Fact]
        public void Startoptionen_landen_in_Einstellungen_und_Autostart()
        {
            var fenster = Fenster();
            try
            {
                // Setting Checked in code does not raise Click, so each handler is called by hand.
                // It must write "1" or "0" to the matching key of the Main section.
                foreach (var (box, handler, schluessel) in new[] {
                    ("CheckBoxMinimized", "CheckBoxMinimized_Click", "StartMinimized"),
                    ("CheckBoxServerAutoStart", "CheckBoxServerAutoStart_Click", "StartServerAutomatically"),
                    ("CheckBoxAutorestart", "CheckBoxAutorestart_Click", "AutoReStart") })
                {
                    Feld<CheckBox>(fenster, box).Checked = true;
                    Klick(fenster, handler);
                    Assert.Equal("1", MyFunctions.Get_InI("Main", schluessel, ""));
                    Feld<CheckBox>(fenster, box).Checked = false;
                    Klick(fenster, handler);
                    Assert.Equal("0", MyFunctions.Get_InI("Main", schluessel, ""));
                }
                CheckBox autostart = Feld<CheckBox>(fenster, "CheckBoxAutoStart");
                autostart.Checked = true;
                // Turning autostart on must create the entry and change the checkbox text; turning
                // it off must remove it again.
                Klick(fenster, "CheckBoxAutoStart_Click");
                Assert.True(MyFunctions.CheckAutoRun());
                Assert.Equal("Autostart Eintrag ist vorhanden", autostart.Text);
                autostart.Checked = false;
                Klick(fenster, "CheckBoxAutoStart_Click");
                Assert.False(MyFunctions.CheckAutoRun());
            }
            finally
            {
                Schliessen(fenster);
            }
        }

        [Fact]
        public void Debug_Fenster_zeigt_fruehere_und_neue_Meldungen()
        {
            var fenster = Fenster();
            try
            {
                // Der Knopf prüft zuerst die Lizenz, die hier ablehnt.
                string meldung = null;
                // The last Label of the message box is taken as its text; the test expects the
                // licence refusal.
                WelleNiaTests.KlickeImDialog("OK", dlg => meldung = WelleNiaTests.Alle(dlg).OfType<Label>().Last().Text);
                Klick(fenster, "BtnDebug_Click");
                Assert.Equal("Die Testversion ist abgelaufen", meldung);

                // Hinter der Prüfung: was der Knopf dann tut, mit dem Logger, wie Program.Main ihn einrichtet.
                typeof(ManagerForm).Assembly.GetType("DMS_Server.Program").GetMethod("InitializeLogger", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { true });
                // This message is written before the debug window exists, and the window must show
                // it along with the later one.
                MyFunctions.AddPurMessage("Meldung vor dem Fenster");
                MainVars.Debug = true;
                MainVars.DebugFormOpen = true;
                FrmDebugScreen.Instance.Show();
                MyFunctions.AddPurMessage("Meldung im Fenster");
                TextBox text = Feld<TextBox>(FrmDebugScreen.Instance, "DataTextBox");
                // The new message may arrive through the message loop, hence Pumpe instead of a
                // direct check.
                Assert.True(Pumpe(() => text.Text.Contains("Meldung im Fenster"), 10));
                Assert.Contains("Meldung vor dem Fenster", text.Text);
                FrmDebugScreen.Instance.Close();
                Assert.False(MainVars.DebugFormOpen);
            }
            finally
            {
                // Debug is shared static state and is switched back off before the window closes.
                MainVars.Debug = false;
                Schliessen(fenster);
            }
        }

        [Fact]
        public void Anzeigen_zeigen_Speicher_und_Plattenbelegung()
        {
            var fenster = Fenster();
            try
            {
                var ram = Feld<WelleNia.UserControls.IVGaugeControl>(fenster, "gaugeControl2");
                var hdd = Feld<WelleNia.UserControls.IVGaugeControl>(fenster, "gaugeControl3");
                // Each gauge must show a value above zero within 10 s, that is, after its first
                // disk and memory reading.
                Assert.True(Pumpe(() => hdd.Value > 0, 10));
                Assert.True(Pumpe(() => ram.Value > 0, 10));
            }
            finally
            {
                Schliessen(fenster);
            }
        }

        [Fact]
        public void Aus_dem_Infobereich_zurueck_und_Position_bleibt()
        {
            var fenster = Fenster();
            // The position set here must be saved on close and restored by the next window, as
            // checked below.
            fenster.Location = new System.Drawing.Point(123, 87);
            // Minimiert liegt das Fenster nur im Infobereich (ohne Fenstermanager unter Xvfb nicht auszulösen):
            // ein Doppelklick auf das Symbol holt es zurück.
            fenster.Visible = false;
            Feld<NotifyIcon>(fenster, "NotifyIcon1").Visible = true;
            // The private double-click handler gets a null sender and a left-button event with two
            // clicks, as a tray double-click would send.
            fenster.GetType().GetMethod("NotifyIcon1_MouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(fenster, new object[] { null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
            Assert.True(Pumpe(() => fenster.Visible && fenster.WindowState == FormWindowState.Normal, 5));
            // Back from the tray, the icon must be hidden again.
            Assert.False(Feld<NotifyIcon>(fenster, "NotifyIcon1").Visible);
            Schliessen(fenster);

            var wieder = Fenster();
            Assert.Equal(new System.Drawing.Point(123, 87), wieder.Location);
            Schliessen(wieder);
        }

        [Fact]
        public void Protokoll_wird_im_eingestellten_Abstand_gemailt()
        {
            string postfach = TestBasis.NeuerOrdner("fenster-mail");
            using (TestBasis.MailEinstellen(postfach))
            {
                // Interval 2 with the last delivery eight days back makes a mail due.
                MyFunctions.Write_INI("LoggingSettings", "Interval", "2");
                MyFunctions.Write_INI("LoggingSettings", "LastEmailDeliver", DateTime.Now.AddDays(-8).ToString());
                var fenster = Fenster();
                try
                {
                    Assert.True(Feld<System.Windows.Forms.Timer>(fenster, "InterValTimer").Enabled);
                    // Two ticks must still give one mail, because the second tick must not send
                    // again.
                    Klick(fenster, "InterValTimer_Tick");
                    Klick(fenster, "InterValTimer_Tick");
                    Assert.Single(Directory.GetFiles(postfach));
                }
                finally
                {
                    // The mail and interval keys are shared through the INI file and are reset
                    // before the window closes.
                    MyFunctions.Write_INI("EmailSettings", "Enabled", "0");
                    MyFunctions.Write_INI("LoggingSettings", "Interval", "0");
                    Schliessen(fenster);
                }
            }
        }

        [Fact]
        public void AFS_Bereinigung_aus_dem_Menue_aendert_die_Zeilen()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", "606");
            MyFunctions.Write_INI("AFS", "Bereinige_AFS_Artikel", "1");
            TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = 606");
            // The article's number and name carry leading and trailing spaces that the cleanup is
            // expected to trim.
            TestBasis.Sql("afs", "INSERT INTO artikel (Mandant, Art, Artikelnummer, Bezeichnung, Internet) VALUES (606, 0, ' MF-1 ', '  Schraube  ', 1)");
            var fenster = Fenster();
            try
            {
                // Zuerst mit gesetztem Ereignis (wie nach "Stop"): die Bereinigung hält gleich an; der nächste Lauf arbeitet.
                Button knopf = Feld<Button>(fenster, "BtnBereinigung");
                // On the first pass the shutdown event is set beforehand, so the rows must stay
                // untrimmed. On the second pass they must be trimmed, which means the event set
                // earlier must not stop that run.
                foreach (bool angehalten in new[] { true, false })
                {
                    if (angehalten) ManagerForm._shutdownEvent_Bereinigung.Set();
                    WelleNiaTests.KlickeImDialog("Ja");
                    Klick(fenster, "BtnBereinigung_Click");
                    // The button text returns to "Bereinigen" when the run has ended; the test
                    // waits up to 60 s for that.
                    Assert.True(Pumpe(() => knopf.Text == "Bereinigen", 60));
                    DataRow zeile = TestBasis.Sql("afs", "SELECT Artikelnummer, Bezeichnung FROM artikel WHERE Mandant = 606").Rows[0];
                    Assert.Equal(angehalten ? " MF-1 " : "MF-1", zeile[0]);
                    Assert.Equal(angehalten ? "  Schraube  " : "Schraube", zeile[1]);
                }
            }
            finally
            {
                MyFunctions.Write_INI("AFS", "Bereinige_AFS_Artikel", "0");
                MyFunctions.Write_INI("AFS-Database", "Mandant", "1");
                TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = 606");
                Schliessen(fenster);
            }
        }

        /// <summary>Der oberste Knoten im letzten Ordnerdialog.</summary>
        internal static string Wurzel;

        /// <summary>Wählt im nächsten Ordnerdialog (Mono's FolderBrowserDialog) den Ordner und klickt OK.</summary>
        internal static void WaehleOrdner(string ordner)
        {
            // Must be called before the click that opens the dialog. A WinForms timer ticks
            // through the message loop, which the modal dialog keeps running. Each tick looks for
            // the last visible modal form and waits until its TreeView has nodes. It records the
            // root node text in Wurzel and reaches the FolderBrowserDialog through the tree's
            // private parentDialog field.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal && f.Visible);
                TreeView baum = dlg == null ? null : WelleNiaTests.Alle(dlg).OfType<TreeView>().FirstOrDefault();
                // Erst wenn der Baum gefüllt ist, bleibt der gewählte Ordner stehen.
                if (baum == null || baum.Nodes.Count == 0) return;
                Wurzel = baum.Nodes[0].Text;
                var dialog = (FolderBrowserDialog)baum.GetType().GetField("parentDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(baum);
                dialog.SelectedPath = ordner;
                // If the path did not take, the next tick tries again; the timer stops only once
                // the selection sticks, just before OK is clicked.
                if (dialog.SelectedPath != ordner) return;
                timer.Stop();
                WelleNiaTests.Alle(dlg).OfType<Button>().First(b => b.Text == "OK").PerformClick();
            };
            timer.Start();
        }

        [Fact]
        public void Ordner_leeren_ueber_den_Ordnerdialog()
        {
            string ordner = TestBasis.NeuerOrdner("leeren-fenster");
            Directory.CreateDirectory(Path.Combine(ordner, "alt"));
            File.WriteAllText(Path.Combine(ordner, "alt", "a.txt"), "x");
            var fenster = Fenster();
            try
            {
                // Ohne die Dialoge von Windows zeigt das Fenster den FolderBrowserDialog: dort den Ordner wählen.
                // Zuerst mit gesetztem Ereignis (wie nach "Stop"): das Leeren hält gleich an, der nächste Lauf leert.
                Button knopf = Feld<Button>(fenster, "BtnDeleteFolder");
                // The first pass with the shutdown event set must leave a.txt in place; the second
                // pass must empty the folder entirely.
                foreach (bool angehalten in new[] { true, false })
                {
                    if (angehalten) ManagerForm._shutdownEvent_DeleteFolder.Set();
                    WaehleOrdner(ordner);
                    Klick(fenster, "BtnDeleteFolder_Click");
                    Assert.True(Pumpe(() => knopf.Text == "Ordner leeren", 30));
                    Assert.Equal(angehalten, File.Exists(Path.Combine(ordner, "alt", "a.txt")));
                }
                Assert.Empty(Directory.GetFileSystemEntries(ordner));
                // Der Baum beginnt beim Desktop: von dort erreicht der Benutzer jeden Ordner.
                Assert.Equal("Desktop", Wurzel);
                // The chosen folder must be remembered under ManagerForm/Last_ClearFolder.
                Assert.Equal(ordner, MyFunctions.Get_InI("ManagerForm", "Last_ClearFolder", ""));
            }
            finally
            {
                Schliessen(fenster);
            }
        }

        [Fact]
        public void Artikel_anpassen_mit_der_eingegebenen_Nummer()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", "607");
            TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = 607");
            // Werbetext1 has content before its first h4 heading; the adjustment must insert an
            // empty div with id description2 in front of that heading.
            TestBasis.Sql("afs", "INSERT INTO artikel (Mandant, Art, Artikelnummer, VK1, Internet, Bild1, Werbetext1) VALUES (607, 0, 'MF-ANP', 10, 1, 'bild.jpg', '<p>Intro</p><h4>Technische Daten:</h4>')");
            var fenster = Fenster();
            try
            {
                // The input dialog gets the article number, and its "&Ausführen" button is
                // clicked; the ampersand marks the access key in the button text.
                WelleNiaTests.KlickeImDialog("&Ausführen", dlg => WelleNiaTests.Alle(dlg).OfType<WelleNia.UserControls.IVTextBox>().Single().Text = "MF-ANP");
                Klick(fenster, "BtnAnpassen_Click");
                string meldung = null;
                // Registered after the click because the work runs in the background and the
                // result box appears only later; Pumpe waits until the callback has captured the
                // text.
                WelleNiaTests.KlickeImDialog("OK", dlg => meldung = WelleNiaTests.Alle(dlg).OfType<Label>().Last().Text);
                Assert.True(Pumpe(() => meldung != null, 60));
                Assert.Contains("MF-ANP", meldung);
                // The entered number must be remembered under ManagerForm/Last_Artikelnummer
                // through RegistryHandler.
                Assert.Equal("MF-ANP", RegistryHandler.ReadValue("ManagerForm", "Last_Artikelnummer", ""));
                Assert.Contains("<p>Intro</p><div id=\"description2\"></div><h4>", TestBasis.Sql("afs", "SELECT Werbetext1 FROM artikel WHERE Mandant = 607").Rows[0][0].ToString());
            }
            finally
            {
                MyFunctions.Write_INI("AFS-Database", "Mandant", "1");
                TestBasis.Sql("afs", "DELETE FROM artikel WHERE Mandant = 607");
                Schliessen(fenster);
            }
        }

        [Fact]
        public void MerXu_Preise_ohne_Artikel_und_ohne_Datenbank_melden_das()
        {
            TestBasis.DatenbankEinstellen();
            MyFunctions.Write_INI("AFS-Database", "Mandant", "608");
            var fenster = Fenster();
            try
            {
                // Ein Mandant ohne Artikel, dann eine Datenbank, die es nicht gibt.
                foreach (var (datenbank, erwartet) in new[] { ("afs", "Es wurden keine Preise abgerufen."), ("gibt_es_nicht", "Beim Abfruf der Preise von merXu ist ein Fehler aufgetreten") })
                {
                    // Mandant 608 has no articles, so the real database must report that no prices
                    // were fetched. A database that does not exist must report the fetch error
                    // instead.
                    MyFunctions.Write_INI("AFS-Database", "Database", datenbank);
                    string meldung = null;
                    WelleNiaTests.KlickeImDialog("Ja");
                    Klick(fenster, "BtnMerXuPreise_Click");
                    WelleNiaTests.KlickeImDialog("OK", dlg => meldung = WelleNiaTests.Alle(dlg).OfType<Label>().Last().Text);
                    Assert.True(Pumpe(() => meldung != null, 60));
                    Assert.StartsWith(erwartet, meldung);
                }
            }
            finally
            {
                // Reapplies the test database settings, undoing the database name written in the
                // loop.
                TestBasis.DatenbankEinstellen();
                Schliessen(fenster);
            }
        }

        [Fact]
        public void Export_der_Datenbank_mit_Mandant_als_Text_tut_nichts()
        {
            TestBasis.DatenbankEinstellen();
            var fenster = Fenster();
            try
            {
                // The mandant is entered as the word "eins" instead of a number; the export must
                // do nothing and leave BtnTestFunktion enabled.
                WelleNiaTests.KlickeImDialog("&Ausführen", dlg => WelleNiaTests.Alle(dlg).OfType<WelleNia.UserControls.IVTextBox>().Single().Text = "eins");
                fenster.Export_DataBase();
                Application.DoEvents();
                Assert.True(Feld<Button>(fenster, "BtnTestFunktion").Enabled);
            }
            finally
            {
                Schliessen(fenster);
            }
        }

        [Fact]
        public void PDF_Seiten_als_Bilder_in_einen_Ordner_mit_Punkt()
        {
            // The folder name v1.2 contains a dot, which must not be read as the start of the
            // output file's extension.
            string ordner = Directory.CreateDirectory(Path.Combine(TestBasis.NeuerOrdner("seiten"), "v1.2")).FullName;
            var fenster = Fenster();
            try
            {
                // For a target of …/v1.2/bild.png the pages are expected as bild0.jpg and
                // bild1.jpg in the same folder: the page index is appended to the base name and
                // the extension becomes jpg.
                fenster.ConvertPDFtoPNG(OcrTests.ZeichnePdf(ordner, "Seite eins", "Seite zwei"), Path.Combine(ordner, "bild.png"));
                Assert.True(File.Exists(Path.Combine(ordner, "bild0.jpg")));
                Assert.True(File.Exists(Path.Combine(ordner, "bild1.jpg")));
            }
            finally
            {
                Schliessen(fenster);
            }
        }
    }
}
