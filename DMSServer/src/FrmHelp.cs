using System;
using System.Diagnostics;
using System.Windows.Forms;
using Garlevex;

namespace DMS_Server
{
    /// <summary>
    /// Die Online-Hilfe: öffnet die Adresse im Standard-Browser; geht das nicht, zeigt dieses Fenster die Adresse
    /// zum Kopieren.
    /// </summary>
    public partial class FrmHelp : DunklesFenster
    {
        public FrmHelp(string url)
        {
            InitializeComponent();
            Text = MyFunctions.PKtName + " Hilfe";
            TxtUrl.Text = url;
            MyFunctions.ChangeColor(this, "BtnKopieren");
        }

        public static void ShowHelpForm(string url)
        {
            try
            {
                Process browser = Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
                // Unter Linux startet xdg-open den Browser; findet es keinen, meldet es das nur im Exit-Code.
                if (browser == null || !browser.WaitForExit(2000) || browser.ExitCode == 0)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "ShowHelpForm");
            }
            new FrmHelp(url).Show();
        }

        private void BtnKopieren_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(TxtUrl.Text);
        }
    }
}
