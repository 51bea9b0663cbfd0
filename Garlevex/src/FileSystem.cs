using System;
using System.IO;
using System.Linq;

namespace Garlevex
{
    /// <summary>Hilfsfunktionen für Dateien und Ordner.</summary>
    public static class FileSystem
    {
        /// <summary>Legt den Ordner im gemeinsamen Anwendungsdatenordner an und gibt seinen Pfad zurück.</summary>
        public static string Create_System_Folder(string folderName)
        {
            string pfad = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), folderName);
            Directory.CreateDirectory(pfad);
            return pfad;
        }

        public static string GetFullPathWithoutExtension(string path) =>
            Path.Combine(Path.GetDirectoryName(path) ?? "", Path.GetFileNameWithoutExtension(path));

        /// <summary>Der Pfad einer Datei im Unterordner des Einstellungsordners; mit create wird der Ordner angelegt.</summary>
        public static string LocalFileName(string folder, string fileName, bool create)
        {
            string ordner = Path.Combine(MyFunctions.SettingsFolder, folder);
            if (create) Directory.CreateDirectory(ordner);
            return Path.Combine(ordner, fileName);
        }

        public static string ReplaceMyString(string s, string[] oldCharacters, string newCharacters) =>
            oldCharacters.Aggregate(s, (text, alt) => text.Replace(alt, newCharacters));

        /// <summary>
        /// Ersetzt in den Namen aller Dateien (ohne die Endung) und Unterordner die gesuchten Zeichen. Gibt die Zahl
        /// der umbenannten Einträge zurück.
        /// </summary>
        public static int RenameFilesAndDirectories(string folder, string[] search, string replaceWith)
        {
            int anzahl = 0;
            foreach (string datei in Directory.GetFiles(folder))
            {
                string neu = ReplaceMyString(Path.GetFileNameWithoutExtension(datei), search, replaceWith) + Path.GetExtension(datei);
                string ziel = Path.Combine(folder, neu);
                if (neu == Path.GetFileName(datei) || File.Exists(ziel)) continue;
                File.Move(datei, ziel);
                anzahl++;
            }
            foreach (string ordner in Directory.GetDirectories(folder))
            {
                string neu = Path.Combine(folder, ReplaceMyString(Path.GetFileName(ordner), search, replaceWith));
                string aktuell = ordner;
                if (neu != ordner && !Directory.Exists(neu))
                {
                    Directory.Move(ordner, neu);
                    aktuell = neu;
                    anzahl++;
                }
                anzahl += RenameFilesAndDirectories(aktuell, search, replaceWith);
            }
            return anzahl;
        }

        /// <summary>Löscht die Datei, ohne dass ein Fehler nach außen geht; true, wenn sie danach nicht mehr da ist.</summary>
        public static bool SafeFileDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                return !File.Exists(path);
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "SafeFileDelete");
                return false;
            }
        }
    }
}
