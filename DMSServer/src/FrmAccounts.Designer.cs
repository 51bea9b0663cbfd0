namespace DMS_Server
{
    public partial class FrmAccounts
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
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmAccounts));
            BoxInfoAccounttb = new System.Windows.Forms.RichTextBox();
            DeleteAccountbtn = new System.Windows.Forms.Button();
            AcAccountTypetb = new System.Windows.Forms.ComboBox();
            Label18 = new System.Windows.Forms.Label();
            Accountlist = new System.Windows.Forms.ListView();
            ColumnHeader10 = new System.Windows.Forms.ColumnHeader();
            AcUsernametb = new System.Windows.Forms.TextBox();
            AcPasswordtb = new System.Windows.Forms.TextBox();
            AddAccountbtn = new System.Windows.Forms.Button();
            Label15 = new System.Windows.Forms.Label();
            Label17 = new System.Windows.Forms.Label();
            IconButton5 = new FontAwesome.Sharp.IconButton();
            UpdateAccountstm = new System.Windows.Forms.Timer(components);
            SuspendLayout();
            // 
            // BoxInfoAccounttb
            // 
            BoxInfoAccounttb.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            BoxInfoAccounttb.BackColor = System.Drawing.Color.FromArgb(64, 64, 64);
            BoxInfoAccounttb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            BoxInfoAccounttb.ForeColor = System.Drawing.Color.White;
            BoxInfoAccounttb.Location = new System.Drawing.Point(10, 265);
            BoxInfoAccounttb.Name = "BoxInfoAccounttb";
            BoxInfoAccounttb.Size = new System.Drawing.Size(383, 283);
            BoxInfoAccounttb.TabIndex = 69;
            BoxInfoAccounttb.Text = resources.GetString("BoxInfoAccounttb.Text");
            // 
            // DeleteAccountbtn
            // 
            DeleteAccountbtn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            DeleteAccountbtn.BackColor = System.Drawing.Color.FromArgb(80, 80, 80);
            DeleteAccountbtn.FlatAppearance.BorderSize = 0;
            DeleteAccountbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(222, 19, 84);
            DeleteAccountbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            DeleteAccountbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            DeleteAccountbtn.ForeColor = System.Drawing.Color.Gainsboro;
            DeleteAccountbtn.Location = new System.Drawing.Point(416, 12);
            DeleteAccountbtn.Name = "DeleteAccountbtn";
            DeleteAccountbtn.Size = new System.Drawing.Size(424, 36);
            DeleteAccountbtn.TabIndex = 67;
            DeleteAccountbtn.Text = "Löschen";
            DeleteAccountbtn.UseVisualStyleBackColor = false;
            DeleteAccountbtn.Click += DeleteAccountbtn_Click;
            DeleteAccountbtn.MouseLeave += Button_MouseLeave;
            DeleteAccountbtn.MouseHover += Button_MouseHover;
            // 
            // AcAccountTypetb
            // 
            AcAccountTypetb.BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
            AcAccountTypetb.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            AcAccountTypetb.ForeColor = System.Drawing.Color.Gainsboro;
            AcAccountTypetb.FormattingEnabled = true;
            AcAccountTypetb.Items.AddRange(new object[] { "Benutzer", "Admin", "Inspector" });
            AcAccountTypetb.Location = new System.Drawing.Point(10, 144);
            AcAccountTypetb.Name = "AcAccountTypetb";
            AcAccountTypetb.Size = new System.Drawing.Size(348, 21);
            AcAccountTypetb.TabIndex = 66;
            // 
            // Label18
            // 
            Label18.AutoSize = true;
            Label18.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Label18.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Label18.Location = new System.Drawing.Point(8, 123);
            Label18.Name = "Label18";
            Label18.Size = new System.Drawing.Size(53, 16);
            Label18.TabIndex = 65;
            Label18.Text = "Rechte:";
            // 
            // Accountlist
            // 
            Accountlist.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            Accountlist.BackColor = System.Drawing.Color.FromArgb(48, 48, 48);
            Accountlist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            Accountlist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { ColumnHeader10 });
            Accountlist.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Accountlist.ForeColor = System.Drawing.Color.White;
            Accountlist.HideSelection = false;
            Accountlist.Location = new System.Drawing.Point(416, 67);
            Accountlist.Margin = new System.Windows.Forms.Padding(0);
            Accountlist.Name = "Accountlist";
            Accountlist.Size = new System.Drawing.Size(424, 481);
            Accountlist.TabIndex = 64;
            Accountlist.UseCompatibleStateImageBehavior = false;
            Accountlist.View = System.Windows.Forms.View.Details;
            Accountlist.SelectedIndexChanged += Accountlist_SelectedIndexChanged;
            // 
            // ColumnHeader10
            // 
            ColumnHeader10.Text = "Accounts";
            ColumnHeader10.Width = 417;
            // 
            // AcUsernametb
            // 
            AcUsernametb.BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
            AcUsernametb.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            AcUsernametb.ForeColor = System.Drawing.Color.Gainsboro;
            AcUsernametb.Location = new System.Drawing.Point(10, 27);
            AcUsernametb.Name = "AcUsernametb";
            AcUsernametb.Size = new System.Drawing.Size(348, 24);
            AcUsernametb.TabIndex = 59;
            // 
            // AcPasswordtb
            // 
            AcPasswordtb.BackColor = System.Drawing.Color.FromArgb(32, 32, 32);
            AcPasswordtb.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            AcPasswordtb.ForeColor = System.Drawing.Color.Gainsboro;
            AcPasswordtb.Location = new System.Drawing.Point(10, 82);
            AcPasswordtb.Name = "AcPasswordtb";
            AcPasswordtb.Size = new System.Drawing.Size(348, 24);
            AcPasswordtb.TabIndex = 62;
            // 
            // AddAccountbtn
            // 
            AddAccountbtn.BackColor = System.Drawing.Color.FromArgb(80, 80, 80);
            AddAccountbtn.FlatAppearance.BorderSize = 0;
            AddAccountbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(222, 19, 84);
            AddAccountbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            AddAccountbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            AddAccountbtn.ForeColor = System.Drawing.Color.Gainsboro;
            AddAccountbtn.Location = new System.Drawing.Point(10, 190);
            AddAccountbtn.Name = "AddAccountbtn";
            AddAccountbtn.Size = new System.Drawing.Size(383, 36);
            AddAccountbtn.TabIndex = 60;
            AddAccountbtn.Text = "Hinzufügen";
            AddAccountbtn.UseVisualStyleBackColor = false;
            AddAccountbtn.Click += AddAccountbtn_Click;
            AddAccountbtn.MouseLeave += Button_MouseLeave;
            AddAccountbtn.MouseHover += Button_MouseHover;
            // 
            // Label15
            // 
            Label15.AutoSize = true;
            Label15.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Label15.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Label15.Location = new System.Drawing.Point(7, 61);
            Label15.Name = "Label15";
            Label15.Size = new System.Drawing.Size(65, 16);
            Label15.TabIndex = 63;
            Label15.Text = "Passwort:";
            // 
            // Label17
            // 
            Label17.AutoSize = true;
            Label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            Label17.ForeColor = System.Drawing.Color.FromArgb(224, 224, 224);
            Label17.Location = new System.Drawing.Point(7, 8);
            Label17.Name = "Label17";
            Label17.Size = new System.Drawing.Size(96, 16);
            Label17.TabIndex = 61;
            Label17.Text = "Benutzername:";
            // 
            // IconButton5
            // 
            IconButton5.FlatAppearance.BorderSize = 0;
            IconButton5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            IconButton5.ForeColor = System.Drawing.Color.Gainsboro;
            IconButton5.IconChar = FontAwesome.Sharp.IconChar.Question;
            IconButton5.IconColor = System.Drawing.Color.Gainsboro;
            IconButton5.IconFont = FontAwesome.Sharp.IconFont.Auto;
            IconButton5.IconSize = 22;
            IconButton5.Location = new System.Drawing.Point(366, 143);
            IconButton5.Name = "IconButton5";
            IconButton5.Size = new System.Drawing.Size(24, 24);
            IconButton5.TabIndex = 126;
            IconButton5.UseVisualStyleBackColor = true;
            IconButton5.Click += IconButton5_Click;
            IconButton5.MouseLeave += IconButton5_MouseLeave;
            IconButton5.MouseHover += IconButton5_MouseHover;
            // 
            // UpdateAccountstm
            // 
            UpdateAccountstm.Enabled = true;
            UpdateAccountstm.Tick += UpdateAccountstm_Tick;
            // 
            // FrmAccounts
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.FromArgb(23, 23, 23);
            ClientSize = new System.Drawing.Size(852, 560);
            Controls.Add(IconButton5);
            Controls.Add(BoxInfoAccounttb);
            Controls.Add(DeleteAccountbtn);
            Controls.Add(AcAccountTypetb);
            Controls.Add(Label18);
            Controls.Add(Accountlist);
            Controls.Add(AcUsernametb);
            Controls.Add(AcPasswordtb);
            Controls.Add(AddAccountbtn);
            Controls.Add(Label15);
            Controls.Add(Label17);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            Name = "FrmAccounts";
            Text = "Sharepoint Accounts";
            Load += FrmAccounts_Load;
            ResumeLayout(false);
            PerformLayout();

        }

        #endregion
        public static bool UpdateAccounts;
        private System.Windows.Forms.RichTextBox BoxInfoAccounttb;
        private System.Windows.Forms.Button DeleteAccountbtn;
        private System.Windows.Forms.ComboBox AcAccountTypetb;
        private System.Windows.Forms.Label Label18;
        private System.Windows.Forms.ListView Accountlist;
        private System.Windows.Forms.ColumnHeader ColumnHeader10;
        private System.Windows.Forms.TextBox AcUsernametb;
        private System.Windows.Forms.TextBox AcPasswordtb;
        private System.Windows.Forms.Button AddAccountbtn;
        private System.Windows.Forms.Label Label15;
        private System.Windows.Forms.Label Label17;
        private FontAwesome.Sharp.IconButton IconButton5;
        public System.Windows.Forms.Timer UpdateAccountstm;
    }
}
