using System;
using System.IO;
using System.Linq;
using System.Text;
using Tesseract;

namespace Garlevex
{
    /// <summary>
    /// Gemeinsamer Zustand des DMS Servers: Ordner, Konten, automatische Dokumenttypen und die gesammelten
    /// Meldungen für das Debug-Fenster. Kein Formular, trotz des Namens.
    /// </summary>
    public static partial class MainForm
    {
        private const int MaxEintraege = 1000;

        public static string BasisFolder = "";
        /// <summary>Der Cache-Ordner, relativ zum Programm- bzw. Basisordner.</summary>
        public static string CacheLocalFolderPath = "Cache";
        public static bool Autorestart;

        /// <summary>Die Meldungen seit dem Start, die das Debug-Fenster beim Öffnen zeigt.</summary>
        public static string DebugMessages = "";

        // Konten (FrmAccounts)
        public static string[] _Username = new string[MaxEintraege];
        public static string[] _Password = new string[MaxEintraege];
        public static string[] _AccountType = new string[MaxEintraege];
        public static int _UserCount;
        public static int SelectedAccountIndex = -1;

        // Automatische Dokumenttypen (FrmDMSAuto, FrmDMSAutoTrain)
        public static string[] DocumentTypeNames = new string[MaxEintraege];
        public static string[] WordsCollectionNames = new string[MaxEintraege];
        public static int AutoDocCount;
        public static string[] ScriptCode = new string[MaxEintraege];
        public static int ScriptCodeCount;
        /// <summary>Die Site des ersten SharePoint-Kontos der Einstellungen (MyFunctions.myAccountFile).</summary>
        public static string Website => new DMS_Server.Models.SharePointUser().GetList().FirstOrDefault()?.URL ?? "";
        public static string[] DMSEntryNames = new string[MaxEintraege];

        /// <summary>
        /// Liest die Konten, die FrmAccounts in DMS_Save_Data/SaveDataAccounts.txt speichert: die Anzahl, dann alle
        /// Benutzernamen, Passwörter und Kontoarten, jede Zeile umgekehrt und mit vertauschten Zeichenpaaren.
        /// </summary>
        public static void Lade_Konten()
        {
            string datei = FileSystem.LocalFileName("DMS_Save_Data", "SaveDataAccounts.txt", false);
            if (!File.Exists(datei)) return;
            try
            {
                string[] zeilen = File.ReadAllLines(datei);
                int anzahl = int.Parse(Lese_Kontozeile(zeilen[0]));
                for (int i = 0; i < anzahl; i++)
                {
                    _Username[i] = Lese_Kontozeile(zeilen[1 + i]);
                    _Password[i] = Lese_Kontozeile(zeilen[1 + anzahl + i]);
                    _AccountType[i] = Lese_Kontozeile(zeilen[1 + 2 * anzahl + i]);
                }
                _UserCount = anzahl;
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Lade_Konten");
            }
        }

        /// <summary>Die Umkehrung von FrmAccounts.SimpleEncryptFiles: die Paare (1,2), (3,4) ... zurücktauschen, dann umdrehen.</summary>
        private static string Lese_Kontozeile(string zeile)
        {
            var sb = new StringBuilder(zeile);
            for (int i = 2; i < zeile.Length; i += 2)
            {
                sb[i] = zeile[i - 1];
                sb[i - 1] = zeile[i];
            }
            char[] zeichen = sb.ToString().ToCharArray();
            Array.Reverse(zeichen);
            return new string(zeichen);
        }

        /// <summary>Der mit OCR (Tesseract, Deutsch und Englisch) gelesene Text eines Bildes; "" wenn das nicht geht.</summary>
        public static string PDFGetText(string path)
        {
            string tessData = MyFunctions.Search_For_TessData_Files();
            if (tessData == "") return "";
            try
            {
                using (var engine = new TesseractEngine(tessData, "eng+deu", EngineMode.Default))
                using (var pix = Pix.LoadFromFile(path))
                using (var page = engine.Process(pix))
                    return page.GetText();
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "PDFGetText");
                return "";
            }
        }
    }
}
