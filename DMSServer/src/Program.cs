using Garlevex;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace DMS_Server;

/// <summary>
/// Entry point: parses switches, holds a named mutex for single-instance detection, sets up logging
/// and optionally checks for updates before opening ManagerForm.
/// </summary>
internal static class Program
{
    private static void InitializeLogger(bool createdNew)
    {
        // BasisFolder must be set before the log path below is built from it.
        MainForm.BasisFolder = FileSystem.Create_System_Folder(MyFunctions.PKtFolderName);
        LogManager.AddProvider(new ConsoleLogProvider());
        // 1. Lösche das alte Log (nur die erste Instanz; das Log einer laufenden gehört ihr)
        string appLogPath = Path.Combine(MainForm.BasisFolder, "application-log.txt");
        if (createdNew && File.Exists(appLogPath))
        {
            // Deleting first makes every first start begin with an empty log file.
            File.Delete(appLogPath);
        }
        // 10485760 bytes is 10 * 1024 * 1024, i.e. 10 MB.
        LogManager.AddProvider(new FileLogProvider(appLogPath, 10485760L /* 10 MB */));


        // UI-Callback => Debug-Form
        LogManager.UiLogCallback = (message) =>
        {
            // The null-conditional skips messages while no debug window exists.
            FrmDebugScreen.Instance?.AppendMessage(message);
        };

        LogManager.Log("Logger wurde initialisiert.");
    }

    private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
    {
        // Rethrowing here sends UI-thread exceptions on to the unhandled-exception path; the stack
        // trace keeps the original fault location.
        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.Exception).Throw();
    }

    private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
    {
        if (e.ExceptionObject is Exception ex)
        {
            Console.WriteLine("Unbehandelte Ausnahme: " + ex.Message);
            Console.WriteLine(ex.StackTrace);

            string logName = "Anwendungsprotokoll";
            string source = MyFunctions.PKtName;

            // Looking up and creating an event source needs administrator rights; without them the
            // entries go in under the existing source "Application".
            try
            {
                if (!EventLog.SourceExists(source))
                {
                    EventLog.CreateEventSource(source, logName);
                }
            }
            catch (System.Security.SecurityException)
            {
                source = "Application";
            }

            // Fehler ins Windows Event Log schreiben
            EventLog.WriteEntry(source, "Unbehandelte Ausnahme:" + ex.Message, EventLogEntryType.Error);
            EventLog.WriteEntry(source, "Unbehandelte Ausnahme:" + ex.StackTrace, EventLogEntryType.Error);
        }
    }

    /// <summary>
    /// /xml = Xml Export behalten
    /// /disableupdate = Update deaktivieren
    /// /expert = Expert Modus aktivieren
    /// </summary>
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.ThreadException += Application_ThreadException;
        AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

        // The first element is the executable path, which matches no case and is ignored; matching
        // is case-insensitive.
        foreach (string arg in Environment.GetCommandLineArgs())
        {
            switch (arg.Trim().ToLower())
            {
                // Accepted but with no effect here.
                case "/xml": //Xml Exportieren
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
                case "/kaspar":
                    MyFunctions.AlwinsMode = true;
                    break;
                default:
                    break;
            }
        }
        bool createdNew;
        // The mutex name is the product name, so every instance of the product shares it;
        // createdNew is false when another instance already owns it.
        Mutex mutex = new Mutex(true, Application.ProductName, out createdNew);

        // Runs for second instances too; they keep the current log file.
        InitializeLogger(createdNew);


        try
        {
            if (createdNew)
            {
                // Under the IDE the update check is always skipped.
                if (MyFunctions.IsRunningFromIDE())
                { Application.Run(new ManagerForm()); }
                else if (!MyFunctions.DisableUpdateCheck && !MyFunctions.IsRunningFromIDE() && MyFunctions.TestInternetConnection(""))
                {
                    UpdateChecker updateChecker = new UpdateChecker();
                    // Blocks the UI thread until the HTTP request finishes; on failure the method
                    // returns NoUpdateFound instead of throwing.
                    UpdateChecker.UpdateCheckResult result = updateChecker.CheckForUpdateAsync().GetAwaiter().GetResult();  // Synchroner Aufruf mit Ergebnis
                    // Das Update-Fenster auf diesem Thread, dem des Hauptfensters (unter Mono gehören die
                    // await-Fortsetzungen aller Fenster dem Thread, der das erste Fenster erzeugt).
                    if (result == UpdateChecker.UpdateCheckResult.UpdateAvailable)
                        result = updateChecker.ShowUpdateForm(updateChecker.UpdateInfo, updateChecker) == DialogResult.OK ? UpdateChecker.UpdateCheckResult.UpdateFoundAndApplied : UpdateChecker.UpdateCheckResult.UpdateFoundButCancelled;

                    Console.WriteLine($"Update-Ergebnis: {result}");

                    // Unterschiedliche Aktionen je nach Ergebnis
                    if (result != UpdateChecker.UpdateCheckResult.UpdateFoundAndApplied)
                    {
                        Console.WriteLine("Starte MainForm wegen keines angewendeten Updates");
                        Application.Run(new ManagerForm());  // Starte das MainForm.
                    }
                    else
                    {
                        Console.WriteLine("Update wurde angewendet. MainForm wird nicht gestartet.");
                    }
                } else { Application.Run(new ManagerForm()); }
            } else { MyFunctions.ServerDisable = true; Application.Run(new ManagerForm()); }
        }
        catch (Exception ex)
        {
            // Ausnahmen aus dem UI-Thread kommen hier an und werden wie die anderer Threads protokolliert.
            CurrentDomain_UnhandledException(null, new UnhandledExceptionEventArgs(ex, true));
        }
        finally
        {
            Application.ThreadException -= Application_ThreadException;
            AppDomain.CurrentDomain.UnhandledException -= CurrentDomain_UnhandledException;
            // Only the owning instance may release; ReleaseMutex on an unowned mutex throws.
            if (createdNew)
                mutex.ReleaseMutex();
        }
    }
}
