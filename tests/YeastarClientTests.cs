using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
    public class YeastarClientTests
    {
        /// <summary>Die Fenstertitel auf dem X-Bildschirm des Tests (xwininfo aus x11-utils).</summary>
        private static string Fensterliste()
        {
            var psi = new ProcessStartInfo("xwininfo", "-root -tree") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                string text = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return text;
            }
        }

        [Fact]
        public void Programm_startet_unter_Xvfb_und_oeffnet_sein_Fenster()
        {
            string exe = Path.Combine(Path.GetDirectoryName(new Uri(typeof(Yeastar_Client.FrmYeastar).Assembly.CodeBase).LocalPath), "YeastarClient.exe");
            var psi = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(psi))
            {
                try
                {
                    bool fenster = false;
                    for (int i = 0; i < 40 && !fenster && !p.HasExited; i++)
                    {
                        Thread.Sleep(250);
                        fenster = Fensterliste().Contains("\"Yeastar Client\"");
                    }
                    Assert.False(p.HasExited, "Das Programm hat sich beendet: " + (p.HasExited ? p.StandardOutput.ReadToEnd() : ""));
                    Assert.True(fenster, "Kein Fenster \"Yeastar Client\" auf dem Bildschirm");
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                    p.WaitForExit();
                }
            }
        }

        [Fact]
        public void Zweiter_Start_meldet_laufende_Instanz_und_endet()
        {
            // Mono teilt benannte Mutexe nur innerhalb eines Prozesses. Die laufende Instanz hält
            // hier der Test; der zweite Start läuft in einer eigenen AppDomain dieses Prozesses,
            // damit Application.ProductName dort der Name des Programms ist ("Yeastar_Client", der
            // Namensraum von Main, denn die Assembly trägt kein AssemblyProduct).
            string ordner = Path.GetDirectoryName(new Uri(typeof(Yeastar_Client.FrmYeastar).Assembly.CodeBase).LocalPath);
            using (var laufend = new Mutex(true, "Yeastar_Client"))
            {
                AppDomain zweiter = AppDomain.CreateDomain("Zweiter Start", null, new AppDomainSetup { ApplicationBase = ordner });
                try
                {
                    zweiter.DoCallBack(DialogBeantworten);
                    zweiter.ExecuteAssembly(Path.Combine(ordner, "YeastarClient.exe"));
                    Assert.Equal("Application Running", zweiter.GetData("titel"));
                    Assert.Contains("An instance of the application is already running.", (string)zweiter.GetData("meldung"));
                }
                finally
                {
                    AppDomain.Unload(zweiter);
                }
            }
        }

        [Fact]
        public void Fehler_in_einem_Fensterereignis_steht_als_Fehler_mit_seiner_Stelle_im_Ereignisprotokoll()
        {
            // Mono schreibt das Ereignisprotokoll mit MONO_EVENTLOG_TYPE=local:<Ordner> in diesen Ordner.
            string ordner = Path.GetDirectoryName(new Uri(typeof(Yeastar_Client.FrmYeastar).Assembly.CodeBase).LocalPath);
            Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + TestBasis.NeuerOrdner("ereignisprotokoll"));
            AppDomain start = AppDomain.CreateDomain("Start mit Fehler", null, new AppDomainSetup { ApplicationBase = ordner });
            try
            {
                start.DoCallBack(FehlerImFenster);
                start.ExecuteAssembly(Path.Combine(ordner, "YeastarClient.exe"));
                var eintraege = new EventLog("Anwendungsprotokoll").Entries.Cast<EventLogEntry>().ToArray();
                Assert.NotEmpty(eintraege);
                Assert.All(eintraege, e => Assert.Equal(EventLogEntryType.Error, e.EntryType));
                Assert.Contains(eintraege, e => e.Message.Contains(nameof(WirftBeimSchliessen)));
            }
            finally
            {
                AppDomain.Unload(start);
                Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", null);
            }
        }

        /// <summary>
        /// Läuft in der AppDomain des Starts (auch des Hauptprogramms, dort ohne Update-Prüfung): schließt das
        /// Hauptfenster, dessen FormClosed-Ereignis wirft, und beantwortet eine Rückfrage wie "Program verlassen?" mit Ja.
        /// </summary>
        internal static void FehlerImFenster()
        {
            Garlevex.MyFunctions.DisableUpdateCheck = true;
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                Application.OpenForms[0].FormClosed += WirftBeimSchliessen;
                WelleNiaTests.KlickeImDialog("Ja");
                Application.OpenForms[0].Close();
            };
            timer.Start();
        }

        internal static void WirftBeimSchliessen(object sender, FormClosedEventArgs e) => throw new InvalidOperationException("Fehler im Fenster");

        /// <summary>
        /// Läuft in der AppDomain des zweiten Starts: merkt sich Titel und Text des ersten Fensters,
        /// das aufgeht, und schließt es (so endet der Test auch, wenn statt der Meldung das Hauptfenster kommt).
        /// </summary>
        private static void DialogBeantworten()
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form f = Application.OpenForms.Cast<Form>().LastOrDefault();
                if (f == null) return;
                timer.Stop();
                AppDomain.CurrentDomain.SetData("titel", f.Text);
                AppDomain.CurrentDomain.SetData("meldung", string.Join("|", WelleNiaTests.Alle(f).OfType<Label>().Select(l => l.Text)));
                f.Close();
            };
            timer.Start();
        }
    }
}
