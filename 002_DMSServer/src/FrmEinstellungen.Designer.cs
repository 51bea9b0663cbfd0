using System.Drawing;
using FontAwesome.Sharp;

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
            PanelTitleBar = new System.Windows.Forms.Panel();
            IconPictureBox2 = new IconPictureBox();
            IconPictureBox1 = new IconPictureBox();
            LabelCaption = new System.Windows.Forms.Label();
            PanelNavigation = new System.Windows.Forms.Panel();
            LblStatus = new System.Windows.Forms.Label();
            BtnSpeichern = new System.Windows.Forms.Button();
            PanelInhalt = new System.Windows.Forms.Panel();
            PanelTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox1).BeginInit();
            PanelNavigation.SuspendLayout();
            SuspendLayout();
            // 
            // PanelTitleBar
            // 
            PanelTitleBar.BackColor = Color.FromArgb(11, 7, 17);
            PanelTitleBar.Controls.Add(IconPictureBox2);
            PanelTitleBar.Controls.Add(IconPictureBox1);
            PanelTitleBar.Controls.Add(LabelCaption);
            PanelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            PanelTitleBar.Location = new Point(0, 0);
            PanelTitleBar.Name = "PanelTitleBar";
            PanelTitleBar.Size = new Size(1032, 35);
            PanelTitleBar.TabIndex = 0;
            PanelTitleBar.MouseDown += MyMouseDown;
            PanelTitleBar.MouseMove += MyMouseMove;
            PanelTitleBar.MouseUp += MyMouseUp;
            // 
            // IconPictureBox2
            // 
            IconPictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            IconPictureBox2.BackColor = Color.FromArgb(11, 7, 17);
            IconPictureBox2.ForeColor = Color.Gainsboro;
            IconPictureBox2.IconChar = IconChar.RectangleXmark;
            IconPictureBox2.IconColor = Color.Gainsboro;
            IconPictureBox2.IconFont = IconFont.Auto;
            IconPictureBox2.IconSize = 20;
            IconPictureBox2.Location = new Point(1002, 8);
            IconPictureBox2.Name = "IconPictureBox2";
            IconPictureBox2.Size = new Size(20, 20);
            IconPictureBox2.TabIndex = 2;
            IconPictureBox2.TabStop = false;
            IconPictureBox2.Click += IconPictureBox2_Click;
            // 
            // IconPictureBox1
            // 
            IconPictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            IconPictureBox1.BackColor = Color.FromArgb(11, 7, 17);
            IconPictureBox1.ForeColor = Color.Gainsboro;
            IconPictureBox1.IconChar = IconChar.WindowMinimize;
            IconPictureBox1.IconColor = Color.Gainsboro;
            IconPictureBox1.IconFont = IconFont.Auto;
            IconPictureBox1.IconSize = 20;
            IconPictureBox1.Location = new Point(976, 8);
            IconPictureBox1.Name = "IconPictureBox1";
            IconPictureBox1.Size = new Size(20, 20);
            IconPictureBox1.TabIndex = 1;
            IconPictureBox1.TabStop = false;
            IconPictureBox1.Click += IconPictureBox1_Click;
            // 
            // LabelCaption
            // 
            LabelCaption.AutoSize = true;
            LabelCaption.Font = new Font("Microsoft Sans Serif", 11.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LabelCaption.ForeColor = Color.White;
            LabelCaption.Location = new Point(12, 10);
            LabelCaption.Name = "LabelCaption";
            LabelCaption.Size = new Size(96, 18);
            LabelCaption.TabIndex = 0;
            LabelCaption.Text = "Einstellungen";
            LabelCaption.MouseDown += MyMouseDown;
            LabelCaption.MouseMove += MyMouseMove;
            LabelCaption.MouseUp += MyMouseUp;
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
            Controls.Add(PanelTitleBar);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmEinstellungen";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Einstellungen";
            FormClosing += FrmEinstellungen_FormClosing;
            PanelTitleBar.ResumeLayout(false);
            PanelTitleBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox1).EndInit();
            PanelNavigation.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PanelTitleBar;
        private System.Windows.Forms.Label LabelCaption;
        private IconPictureBox IconPictureBox2;
        private IconPictureBox IconPictureBox1;
        private System.Windows.Forms.Panel PanelNavigation;
        private System.Windows.Forms.Label LblStatus;
        private System.Windows.Forms.Button BtnSpeichern;
        private System.Windows.Forms.Panel PanelInhalt;
    }
}
