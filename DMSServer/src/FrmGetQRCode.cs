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
    public class FrmGetQRCode : BildFenster
    {
        public FrmGetQRCode() : base("QR-Code lesen", "Bild mit QR-Code öffnen")
        {
            Name = "FrmGetQRCode";
            FormClosed += (s, e) => MainVars.GetQRCodeOpen = false;
        }

        /// <summary>Sucht im Bild einen QR-Code und zeigt seinen Text (oder warum keiner da ist).</summary>
        public override void BildAuswerten(string datei)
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
    }
}
