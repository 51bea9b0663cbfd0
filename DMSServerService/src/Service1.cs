/*
 * Runs a Windows service whose worker thread loops about once a second, counting passes and
 * running local, SharePoint, AFS, cron, tiered-price, VAT-ID and hourly export jobs when their
 * INI-configured pass counts or dates are reached. A separate timer checks once a minute whether
 * the log file is due to be mailed. Both share INI settings and MainVars state read in the
 * constructor. OnStart launches the worker, and OnStop signals the shared event, joins the worker
 * and then disposes the timer.
 */
using System;
using System.ServiceProcess;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Diagnostics;
using Garlevex;
using System.Reflection;
using System.Security;

namespace DMS_Server_Service
{
    public partial class Service1 : ServiceBase
    {
        /// <summary>
        /// Shared stop signal for the worker loop and every job it calls. Once Set it stays
        /// signaled, because a ManualResetEvent does not reset by itself.
        /// </summary>
        public static ManualResetEvent _shutdownEvent = new ManualResetEvent(false);
        private readonly System.Timers.Timer InterValTimer;
        public static Thread _thread;
        private Thread _workerThread;

        private void UnhandledExceptionTrapper(object sender, UnhandledExceptionEventArgs e)
        {
            // Ausnahmebehandlung und EventLog-Schreibung
            EventLog.WriteEntry(String.Format("Unhandled exception: {0}", e.ExceptionObject), EventLogEntryType.Error);
        }

        public Service1()
        {
            InitializeComponent();
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionTrapper;
            // Timer initialisieren

            InterValTimer = new System.Timers.Timer();
            // Placeholder value only; SetLoggingTimer decides the real interval and whether the
            // timer runs at all.
            InterValTimer.Interval = 60000;
            InterValTimer.Elapsed += OnTimedEvent;

            // Kommandozeilen-Argumente parsen
            var args = Environment.GetCommandLineArgs();
            // The first element is the executable path, which matches no case. Matching is trimmed
            // and case-insensitive, so "/EXPERT" also sets expert mode.
            foreach (var arg in args)
            {
                switch (arg.Trim().ToLower())
                {
                    case "/xml":
                        break;

                    case "/expert":
                        MyFunctions.ExpertenModus = true;
                        break;

                    case "/disableupdate":
                        MyFunctions.DisableUpdateCheck = true;
                        break;

                    case "/ivg":
                        MyFunctions.IVGMode = true;
                        break;

                    case "/alwin":
                        MyFunctions.AlwinsMode = true;
                        break;
                }
            }

            // Hauptvariablen laden
            MyFunctions.Load_MainVars(true);

            // Protokoll-Timer starten
            SetLoggingTimer();
        }

        public void SetLoggingTimer()
        {
            // Log mailing depends on the email settings being on. Any value other than "1",
            // including a missing key, leaves the timer off.
            if (MyFunctions.Get_InI("EmailSettings", "Enabled", "0") != "1")
            {
                InterValTimer.Enabled = false;
                return;
            }

            // A non-numeric Interval value makes Convert throw, and the exception leaves the
            // constructor. 0 disables mailing, 1 to 3 are handled by OnTimedEvent, and 4 sends at
            // once.
            MainVars.LoggingInterval = Convert.ToInt32(MyFunctions.Get_InI("LoggingSettings", "Interval", "0"));
            if (MainVars.LoggingInterval == 0)
            {
                InterValTimer.Enabled = false;
                return;
            }

            // Wenn Intervall = Bei jedem Prozesslauf, direkt senden
            if (MainVars.LoggingInterval == 4)
            {
                // Returns without starting the timer, so with value 4 the log is sent only this
                // once at construction.
                MainFunction.Send_LogFile();
                return;
            }

            string lastDelivery = MyFunctions.Get_InI("LoggingSettings", "LastEmailDeliver", "");
            // Only the date part is kept, so the due checks in OnTimedEvent compare whole days. An
            // empty key counts as today, so nothing is due until tomorrow at the earliest.
            MainVars.LastLoggingDate = string.IsNullOrEmpty(lastDelivery) ? System.DateTime.Now.Date : System.DateTime.Parse(lastDelivery).Date;

            // Timer auf frequentere Intervalle setzen, falls aus IDE ausgeführt, sonst 60000 Millisekunden (1 Minute)
            InterValTimer.Interval = MyFunctions.IsRunningFromIDE() ? 6000 : 60000;
            InterValTimer.Enabled = true;
            InterValTimer.Start();
        }

        /// <summary>
        /// Appends lines such as "05.03.;14:07;Service started" to the same service-log.txt that
        /// startup deletes and the file provider also writes. Write failures go only to the
        /// console.
        /// </summary>
        private void WriteLog(string message)
        {
            string logFilePath = Path.Combine(MainForm.BasisFolder, "service-log.txt");
            try
            {
                var now = DateTime.Now;
                using (StreamWriter sw = new StreamWriter(logFilePath, true))
                {
                    sw.WriteLine($"{now:dd.MM.yyyy};{now:HH:mm};{message}");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void WorkerMethod()
        {
            // Cache-Verzeichnisse leeren
            MyFunctions.ClearDirectory(Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), MainForm.CacheLocalFolderPath));
            MyFunctions.ClearDirectory(Path.Combine(MainForm.BasisFolder, MainForm.CacheLocalFolderPath));

            // Timer-Initialwerte aus INI holen
            int syncCounterLocal = Convert.ToInt32(MyFunctions.Get_InI("Settings", "LocalDelay", "3600"));
            int syncCounterPoint = Convert.ToInt32(MyFunctions.Get_InI("Settings", "SharepointDelay", "3600"));
            int syncCounterAFS = Convert.ToInt32(MyFunctions.Get_InI("Settings", "AFSDelay", "3600"));
            int syncCounterStaffel = Convert.ToInt32(MyFunctions.Get_InI("Settings", "StaffelDelay", "3600"));

            // The counters start at their thresholds, so the first pass already reaches them and
            // every job runs right after startup. With LocalDelay 3600, later local runs follow
            // about every 3600 passes, each pass being one second of sleep plus the time the jobs
            // take.
            int counterLocal = syncCounterLocal;
            int counterPoint = syncCounterPoint;
            int counterAfs = syncCounterAFS;
            int counterStaffel = syncCounterStaffel;

            var lastIntervalRun = System.DateTime.Now;

            WriteLog("Service started");

            // Polls without blocking. A null event counts as stop.
            while (!(_shutdownEvent?.WaitOne(0) ?? true))
            {

                try
                {
                    // Every counter increases on each pass, even while a job it does not own is
                    // running.
                    counterLocal++;
                    counterPoint++;
                    counterAfs++;
                    counterStaffel++;

                    // Lokale Verarbeitung
                    if (counterLocal >= syncCounterLocal)
                    {
                        WriteLog("Lokale verarbeitung startet");
                        Garlevex.MyTasks.Dienst_ProcessLocalFiles(counterLocal, syncCounterLocal, _shutdownEvent);
                        WriteLog("Lokale verarbeitung beendet");
                        // Resetting to 0 after the run means the next run counts passes from the
                        // end of this one, not from its start.
                        counterLocal = 0;
                    }

                    // SharePoint Verarbeitung
                    if (counterPoint >= syncCounterPoint && MyFunctions.Feature2)
                    {
                        if (MyFunctions.Feature2)
                        {
                            WriteLog("Sharepoint verarbeitung startet");
                            MyTasks.Dienst_ProcessSharePoint(counterPoint, syncCounterPoint, _shutdownEvent);
                            WriteLog("Sharepoint verarbeitung beendet");
                        }
                        counterPoint = 0;
                    }

                    // AFS Verarbeitung
                    if (counterAfs >= syncCounterAFS)
                    {
                        if (MyFunctions.Feature6)
                        {
                            WriteLog("Lokale AFS verarbeitung startet");
                            Garlevex.MyTasks.Dienst_ProcessAFSFiles(counterAfs, syncCounterAFS, _shutdownEvent);
                            WriteLog("Lokale AFS verarbeitung beendet");
                        }
                        counterAfs = 0;
                    }

                    // Cron Operationen
                    if (MyFunctions.Feature6)
                    {
                        Garlevex.MyTasks.Dienst_ProcessCronOperations(_shutdownEvent);
                    }

                    if (counterStaffel >= syncCounterStaffel)
                    {
                        if (MyFunctions.Feature6)
                        {
                            Garlevex.MyTasks.Dienst_ProcessCronStaffelPreise(_shutdownEvent);
                        }
                        counterStaffel = 0;
                    }

                    if (MyFunctions.Feature6)
                    {
                        // Creates the key with "0" if it is absent, so the check stays off until
                        // someone enables it.
                        MyFunctions.Write_Missing_INI("UstIDCheck", "Enabled", "0");

                        if (MyFunctions.Get_InI("UstIDCheck", "Enabled", "0") == "1")
                        {
                            DateTime today = DateTime.Now.Date;
                            DateTime defaultDate;

                            // Bestimme das Standard-Datum basierend auf dem aktuellen Monat
                            if (today.Month >= 1 && today.Month <= 5)
                            {
                                // A day from January to May gives June 1 of the same year, and a
                                // later day gives January 1 of the next year. This value is used
                                // only when the INI has no NextExecutionDate.
                                defaultDate = new DateTime(today.Year, 6, 1);
                            }
                            else
                            {
                                defaultDate = new DateTime(today.Year + 1, 1, 1);
                            }

                            // Lies die nächste Ausführungsdatum aus der INI-Datei (Standard ist der zuvor berechnete Wert)
                            string iniDateStr = MyFunctions.Get_InI("UstIDCheck", "NextExecutionDate", defaultDate.ToString("dd.MM.yyyy"));
                            DateTime nextExecutionDate;
                            // A date that cannot be parsed skips the check silently on every pass.
                            if (DateTime.TryParse(iniDateStr, out nextExecutionDate))
                            {
                                // Prüfe, ob das Datum in der INI-Datei erreicht ist
                                if (today >= nextExecutionDate)
                                {
                                    // Called before the check runs.
                                    MyFunctions.NextExecutionDate();
                                    MyFunctions.AddPurMessage("UstIDCheck startet");
                                    // Wait blocks the worker loop until the check ends. An
                                    // exception from it arrives wrapped in an AggregateException
                                    // and is handled by the general catch below.
                                    Task.Run(async () => { await AFS.Umsatzsteuer_Identifikationsnummer(_shutdownEvent); })
                                        .Wait();
                                }
                            }
                        }
                    }

                    if (MyFunctions.Feature6)
                    {
                        //Stündliches Job
                        MyFunctions.Write_Missing_INI("Cron", "Export_Hourly", "0");
                        if (MyFunctions.Get_InI("Cron", "Export_Hourly", "0") == "1")
                        {
                            // lastIntervalRun starts when the worker starts, so the first hourly
                            // export comes about an hour after startup. Later exports are spaced
                            // at least an hour apart, measured from the start of the previous
                            // export.
                            if ((System.DateTime.Now - lastIntervalRun).TotalHours >= 1)
                            {
                                lastIntervalRun = System.DateTime.Now;
                                Garlevex.MyTasks.Dienst_ProcessIntervallOperations(_shutdownEvent);
                            }
                        }


                    }
                }
                catch (SynchronizationLockException ex)
                {
                    MyFunctions.AddPurMessage(ex.Message);
                }
                catch (Exception ex)
                {
                    // Any failure is logged and the loop continues with the next pass.
                    MyFunctions.LogError(ex.Message, "WorkerMethod");
                }

                // The sleep does not watch the shutdown event, so a stop can wait up to a second
                // after the current jobs end.
                Thread.Sleep(1000);
            }
        }

        protected override void OnStart(string[] args)
        {
            // The worker runs on its own thread so OnStart returns to the service control manager
            // without waiting for the loop.
            _workerThread = new System.Threading.Thread(WorkerMethod);
            _workerThread.Start();
        }

        protected override void OnStop()
        {
            // The signal comes first so that both the loop and any running job that checks the
            // event can end. Join then waits for the current pass to finish.
            _shutdownEvent.Set();
            MyFunctions.AddPurMessage("Thread stopping...");

            if (_workerThread != null && _workerThread.IsAlive)
            {
                _workerThread.Join();
            }

            MyFunctions.AddPurMessage("Thread stopped");
            WriteLog("Service stopped");

            // Timer stoppen und freigeben
            InterValTimer.Stop();
            // Disposed only after the worker has ended. The timer field is readonly and is not
            // recreated.
            InterValTimer.Dispose();
        }

        private void OnTimedEvent(object source, ElapsedEventArgs e)
        {
            bool sendEmail = false;

            // Values 0 and 4 never reach here, because the timer stays off for them, so sendEmail
            // stays false for any value other than 1 to 3.
            switch (MainVars.LoggingInterval)
            {
                case 1: // Täglich
                    if (DateTime.Now.Date > MainVars.LastLoggingDate.Date)
                        sendEmail = true;
                    break;
                case 2: // Wöchentlich
                    // Strictly greater than seven days: if the last send was on the 1st, the first
                    // due day is the 9th.
                    if (DateTime.Now.Date > MainVars.LastLoggingDate.AddDays(7).Date)
                        sendEmail = true;
                    break;
                case 3: // Monatlich
                    // Uses the length of the current month, so a last send on March 10 makes it
                    // due from April 11, since March + 31 days = April 10.
                    int daysInMonth = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                    if (DateTime.Now.Date > MainVars.LastLoggingDate.AddDays(daysInMonth).Date)
                        sendEmail = true;
                    break;
            }


            if (sendEmail)
            {
                // Stopping the timer keeps further Elapsed events from firing while a slow send is
                // in progress.
                InterValTimer.Stop();
                MainFunction.Send_LogFile();
                InterValTimer.Start();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is the container created in InitializeComponent.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
