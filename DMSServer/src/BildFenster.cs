using System;
using System.Windows.Forms;
using Garlevex;

namespace DMS_Server
{
    /// <summary>
    /// Ein Fenster, das ein Bild vom Bildschirm oder aus einer Datei auswertet (QR-Code, OCR) und das Ergebnis zum
    /// Kopieren zeigt.
    /// </summary>
    public partial class BildFenster : DunklesFenster
    {
        private readonly string dialogTitel;

        protected BildFenster(string titel, string dialogTitel)
        {
            InitializeComponent();
            Text = MyFunctions.PKtName + " " + titel;
            this.dialogTitel = dialogTitel;
            MyFunctions.ChangeColor(this, "BtnBildschirm,BtnBildOeffnen");
        }

        // Für den Designer.
        private BildFenster() : this("", "") { }

        private void BtnBildschirm_Click(object sender, EventArgs e)
        {
            BildAuswerten(Bildschirmfoto());
        }

        private void BtnBildOeffnen_Click(object sender, EventArgs e)
        {
            using (var dialog = new OpenFileDialog { Title = dialogTitel, Filter = "Bilder|*.png;*.jpg;*.jpeg;*.bmp;*.gif;*.tif;*.tiff|Alle Dateien|*.*" })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    BildAuswerten(dialog.FileName);
                }
            }
        }

        /// <summary>Wertet das Bild aus und zeigt das Ergebnis in TxtErgebnis.</summary>
        public virtual void BildAuswerten(string datei) { }
    }
}
