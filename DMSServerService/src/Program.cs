using System.ServiceProcess;
using System.IO;
using Garlevex;

namespace DMS_Server_Service
{
    static class Program
    {
        /// <summary>
        /// Haupteinstiegspunkt für den Dienst
        /// </summary>
        static void Main()
        {
            // Logger initialisieren
            InitializeLogger();

            LogManager.Log("DMS Server Service wird gestartet...");

            // Dienst-Instanz erstellen und starten
            System.ServiceProcess.ServiceBase[] ServicesToRun;
            // BasisFolder is already set here, which Service1's log and cache paths depend on.
            ServicesToRun = new System.ServiceProcess.ServiceBase[] { new Service1() };
            ServiceBase.Run(ServicesToRun);
        }

        /// <summary>
        /// Initialisiert den LogManager mit Konsole- und Datei-Logging.
        /// </summary>
        private static void InitializeLogger()
        {
            // Konsole-Logging hinzufügen
            LogManager.AddProvider(new ConsoleLogProvider());

            // Systemordner erstellen
            MainForm.BasisFolder = FileSystem.Create_System_Folder(MyFunctions.WelviZoFolderName);

            // Datei-Logging hinzufügen
            string logFilePath = Path.Combine(MainForm.BasisFolder, "service-log.txt");
            // Each start begins with an empty log, and previous runs are lost. Service1.WriteLog
            // appends to this same file.
            if (File.Exists(logFilePath))
            {
                File.Delete(logFilePath);
            }
            // 10485760 bytes is 10 × 1024 × 1024, or 10 MiB.
            LogManager.AddProvider(new FileLogProvider(logFilePath, 10485760L));

            LogManager.Log("Logger wurde initialisiert.");
        }
    }
}
