using Newtonsoft.Json;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DMS_Server
{
  

    /// <summary>
    /// Checks a remote JSON file for a newer version than this build and shows the update dialog;
    /// failures end as NoUpdateFound rather than an exception.
    /// </summary>
    public class UpdateChecker
    {
        // Eigenschaft, die anzeigt, ob der Setup gestartet wurde
        public static bool SetupStarted { get; private set; }
        /// <summary>
        /// Only NoUpdateFound and UpdateAvailable are returned by CheckForUpdateAsync; Main skips
        /// the manager window only on UpdateFoundAndApplied.
        /// </summary>
        public enum UpdateCheckResult

        {
            NoUpdateFound,
            UpdateAvailable,
            UpdateError,
            UpdateFoundButCancelled,
            UpdateFoundAndApplied
        }

        // Die Update-Informationen des gefundenen Updates, für ShowUpdateForm
        public dynamic UpdateInfo { get; private set; }

        // URL der JSON-Datei mit den Update-Informationen
        private readonly string updateUrl = "https://dmshelp.example/update_dmserver.json";
         
        // Prüft auf verfügbare Updates
        public async Task<UpdateCheckResult> CheckForUpdateAsync()
        {
            // Network, parse and missing-property errors all land in the catch below, so callers
            // never see an exception from this method.
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Abrufen der JSON-Daten vom Server
                    var response = await client.GetAsync(updateUrl);
                    // A non-success status falls through to the final return and is reported as
                    // NoUpdateFound, not UpdateError.
                    if (response.IsSuccessStatusCode)
                    {
                        var json = await response.Content.ReadAsStringAsync();
                        // Returns null for empty or "null" JSON; a missing latestVersion property
                        // fails on ToString at runtime and is caught below.
                        dynamic updateInfo = JsonConvert.DeserializeObject(json);

                        // Prüft, ob die JSON erfolgreich deserialisiert wurde
                        if (updateInfo != null)
                        {
                            // Annahme: updateInfo enthält eine 'latestVersion'-Eigenschaft
                            Version latestVersion = Version.Parse(updateInfo.latestVersion.ToString());

                            // Hole die aktuelle Version der Anwendung
                            Version currentVersion = new Version(Application.ProductVersion);

                            // Vergleiche die Versionen
                            if (latestVersion > currentVersion)
                            {
                                UpdateInfo = updateInfo;
                                return UpdateCheckResult.UpdateAvailable;
                            }
                        }
                        else
                        {
                            return UpdateCheckResult.NoUpdateFound;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Fehler protokollieren
                LogError(ex);
                Console.WriteLine("Ein Fehler ist aufgetreten: " + ex.Message);
            }
            return UpdateCheckResult.NoUpdateFound;
        }

        // Fehlerprotokollierung
        private void LogError(Exception ex)
        {
            string path;
            // Prefers C:\Temp when it exists, otherwise the user's temp folder; both append to the
            // same file name.
            if (Directory.Exists(@"C:\Temp"))
            {
                path = Path.Combine(@"C:\Temp", "ErrorLog.txt");
            }
            else
            {
                path = Path.Combine(Path.GetTempPath(), "ErrorLog.txt");
            }
            // The true argument appends, so the log grows across runs; a log that cannot be
            // written is skipped, so the check still ends as NoUpdateFound.
            try
            {
                using (StreamWriter sw = new StreamWriter(path, true))
                {
                    sw.WriteLine("Fehler aufgetreten: " + ex.Message);
                    sw.WriteLine("Stacktrace: " + ex.StackTrace);
                    sw.WriteLine("--------");
                }
            }
            catch (Exception)
            {
            }
        }
        // Methode, um zu signalisieren, dass der Setup gestartet wurde
        public static void NotifySetupStarted()
        {
            // Set once and never reset by the code in this class.
            SetupStarted = true;
        }

        // Zeigt das Update-Formular an
        public DialogResult ShowUpdateForm(dynamic updateInfo, UpdateChecker updateChecker)
        {
            // Modal dialog; the caller's thread waits until it closes.
            FrmUpdate updateForm = new FrmUpdate();
            updateForm.SetUpdateInfo(updateInfo);
            updateForm.SetUpdateChecker(updateChecker); // Setzt die Referenz im Formular.

            updateForm.UpdateCompleted += (s, e) =>
            {
                // Update abgeschlossen
            };

            return updateForm.ShowDialog();
        }
    }
}
