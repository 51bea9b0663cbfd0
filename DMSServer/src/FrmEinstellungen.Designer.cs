using System.Drawing;

namespace DMS_Server
{
    partial class FrmEinstellungen
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmEinstellungen));
            PanelNavigation = new System.Windows.Forms.Panel();
            LblStatus = new System.Windows.Forms.Label();
            BtnSpeichern = new System.Windows.Forms.Button();
            PanelInhalt = new System.Windows.Forms.Panel();
            PanelNavigation.SuspendLayout();
            SuspendLayout();
            // 
            // PanelNavigation
            // 
            PanelNavigation.BackColor = Color.FromArgb(32, 32, 32);
            PanelNavigation.Controls.Add(LblStatus);
            PanelNavigation.Controls.Add(BtnSpeichern);
            PanelNavigation.Dock = System.Windows.Forms.DockStyle.Left;
            PanelNavigation.Location = new Point(0, 35);
            PanelNavigation.Name = "PanelNavigation";
            PanelNavigation.Size = new Size(180, 560);
            PanelNavigation.TabIndex = 1;
            // 
            // LblStatus
            // 
            LblStatus.Dock = System.Windows.Forms.DockStyle.Bottom;
            LblStatus.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblStatus.ForeColor = Color.Gainsboro;
            LblStatus.Location = new Point(0, 502);
            LblStatus.Name = "LblStatus";
            LblStatus.Size = new Size(180, 18);
            LblStatus.TabIndex = 1;
            LblStatus.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // BtnSpeichern
            // 
            BtnSpeichern.BackColor = Color.FromArgb(50, 50, 50);
            BtnSpeichern.Dock = System.Windows.Forms.DockStyle.Bottom;
            BtnSpeichern.FlatAppearance.BorderSize = 0;
            BtnSpeichern.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 19, 84);
            BtnSpeichern.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            BtnSpeichern.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold);
            BtnSpeichern.ForeColor = Color.Gainsboro;
            BtnSpeichern.Location = new Point(0, 520);
            BtnSpeichern.Name = "BtnSpeichern";
            BtnSpeichern.Size = new Size(180, 40);
            BtnSpeichern.TabIndex = 0;
            BtnSpeichern.Text = "Speichern";
            BtnSpeichern.UseVisualStyleBackColor = false;
            BtnSpeichern.Click += BtnSpeichern_Click;
            BtnSpeichern.MouseLeave += Button_MouseLeave;
            BtnSpeichern.MouseHover += Button_MouseHover;
            // 
            // PanelInhalt
            // 
            PanelInhalt.BackColor = Color.FromArgb(23, 23, 23);
            PanelInhalt.Dock = System.Windows.Forms.DockStyle.Fill;
            PanelInhalt.Location = new Point(180, 35);
            PanelInhalt.Name = "PanelInhalt";
            PanelInhalt.Size = new Size(852, 560);
            PanelInhalt.TabIndex = 2;
            // 
            // FrmEinstellungen
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = Color.FromArgb(23, 23, 23);
            ClientSize = new Size(1032, 595);
            Controls.Add(PanelInhalt);
            Controls.Add(PanelNavigation);
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmEinstellungen";
            Text = "Einstellungen";
            FormClosing += FrmEinstellungen_FormClosing;
            PanelNavigation.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PanelNavigation;
        private System.Windows.Forms.Label LblStatus;
        private System.Windows.Forms.Button BtnSpeichern;
        private System.Windows.Forms.Panel PanelInhalt;
    }
}
