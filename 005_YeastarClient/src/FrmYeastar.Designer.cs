using System.Drawing;
using FontAwesome.Sharp;

namespace Yeastar_Client
{
    partial class FrmYeastar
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
            PanelTitleBar = new System.Windows.Forms.Panel();
            IconPictureBox2 = new IconPictureBox();
            IconPictureBox1 = new IconPictureBox();
            LabelCaption = new System.Windows.Forms.Label();
            PanelTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox2).BeginInit();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox1).BeginInit();
            SuspendLayout();
            // 
            // PanelTitleBar
            // 
            PanelTitleBar.Controls.Add(IconPictureBox2);
            PanelTitleBar.Controls.Add(IconPictureBox1);
            PanelTitleBar.Controls.Add(LabelCaption);
            PanelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            PanelTitleBar.Location = new System.Drawing.Point(0, 0);
            PanelTitleBar.Name = "PanelTitleBar";
            PanelTitleBar.Size = new System.Drawing.Size(800, 35);
            PanelTitleBar.TabIndex = 0;
            PanelTitleBar.MouseDown += MyMouseDown;
            PanelTitleBar.MouseMove += MyMouseMove;
            PanelTitleBar.MouseUp += MyMouseUp;
            // 
            // IconPictureBox2
            // 
            IconPictureBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            IconPictureBox2.ForeColor = Color.Gainsboro;
            IconPictureBox2.IconChar = IconChar.RectangleXmark;
            IconPictureBox2.IconColor = Color.Gainsboro;
            IconPictureBox2.IconFont = IconFont.Auto;
            IconPictureBox2.IconSize = 20;
            IconPictureBox2.Location = new System.Drawing.Point(770, 8);
            IconPictureBox2.Name = "IconPictureBox2";
            IconPictureBox2.Size = new System.Drawing.Size(20, 20);
            IconPictureBox2.TabIndex = 2;
            IconPictureBox2.TabStop = false;
            IconPictureBox2.Click += IconPictureBox2_Click;
            // 
            // IconPictureBox1
            // 
            IconPictureBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            IconPictureBox1.ForeColor = Color.Gainsboro;
            IconPictureBox1.IconChar = IconChar.WindowMinimize;
            IconPictureBox1.IconColor = Color.Gainsboro;
            IconPictureBox1.IconFont = IconFont.Auto;
            IconPictureBox1.IconSize = 20;
            IconPictureBox1.Location = new System.Drawing.Point(744, 8);
            IconPictureBox1.Name = "IconPictureBox1";
            IconPictureBox1.Size = new System.Drawing.Size(20, 20);
            IconPictureBox1.TabIndex = 1;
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
            LabelCaption.TabIndex = 0;
            LabelCaption.MouseDown += MyMouseDown;
            LabelCaption.MouseMove += MyMouseMove;
            LabelCaption.MouseUp += MyMouseUp;
            // 
            // FrmYeastar
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 500);
            Controls.Add(PanelTitleBar);
            DoubleBuffered = true;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Name = "FrmYeastar";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            Text = "Yeastar Client";
            PanelTitleBar.ResumeLayout(false);
            PanelTitleBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox2).EndInit();
            ((System.ComponentModel.ISupportInitialize)IconPictureBox1).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel PanelTitleBar;
        private System.Windows.Forms.Label LabelCaption;
        private IconPictureBox IconPictureBox2;
        private IconPictureBox IconPictureBox1;
    }
}
