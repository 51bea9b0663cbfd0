using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using DMS_Server.Models;

namespace Garlevex
{
    /// <summary>
    /// Die Verarbeitung des DMS Servers: die Schritte, die der Dienst aufruft, und derselbe Ablauf als Server im
    /// Hauptprogramm (Start/StopAsync). Die Ereignisse melden, ob der Server (1) und seine Schritte laufen:
    /// 2 SharePoint, 3 lokale Verarbeitung, 4 lokale AFS Verarbeitung, 5 Cron.
    /// </summary>
    public static partial class MyTasks
    {
        public static event Action<bool> OnServer1InfoChanged;
        public static event Action<bool> OnServer2InfoChanged;
        public static event Action<bool> OnServer3InfoChanged;
        public static event Action<bool> OnServer4InfoChanged;
        public static event Action<bool> OnServer5InfoChanged;

        private static readonly string[] BildEndungen = { ".png", ".jpg", ".jpeg", ".tif", ".tiff", ".bmp" };

        #region Lokale Verarbeitung
        /// <summary>
        /// Jede Datei im Eingang der lokalen Ordner (MyFunctions.myLokalFolderFile) wird per OCR zu einem PDF im
        /// Ausgang; das Original kommt ins Archiv, oder nach Unverarbeitet, wenn das nicht gelingt.
        /// </summary>
        public static void Dienst_ProcessLocalFiles(int counter, int syncCounter, ManualResetEvent shutdownEvent)
        {
            OnServer3InfoChanged?.Invoke(true);
            try
            {
                foreach (LocalFolder ordner in new LocalFolder().GetList())
                {
                    if (!Directory.Exists(ordner.Eingang))
                    {
                        MyFunctions.LogError("Der Eingang " + ordner.Eingang + " von " + ordner.Name + " fehlt", "Dienst_ProcessLocalFiles");
                        continue;
                    }
                    foreach (string datei in Directory.GetFiles(ordner.Eingang))
                    {
                        if (shutdownEvent?.WaitOne(0) == true) return;
                        string pdf = Erstelle_OCR_PDF(datei, ordner.Ausgang);
                        Verschiebe(datei, pdf != "" ? ordner.Archiv : ordner.Unverarbeitet);
                    }
                }
            }
            finally
            {
                OnServer3InfoChanged?.Invoke(false);
            }
        }

        /// <summary>
        /// Macht aus der Datei (PDF oder Bild) ein PDF im Ordner ziel und gibt dessen Pfad zurück, "" wenn das nicht
        /// gelingt. Gearbeitet wird an einer Kopie im Cache, das Original bleibt unverändert.
        /// </summary>
        internal static string Erstelle_OCR_PDF(string datei, string ziel)
        {
            string endung = Path.GetExtension(datei).ToLowerInvariant();
            if (endung != ".pdf" && !BildEndungen.Contains(endung))
            {
                MyFunctions.AddPurMessage("Keine PDF- oder Bilddatei: " + datei);
                return "";
            }
            string cache = Path.Combine(MainForm.BasisFolder, MainForm.CacheLocalFolderPath, Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(cache);
                string kopie = Path.Combine(cache, Path.GetFileName(datei));
                File.Copy(datei, kopie);
                string pdf = endung == ".pdf" ? Convert_PDF.Convert_PDF_To_OCR_PDF(kopie) : Convert_PDF.Convert_PNG_To_OCR_PDF(kopie);
                if (string.IsNullOrEmpty(pdf) || !File.Exists(pdf)) return "";
                string ergebnis = Verschiebe(pdf, ziel);
                MyFunctions.AddPurMessage("Verarbeitet: " + datei + " -> " + ergebnis);
                return ergebnis;
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(datei + ": " + ex.Message, "Erstelle_OCR_PDF");
                return "";
            }
            finally
            {
                try { Directory.Delete(cache, true); } catch (Exception) { }
            }
        }

        /// <summary>
        /// Verschiebt die Datei in den Ordner (angelegt, wenn nötig), unter ihrem oder dem angegebenen Namen; ein
        /// vorhandener Name bekommt eine Nummer.
        /// </summary>
        internal static string Verschiebe(string datei, string ordner, string name = null)
        {
            Directory.CreateDirectory(ordner);
            name = name ?? Path.GetFileName(datei);
            string ziel = Path.Combine(ordner, name);
            for (int i = 1; File.Exists(ziel); i++)
                ziel = Path.Combine(ordner, Path.GetFileNameWithoutExtension(name) + "_" + i + Path.GetExtension(name));
            File.Move(datei, ziel);
            return ziel;
        }
        #endregion

        #region Lokale AFS Verarbeitung
        /// <summary>
        /// Die Dokumente, die AFS in [AFS] DokumentEingang schreibt (Name beginnt mit der Auftragsnummer, z. B.
        /// "4711_Rechnung.pdf"), kommen nach [AFS] DokumentAblage, benannt mit der Vorlage der AFS-Einstellungen
        /// ([AFS] DateinameAbschnitt/DateinameSchluessel, Get_Email_Filename), und werden unter ihrem Auftrag abgelegt.
        /// </summary>
        public static void Dienst_ProcessAFSFiles(int counter, int syncCounter, ManualResetEvent shutdownEvent)
        {
            string eingang = MyFunctions.Get_InI("AFS", "DokumentEingang", "");
            string ablage = MyFunctions.Get_InI("AFS", "DokumentAblage", "");
            if (!Directory.Exists(eingang) || ablage == "") return;
            OnServer4InfoChanged?.Invoke(true);
            try
            {
                foreach (string datei in Directory.GetFiles(eingang))
                {
                    if (shutdownEvent?.WaitOne(0) == true) return;
                    Match nummer = Regex.Match(Path.GetFileName(datei), @"^\d+");
                    if (!nummer.Success)
                    {
                        MyFunctions.AddPurMessage("Keine Auftragsnummer im Dateinamen: " + datei);
                        continue;
                    }
                    string name = AFS.Get_Email_Filename(nummer.Value, MyFunctions.Get_InI("AFS", "DateinameAbschnitt", ""), MyFunctions.Get_InI("AFS", "DateinameSchluessel", ""));
                    name = name == "" ? Path.GetFileNameWithoutExtension(datei) : new string(name.Where(c => !Path.GetInvalidFileNameChars().Contains(c)).ToArray());
                    string ziel = Verschiebe(datei, ablage, name + Path.GetExtension(datei));
                    if (AFS.InsertFileName_to_AFS(nummer.Value, ziel))
                        MyFunctions.AddPurMessage("Dokument " + ziel + " unter Auftrag " + nummer.Value + " abgelegt");
                }
            }
            finally
            {
                OnServer4InfoChanged?.Invoke(false);
            }
        }
        #endregion

        #region Cron
        /// <summary>
        /// Läuft bei jedem Durchlauf und führt einmal am Tag die in [Cron] eingeschalteten Aufgaben aus: den
        /// Artikel-Import aus dem Internet, den Export der Seriennummern und die Hersteller der Artikel.
        /// </summary>
        public static void Dienst_ProcessCronOperations(ManualResetEvent shutdownEvent)
        {
            MyFunctions.Write_Missing_INI("Cron", "Import_Artikel", "0");
            MyFunctions.Write_Missing_INI("Cron", "Export_Seriennummern", "0");
            MyFunctions.Write_Missing_INI("Cron", "Update_Hersteller", "0");
            string heute = DateTime.Now.ToString("yyyy-MM-dd");
            if (MyFunctions.Get_InI("Cron", "LetzterLauf", "") == heute) return;
            MyFunctions.Write_INI("Cron", "LetzterLauf", heute);
            OnServer5InfoChanged?.Invoke(true);
            try
            {
                if (MyFunctions.Get_InI("Cron", "Import_Artikel", "0") == "1" && shutdownEvent?.WaitOne(0) != true)
                    AFS.Import_From_Internet_Artikel();
                if (MyFunctions.Get_InI("Cron", "Export_Seriennummern", "0") == "1" && shutdownEvent?.WaitOne(0) != true)
                    AFS.Export_SerienNummern_to_Internet(shutdownEvent);
                if (MyFunctions.Get_InI("Cron", "Update_Hersteller", "0") == "1" && shutdownEvent?.WaitOne(0) != true)
                    AFS.Update_Artikel_Hersteller(shutdownEvent);
            }
            finally
            {
                OnServer5InfoChanged?.Invoke(false);
            }
        }

        /// <summary>Die Zusatzfelder und Staffelpreise aller Artikel, wie der Knopf "AFS Staffelpreise".</summary>
        public static void Dienst_ProcessCronStaffelPreise(ManualResetEvent shutdownEvent)
        {
            OnServer5InfoChanged?.Invoke(true);
            try
            {
                AFS.DatabaseConnectionString = AFS.Create_AFS_ConnectionStrg();
                AFS.Execute_Update_Zusatzfelder();
                if (shutdownEvent?.WaitOne(0) != true) AFS.Execute_Update_AFS_Preisstaffel();
            }
            finally
            {
                OnServer5InfoChanged?.Invoke(false);
            }
        }

        /// <summary>Der stündliche Abgleich mit dem Internet: Kunden, Artikel, Dokumente und Bilder.</summary>
        public static void Dienst_ProcessIntervallOperations(ManualResetEvent shutdownEvent)
        {
            OnServer5InfoChanged?.Invoke(true);
            try
            {
                AFS.Export_To_Internet_Kunden(shutdownEvent);
                AFS.Export_To_Internet_Artikel(shutdownEvent);
                AFS.Export_To_Internet_Dokumente(shutdownEvent);
                AFS.Upload_LocalPictureFolder_to_Internet(shutdownEvent);
            }
            finally
            {
                OnServer5InfoChanged?.Invoke(false);
            }
        }
        #endregion

        #region Server im Hauptprogramm
        private static Thread serverThread;
        private static ManualResetEvent stopEvent;

        /// <summary>
        /// Startet den Server in diesem Prozess: dieselben Durchläufe wie der Dienst, einmal je Sekunde, mit den
        /// Verzögerungen aus [Settings] und denselben Lizenzprüfungen.
        /// </summary>
        public static void Start()
        {
            if (serverThread?.IsAlive == true) return;
            stopEvent = new ManualResetEvent(false);
            serverThread = new Thread(() => ServerSchleife(stopEvent)) { IsBackground = true, Name = "DMS Server" };
            MainVars.ServerStarted = true;
            serverThread.Start();
        }

        /// <summary>Hält den Server an und kehrt zurück, wenn er beendet ist.</summary>
        public static async Task StopAsync()
        {
            Thread thread = serverThread;
            stopEvent?.Set();
            if (thread != null) await Task.Run(() => thread.Join());
            MainVars.ServerStarted = false;
        }

        private static void ServerSchleife(ManualResetEvent ev)
        {
            MyFunctions.AddPurMessage("DMS Server gestartet");
            OnServer1InfoChanged?.Invoke(true);
            try
            {
                while (!ev.WaitOne(0))
                {
                    try
                    {
                        Durchlaeufe(ev);
                        break;
                    }
                    catch (Exception ex)
                    {
                        MyFunctions.LogError(ex.Message, "DMS Server");
                        // Mit "Bei Fehler neu Starten" beginnt der Ablauf von vorn, sonst endet der Server.
                        if (!MainForm.Autorestart) break;
                        MyFunctions.AddPurMessage("DMS Server wird neu gestartet");
                    }
                }
            }
            finally
            {
                MainVars.ThreadIsRunning = false;
                MainVars.ServerStarted = false;
                OnServer1InfoChanged?.Invoke(false);
                MyFunctions.AddPurMessage("DMS Server beendet");
            }
        }

        /// <summary>Die Durchläufe des Servers, bis ev gesetzt ist; ein Fehler endet den Ablauf.</summary>
        private static void Durchlaeufe(ManualResetEvent ev)
        {
            int grenzeLokal = Convert.ToInt32(MyFunctions.Get_InI("Settings", "LocalDelay", "3600"));
            int grenzeSharePoint = Convert.ToInt32(MyFunctions.Get_InI("Settings", "SharepointDelay", "3600"));
            int grenzeAFS = Convert.ToInt32(MyFunctions.Get_InI("Settings", "AFSDelay", "3600"));
            int grenzeStaffel = Convert.ToInt32(MyFunctions.Get_InI("Settings", "StaffelDelay", "3600"));
            int lokal = grenzeLokal, sharePoint = grenzeSharePoint, afs = grenzeAFS, staffel = grenzeStaffel;
            DateTime letzterExport = DateTime.Now;
            while (!ev.WaitOne(0))
            {
                MainVars.ThreadIsRunning = true;
                if (++lokal >= grenzeLokal) { Dienst_ProcessLocalFiles(lokal, grenzeLokal, ev); lokal = 0; }
                if (++sharePoint >= grenzeSharePoint)
                {
                    if (MyFunctions.Feature2) Dienst_ProcessSharePoint(sharePoint, grenzeSharePoint, ev);
                    sharePoint = 0;
                }
                if (++afs >= grenzeAFS)
                {
                    if (MyFunctions.Feature6) Dienst_ProcessAFSFiles(afs, grenzeAFS, ev);
                    afs = 0;
                }
                if (MyFunctions.Feature6) Dienst_ProcessCronOperations(ev);
                if (++staffel >= grenzeStaffel)
                {
                    if (MyFunctions.Feature6) Dienst_ProcessCronStaffelPreise(ev);
                    staffel = 0;
                }
                if (MyFunctions.Feature6 && MyFunctions.Get_InI("UstIDCheck", "Enabled", "0") == "1"
                    && DateTime.TryParse(MyFunctions.Get_InI("UstIDCheck", "NextExecutionDate", ""), out DateTime termin) && DateTime.Now.Date >= termin)
                {
                    MyFunctions.NextExecutionDate();
                    AFS.Umsatzsteuer_Identifikationsnummer(ev).Wait();
                }
                if (MyFunctions.Feature6 && MyFunctions.Get_InI("Cron", "Export_Hourly", "0") == "1" && (DateTime.Now - letzterExport).TotalHours >= 1)
                {
                    letzterExport = DateTime.Now;
                    Dienst_ProcessIntervallOperations(ev);
                }
                MainVars.ThreadIsRunning = false;
                ev.WaitOne(1000);
            }
        }
        #endregion
    }
}
