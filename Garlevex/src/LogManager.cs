using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Garlevex
{
    /// <summary>Ein Ziel für die Meldungen des LogManagers.</summary>
    public interface ILogProvider
    {
        void Log(string message);
    }

    /// <summary>Schreibt die Meldungen auf die Konsole.</summary>
    public class ConsoleLogProvider : ILogProvider
    {
        public void Log(string message) => Console.WriteLine(message);
    }

    /// <summary>
    /// Schreibt die Meldungen in eine Datei, die nicht über maxBytes wächst: ist sie voll, fällt die ältere
    /// Hälfte weg.
    /// </summary>
    public class FileLogProvider : ILogProvider
    {
        private readonly object dateiLock = new object();
        public string Pfad { get; }
        private readonly long maxBytes;

        public FileLogProvider(string path, long maxBytes)
        {
            Pfad = path;
            this.maxBytes = maxBytes;
        }

        public void Log(string message)
        {
            byte[] zeile = Encoding.UTF8.GetBytes(message + Environment.NewLine);
            lock (dateiLock)
            {
                var info = new FileInfo(Pfad);
                if (info.Exists && info.Length + zeile.Length > maxBytes)
                {
                    // Die neueren Zeilen behalten, solange sie in die Hälfte passen.
                    var behalten = new List<string>();
                    long groesse = zeile.Length;
                    foreach (string alt in Enumerable.Reverse(File.ReadAllLines(Pfad)))
                    {
                        groesse += Encoding.UTF8.GetByteCount(alt + Environment.NewLine);
                        if (groesse > maxBytes / 2) break;
                        behalten.Insert(0, alt);
                    }
                    File.WriteAllLines(Pfad, behalten);
                }
                if (zeile.Length > maxBytes) return;
                using (var fs = new FileStream(Pfad, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
                    fs.Write(zeile, 0, zeile.Length);
            }
        }
    }

    /// <summary>
    /// Verteilt die Meldungen an die Ziele, sammelt sie für das Debug-Fenster und reicht sie, solange es offen
    /// ist, an UiLogCallback weiter.
    /// </summary>
    public static class LogManager
    {
        private const int MaxDebugLaenge = 1000000;
        private static readonly List<ILogProvider> providers = new List<ILogProvider>();
        private static readonly object logLock = new object();

        public static Action<string> UiLogCallback;

        public static void AddProvider(ILogProvider provider)
        {
            lock (logLock) providers.Add(provider);
        }

        /// <summary>Die Dateien der FileLogProvider (für den Versand des Protokolls).</summary>
        internal static string[] LogDateien()
        {
            lock (logLock) return providers.OfType<FileLogProvider>().Select(p => p.Pfad).ToArray();
        }

        public static void Log(string message)
        {
            string zeile = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss") + " " + message;
            lock (logLock)
            {
                foreach (ILogProvider provider in providers)
                {
                    try { provider.Log(zeile); }
                    catch (Exception ex) { Console.WriteLine(ex.Message); }
                }
                string gesammelt = MainForm.DebugMessages == "..." ? "" : MainForm.DebugMessages;
                gesammelt += zeile + Environment.NewLine;
                MainForm.DebugMessages = gesammelt.Length > MaxDebugLaenge ? gesammelt.Substring(gesammelt.Length - MaxDebugLaenge / 2) : gesammelt;
            }
            if (MainVars.DebugFormOpen)
                UiLogCallback?.Invoke(zeile);
        }
    }
}
