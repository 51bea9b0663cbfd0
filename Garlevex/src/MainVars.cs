/*
 * Plain static flags and values shared across the program. LogManager checks DebugFormOpen before
 * calling its UI callback, and Send_LogFile updates LastLoggingDate, which starts as today's date.
 */
using System;

namespace Garlevex
{
    /// <summary>
    /// Gemeinsame Zustände und Schalter, die Dienst, Hauptprogramm und Bibliothek lesen.
    /// </summary>
    public static class MainVars
    {
        public static bool Debug;
        public static bool DebugFormOpen;
        public static bool SetErrorLog;
        public static bool SettingsOpen;
        public static bool GetQRCodeOpen;
        public static bool ExtractFromPictureOpen;
        public static int LoggingInterval;
        public static DateTime LastLoggingDate = DateTime.Now.Date;
        public static bool ServerStarted;
        public static bool ThreadIsRunning;
        public static bool ThreadIsRunning_MerXu;
    }
}
