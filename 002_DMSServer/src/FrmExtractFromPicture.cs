using System;
using System.Windows.Forms;
using Garlevex;

namespace DMS_Server
{
    /// <summary>
    /// Liest den Text vom Bildschirm oder aus einem Bild mit OCR (MainForm.PDFGetText) und zeigt ihn zum Kopieren.
    /// </summary>
    public partial class FrmExtractFromPicture : DunklesFenster
    {
        public FrmExtractFromPicture()
        {
            InitializeComponent();
            Text = MyFunctions.PKtName + " OCR Text aus Bild";
            MyFunctions.ChangeColor(this, "BtnBildschirm,BtnBildOeffnen");
        }

        private void BtnBildschirm_Click(object sender, EventArgs e)
        {
            BildAuswerten(Bildschirmfoto());
        }

        private void BtnBildOeffnen_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = "Bild für die Texterkennung öffnen", Filter = "Bilder|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|Alle Dateien|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    BildAuswerten(dialog.FileName);
                }
            }
        }

        /// <summary>Liest den Text des Bildes mit OCR und zeigt ihn (oder dass keiner erkannt wurde).</summary>
        public void BildAuswerten(string datei)
        {
            string text;
            using (new WelleNia.CursorWait())
            {
                text = MainForm.PDFGetText(datei).Trim();
            }
            TxtErgebnis.Text = text == "" ? "Kein Text erkannt." : text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }

        private void FrmExtractFromPicture_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainVars.ExtractFromPictureOpen = false;
        }
    }
}
