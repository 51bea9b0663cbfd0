// Ersatz (Stand-in) für Microsoft.WindowsAPICodePack.Dialogs, das keine Registry hier anbietet.
// Nur die Member, die ManagerForm benutzt. Die Shell-Dialoge von Windows gibt es hier nicht:
// IsPlatformSupported ist außerhalb von Windows false, dann nimmt der Aufrufer seinen eigenen
// FolderBrowserDialog. Unter Windows zeigt ShowDialog einen FolderBrowserDialog, der in
// DefaultDirectory beginnt.
using System;
using System.Windows.Forms;

namespace Microsoft.WindowsAPICodePack.Dialogs
{
    public enum CommonFileDialogResult { Ok, Cancel }

    public abstract class CommonFileDialog : IDisposable
    {
        /// <summary>true nur unter Windows.</summary>
        public static bool IsPlatformSupported => Environment.OSVersion.Platform == PlatformID.Win32NT;

        /// <summary>Der Ordner, in dem der Dialog beginnt.</summary>
        public string DefaultDirectory { get; set; } = "";

        /// <summary>Der gewählte Ordner bzw. die gewählte Datei.</summary>
        public string FileName { get; protected set; } = "";

        public abstract CommonFileDialogResult ShowDialog();

        public void Dispose() { }
    }

    public class CommonOpenFileDialog : CommonFileDialog
    {
        public bool IsFolderPicker { get; set; }

        public bool Multiselect { get; set; }

        /// <summary>Zeigt die Auswahl modal; Ok mit FileName, sonst Cancel.</summary>
        public override CommonFileDialogResult ShowDialog()
        {
            if (IsFolderPicker)
            {
                using (var dlg = new FolderBrowserDialog { SelectedPath = DefaultDirectory })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.SelectedPath;
                }
            }
            else
            {
                using (var dlg = new OpenFileDialog { InitialDirectory = DefaultDirectory, Multiselect = Multiselect })
                {
                    if (dlg.ShowDialog() != DialogResult.OK) return CommonFileDialogResult.Cancel;
                    FileName = dlg.FileName;
                }
            }
            return CommonFileDialogResult.Ok;
        }
    }
}
