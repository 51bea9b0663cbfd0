namespace DMS_Server
{
    partial class FrmDMSAutoTrain
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        ///  Clean up any resources being used.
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
        ///  Required method for Designer support - do not modify
        ///  the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDMSAutoTrain));
            this.Templatelist = new System.Windows.Forms.ComboBox();
            this.WordsCollectiontb2 = new System.Windows.Forms.RichTextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.Structtypetb = new System.Windows.Forms.TextBox();
            this.Comparebtn = new System.Windows.Forms.Button();
            this.AutoTrainSearchSubbtn = new System.Windows.Forms.Button();
            this.AutoTrainSearchAddbtn = new System.Windows.Forms.Button();
            this.DocumentTypesbox2 = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.Label();
            this.TrainTimelbl = new System.Windows.Forms.Label();
            this.AutoTrainSearchlist = new System.Windows.Forms.ListView();
            this.columnHeader9 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.TrainFilelbl = new System.Windows.Forms.Label();
            this.AutoTrainSavebtn = new System.Windows.Forms.Button();
            this.TrainProgress = new System.Windows.Forms.ProgressBar();
            this.AutoTrainlist = new System.Windows.Forms.ListView();
            this.columnHeader7 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.columnHeader8 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.TrainFolderlbl = new System.Windows.Forms.Label();
            this.TrainSelectFolderbtn = new System.Windows.Forms.Button();
            this.Trainbtn = new System.Windows.Forms.Button();
            this.Takebtn = new System.Windows.Forms.Button();
            this.Code2tb = new System.Windows.Forms.RichTextBox();
            this.UpdateLongtm = new System.Windows.Forms.Timer(this.components);
            this.UpdateBackgroundtm = new System.Windows.Forms.Timer(this.components);
            this.Updatetm = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // Templatelist
            // 
            this.Templatelist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Templatelist.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Templatelist.ForeColor = System.Drawing.Color.Gainsboro;
            this.Templatelist.FormattingEnabled = true;
            this.Templatelist.Location = new System.Drawing.Point(317, 89);
            this.Templatelist.Name = "Templatelist";
            this.Templatelist.Size = new System.Drawing.Size(221, 21);
            this.Templatelist.TabIndex = 79;
            // 
            // WordsCollectiontb2
            // 
            this.WordsCollectiontb2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.WordsCollectiontb2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.WordsCollectiontb2.ForeColor = System.Drawing.Color.White;
            this.WordsCollectiontb2.Location = new System.Drawing.Point(626, 119);
            this.WordsCollectiontb2.Name = "WordsCollectiontb2";
            this.WordsCollectiontb2.Size = new System.Drawing.Size(211, 384);
            this.WordsCollectiontb2.TabIndex = 78;
            this.WordsCollectiontb2.Text = "";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label13.ForeColor = System.Drawing.Color.Gainsboro;
            this.label13.Location = new System.Drawing.Point(624, 98);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(135, 16);
            this.label13.TabIndex = 77;
            this.label13.Text = "Erforderliche Begriffe:";
            // 
            // Structtypetb
            // 
            this.Structtypetb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Structtypetb.Font = new System.Drawing.Font("Calibri", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Structtypetb.ForeColor = System.Drawing.Color.Gainsboro;
            this.Structtypetb.Location = new System.Drawing.Point(317, 52);
            this.Structtypetb.Name = "Structtypetb";
            this.Structtypetb.Size = new System.Drawing.Size(221, 31);
            this.Structtypetb.TabIndex = 76;
            // 
            // Comparebtn
            // 
            this.Comparebtn.BackColor = System.Drawing.Color.Teal;
            this.Comparebtn.FlatAppearance.BorderSize = 0;
            this.Comparebtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.Comparebtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Comparebtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Comparebtn.ForeColor = System.Drawing.Color.Gainsboro;
            this.Comparebtn.Location = new System.Drawing.Point(317, 514);
            this.Comparebtn.Name = "Comparebtn";
            this.Comparebtn.Size = new System.Drawing.Size(149, 36);
            this.Comparebtn.TabIndex = 75;
            this.Comparebtn.Text = "Vergleichen";
            this.Comparebtn.UseVisualStyleBackColor = false;
            this.Comparebtn.Click += new System.EventHandler(this.Comparebtn_Click);
            // 
            // AutoTrainSearchSubbtn
            // 
            this.AutoTrainSearchSubbtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.AutoTrainSearchSubbtn.FlatAppearance.BorderSize = 0;
            this.AutoTrainSearchSubbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.AutoTrainSearchSubbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AutoTrainSearchSubbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoTrainSearchSubbtn.ForeColor = System.Drawing.Color.Gainsboro;
            this.AutoTrainSearchSubbtn.Location = new System.Drawing.Point(317, 467);
            this.AutoTrainSearchSubbtn.Name = "AutoTrainSearchSubbtn";
            this.AutoTrainSearchSubbtn.Size = new System.Drawing.Size(289, 36);
            this.AutoTrainSearchSubbtn.TabIndex = 74;
            this.AutoTrainSearchSubbtn.Text = "Löschen";
            this.AutoTrainSearchSubbtn.UseVisualStyleBackColor = false;
            this.AutoTrainSearchSubbtn.Click += new System.EventHandler(this.AutoTrainSearchSubbtn_Click);
            this.AutoTrainSearchSubbtn.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.AutoTrainSearchSubbtn.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // AutoTrainSearchAddbtn
            // 
            this.AutoTrainSearchAddbtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.AutoTrainSearchAddbtn.FlatAppearance.BorderSize = 0;
            this.AutoTrainSearchAddbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.AutoTrainSearchAddbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AutoTrainSearchAddbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoTrainSearchAddbtn.ForeColor = System.Drawing.Color.White;
            this.AutoTrainSearchAddbtn.Location = new System.Drawing.Point(544, 52);
            this.AutoTrainSearchAddbtn.Name = "AutoTrainSearchAddbtn";
            this.AutoTrainSearchAddbtn.Size = new System.Drawing.Size(62, 64);
            this.AutoTrainSearchAddbtn.TabIndex = 73;
            this.AutoTrainSearchAddbtn.Text = "+";
            this.AutoTrainSearchAddbtn.UseVisualStyleBackColor = false;
            this.AutoTrainSearchAddbtn.Click += new System.EventHandler(this.AutoTrainSearchAddbtn_Click);
            this.AutoTrainSearchAddbtn.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.AutoTrainSearchAddbtn.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // DocumentTypesbox2
            // 
            this.DocumentTypesbox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.DocumentTypesbox2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.DocumentTypesbox2.ForeColor = System.Drawing.Color.Gainsboro;
            this.DocumentTypesbox2.FormattingEnabled = true;
            this.DocumentTypesbox2.Items.AddRange(new object[] {
            "Kündigung"});
            this.DocumentTypesbox2.Location = new System.Drawing.Point(626, 56);
            this.DocumentTypesbox2.Name = "DocumentTypesbox2";
            this.DocumentTypesbox2.Size = new System.Drawing.Size(211, 21);
            this.DocumentTypesbox2.TabIndex = 72;
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label16.ForeColor = System.Drawing.Color.Gainsboro;
            this.label16.Location = new System.Drawing.Point(624, 35);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(150, 16);
            this.label16.TabIndex = 71;
            this.label16.Text = "Name DokumentenTyp:";
            // 
            // TrainTimelbl
            // 
            this.TrainTimelbl.AutoSize = true;
            this.TrainTimelbl.BackColor = System.Drawing.Color.Transparent;
            this.TrainTimelbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrainTimelbl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.TrainTimelbl.Location = new System.Drawing.Point(7, 506);
            this.TrainTimelbl.Name = "TrainTimelbl";
            this.TrainTimelbl.Size = new System.Drawing.Size(145, 16);
            this.TrainTimelbl.TabIndex = 67;
            this.TrainTimelbl.Text = "Train: (0%) (10 Minuten)";
            // 
            // AutoTrainSearchlist
            // 
            this.AutoTrainSearchlist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.AutoTrainSearchlist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AutoTrainSearchlist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader9});
            this.AutoTrainSearchlist.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoTrainSearchlist.ForeColor = System.Drawing.Color.White;
            this.AutoTrainSearchlist.HideSelection = false;
            this.AutoTrainSearchlist.Location = new System.Drawing.Point(317, 119);
            this.AutoTrainSearchlist.Margin = new System.Windows.Forms.Padding(0);
            this.AutoTrainSearchlist.Name = "AutoTrainSearchlist";
            this.AutoTrainSearchlist.Size = new System.Drawing.Size(289, 333);
            this.AutoTrainSearchlist.TabIndex = 70;
            this.AutoTrainSearchlist.UseCompatibleStateImageBehavior = false;
            this.AutoTrainSearchlist.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Zu Durchsuchene Struktren";
            this.columnHeader9.Width = 280;
            // 
            // TrainFilelbl
            // 
            this.TrainFilelbl.AutoSize = true;
            this.TrainFilelbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrainFilelbl.ForeColor = System.Drawing.Color.Gainsboro;
            this.TrainFilelbl.Location = new System.Drawing.Point(170, 23);
            this.TrainFilelbl.Name = "TrainFilelbl";
            this.TrainFilelbl.Size = new System.Drawing.Size(162, 16);
            this.TrainFilelbl.TabIndex = 69;
            this.TrainFilelbl.Text = "Dateien: (Bitte Auswählen)";
            // 
            // AutoTrainSavebtn
            // 
            this.AutoTrainSavebtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.AutoTrainSavebtn.FlatAppearance.BorderSize = 0;
            this.AutoTrainSavebtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.AutoTrainSavebtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.AutoTrainSavebtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoTrainSavebtn.ForeColor = System.Drawing.Color.Gainsboro;
            this.AutoTrainSavebtn.Location = new System.Drawing.Point(627, 514);
            this.AutoTrainSavebtn.Name = "AutoTrainSavebtn";
            this.AutoTrainSavebtn.Size = new System.Drawing.Size(211, 36);
            this.AutoTrainSavebtn.TabIndex = 68;
            this.AutoTrainSavebtn.Text = "Speichern";
            this.AutoTrainSavebtn.UseVisualStyleBackColor = false;
            this.AutoTrainSavebtn.Click += new System.EventHandler(this.AutoTrainSavebtn_Click);
            this.AutoTrainSavebtn.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.AutoTrainSavebtn.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // TrainProgress
            // 
            this.TrainProgress.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.TrainProgress.Location = new System.Drawing.Point(9, 527);
            this.TrainProgress.Name = "TrainProgress";
            this.TrainProgress.Size = new System.Drawing.Size(289, 24);
            this.TrainProgress.TabIndex = 66;
            // 
            // AutoTrainlist
            // 
            this.AutoTrainlist.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.AutoTrainlist.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AutoTrainlist.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader7,
            this.columnHeader8});
            this.AutoTrainlist.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.AutoTrainlist.ForeColor = System.Drawing.Color.White;
            this.AutoTrainlist.HideSelection = false;
            this.AutoTrainlist.Location = new System.Drawing.Point(9, 56);
            this.AutoTrainlist.Margin = new System.Windows.Forms.Padding(0);
            this.AutoTrainlist.Name = "AutoTrainlist";
            this.AutoTrainlist.Size = new System.Drawing.Size(289, 396);
            this.AutoTrainlist.TabIndex = 65;
            this.AutoTrainlist.UseCompatibleStateImageBehavior = false;
            this.AutoTrainlist.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader7
            // 
            this.columnHeader7.Text = "Begriffe";
            this.columnHeader7.Width = 179;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Vorkommen";
            this.columnHeader8.Width = 155;
            // 
            // TrainFolderlbl
            // 
            this.TrainFolderlbl.AutoSize = true;
            this.TrainFolderlbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrainFolderlbl.ForeColor = System.Drawing.Color.Gainsboro;
            this.TrainFolderlbl.Location = new System.Drawing.Point(170, 5);
            this.TrainFolderlbl.Name = "TrainFolderlbl";
            this.TrainFolderlbl.Size = new System.Drawing.Size(156, 16);
            this.TrainFolderlbl.TabIndex = 64;
            this.TrainFolderlbl.Text = "Ordner: (Bitte Auswählen)";
            // 
            // TrainSelectFolderbtn
            // 
            this.TrainSelectFolderbtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.TrainSelectFolderbtn.FlatAppearance.BorderSize = 0;
            this.TrainSelectFolderbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.TrainSelectFolderbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.TrainSelectFolderbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TrainSelectFolderbtn.ForeColor = System.Drawing.Color.Gainsboro;
            this.TrainSelectFolderbtn.Location = new System.Drawing.Point(10, 5);
            this.TrainSelectFolderbtn.Name = "TrainSelectFolderbtn";
            this.TrainSelectFolderbtn.Size = new System.Drawing.Size(142, 36);
            this.TrainSelectFolderbtn.TabIndex = 63;
            this.TrainSelectFolderbtn.Text = "Ordner Auswählen";
            this.TrainSelectFolderbtn.UseVisualStyleBackColor = false;
            this.TrainSelectFolderbtn.Click += new System.EventHandler(this.TrainSelectFolderbtn_Click);
            this.TrainSelectFolderbtn.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.TrainSelectFolderbtn.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // Trainbtn
            // 
            this.Trainbtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.Trainbtn.FlatAppearance.BorderSize = 0;
            this.Trainbtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.Trainbtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Trainbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Trainbtn.ForeColor = System.Drawing.Color.Gainsboro;
            this.Trainbtn.Location = new System.Drawing.Point(9, 467);
            this.Trainbtn.Name = "Trainbtn";
            this.Trainbtn.Size = new System.Drawing.Size(289, 36);
            this.Trainbtn.TabIndex = 62;
            this.Trainbtn.Text = "Train";
            this.Trainbtn.UseVisualStyleBackColor = false;
            this.Trainbtn.Click += new System.EventHandler(this.Trainbtn_Click);
            this.Trainbtn.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.Trainbtn.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // Takebtn
            // 
            this.Takebtn.BackColor = System.Drawing.Color.Teal;
            this.Takebtn.Enabled = false;
            this.Takebtn.FlatAppearance.BorderSize = 0;
            this.Takebtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.Takebtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Takebtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Takebtn.ForeColor = System.Drawing.Color.Gainsboro;
            this.Takebtn.Location = new System.Drawing.Point(472, 514);
            this.Takebtn.Name = "Takebtn";
            this.Takebtn.Size = new System.Drawing.Size(134, 36);
            this.Takebtn.TabIndex = 80;
            this.Takebtn.Text = "Übernehmen";
            this.Takebtn.UseVisualStyleBackColor = false;
            this.Takebtn.Click += new System.EventHandler(this.Takebtn_Click);
            // 
            // Code2tb
            // 
            this.Code2tb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(48)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.Code2tb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Code2tb.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Code2tb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Code2tb.Location = new System.Drawing.Point(450, 5);
            this.Code2tb.Name = "Code2tb";
            this.Code2tb.Size = new System.Drawing.Size(146, 41);
            this.Code2tb.TabIndex = 81;
            this.Code2tb.Text = "";
            this.Code2tb.Visible = false;
            // 
            // UpdateLongtm
            // 
            this.UpdateLongtm.Enabled = true;
            this.UpdateLongtm.Interval = 2000;
            this.UpdateLongtm.Tick += new System.EventHandler(this.UpdateLongtm_Tick);
            // 
            // UpdateBackgroundtm
            // 
            this.UpdateBackgroundtm.Enabled = true;
            this.UpdateBackgroundtm.Tick += new System.EventHandler(this.UpdateBackgroundtm_Tick);
            // 
            // Updatetm
            // 
            this.Updatetm.Enabled = true;
            this.Updatetm.Tick += new System.EventHandler(this.Updatetm_Tick);
            // 
            // FrmDMSAutoTrain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(23)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(852, 560);
            this.Controls.Add(this.Code2tb);
            this.Controls.Add(this.Takebtn);
            this.Controls.Add(this.Templatelist);
            this.Controls.Add(this.WordsCollectiontb2);
            this.Controls.Add(this.label13);
            this.Controls.Add(this.Structtypetb);
            this.Controls.Add(this.Comparebtn);
            this.Controls.Add(this.AutoTrainSearchSubbtn);
            this.Controls.Add(this.AutoTrainSearchAddbtn);
            this.Controls.Add(this.DocumentTypesbox2);
            this.Controls.Add(this.label16);
            this.Controls.Add(this.TrainTimelbl);
            this.Controls.Add(this.AutoTrainSearchlist);
            this.Controls.Add(this.TrainFilelbl);
            this.Controls.Add(this.AutoTrainSavebtn);
            this.Controls.Add(this.TrainProgress);
            this.Controls.Add(this.AutoTrainlist);
            this.Controls.Add(this.TrainFolderlbl);
            this.Controls.Add(this.TrainSelectFolderbtn);
            this.Controls.Add(this.Trainbtn);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmDMSAutoTrain";
            this.Text = "DMS Auto Train";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmDMSAutoTrain_FormClosing);
            this.Load += new System.EventHandler(this.FrmDMSAutoTrain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        public System.Windows.Forms.Timer UpdateLongtm;
        public System.Windows.Forms.Timer UpdateBackgroundtm;
        public System.Windows.Forms.Timer Updatetm;
        private System.Windows.Forms.ComboBox Templatelist;
        private System.Windows.Forms.RichTextBox WordsCollectiontb2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox Structtypetb;
        private System.Windows.Forms.Button Comparebtn;
        private System.Windows.Forms.Button AutoTrainSearchSubbtn;
        private System.Windows.Forms.Button AutoTrainSearchAddbtn;
        private System.Windows.Forms.ComboBox DocumentTypesbox2;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label TrainTimelbl;
        private System.Windows.Forms.ListView AutoTrainSearchlist;
        private System.Windows.Forms.ColumnHeader columnHeader9;
        private System.Windows.Forms.Label TrainFilelbl;
        private System.Windows.Forms.Button AutoTrainSavebtn;
        private System.Windows.Forms.ProgressBar TrainProgress;
        private System.Windows.Forms.ListView AutoTrainlist;
        private System.Windows.Forms.ColumnHeader columnHeader7;
        private System.Windows.Forms.ColumnHeader columnHeader8;
        private System.Windows.Forms.Label TrainFolderlbl;
        private System.Windows.Forms.Button TrainSelectFolderbtn;
        private System.Windows.Forms.Button Trainbtn;
        private System.Windows.Forms.Button Takebtn;
        private System.Windows.Forms.RichTextBox Code2tb;
    }
}
