/*
 * Shared static helpers for the service and the main program: INI settings access behind one lock,
 * machine-bound password protection, thin log wrappers over LogManager, text and HTML conversions,
 * environment checks, folder cleanup and form placement. All file paths are built from
 * SettingsFolder on every access, so they need no setup. Load_MainVars must run before the license
 * flags mean anything: until then Registriert and the feature flags are false and Expiered is
 * true. Every INI call rereads the whole file and every write rewrites it. The lock orders the
 * threads of one process only, not separate processes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using WelleNia;

namespace Garlevex
{
    /// <summary>
    /// Allgemeine Funktionen aller Teile: Einstellungen (INI), Meldungen, Ordner, Formulare und der Lizenzstatus.
    /// </summary>
    public static partial class MyFunctions
    {
        #region Namen und Modi
        public const string PKtName = "DMS Server";
        public const string PKtFolderName = "DMS Server";
        // Der Dienst legt seinen Systemordner im selben Ordner an wie das Hauptprogramm.
        public const string WelviZoFolderName = PKtFolderName;

        public static bool ExpertenModus;
        public static bool DisableUpdateCheck;
        public static bool IVGMode;
        public static bool AlwinsMode;
        public static bool ServerDisable;
        public static bool StartMinimized;
        public static bool StartServerOnStart;

        // Lizenzstatus: kommt allein aus der Lizenzprüfung in Load_MainVars.
        public static bool Registriert { get; private set; }
        /// <summary>
        /// Starts as true, so the program counts as expired until Load_MainVars has checked a key.
        /// </summary>
        public static bool Expiered { get; private set; } = true;
        public static bool Feature2 { get; private set; }
        public static bool Feature6 { get; private set; }
        public static bool PRIVEMEXMode { get; private set; }
        #endregion

        #region Dateien
        /// <summary>Der gemeinsame Einstellungsordner von Dienst und Hauptprogramm.</summary>
        public static string SettingsFolder => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), PKtFolderName);
        /// <summary>
        /// The INI file is named after PKtName plus ".ini" inside SettingsFolder; IniFileName
        /// returns the same path.
        /// </summary>
        public static string Sysini => Path.Combine(SettingsFolder, PKtName + ".ini");
        public static string IniFileName => Sysini;
        public static string myLokalFolderFile => Path.Combine(SettingsFolder, "DMSLocalSettings.xml");
        public static string mySharePointFile => Path.Combine(SettingsFolder, "DMSSharePointSettings.xml");
        public static string myAccountFile => Path.Combine(SettingsFolder, "SharePointAccounts.xml");
        /// <summary>
        /// Read from the INI on every access, so a changed value applies at once; it is empty while
        /// unset.
        /// </summary>
        public static string MerXuZusatzFeldName1 => Get_InI("merXu", "ZusatzFeldName1", "");
        #endregion

        #region INI
        /// <summary>
        /// One lock for all INI reads and writes, so a read never sees a half-written file from
        /// another thread of this process.
        /// </summary>
        private static readonly object iniLock = new object();

        /// <summary>
        /// Liest einen Wert aus der INI-Datei (Abschnitt und Schlüssel ohne Beachtung der Groß-/Kleinschreibung).
        /// Fehlt der Schlüssel, wird Default zurückgegeben. iniDatei "" ist die Einstellungsdatei des Programms.
        /// </summary>
        public static string Get_InI(string section, string key, string Default = "", string iniDatei = "")
        {
            // An empty or null iniDatei selects the program's own settings file.
            string datei = string.IsNullOrEmpty(iniDatei) ? Sysini : iniDatei;
            lock (iniLock)
            {
                if (!File.Exists(datei)) return Default;
                string[] zeilen = File.ReadAllLines(datei);
                int pos = SucheSchluessel(zeilen, section, key, out _);
                // The value is everything after the first '=', trimmed; for the line "Pfad =
                // C:\a=b" the result is "C:\a=b".
                return pos < 0 ? Default : zeilen[pos].Substring(zeilen[pos].IndexOf('=') + 1).Trim();
            }
        }

        /// <summary>Schreibt einen Wert in die INI-Datei; Abschnitt und Schlüssel werden bei Bedarf angelegt.</summary>
        public static void Write_INI(string section, string key, string value, string iniDatei = "")
        {
            string datei = string.IsNullOrEmpty(iniDatei) ? Sysini : iniDatei;
            lock (iniLock)
            {
                // Creates the target folder, so the first write works even before SettingsFolder
                // exists.
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(datei)));
                var zeilen = File.Exists(datei) ? File.ReadAllLines(datei).ToList() : new List<string>();
                // A null value is stored as an empty value.
                string neu = key + "=" + (value ?? "");
                int pos = SucheSchluessel(zeilen.ToArray(), section, key, out int abschnittEnde);
                // There are three cases: replace the existing line, insert at the end of an
                // existing section, or append a new section with the key at the end of the file.
                if (pos >= 0) zeilen[pos] = neu;
                else if (abschnittEnde >= 0) zeilen.Insert(abschnittEnde, neu);
                else { zeilen.Add("[" + section + "]"); zeilen.Add(neu); }
                File.WriteAllLines(datei, zeilen);
            }
        }

        /// <summary>Schreibt den Wert nur, wenn der Schlüssel noch fehlt; ein vorhandener Wert bleibt.</summary>
        public static void Write_Missing_INI(string section, string key, string value, string iniDatei = "")
        {
            // Write_INI takes the same lock again; a .NET lock is reentrant on one thread, so this
            // does not deadlock. Check and write form one step for other threads.
            lock (iniLock)
            {
                string datei = string.IsNullOrEmpty(iniDatei) ? Sysini : iniDatei;
                // A missing file counts as a missing key, so the value is written and the file is
                // created.
                if (!File.Exists(datei) || SucheSchluessel(File.ReadAllLines(datei), section, key, out _) < 0)
                    Write_INI(section, key, value, iniDatei);
            }
        }

        /// <summary>
        /// Sucht die Zeile des Schlüssels im Abschnitt (-1, wenn es sie nicht gibt). abschnittEnde ist die Zeile
        /// hinter dem letzten Eintrag des Abschnitts, -1 wenn der Abschnitt fehlt.
        /// </summary>
        private static int SucheSchluessel(string[] zeilen, string section, string key, out int abschnittEnde)
        {
            // For example, with the lines "[Main]", "A=1", "", "[OCR]" and the key B,
            // abschnittEnde becomes 1, then 2. The blank line and "[OCR]" leave it there. The
            // result is -1, and Write_INI inserts B before the blank line.
            abschnittEnde = -1;
            bool imAbschnitt = false;
            for (int i = 0; i < zeilen.Length; i++)
            {
                string zeile = zeilen[i].Trim();
                if (zeile.StartsWith("[") && zeile.EndsWith("]"))
                {
                    // If a section name appears twice, keys are searched in both, and
                    // abschnittEnde ends up in the last one.
                    imAbschnitt = string.Equals(zeile.Substring(1, zeile.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (imAbschnitt) abschnittEnde = i + 1;
                    continue;
                }
                if (!imAbschnitt) continue;
                // Blank lines do not move the section end, so new keys go directly after the last
                // entry and not after trailing blank lines.
                if (zeile != "") abschnittEnde = i + 1;
                int gleich = zeile.IndexOf('=');
                // gleich > 0 skips lines that start with '='. Keys are compared trimmed and
                // without regard to case, and the first match wins.
                if (gleich > 0 && string.Equals(zeile.Substring(0, gleich).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
        #endregion

        #region Passwörter
        /// <summary>Schützt ein Passwort für die Einstellungen mit dem Datenschutz der Maschine.</summary>
        public static string Encrypt(string text)
        {
            // LocalMachine scope lets any account on this computer unprotect the value, so the
            // service and the program can both read it. The result cannot be read on another
            // computer.
            byte[] geschuetzt = ProtectedData.Protect(Encoding.UTF8.GetBytes(text ?? ""), null, DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(geschuetzt);
        }

        /// <summary>Hebt den Schutz eines mit Encrypt gespeicherten Passworts auf; "" wenn das nicht geht.</summary>
        public static string Decrypt(string text)
        {
            try
            {
                // Any failure, such as invalid Base64 or data from another computer, is logged,
                // and the password becomes "".
                return Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(text), null, DataProtectionScope.LocalMachine));
            }
            catch (Exception ex)
            {
                LogError(ex.Message, "Decrypt");
                return "";
            }
        }
        #endregion

        #region Meldungen
        public static void AddPurMessage(string message) => LogManager.Log(message);

        /// <summary>
        /// All four log methods write through LogManager.Log and differ only in their prefix.
        /// </summary>
        public static void LogError(string message, string source) => LogManager.Log("Fehler in " + source + ": " + message);

        public static void WriteErrorLog(string message) => LogManager.Log("Fehler: " + message);

        public static void WriteServiceLog(string message) => LogManager.Log(message);
        #endregion

        #region Hauptvariablen und Lizenz
        /// <summary>
        /// Lädt die Werte, die Dienst (dienst = true) und Hauptprogramm lesen, und prüft den Lizenzschlüssel
        /// der Einstellungen [Lizenz] Key.
        /// </summary>
        public static void Load_MainVars(bool dienst)
        {
            // Creates the settings folder before anything reads or writes the INI.
            Directory.CreateDirectory(SettingsFolder);
            // BasisFolder is set only once. The service and the program use their own constant for
            // the folder name, and both constants hold the same value.
            if (string.IsNullOrEmpty(MainForm.BasisFolder))
                MainForm.BasisFolder = FileSystem.Create_System_Folder(dienst ? WelviZoFolderName : PKtFolderName);
            // Only the exact value "1" turns on the error log.
            MainVars.SetErrorLog = Get_InI("Main", "ErrorLog", "0") == "1";
            // Accounts are loaded only in the program, not in the service.
            if (!dienst) MainForm.Lade_Konten();

            var pruefung = new SKGL.Validate { Key = Get_InI("Lizenz", "Key", "") };
            Registriert = pruefung.IsValid;
            // An invalid key also counts as expired, so Expiered is false only for a valid key
            // that has not expired.
            Expiered = !pruefung.IsValid || pruefung.IsExpired;
            // The feature flags come from positions 1, 5 and 7 of Features and stay false whenever
            // the key is invalid.
            Feature2 = pruefung.IsValid && pruefung.Features[1];
            Feature6 = pruefung.IsValid && pruefung.Features[5];
            PRIVEMEXMode = pruefung.IsValid && pruefung.Features[7];
        }
        #endregion

        #region Texte
        /// <summary>
        /// The parse uses the current culture and NumberStyles.Float: sign, decimal separator and
        /// exponent are allowed, but group separators are not.
        /// </summary>
        public static bool IsNumeric(string value) =>
            double.TryParse(value, NumberStyles.Float, CultureInfo.CurrentCulture, out _);

        /// <summary>true, wenn jede der mit ';' getrennten Adressen gültig ist.</summary>
        public static bool IsValidEmail(string email)
        {
            if (string.IsNullOrWhiteSpace(email)) return false;
            foreach (string adresse in email.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                try
                {
                    if (new MailAddress(adresse.Trim()).Address != adresse.Trim()) return false;
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            return true;
        }

        public static string AddSlash(string path) => path.EndsWith("/") ? path : path + "/";

        public static string AddBackSlash(string path) => path.EndsWith("\\") ? path : path + "\\";

        /// <summary>
        /// Trailing white space goes first, then every trailing comma: "a,b,, " becomes "a,b".
        /// </summary>
        public static string RemoveLastComma(string s) => s.TrimEnd().TrimEnd(',');

        /// <summary>Entfernt Leerraum zwischen Tags und fasst mehrfachen Leerraum zusammen.</summary>
        public static string CompressHtml(string html)
        {
            if (string.IsNullOrEmpty(html)) return html;
            html = Regex.Replace(html, @">\s+<", "><");
            // For example, "<p>  a </p>\n<p>" becomes "<p> a </p><p>": the first pattern removes
            // the line break between the tags, and the second reduces the double space to one.
            return Regex.Replace(html, @"\s{2,}", " ").Trim();
        }

        /// <summary>Wandelt die Tabellen eines Werbetextes in DIVs um (Tabelle, Zeile, Zelle).</summary>
        public static string Convert_Werbe_Text(string werbetext)
        {
            if (string.IsNullOrEmpty(werbetext)) return werbetext;
            // tbody, thead and tfoot tags are removed first, so they leave no extra DIVs.
            string text = Regex.Replace(werbetext, @"</?(tbody|thead|tfoot)\b[^>]*>", "", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<table\b[^>]*>", "<div class=\"table\">", RegexOptions.IgnoreCase);
            // The \b stops matches on longer tag names: "<track" is not a row, because "a" follows
            // "tr".
            text = Regex.Replace(text, @"<tr\b[^>]*>", "<div class=\"row\">", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<t[dh]\b[^>]*>", "<div class=\"cell\">", RegexOptions.IgnoreCase);
            // All closing tags of the four table tags become </div>, so the DIVs nest like the
            // table did.
            return Regex.Replace(text, @"</(table|tr|td|th)\s*>", "</div>", RegexOptions.IgnoreCase);
        }

        /// <summary>
        /// Baut aus Zeilen ("\n") mit Feldern (";") eine HTML-Seite mit einer Tabelle; headers sind die mit ';'
        /// getrennten Spaltenüberschriften.
        /// </summary>
        public static string ConvertToHTMLTable(string csvLines, string headers)
        {
            string[] spalten = headers.Split(';');
            var sb = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\"><tr>");
            foreach (string kopf in spalten) sb.Append("<th>").Append(WebUtility.HtmlEncode(kopf)).Append("</th>");
            sb.Append("</tr>");
            foreach (string zeile in csvLines.Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                // The '\r' is removed so input with CRLF line ends works. Each row gets exactly as
                // many cells as there are headers. Missing fields become empty cells and extra
                // fields are dropped: with headers "A;B", the line "1;2;3" gives the cells 1 and
                // 2.
                string[] felder = zeile.TrimEnd('\r').Split(';');
                sb.Append("<tr>");
                for (int i = 0; i < spalten.Length; i++)
                    sb.Append("<td>").Append(WebUtility.HtmlEncode(i < felder.Length ? felder[i].Trim() : "")).Append("</td>");
                sb.Append("</tr>");
            }
            return sb.Append("</table></body></html>").ToString();
        }
        #endregion

        #region Termine der USt-IdNr Prüfung
        /// <summary>Der nächste Prüftermin: der 1. Juni, ab Juni der 1. Januar des nächsten Jahres.</summary>
        private static DateTime NaechsterTermin()
        {
            DateTime heute = DateTime.Now.Date;
            // In January to May the result is 1 June of this year. From June onward, including 1
            // June itself, it is 1 January of the next year.
            return heute.Month <= 5 ? new DateTime(heute.Year, 6, 1) : new DateTime(heute.Year + 1, 1, 1);
        }

        /// <summary>Der nächste Prüftermin für Dateinamen (yyyy_MM_dd).</summary>
        public static string GetNextDate() => NaechsterTermin().ToString("yyyy_MM_dd");

        /// <summary>Setzt [UstIDCheck] NextExecutionDate auf den nächsten Prüftermin.</summary>
        public static void NextExecutionDate() =>
            Write_INI("UstIDCheck", "NextExecutionDate", NaechsterTermin().ToString("dd.MM.yyyy"));
        #endregion

        #region Umgebung
        public static bool IsRunningFromIDE() => Debugger.IsAttached;

        /// <summary>
        /// Prüft, ob die Adresse (oder [Main] InternetTestUrl) antwortet.
        /// </summary>
        public static bool TestInternetConnection(string url)
        {
            // An empty url falls back to the INI value, and then to a built-in address.
            string ziel = string.IsNullOrEmpty(url) ? Get_InI("Main", "InternetTestUrl", "https://www.microsoft.com") : url;
            try
            {
                var anfrage = (HttpWebRequest)WebRequest.Create(ziel);
                anfrage.Method = "HEAD";
                anfrage.Timeout = 5000;
                // A HEAD request with a five-second timeout fetches no body.
                using (anfrage.GetResponse()) return true;
            }
            catch (WebException ex) when (ex.Response != null)
            {
                // An HTTP error with a response, such as 404, still proves the host answered, so
                // it counts as connected. Only errors without a response return false.
                ex.Response.Dispose();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsUserLocalOrDomainAdmin()
        {
            try
            {
                var identity = WindowsIdentity.GetCurrent();
                var principal = new WindowsPrincipal(identity);
                // The check covers the local Administrator role, and on Unix also the user root.
                // Any exception is logged and counts as not admin.
                return principal.IsInRole(WindowsBuiltInRole.Administrator)
                    || (Environment.OSVersion.Platform == PlatformID.Unix && identity.Name == "root");
            }
            catch (Exception ex)
            {
                LogError(ex.Message, "IsUserLocalOrDomainAdmin");
                return false;
            }
        }

        private const string AutostartSchluessel = @"Software\Microsoft\Windows\CurrentVersion\Run";

        /// <summary>Setzt oder entfernt den Autostart-Eintrag des Programms.</summary>
        public static void RegisterInStartup(bool enable)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(AutostartSchluessel))
            {
                // The path is quoted so the Run entry still works when it contains spaces. The
                // entry is stored per user under HKCU.
                if (enable) key.SetValue(PKtName, "\"" + Application.ExecutablePath + "\"");
                else if (key.GetValue(PKtName) != null) key.DeleteValue(PKtName);
            }
        }

        public static bool CheckAutoRun()
        {
            // A missing Run key gives null and so false.
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(AutostartSchluessel))
                return key?.GetValue(PKtName) != null;
        }

        /// <summary>Findet den tessdata-Ordner ([OCR] TessData, beim Programm oder der des Systems); "" wenn keiner da ist.</summary>
        public static string Search_For_TessData_Files()
        {
            // Candidates are checked in order: the INI setting, the program folder, then the
            // system folders. Subfolders of the system folders are sorted by name in descending
            // order, so ".../5" comes before ".../4".
            var kandidaten = new List<string> { Get_InI("OCR", "TessData", ""), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tessdata") };
            foreach (string basis in new[] { "/usr/share/tesseract-ocr", "/usr/local/share/tesseract-ocr" })
                if (Directory.Exists(basis))
                    kandidaten.AddRange(Directory.GetDirectories(basis).OrderByDescending(d => d).Select(d => Path.Combine(d, "tessdata")));
            kandidaten.Add("/usr/share/tessdata");
            // The first folder that exists and holds at least one .traineddata file wins. The
            // empty INI default is skipped.
            return kandidaten.FirstOrDefault(d => d != "" && Directory.Exists(d) && Directory.GetFiles(d, "*.traineddata").Length > 0) ?? "";
        }
        #endregion

        #region Ordner
        /// <summary>Löscht den Inhalt des Ordners; der Ordner selbst bleibt.</summary>
        public static void ClearDirectory(string path)
        {
            if (!Directory.Exists(path)) return;
            // Only files directly in the folder go through SafeFileDelete. Subfolders are then
            // removed recursively, and a failure is logged without stopping the rest.
            foreach (string datei in Directory.GetFiles(path))
                FileSystem.SafeFileDelete(datei);
            foreach (string ordner in Directory.GetDirectories(path))
            {
                try { Directory.Delete(ordner, true); }
                catch (Exception ex) { LogError(ex.Message, "ClearDirectory"); }
            }
        }

        /// <summary>
        /// Leert den Ordner Datei für Datei und hält zwischen zwei Dateien an, wenn shutdownEvent gesetzt ist.
        /// Mit ordnerLoeschen wird danach auch der Ordner selbst entfernt.
        /// </summary>
        public static void ClearFolder(string path, bool ordnerLoeschen, ManualResetEvent shutdownEvent)
        {
            if (!Directory.Exists(path)) return;
            // Files at every depth are removed first, so the folders below are empty afterwards.
            foreach (string datei in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
            {
                // The stop signal is checked before each file and folder, and a stop returns at
                // once, leaving the rest.
                if (shutdownEvent?.WaitOne(0) == true) return;
                if (FileSystem.SafeFileDelete(datei)) AddPurMessage("Gelöscht: " + datei);
            }
            // Longer paths come first, so "a\b\c" is removed before "a\b". This is needed because
            // Directory.Delete without recursion removes only empty folders.
            foreach (string ordner in Directory.GetDirectories(path, "*", SearchOption.AllDirectories).OrderByDescending(o => o.Length))
            {
                if (shutdownEvent?.WaitOne(0) == true) return;
                try { Directory.Delete(ordner); }
                catch (Exception ex) { LogError(ex.Message, "ClearFolder"); }
            }
            // This non-recursive delete needs the folder to be empty.
            if (ordnerLoeschen) Directory.Delete(path);
        }
        #endregion

        #region Formulare
        /// <summary>
        /// Setzt die gespeicherte Position (mit nurPosition = false auch die Größe) des Formulars, sofern sie auf
        /// einem Bildschirm liegt.
        /// </summary>
        public static void SetFormPositionFromIni(Form form, bool nurPosition = true)
        {
            // Without both Left and Top nothing changes. With nurPosition the form keeps its
            // current size.
            if (!int.TryParse(Get_InI(form.Name, "Left", ""), out int links) || !int.TryParse(Get_InI(form.Name, "Top", ""), out int oben))
                return;
            var bereich = new System.Drawing.Rectangle(links, oben, form.Width, form.Height);
            if (!nurPosition && int.TryParse(Get_InI(form.Name, "Width", ""), out int breite) && int.TryParse(Get_InI(form.Name, "Height", ""), out int hoehe))
                bereich.Size = new System.Drawing.Size(breite, hoehe);
            // If the rectangle touches no working area, for example after a screen was removed,
            // the form keeps its default placement.
            if (!Screen.AllScreens.Any(s => s.WorkingArea.IntersectsWith(bereich))) return;
            // Manual start position keeps Windows Forms from moving the form away from these
            // bounds when it is shown.
            form.StartPosition = FormStartPosition.Manual;
            form.Bounds = bereich;
        }

        public static void Save_Form(Form form)
        {
            // The section is the form's Name, matching SetFormPositionFromIni. Each call rewrites
            // the whole INI, so this writes it four times.
            Write_INI(form.Name, "Left", form.Left.ToString());
            Write_INI(form.Name, "Top", form.Top.ToString());
            Write_INI(form.Name, "Width", form.Width.ToString());
            Write_INI(form.Name, "Height", form.Height.ToString());
        }

        public static bool IsFormOpenByName(string formName) =>
            Application.OpenForms.Cast<Form>().Any(f => f.Name == formName);

        /// <summary>Gibt den mit ',' getrennt genannten Buttons des Formulars die Farben des Programms.</summary>
        public static void ChangeColor(Form form, string controlNames)
        {
            // Controls are searched in all child containers. Names without a Button match are
            // ignored.
            foreach (string name in controlNames.Split(','))
                foreach (Button button in form.Controls.Find(name.Trim(), true).OfType<Button>())
                {
                    button.FlatStyle = FlatStyle.Flat;
                    button.BackColor = MainColorVars.RGBColors.ButtonBackColor;
                    button.ForeColor = System.Drawing.Color.Gainsboro;
                    button.FlatAppearance.MouseOverBackColor = MainColorVars.RGBColors.MouseHover;
                }
        }
        #endregion
    }
}
