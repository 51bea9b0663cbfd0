using System.Drawing;

namespace DMS_Server
{
    partial class FrmHelp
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
            LblHinweis = new System.Windows.Forms.Label();
            TxtUrl = new System.Windows.Forms.TextBox();
            BtnKopieren = new System.Windows.Forms.Button();
            SuspendLayout();
            // 
            // LblHinweis
            // 
            LblHinweis.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            LblHinweis.ForeColor = Color.Gainsboro;
            LblHinweis.Location = new System.Drawing.Point(12, 47);
            LblHinweis.Name = "LblHinweis";
            LblHinweis.Size = new System.Drawing.Size(576, 44);
            LblHinweis.TabIndex = 1;
            LblHinweis.Text = "Die Hilfe konnte nicht im Browser geöffnet werden. Sie steht unter dieser Adresse:";
            // 
            // TxtUrl
            // 
            TxtUrl.BackColor = Color.FromArgb(64, 64, 64);
            TxtUrl.BorderStyle = System.Windows.Forms.BorderStyle.None;
            TxtUrl.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F);
            TxtUrl.ForeColor = Color.Gainsboro;
            TxtUrl.Location = new System.Drawing.Point(12, 97);
            TxtUrl.Name = "TxtUrl";
            TxtUrl.ReadOnly = true;
            TxtUrl.Size = new System.Drawing.Size(576, 20);
            TxtUrl.TabIndex = 2;
            // 
            // BtnKopieren
            // 
            BtnKopieren.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            BtnKopieren.Location = new System.Drawing.Point(12, 130);
            BtnKopieren.Name = "BtnKopieren";
            BtnKopieren.Size = new System.Drawing.Size(220, 38);
            BtnKopieren.TabIndex = 3;
            BtnKopieren.Text = "Adresse kopieren";
            BtnKopieren.Click += BtnKopieren_Click;
            // 
            // FrmHelp
            // 
            ClientSize = new System.Drawing.Size(600, 180);
            Controls.Add(BtnKopieren);
            Controls.Add(TxtUrl);
            Controls.Add(LblHinweis);
            Name = "FrmHelp";
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label LblHinweis;
        private System.Windows.Forms.TextBox TxtUrl;
        private System.Windows.Forms.Button BtnKopieren;
    }
}
