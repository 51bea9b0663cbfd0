using System.Drawing;

namespace DMS_Server
{
    partial class FrmUpdate
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            LblAktuell = new System.Windows.Forms.Label();
            LblNeu = new System.Windows.Forms.Label();
            TxtHinweise = new System.Windows.Forms.TextBox();
            LblStatus = new System.Windows.Forms.Label();
            BtnAktualisieren = new System.Windows.Forms.Button();
            BtnSpaeter = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // LblAktuell
            // 
            LblAktuell.AutoSize = true;
            LblAktuell.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            LblAktuell.ForeColor = Color.Gainsboro;
            LblAktuell.Location = new System.Drawing.Point(12, 47);
            LblAktuell.Name = "LblAktuell";
            LblAktuell.TabIndex = 1;
            // 
            // LblNeu
            // 
            LblNeu.AutoSize = true;
            LblNeu.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold);
            LblNeu.ForeColor = Color.White;
            LblNeu.Location = new System.Drawing.Point(12, 72);
            LblNeu.Name = "LblNeu";
            LblNeu.TabIndex = 2;
            // 
            // TxtHinweise
            // 
            TxtHinweise.BackColor = Color.FromArgb(64, 64, 64);
            TxtHinweise.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TxtHinweise.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            TxtHinweise.ForeColor = Color.Gainsboro;
            TxtHinweise.Location = new System.Drawing.Point(12, 102);
            TxtHinweise.Multiline = true;
            TxtHinweise.Name = "TxtHinweise";
            TxtHinweise.ReadOnly = true;
            TxtHinweise.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            TxtHinweise.Size = new System.Drawing.Size(496, 150);
            TxtHinweise.TabIndex = 3;
            TxtHinweise.TabStop = false;
            // 
            // LblStatus
            // 
            LblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            LblStatus.ForeColor = Color.Gainsboro;
            LblStatus.Location = new System.Drawing.Point(12, 258);
            LblStatus.Name = "LblStatus";
            LblStatus.Size = new System.Drawing.Size(496, 36);
            LblStatus.TabIndex = 4;
            // 
            // BtnAktualisieren
            // 
            BtnAktualisieren.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            BtnAktualisieren.Location = new System.Drawing.Point(12, 300);
            BtnAktualisieren.Name = "BtnAktualisieren";
            BtnAktualisieren.Size = new System.Drawing.Size(240, 38);
            BtnAktualisieren.TabIndex = 5;
            BtnAktualisieren.Text = "Jetzt aktualisieren";
            BtnAktualisieren.Click += BtnAktualisieren_Click;
            // 
            // BtnSpaeter
            // 
            BtnSpaeter.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            BtnSpaeter.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            BtnSpaeter.Location = new System.Drawing.Point(268, 300);
            BtnSpaeter.Name = "BtnSpaeter";
            BtnSpaeter.Size = new System.Drawing.Size(240, 38);
            BtnSpaeter.TabIndex = 6;
            BtnSpaeter.Text = "Später";
            // 
            // FrmUpdate
            // 
            CancelButton = BtnSpaeter;
            ClientSize = new System.Drawing.Size(520, 350);
            Controls.Add(BtnSpaeter);
            Controls.Add(BtnAktualisieren);
            Controls.Add(LblStatus);
            Controls.Add(TxtHinweise);
            Controls.Add(LblNeu);
            Controls.Add(LblAktuell);
            Name = "FrmUpdate";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label LblAktuell;
        private System.Windows.Forms.Label LblNeu;
        private System.Windows.Forms.TextBox TxtHinweise;
        private System.Windows.Forms.Label LblStatus;
        private System.Windows.Forms.Button BtnAktualisieren;
        private System.Windows.Forms.Button BtnSpaeter;
    }
}
