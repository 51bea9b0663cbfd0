using System.Drawing;

namespace DMS_Server
{
    partial class BildFenster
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
            BtnBildschirm = new System.Windows.Forms.Button();
            BtnBildOeffnen = new System.Windows.Forms.Button();
            TxtErgebnis = new System.Windows.Forms.TextBox();
            SuspendLayout();
            // 
            // BtnBildschirm
            // 
            BtnBildschirm.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            BtnBildschirm.Location = new System.Drawing.Point(12, 47);
            BtnBildschirm.Name = "BtnBildschirm";
            BtnBildschirm.Size = new System.Drawing.Size(220, 38);
            BtnBildschirm.TabIndex = 1;
            BtnBildschirm.Text = "Bildschirm scannen";
            BtnBildschirm.Click += BtnBildschirm_Click;
            // 
            // BtnBildOeffnen
            // 
            BtnBildOeffnen.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            BtnBildOeffnen.Location = new System.Drawing.Point(238, 47);
            BtnBildOeffnen.Name = "BtnBildOeffnen";
            BtnBildOeffnen.Size = new System.Drawing.Size(220, 38);
            BtnBildOeffnen.TabIndex = 2;
            BtnBildOeffnen.Text = "Bild öffnen";
            BtnBildOeffnen.Click += BtnBildOeffnen_Click;
            // 
            // TxtErgebnis
            // 
            TxtErgebnis.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            TxtErgebnis.BackColor = Color.FromArgb(64, 64, 64);
            TxtErgebnis.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TxtErgebnis.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            TxtErgebnis.ForeColor = Color.Gainsboro;
            TxtErgebnis.Location = new System.Drawing.Point(12, 97);
            TxtErgebnis.Multiline = true;
            TxtErgebnis.Name = "TxtErgebnis";
            TxtErgebnis.ReadOnly = true;
            TxtErgebnis.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            TxtErgebnis.Size = new System.Drawing.Size(576, 291);
            TxtErgebnis.TabIndex = 3;
            // 
            // BildFenster
            // 
            ClientSize = new System.Drawing.Size(600, 400);
            Controls.Add(TxtErgebnis);
            Controls.Add(BtnBildOeffnen);
            Controls.Add(BtnBildschirm);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button BtnBildschirm;
        private System.Windows.Forms.Button BtnBildOeffnen;
        protected System.Windows.Forms.TextBox TxtErgebnis;
    }
}
