using System;
using Garlevex;

namespace DMS_Server
{
    /// <summary>
    /// Liest den Text vom Bildschirm oder aus einem Bild mit OCR (MainForm.PDFGetText) und zeigt ihn zum Kopieren.
    /// </summary>
    public class FrmExtractFromPicture : BildFenster
    {
        public FrmExtractFromPicture() : base("OCR Text aus Bild", "Bild für die Texterkennung öffnen")
        {
            Name = "FrmExtractFromPicture";
            FormClosed += (s, e) => MainVars.ExtractFromPictureOpen = false;
        }

        /// <summary>Liest den Text des Bildes mit OCR und zeigt ihn (oder dass keiner erkannt wurde).</summary>
        public override void BildAuswerten(string datei)
        {
            string text;
            using (new WelleNia.CursorWait())
            {
                text = MainForm.PDFGetText(datei).Trim();
            }
            TxtErgebnis.Text = text == "" ? "Kein Text erkannt." : text.Replace("\r\n", "\n").Replace("\n", Environment.NewLine);
        }
    }
}
