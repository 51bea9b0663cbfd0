using System.Drawing;
using FontAwesome.Sharp;
using Garlevex;

namespace DMS_Server
{
    partial class FrmDebugScreen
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDebugScreen));
            PanelTitleBar = new System.Windows.Forms.Panel();
            IconPictureBox2 = new IconPictureBox();
            IconPictureBox1 = new IconPictureBox();
            LabelCaption = new System.Windows.Forms.Label();
            DataTextBox = new System.Windows.Forms.TextBox();
            PanelTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox1).BeginInit();
            SuspendLayout();
            // 
            // PanelTitleBar
            // 
            PanelTitleBar.BackColor = Color.FromArgb(11, 7, 17);
            PanelTitleBar.Controls.Add(IconPictureBox2);
            PanelTitleBar.Controls.Add(IconPictureBox1);
            PanelTitleBar.Controls.Add(LabelCaption);
            PanelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            PanelTitleBar.Location = new System.Drawing.Point(0, 0);
            PanelTitleBar.Name = "PanelTitleBar";
            PanelTitleBar.Size = new System.Drawing.Size(700, 35);
            PanelTitleBar.TabIndex = 84;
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
            IconPictureBox2.Location = new System.Drawing.Point(670, 8);
            IconPictureBox2.Name = "IconPictureBox2";
            IconPictureBox2.Size = new System.Drawing.Size(20, 20);
            IconPictureBox2.TabIndex = 89;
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
            IconPictureBox1.Location = new System.Drawing.Point(644, 8);
            IconPictureBox1.Name = "IconPictureBox1";
            IconPictureBox1.Size = new System.Drawing.Size(20, 20);
            IconPictureBox1.TabIndex = 88;
            IconPictureBox1.TabStop = false;
            IconPictureBox1.Click += IconPictureBox1_Click;
            // 
            // LabelCaption
            // 
            LabelCaption.AutoSize = true;
            LabelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            LabelCaption.ForeColor = Color.White;
            LabelCaption.Location = new System.Drawing.Point(12, 10);
            LabelCaption.Name = "LabelCaption";
            LabelCaption.Size = new System.Drawing.Size(43, 18);
            LabelCaption.TabIndex = 85;
            LabelCaption.Text = "v1.61";
            LabelCaption.MouseDown += MyMouseDown;
            LabelCaption.MouseMove += MyMouseMove;
            LabelCaption.MouseUp += MyMouseUp;
            // 
            // DataTextBox
            // 
            DataTextBox.AcceptsReturn = true;
            DataTextBox.BackColor = Color.FromArgb(64, 64, 64);
            DataTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            DataTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            DataTextBox.ForeColor = Color.Gainsboro;
            DataTextBox.Location = new System.Drawing.Point(12, 42);
            DataTextBox.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            DataTextBox.Multiline = true;
            DataTextBox.Name = "DataTextBox";
            DataTextBox.ReadOnly = true;
            DataTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            DataTextBox.Size = new System.Drawing.Size(572, 101);
            DataTextBox.TabIndex = 86;
            DataTextBox.TabStop = false;
            DataTextBox.Text = "\r\n";
            // 
            // FrmDebugScreen
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = Color.FromArgb(23, 23, 23);
            ClientSize = new System.Drawing.Size(700, 400);
            Controls.Add(DataTextBox);
            Controls.Add(PanelTitleBar);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            MinimumSize = new System.Drawing.Size(500, 300);
            Name = "FrmDebugScreen";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Debug-Screen";
            FormClosing += FrmDebugScreen_FormClosing;
            Load += FrmDebugScreen_Load;
            Resize += FrmDebugScreen_Resize;
            PanelTitleBar.ResumeLayout(false);
            PanelTitleBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel PanelTitleBar;
        private System.Windows.Forms.Label LabelCaption;
        private System.Windows.Forms.TextBox DataTextBox;
        private IconPictureBox IconPictureBox2;
        private IconPictureBox IconPictureBox1;
        private bool initialMessage = true;
    }
}
