/*
 * Shows an available update and, when asked, downloads the setup file into the temp folder, starts
 * it and ends the dialog with OK. SetUpdateInfo has to run before the button is clicked; otherwise
 * updateInfo holds no downloadUrl and only a status message appears. The download runs on a pool
 * thread while the UI thread polls it and pumps window messages. Any failure is logged, shown in
 * LblStatus, and leaves the buttons enabled for another try.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Garlevex;
using Newtonsoft.Json.Linq;

namespace DMS_Server
{
    /// <summary>
    /// Zeigt das gefundene Update (installierte und neue Version, Hinweise aus releaseNotes). "Jetzt aktualisieren"
    /// lädt das Setup von downloadUrl in den Temp-Ordner, startet es und gibt OK zurück; "Später" gibt Cancel.
    /// </summary>
    public partial class FrmUpdate : DunklesFenster
    {
        /// <summary>
        /// Starts empty, so the Value lookup in the click handler yields null instead of failing
        /// when SetUpdateInfo was never called.
        /// </summary>
        private JObject updateInfo = new JObject();
        private UpdateChecker updateChecker;

        public event EventHandler UpdateCompleted;

        public FrmUpdate()
        {
            InitializeComponent();
            Text = MyFunctions.PKtName + " Update";
            IconPictureBox1.Visible = false;
            LblAktuell.Text = "Installierte Version: " + Application.ProductVersion;
            MyFunctions.ChangeColor(this, "BtnAktualisieren,BtnSpaeter");
        }

        public void SetUpdateInfo(dynamic info)
        {
            updateInfo = JObject.FromObject((object)info);
            LblNeu.Text = "Neue Version: " + updateInfo["latestVersion"];
            JToken hinweise = updateInfo["releaseNotes"];
            // releaseNotes may be an array, which is joined with one entry per line, or a single
            // value, which is shown as its text. A missing key leaves the box empty.
            TxtHinweise.Text = hinweise is JArray zeilen ? string.Join(Environment.NewLine, zeilen.Select(z => z.ToString())) : hinweise?.ToString() ?? "";
        }

        public void SetUpdateChecker(UpdateChecker checker)
        {
            updateChecker = checker;
        }

        private void BtnAktualisieren_Click(object sender, EventArgs e)
        {
            string url = updateInfo.Value<string>("downloadUrl");
            if (string.IsNullOrEmpty(url))
            {
                LblStatus.Text = "Die Update-Information nennt keine Download-Adresse (downloadUrl).";
                return;
            }
            // These controls stay disabled while the polling loop below keeps the message loop
            // running, so a second click cannot start another download.
            BtnAktualisieren.Enabled = BtnSpaeter.Enabled = IconPictureBox2.Enabled = false;
            LblStatus.Text = "Lade das Setup ...";
            try
            {
                // A path such as /files/Setup.exe yields Setup.exe. A path ending in a slash
                // yields an empty name, so the fixed fallback name is used. A malformed address
                // throws here and ends up in the catch.
                string name = Path.GetFileName(new Uri(url).LocalPath);
                string datei = Path.Combine(Path.GetTempPath(), name == "" ? "DMS_Server_Setup.exe" : name);
                // Laden auf einem eigenen Thread, das Fenster bleibt dabei bedienbar. Ohne await: unter Mono
                // landen die Fortsetzungen aller Fenster auf dem Thread, der das erste Fenster erzeugt hat.
                Task laden = Task.Run(() =>
                {
                    using (var client = new WebClient()) client.DownloadFile(new Uri(url), datei);
                });
                while (!laden.IsCompleted)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                // Rethrows a download failure from the task on this thread, so it reaches the
                // catch below instead of being lost.
                laden.GetAwaiter().GetResult();
                Process.Start(new ProcessStartInfo(datei) { UseShellExecute = true });
                UpdateChecker.NotifySetupStarted();
                UpdateCompleted?.Invoke(this, EventArgs.Empty);
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "FrmUpdate");
                LblStatus.Text = "Das Update konnte nicht geladen oder gestartet werden: " + ex.Message;
                BtnAktualisieren.Enabled = BtnSpaeter.Enabled = IconPictureBox2.Enabled = true;
            }
        }
    }
}
