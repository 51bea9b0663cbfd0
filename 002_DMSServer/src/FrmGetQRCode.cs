using System;
using System.Drawing;
using System.Windows.Forms;
using Garlevex;
using ZXing;

namespace DMS_Server
{
    /// <summary>
    /// Liest einen QR-Code vom Bildschirm oder aus einem Bild (ZXing.Net) und zeigt seinen Text zum Kopieren.
    /// </summary>
    public partial class FrmGetQRCode : DunklesFenster
    {
        public FrmGetQRCode()
        {
            InitializeComponent();
            Text = MyFunctions.PKtName + " QR-Code lesen";
            MyFunctions.ChangeColor(this, "BtnBildschirm,BtnBildOeffnen");
        }

        private void BtnBildschirm_Click(object sender, EventArgs e)
        {
            BildAuswerten(Bildschirmfoto());
        }

        private void BtnBildOeffnen_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = "Bild mit QR-Code öffnen", Filter = "Bilder|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|Alle Dateien|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    BildAuswerten(dialog.FileName);
                }
            }
        }

        /// <summary>Sucht im Bild einen QR-Code und zeigt seinen Text (oder warum keiner da ist).</summary>
        public void BildAuswerten(string datei)
        {
            try
            {
                using (var bild = new Bitmap(datei))
                {
                    var reader = new BarcodeReader { AutoRotate = true };
                    reader.Options.TryHarder = true;
                    reader.Options.PossibleFormats = new[] { BarcodeFormat.QR_CODE };
                    Result ergebnis = reader.Decode(bild);
                    TxtErgebnis.Text = ergebnis?.Text ?? "Kein QR-Code gefunden.";
                }
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "FrmGetQRCode");
                TxtErgebnis.Text = "Das Bild konnte nicht gelesen werden: " + ex.Message;
            }
        }

        private void FrmGetQRCode_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainVars.GetQRCodeOpen = false;
        }
    }
}
