using System.Drawing;
using System.Windows.Forms;
namespace DMS_Server
{
    partial class FrmDMSAuto
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private Button Button10;
        private Label AutoDocDMSEntrylbl;
        private Button Button8;
        private Label AutoDocWebsitelbl;
        private RichTextBox WordsCollectiontb;
        private ComboBox DocumentTypesbox;
        private ListView AutoDocList;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader6;
        private Button AddAutoDocbtn;
        private Label label5;
        private Label label10;
        public Timer UpdateMousetm;
        public Timer Updatetm;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmDMSAuto));
            Button10 = new Button();
            AutoDocDMSEntrylbl = new Label();
            Button8 = new Button();
            AutoDocWebsitelbl = new Label();
            WordsCollectiontb = new RichTextBox();
            DocumentTypesbox = new ComboBox();
            AutoDocList = new ListView();
            columnHeader4 = new ColumnHeader();
            columnHeader5 = new ColumnHeader();
            columnHeader6 = new ColumnHeader();
            AddAutoDocbtn = new Button();
            label5 = new Label();
            label10 = new Label();
            UpdateMousetm = new Timer(components);
            Updatetm = new Timer(components);
            SuspendLayout();
            // 
            // Button10
            // 
            Button10.BackColor = Color.FromArgb(80, 80, 80);
            Button10.FlatAppearance.BorderSize = 0;
            Button10.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 19, 84);
            Button10.FlatStyle = FlatStyle.Flat;
            Button10.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Button10.ForeColor = Color.Gainsboro;
            Button10.Location = new Point(6, 517);
            Button10.Name = "Button10";
            Button10.Size = new Size(245, 34);
            Button10.TabIndex = 60;
            Button10.Text = "Convert";
            Button10.UseVisualStyleBackColor = false;
            Button10.Click += Button10_Click;
            Button10.MouseLeave += Button_MouseLeave;
            Button10.MouseHover += Button_MouseHover;
            // 
            // AutoDocDMSEntrylbl
            // 
            AutoDocDMSEntrylbl.AutoSize = true;
            AutoDocDMSEntrylbl.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            AutoDocDMSEntrylbl.ForeColor = Color.FromArgb(224, 224, 224);
            AutoDocDMSEntrylbl.Location = new Point(7, 27);
            AutoDocDMSEntrylbl.Name = "AutoDocDMSEntrylbl";
            AutoDocDMSEntrylbl.Size = new Size(129, 16);
            AutoDocDMSEntrylbl.TabIndex = 59;
            AutoDocDMSEntrylbl.Text = "Dokumentbibliothek:";
            // 
            // Button8
            // 
            Button8.BackColor = Color.FromArgb(80, 80, 80);
            Button8.FlatAppearance.BorderSize = 0;
            Button8.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 19, 84);
            Button8.FlatStyle = FlatStyle.Flat;
            Button8.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            Button8.ForeColor = Color.Gainsboro;
            Button8.Location = new Point(755, 23);
            Button8.Name = "Button8";
            Button8.Size = new Size(88, 34);
            Button8.TabIndex = 57;
            Button8.Text = "Update";
            Button8.UseVisualStyleBackColor = false;
            Button8.Click += Button8_Click;
            Button8.MouseLeave += Button_MouseLeave;
            Button8.MouseHover += Button_MouseHover;
            // 
            // AutoDocWebsitelbl
            // 
            AutoDocWebsitelbl.AutoSize = true;
            AutoDocWebsitelbl.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            AutoDocWebsitelbl.ForeColor = Color.FromArgb(224, 224, 224);
            AutoDocWebsitelbl.Location = new Point(7, 6);
            AutoDocWebsitelbl.Name = "AutoDocWebsitelbl";
            AutoDocWebsitelbl.Size = new Size(71, 16);
            AutoDocWebsitelbl.TabIndex = 58;
            AutoDocWebsitelbl.Text = "Webseite: ";
            // 
            // WordsCollectiontb
            // 
            WordsCollectiontb.BackColor = Color.FromArgb(48, 48, 48);
            WordsCollectiontb.BorderStyle = BorderStyle.None;
            WordsCollectiontb.ForeColor = Color.White;
            WordsCollectiontb.Location = new Point(6, 140);
            WordsCollectiontb.Name = "WordsCollectiontb";
            WordsCollectiontb.Size = new Size(245, 232);
            WordsCollectiontb.TabIndex = 56;
            WordsCollectiontb.Text = "";
            // 
            // DocumentTypesbox
            // 
            DocumentTypesbox.BackColor = Color.FromArgb(32, 32, 32);
            DocumentTypesbox.FlatStyle = FlatStyle.Flat;
            DocumentTypesbox.ForeColor = Color.White;
            DocumentTypesbox.FormattingEnabled = true;
            DocumentTypesbox.Items.AddRange(new object[] { "Kündigung" });
            DocumentTypesbox.Location = new Point(6, 78);
            DocumentTypesbox.Name = "DocumentTypesbox";
            DocumentTypesbox.Size = new Size(245, 21);
            DocumentTypesbox.TabIndex = 55;
            // 
            // AutoDocList
            // 
            AutoDocList.BackColor = Color.FromArgb(48, 48, 48);
            AutoDocList.BorderStyle = BorderStyle.FixedSingle;
            AutoDocList.Columns.AddRange(new ColumnHeader[] { columnHeader4, columnHeader5, columnHeader6 });
            AutoDocList.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            AutoDocList.ForeColor = Color.White;
            AutoDocList.HideSelection = false;
            AutoDocList.Location = new Point(266, 60);
            AutoDocList.Margin = new Padding(0);
            AutoDocList.Name = "AutoDocList";
            AutoDocList.Size = new Size(577, 491);
            AutoDocList.TabIndex = 54;
            AutoDocList.UseCompatibleStateImageBehavior = false;
            AutoDocList.View = View.Details;
            // 
            // columnHeader4
            // 
            columnHeader4.Text = "DokumentenTyp";
            columnHeader4.Width = 123;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "Erforderliche Begriffe";
            columnHeader5.Width = 235;
            // 
            // columnHeader6
            // 
            columnHeader6.Text = "Groß/-Kleinschreibung";
            columnHeader6.Width = 176;
            
            // 
            // AddAutoDocbtn
            // 
            AddAutoDocbtn.BackColor = Color.FromArgb(80, 80, 80);
            AddAutoDocbtn.FlatAppearance.BorderSize = 0;
            AddAutoDocbtn.FlatAppearance.MouseOverBackColor = Color.FromArgb(222, 19, 84);
            AddAutoDocbtn.FlatStyle = FlatStyle.Flat;
            AddAutoDocbtn.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            AddAutoDocbtn.ForeColor = Color.Gainsboro;
            AddAutoDocbtn.Location = new Point(6, 378);
            AddAutoDocbtn.Name = "AddAutoDocbtn";
            AddAutoDocbtn.Size = new Size(245, 36);
            AddAutoDocbtn.TabIndex = 51;
            AddAutoDocbtn.Text = "Erstellen";
            AddAutoDocbtn.UseVisualStyleBackColor = false;
            AddAutoDocbtn.Click += AddAutoDocbtn_Click;
            AddAutoDocbtn.MouseLeave += Button_MouseLeave;
            AddAutoDocbtn.MouseHover += Button_MouseHover;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label5.ForeColor = Color.FromArgb(224, 224, 224);
            label5.Location = new Point(3, 119);
            label5.Name = "label5";
            label5.Size = new Size(135, 16);
            label5.TabIndex = 53;
            label5.Text = "Erforderliche Begriffe:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, 0);
            label10.ForeColor = Color.FromArgb(224, 224, 224);
            label10.Location = new Point(6, 57);
            label10.Name = "label10";
            label10.Size = new Size(150, 16);
            label10.TabIndex = 52;
            label10.Text = "Name DokumentenTyp:";
            // 
            // UpdateMousetm
            // 
            UpdateMousetm.Enabled = true;
            UpdateMousetm.Interval = 16;
            UpdateMousetm.Tick += UpdateMousetm_Tick;
            // 
            // Updatetm
            // 
            Updatetm.Enabled = true;
            Updatetm.Tick += Updatetm_Tick;
            // 
            // FrmDMSAuto
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(23, 23, 23);
            ClientSize = new Size(852, 560);
            Controls.Add(Button10);
            Controls.Add(AutoDocDMSEntrylbl);
            Controls.Add(Button8);
            Controls.Add(AutoDocWebsitelbl);
            Controls.Add(WordsCollectiontb);
            Controls.Add(DocumentTypesbox);
            Controls.Add(AutoDocList);
            Controls.Add(AddAutoDocbtn);
            Controls.Add(label5);
            Controls.Add(label10);
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Name = "FrmDMSAuto";
            Text = "FrmDMSAuto";
            Load += FrmDMSAuto_Load;
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
