namespace DMS_Server
{
    partial class ManagerForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ManagerForm));
            this.BtnStartServer = new System.Windows.Forms.Button();
            this.LblDummy = new System.Windows.Forms.Label();
            this.BtnEinstellungen = new System.Windows.Forms.Button();
            this.Helpbtn = new System.Windows.Forms.Button();
            this.Consoletb = new System.Windows.Forms.RichTextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.BtnDebug = new System.Windows.Forms.Button();
            this.NotifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.PanelTitleBar = new System.Windows.Forms.Panel();
            this.Server5Infobtn = new System.Windows.Forms.Button();
            this.Server4Infobtn = new System.Windows.Forms.Button();
            this.IconPictureBox3 = new FontAwesome.Sharp.IconPictureBox();
            this.IconPictureBox2 = new FontAwesome.Sharp.IconPictureBox();
            this.IconPictureBox1 = new FontAwesome.Sharp.IconPictureBox();
            this.Server3Infobtn = new System.Windows.Forms.Button();
            this.Server2Infobtn = new System.Windows.Forms.Button();
            this.Server1Infobtn = new System.Windows.Forms.Button();
            this.LabelCaption = new System.Windows.Forms.Label();
            this.BackgroundWorker_StaffelPreise = new System.ComponentModel.BackgroundWorker();
            this.BackgroundWorker_Export = new System.ComponentModel.BackgroundWorker();
            this.PanelMerXu = new System.Windows.Forms.Panel();
            this.BtnMerXuPreise = new System.Windows.Forms.Button();
            this.BtnMerXuUpdate = new System.Windows.Forms.Button();
            this.BtnMerXuExport = new System.Windows.Forms.Button();
            this.BtnMerXu = new System.Windows.Forms.Button();
            this.BtnAFS = new System.Windows.Forms.Button();
            this.BtnExtra = new System.Windows.Forms.Button();
            this.PanelExtra = new System.Windows.Forms.Panel();
            this.BtnDeleteFolder = new System.Windows.Forms.Button();
            this.BtnOCRScan = new System.Windows.Forms.Button();
            this.BtnQRScan = new System.Windows.Forms.Button();
            this.lblCPU = new System.Windows.Forms.Label();
            this.LblHDD = new System.Windows.Forms.Label();
            this.LblRAM = new System.Windows.Forms.Label();
            this.BtnPRIVEMEX = new System.Windows.Forms.Button();
            this.BackgroundWorker_Internet = new System.ComponentModel.BackgroundWorker();
            this.BackgroundWorker_Bereinigung = new System.ComponentModel.BackgroundWorker();
            this.BackgroundWorker_Artikel_Anpassen = new System.ComponentModel.BackgroundWorker();
            this.PanelAFS = new System.Windows.Forms.Panel();
            this.BtnUpdate_DMS = new System.Windows.Forms.Button();
            this.BtnBereinigung = new System.Windows.Forms.Button();
            this.BtnInternetExport = new System.Windows.Forms.Button();
            this.BtnAFSStaffelpreise = new System.Windows.Forms.Button();
            this.BtnTestFunktion = new System.Windows.Forms.Button();
            this.BackgroundWorker_DMS = new System.ComponentModel.BackgroundWorker();
            this.PanelPRIVEMEX = new System.Windows.Forms.Panel();
            this.BtnUstID = new System.Windows.Forms.Button();
            this.BtnFegime = new System.Windows.Forms.Button();
            this.BtnPictureUpload = new System.Windows.Forms.Button();
            this.BtnImportpreise = new System.Windows.Forms.Button();
            this.BtnAnpassen = new System.Windows.Forms.Button();
            this.BackgroundWorker_ExcelImport = new System.ComponentModel.BackgroundWorker();
            this.LblCounter = new System.Windows.Forms.Label();
            this.LblTablename = new System.Windows.Forms.Label();
            this.BackgroundWorker_UploadPicture = new System.ComponentModel.BackgroundWorker();
            this.BackgroundWorker_DeleteFolder = new System.ComponentModel.BackgroundWorker();
            this.InterValTimer = new System.Windows.Forms.Timer(this.components);
            this.BackgroundWorker_FegimeExcelImport = new System.ComponentModel.BackgroundWorker();
            this.BackgroundWorker_merXu_Preise = new System.ComponentModel.BackgroundWorker();
            this.BtnFHP = new System.Windows.Forms.Button();
            this.BackgroundWorker_FHP = new System.ComponentModel.BackgroundWorker();
            this.gaugeControl3 = new WelleNia.UserControls.IVGaugeControl();
            this.gaugeControl2 = new WelleNia.UserControls.IVGaugeControl();
            this.gaugeControl1 = new WelleNia.UserControls.IVGaugeControl();
            this.CheckBoxAutoStart = new WelleNia.UserControls.IVCheckBox();
            this.CheckBoxMinimized = new WelleNia.UserControls.IVCheckBox();
            this.CheckBoxAutorestart = new WelleNia.UserControls.IVCheckBox();
            this.CheckBoxServerAutoStart = new WelleNia.UserControls.IVCheckBox();
            this.PanelTitleBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox1)).BeginInit();
            this.PanelMerXu.SuspendLayout();
            this.PanelExtra.SuspendLayout();
            this.PanelAFS.SuspendLayout();
            this.PanelPRIVEMEX.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnStartServer
            // 
            this.BtnStartServer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(120)))), ((int)(((byte)(32)))));
            this.BtnStartServer.FlatAppearance.BorderSize = 0;
            this.BtnStartServer.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnStartServer.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnStartServer.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnStartServer.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnStartServer.ForeColor = System.Drawing.Color.Gainsboro;
            this.BtnStartServer.Location = new System.Drawing.Point(12, 221);
            this.BtnStartServer.Name = "BtnStartServer";
            this.BtnStartServer.Size = new System.Drawing.Size(396, 38);
            this.BtnStartServer.TabIndex = 4;
            this.BtnStartServer.TabStop = false;
            this.BtnStartServer.Text = "Server Starten";
            this.BtnStartServer.UseVisualStyleBackColor = false;
            this.BtnStartServer.Click += new System.EventHandler(this.BtnStartServer_Click);
            // 
            // LblDummy
            // 
            this.LblDummy.AutoSize = true;
            this.LblDummy.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDummy.ForeColor = System.Drawing.Color.White;
            this.LblDummy.Location = new System.Drawing.Point(24, 80);
            this.LblDummy.Name = "LblDummy";
            this.LblDummy.Size = new System.Drawing.Size(43, 18);
            this.LblDummy.TabIndex = 5;
            this.LblDummy.Text = "v1.61";
            // 
            // BtnEinstellungen
            // 
            this.BtnEinstellungen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnEinstellungen.FlatAppearance.BorderSize = 0;
            this.BtnEinstellungen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnEinstellungen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnEinstellungen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnEinstellungen.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold);
            this.BtnEinstellungen.ForeColor = System.Drawing.Color.Gainsboro;
            this.BtnEinstellungen.Location = new System.Drawing.Point(12, 70);
            this.BtnEinstellungen.Name = "BtnEinstellungen";
            this.BtnEinstellungen.Size = new System.Drawing.Size(291, 38);
            this.BtnEinstellungen.TabIndex = 6;
            this.BtnEinstellungen.TabStop = false;
            this.BtnEinstellungen.Text = "Einstellungen";
            this.BtnEinstellungen.UseVisualStyleBackColor = false;
            this.BtnEinstellungen.Click += new System.EventHandler(this.BtnEinstellungen_Click);
            // 
            // Helpbtn
            // 
            this.Helpbtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(43)))), ((int)(((byte)(43)))));
            this.Helpbtn.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.Helpbtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Helpbtn.ForeColor = System.Drawing.Color.White;
            this.Helpbtn.Location = new System.Drawing.Point(67, 56);
            this.Helpbtn.Name = "Helpbtn";
            this.Helpbtn.Size = new System.Drawing.Size(34, 30);
            this.Helpbtn.TabIndex = 7;
            this.Helpbtn.Text = "?";
            this.Helpbtn.UseVisualStyleBackColor = false;
            // 
            // Consoletb
            // 
            this.Consoletb.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.Consoletb.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.Consoletb.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.Consoletb.Location = new System.Drawing.Point(12, 316);
            this.Consoletb.Name = "Consoletb";
            this.Consoletb.Size = new System.Drawing.Size(326, 157);
            this.Consoletb.TabIndex = 15;
            this.Consoletb.Text = "";
            // 
            // toolTip1
            // 
            this.toolTip1.Popup += new System.Windows.Forms.PopupEventHandler(this.ToolTip1_Popup);
            // 
            // BtnDebug
            // 
            this.BtnDebug.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(120)))), ((int)(((byte)(32)))));
            this.BtnDebug.FlatAppearance.BorderSize = 0;
            this.BtnDebug.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnDebug.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnDebug.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnDebug.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnDebug.ForeColor = System.Drawing.Color.Gainsboro;
            this.BtnDebug.Location = new System.Drawing.Point(305, 70);
            this.BtnDebug.Name = "BtnDebug";
            this.BtnDebug.Size = new System.Drawing.Size(101, 38);
            this.BtnDebug.TabIndex = 16;
            this.BtnDebug.TabStop = false;
            this.BtnDebug.Text = "Logging";
            this.BtnDebug.UseVisualStyleBackColor = false;
            this.BtnDebug.Click += new System.EventHandler(this.BtnDebug_Click);
            // 
            // NotifyIcon1
            // 
            this.NotifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("NotifyIcon1.Icon")));
            this.NotifyIcon1.Text = "DMS-Server";
            this.NotifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NotifyIcon1_MouseDoubleClick);
            // 
            // PanelTitleBar
            // 
            this.PanelTitleBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(7)))), ((int)(((byte)(17)))));
            this.PanelTitleBar.Controls.Add(this.Server5Infobtn);
            this.PanelTitleBar.Controls.Add(this.Server4Infobtn);
            this.PanelTitleBar.Controls.Add(this.IconPictureBox3);
            this.PanelTitleBar.Controls.Add(this.IconPictureBox2);
            this.PanelTitleBar.Controls.Add(this.IconPictureBox1);
            this.PanelTitleBar.Controls.Add(this.Server3Infobtn);
            this.PanelTitleBar.Controls.Add(this.Server2Infobtn);
            this.PanelTitleBar.Controls.Add(this.Server1Infobtn);
            this.PanelTitleBar.Controls.Add(this.LabelCaption);
            this.PanelTitleBar.Dock = System.Windows.Forms.DockStyle.Top;
            this.PanelTitleBar.Location = new System.Drawing.Point(0, 0);
            this.PanelTitleBar.Name = "PanelTitleBar";
            this.PanelTitleBar.Size = new System.Drawing.Size(422, 35);
            this.PanelTitleBar.TabIndex = 83;
            this.PanelTitleBar.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.PanelTitleBar.MouseLeave += new System.EventHandler(this.PanelTitleBar_MouseLeave);
            this.PanelTitleBar.MouseHover += new System.EventHandler(this.PanelsClosing);
            this.PanelTitleBar.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.PanelTitleBar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // Server5Infobtn
            // 
            this.Server5Infobtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server5Infobtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server5Infobtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server5Infobtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Server5Infobtn.Font = new System.Drawing.Font("Bahnschrift", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Server5Infobtn.ForeColor = System.Drawing.Color.White;
            this.Server5Infobtn.Location = new System.Drawing.Point(316, 13);
            this.Server5Infobtn.Name = "Server5Infobtn";
            this.Server5Infobtn.Size = new System.Drawing.Size(12, 12);
            this.Server5Infobtn.TabIndex = 98;
            this.Server5Infobtn.TabStop = false;
            this.Server5Infobtn.UseVisualStyleBackColor = false;
            this.Server5Infobtn.Click += new System.EventHandler(this.ServerButtons_Click);
            this.Server5Infobtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.Server5Infobtn.MouseLeave += new System.EventHandler(this.Serverbtn_MouseLeave);
            this.Server5Infobtn.MouseHover += new System.EventHandler(this.Serverbtn_MouseHover);
            this.Server5Infobtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.Server5Infobtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // Server4Infobtn
            // 
            this.Server4Infobtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server4Infobtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server4Infobtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server4Infobtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Server4Infobtn.Font = new System.Drawing.Font("Bahnschrift", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Server4Infobtn.ForeColor = System.Drawing.Color.White;
            this.Server4Infobtn.Location = new System.Drawing.Point(302, 13);
            this.Server4Infobtn.Name = "Server4Infobtn";
            this.Server4Infobtn.Size = new System.Drawing.Size(12, 12);
            this.Server4Infobtn.TabIndex = 97;
            this.Server4Infobtn.TabStop = false;
            this.Server4Infobtn.UseVisualStyleBackColor = false;
            this.Server4Infobtn.Click += new System.EventHandler(this.ServerButtons_Click);
            this.Server4Infobtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.Server4Infobtn.MouseLeave += new System.EventHandler(this.Serverbtn_MouseLeave);
            this.Server4Infobtn.MouseHover += new System.EventHandler(this.Serverbtn_MouseHover);
            this.Server4Infobtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.Server4Infobtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // IconPictureBox3
            // 
            this.IconPictureBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.IconPictureBox3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(7)))), ((int)(((byte)(17)))));
            this.IconPictureBox3.ForeColor = System.Drawing.Color.Gainsboro;
            this.IconPictureBox3.IconChar = FontAwesome.Sharp.IconChar.Question;
            this.IconPictureBox3.IconColor = System.Drawing.Color.Gainsboro;
            this.IconPictureBox3.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.IconPictureBox3.IconSize = 20;
            this.IconPictureBox3.Location = new System.Drawing.Point(340, 10);
            this.IconPictureBox3.Name = "IconPictureBox3";
            this.IconPictureBox3.Size = new System.Drawing.Size(20, 20);
            this.IconPictureBox3.TabIndex = 96;
            this.IconPictureBox3.TabStop = false;
            this.IconPictureBox3.UseIconCache = true;
            this.IconPictureBox3.Click += new System.EventHandler(this.IconPictureBox3_Click);
            // 
            // IconPictureBox2
            // 
            this.IconPictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.IconPictureBox2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(7)))), ((int)(((byte)(17)))));
            this.IconPictureBox2.ForeColor = System.Drawing.Color.Gainsboro;
            this.IconPictureBox2.IconChar = FontAwesome.Sharp.IconChar.RectangleXmark;
            this.IconPictureBox2.IconColor = System.Drawing.Color.Gainsboro;
            this.IconPictureBox2.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.IconPictureBox2.IconSize = 20;
            this.IconPictureBox2.Location = new System.Drawing.Point(391, 10);
            this.IconPictureBox2.Name = "IconPictureBox2";
            this.IconPictureBox2.Size = new System.Drawing.Size(20, 20);
            this.IconPictureBox2.TabIndex = 95;
            this.IconPictureBox2.TabStop = false;
            this.IconPictureBox2.UseIconCache = true;
            this.IconPictureBox2.Click += new System.EventHandler(this.IconPictureBox2_Click);
            // 
            // IconPictureBox1
            // 
            this.IconPictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.IconPictureBox1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(7)))), ((int)(((byte)(17)))));
            this.IconPictureBox1.ForeColor = System.Drawing.Color.Gainsboro;
            this.IconPictureBox1.IconChar = FontAwesome.Sharp.IconChar.WindowMinimize;
            this.IconPictureBox1.IconColor = System.Drawing.Color.Gainsboro;
            this.IconPictureBox1.IconFont = FontAwesome.Sharp.IconFont.Auto;
            this.IconPictureBox1.IconSize = 20;
            this.IconPictureBox1.Location = new System.Drawing.Point(365, 10);
            this.IconPictureBox1.Name = "IconPictureBox1";
            this.IconPictureBox1.Size = new System.Drawing.Size(20, 20);
            this.IconPictureBox1.TabIndex = 94;
            this.IconPictureBox1.TabStop = false;
            this.IconPictureBox1.UseIconCache = true;
            this.IconPictureBox1.Click += new System.EventHandler(this.IconPictureBox1_Click);
            // 
            // Server3Infobtn
            // 
            this.Server3Infobtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server3Infobtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server3Infobtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server3Infobtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Server3Infobtn.Font = new System.Drawing.Font("Bahnschrift", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Server3Infobtn.ForeColor = System.Drawing.Color.White;
            this.Server3Infobtn.Location = new System.Drawing.Point(288, 13);
            this.Server3Infobtn.Name = "Server3Infobtn";
            this.Server3Infobtn.Size = new System.Drawing.Size(12, 12);
            this.Server3Infobtn.TabIndex = 93;
            this.Server3Infobtn.TabStop = false;
            this.Server3Infobtn.UseVisualStyleBackColor = false;
            this.Server3Infobtn.Click += new System.EventHandler(this.ServerButtons_Click);
            this.Server3Infobtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.Server3Infobtn.MouseLeave += new System.EventHandler(this.Serverbtn_MouseLeave);
            this.Server3Infobtn.MouseHover += new System.EventHandler(this.Serverbtn_MouseHover);
            this.Server3Infobtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.Server3Infobtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // Server2Infobtn
            // 
            this.Server2Infobtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server2Infobtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server2Infobtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server2Infobtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Server2Infobtn.Font = new System.Drawing.Font("Bahnschrift", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Server2Infobtn.ForeColor = System.Drawing.Color.White;
            this.Server2Infobtn.Location = new System.Drawing.Point(274, 13);
            this.Server2Infobtn.Name = "Server2Infobtn";
            this.Server2Infobtn.Size = new System.Drawing.Size(12, 12);
            this.Server2Infobtn.TabIndex = 92;
            this.Server2Infobtn.TabStop = false;
            this.Server2Infobtn.UseVisualStyleBackColor = false;
            this.Server2Infobtn.Click += new System.EventHandler(this.ServerButtons_Click);
            this.Server2Infobtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.Server2Infobtn.MouseLeave += new System.EventHandler(this.Serverbtn_MouseLeave);
            this.Server2Infobtn.MouseHover += new System.EventHandler(this.Serverbtn_MouseHover);
            this.Server2Infobtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.Server2Infobtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // Server1Infobtn
            // 
            this.Server1Infobtn.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server1Infobtn.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server1Infobtn.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(160)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.Server1Infobtn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Server1Infobtn.Font = new System.Drawing.Font("Bahnschrift", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Server1Infobtn.ForeColor = System.Drawing.Color.White;
            this.Server1Infobtn.Location = new System.Drawing.Point(260, 13);
            this.Server1Infobtn.Name = "Server1Infobtn";
            this.Server1Infobtn.Size = new System.Drawing.Size(12, 12);
            this.Server1Infobtn.TabIndex = 91;
            this.Server1Infobtn.TabStop = false;
            this.Server1Infobtn.UseVisualStyleBackColor = false;
            this.Server1Infobtn.Click += new System.EventHandler(this.ServerButtons_Click);
            this.Server1Infobtn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.Server1Infobtn.MouseLeave += new System.EventHandler(this.Serverbtn_MouseLeave);
            this.Server1Infobtn.MouseHover += new System.EventHandler(this.Serverbtn_MouseHover);
            this.Server1Infobtn.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.Server1Infobtn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // LabelCaption
            // 
            this.LabelCaption.AutoSize = true;
            this.LabelCaption.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LabelCaption.ForeColor = System.Drawing.Color.White;
            this.LabelCaption.Location = new System.Drawing.Point(12, 10);
            this.LabelCaption.Name = "LabelCaption";
            this.LabelCaption.Size = new System.Drawing.Size(43, 18);
            this.LabelCaption.TabIndex = 84;
            this.LabelCaption.Text = "v1.61";
            this.LabelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.MyMouseDown);
            this.LabelCaption.MouseMove += new System.Windows.Forms.MouseEventHandler(this.MyMouseMove);
            this.LabelCaption.MouseUp += new System.Windows.Forms.MouseEventHandler(this.MyMouseUp);
            // 
            // BackgroundWorker_StaffelPreise
            // 
            this.BackgroundWorker_StaffelPreise.WorkerSupportsCancellation = true;
            this.BackgroundWorker_StaffelPreise.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_StaffelPreise_DoWork);
            this.BackgroundWorker_StaffelPreise.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_StaffelPreise_RunWorkerCompleted);
            // 
            // BackgroundWorker_Export
            // 
            this.BackgroundWorker_Export.WorkerSupportsCancellation = true;
            this.BackgroundWorker_Export.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_Export_DoWork);
            this.BackgroundWorker_Export.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_Export_RunWorkerCompleted);
            // 
            // PanelMerXu
            // 
            this.PanelMerXu.Controls.Add(this.BtnMerXuPreise);
            this.PanelMerXu.Controls.Add(this.BtnMerXuUpdate);
            this.PanelMerXu.Controls.Add(this.BtnMerXuExport);
            this.PanelMerXu.Location = new System.Drawing.Point(173, 62);
            this.PanelMerXu.Name = "PanelMerXu";
            this.PanelMerXu.Size = new System.Drawing.Size(161, 112);
            this.PanelMerXu.TabIndex = 191;
            this.PanelMerXu.MouseLeave += new System.EventHandler(this.PanelMerXu_MouseLeave);
            // 
            // BtnMerXuPreise
            // 
            this.BtnMerXuPreise.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnMerXuPreise.FlatAppearance.BorderSize = 0;
            this.BtnMerXuPreise.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXuPreise.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXuPreise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnMerXuPreise.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnMerXuPreise.ForeColor = System.Drawing.Color.LightGray;
            this.BtnMerXuPreise.Location = new System.Drawing.Point(4, 76);
            this.BtnMerXuPreise.Name = "BtnMerXuPreise";
            this.BtnMerXuPreise.Size = new System.Drawing.Size(151, 30);
            this.BtnMerXuPreise.TabIndex = 194;
            this.BtnMerXuPreise.TabStop = false;
            this.BtnMerXuPreise.Text = "merXu Preise";
            this.BtnMerXuPreise.UseVisualStyleBackColor = false;
            this.BtnMerXuPreise.Click += new System.EventHandler(this.BtnMerXuPreise_Click);
            // 
            // BtnMerXuUpdate
            // 
            this.BtnMerXuUpdate.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnMerXuUpdate.FlatAppearance.BorderSize = 0;
            this.BtnMerXuUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXuUpdate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXuUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnMerXuUpdate.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnMerXuUpdate.ForeColor = System.Drawing.Color.LightGray;
            this.BtnMerXuUpdate.Location = new System.Drawing.Point(4, 41);
            this.BtnMerXuUpdate.Name = "BtnMerXuUpdate";
            this.BtnMerXuUpdate.Size = new System.Drawing.Size(151, 30);
            this.BtnMerXuUpdate.TabIndex = 191;
            this.BtnMerXuUpdate.TabStop = false;
            this.BtnMerXuUpdate.Text = "merXu Update";
            this.BtnMerXuUpdate.UseVisualStyleBackColor = false;
            this.BtnMerXuUpdate.Click += new System.EventHandler(this.BtnMerXuUpdate_Click);
            this.BtnMerXuUpdate.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnMerXuUpdate.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnMerXuExport
            // 
            this.BtnMerXuExport.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnMerXuExport.FlatAppearance.BorderSize = 0;
            this.BtnMerXuExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXuExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXuExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnMerXuExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnMerXuExport.ForeColor = System.Drawing.Color.LightGray;
            this.BtnMerXuExport.Location = new System.Drawing.Point(4, 6);
            this.BtnMerXuExport.Name = "BtnMerXuExport";
            this.BtnMerXuExport.Size = new System.Drawing.Size(151, 30);
            this.BtnMerXuExport.TabIndex = 190;
            this.BtnMerXuExport.TabStop = false;
            this.BtnMerXuExport.Text = "merXu Export";
            this.BtnMerXuExport.UseVisualStyleBackColor = false;
            this.BtnMerXuExport.Click += new System.EventHandler(this.BtnMerXuExport_Click);
            this.BtnMerXuExport.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnMerXuExport.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnMerXu
            // 
            this.BtnMerXu.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnMerXu.FlatAppearance.BorderSize = 0;
            this.BtnMerXu.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXu.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnMerXu.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnMerXu.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnMerXu.ForeColor = System.Drawing.Color.LightGray;
            this.BtnMerXu.Location = new System.Drawing.Point(228, 36);
            this.BtnMerXu.Name = "BtnMerXu";
            this.BtnMerXu.Size = new System.Drawing.Size(111, 30);
            this.BtnMerXu.TabIndex = 192;
            this.BtnMerXu.TabStop = false;
            this.BtnMerXu.Text = "merXu";
            this.BtnMerXu.UseVisualStyleBackColor = false;
            this.BtnMerXu.Click += new System.EventHandler(this.BtnMerXu_Click);
            this.BtnMerXu.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnMerXu.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnAFS
            // 
            this.BtnAFS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnAFS.FlatAppearance.BorderSize = 0;
            this.BtnAFS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnAFS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnAFS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnAFS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAFS.ForeColor = System.Drawing.Color.LightGray;
            this.BtnAFS.Location = new System.Drawing.Point(113, 36);
            this.BtnAFS.Name = "BtnAFS";
            this.BtnAFS.Size = new System.Drawing.Size(111, 30);
            this.BtnAFS.TabIndex = 194;
            this.BtnAFS.TabStop = false;
            this.BtnAFS.Text = "AFS";
            this.BtnAFS.UseVisualStyleBackColor = false;
            this.BtnAFS.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnAFS.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnExtra
            // 
            this.BtnExtra.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnExtra.FlatAppearance.BorderSize = 0;
            this.BtnExtra.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnExtra.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnExtra.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnExtra.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnExtra.ForeColor = System.Drawing.Color.LightGray;
            this.BtnExtra.Location = new System.Drawing.Point(0, 36);
            this.BtnExtra.Name = "BtnExtra";
            this.BtnExtra.Size = new System.Drawing.Size(111, 30);
            this.BtnExtra.TabIndex = 196;
            this.BtnExtra.TabStop = false;
            this.BtnExtra.Text = "Tools";
            this.BtnExtra.UseVisualStyleBackColor = false;
            this.BtnExtra.Click += new System.EventHandler(this.BtnExtra_Click);
            this.BtnExtra.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnExtra.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // PanelExtra
            // 
            this.PanelExtra.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.PanelExtra.Controls.Add(this.BtnDeleteFolder);
            this.PanelExtra.Controls.Add(this.BtnOCRScan);
            this.PanelExtra.Controls.Add(this.BtnQRScan);
            this.PanelExtra.Location = new System.Drawing.Point(0, 67);
            this.PanelExtra.Name = "PanelExtra";
            this.PanelExtra.Size = new System.Drawing.Size(159, 148);
            this.PanelExtra.TabIndex = 195;
            this.PanelExtra.MouseLeave += new System.EventHandler(this.PanelExtra_MouseLeave);
            // 
            // BtnDeleteFolder
            // 
            this.BtnDeleteFolder.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnDeleteFolder.FlatAppearance.BorderSize = 0;
            this.BtnDeleteFolder.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnDeleteFolder.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnDeleteFolder.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnDeleteFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnDeleteFolder.ForeColor = System.Drawing.Color.LightGray;
            this.BtnDeleteFolder.Location = new System.Drawing.Point(3, 77);
            this.BtnDeleteFolder.Name = "BtnDeleteFolder";
            this.BtnDeleteFolder.Size = new System.Drawing.Size(151, 30);
            this.BtnDeleteFolder.TabIndex = 192;
            this.BtnDeleteFolder.TabStop = false;
            this.BtnDeleteFolder.Text = "Ordner leeren";
            this.BtnDeleteFolder.UseVisualStyleBackColor = false;
            this.BtnDeleteFolder.Click += new System.EventHandler(this.BtnDeleteFolder_Click);
            this.BtnDeleteFolder.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnDeleteFolder.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnOCRScan
            // 
            this.BtnOCRScan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnOCRScan.FlatAppearance.BorderSize = 0;
            this.BtnOCRScan.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnOCRScan.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnOCRScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnOCRScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnOCRScan.ForeColor = System.Drawing.Color.LightGray;
            this.BtnOCRScan.Location = new System.Drawing.Point(3, 41);
            this.BtnOCRScan.Name = "BtnOCRScan";
            this.BtnOCRScan.Size = new System.Drawing.Size(151, 30);
            this.BtnOCRScan.TabIndex = 191;
            this.BtnOCRScan.TabStop = false;
            this.BtnOCRScan.Text = "OCR-Scan";
            this.BtnOCRScan.UseVisualStyleBackColor = false;
            this.BtnOCRScan.Click += new System.EventHandler(this.BtnOCRScan_Click);
            this.BtnOCRScan.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnOCRScan.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnQRScan
            // 
            this.BtnQRScan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnQRScan.FlatAppearance.BorderSize = 0;
            this.BtnQRScan.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnQRScan.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnQRScan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnQRScan.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnQRScan.ForeColor = System.Drawing.Color.LightGray;
            this.BtnQRScan.Location = new System.Drawing.Point(3, 5);
            this.BtnQRScan.Name = "BtnQRScan";
            this.BtnQRScan.Size = new System.Drawing.Size(151, 30);
            this.BtnQRScan.TabIndex = 190;
            this.BtnQRScan.TabStop = false;
            this.BtnQRScan.Text = "QR-Code-Scan";
            this.BtnQRScan.UseVisualStyleBackColor = false;
            this.BtnQRScan.Click += new System.EventHandler(this.BtnQRScan_Click);
            this.BtnQRScan.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnQRScan.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // lblCPU
            // 
            this.lblCPU.ForeColor = System.Drawing.Color.Gainsboro;
            this.lblCPU.Location = new System.Drawing.Point(357, 151);
            this.lblCPU.Name = "lblCPU";
            this.lblCPU.Size = new System.Drawing.Size(50, 14);
            this.lblCPU.TabIndex = 200;
            this.lblCPU.Text = "CPU";
            this.lblCPU.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // LblHDD
            // 
            this.LblHDD.ForeColor = System.Drawing.Color.Gainsboro;
            this.LblHDD.Location = new System.Drawing.Point(254, 151);
            this.LblHDD.Name = "LblHDD";
            this.LblHDD.Size = new System.Drawing.Size(50, 14);
            this.LblHDD.TabIndex = 201;
            this.LblHDD.Text = "HDD";
            this.LblHDD.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // LblRAM
            // 
            this.LblRAM.ForeColor = System.Drawing.Color.Gainsboro;
            this.LblRAM.Location = new System.Drawing.Point(305, 151);
            this.LblRAM.Name = "LblRAM";
            this.LblRAM.Size = new System.Drawing.Size(50, 14);
            this.LblRAM.TabIndex = 202;
            this.LblRAM.Text = "RAM";
            this.LblRAM.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // BtnPRIVEMEX
            // 
            this.BtnPRIVEMEX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnPRIVEMEX.FlatAppearance.BorderSize = 0;
            this.BtnPRIVEMEX.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnPRIVEMEX.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnPRIVEMEX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnPRIVEMEX.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnPRIVEMEX.ForeColor = System.Drawing.Color.LightGray;
            this.BtnPRIVEMEX.Location = new System.Drawing.Point(340, 36);
            this.BtnPRIVEMEX.Name = "BtnPRIVEMEX";
            this.BtnPRIVEMEX.Size = new System.Drawing.Size(59, 30);
            this.BtnPRIVEMEX.TabIndex = 203;
            this.BtnPRIVEMEX.TabStop = false;
            this.BtnPRIVEMEX.Text = "PRIVEMEX";
            this.BtnPRIVEMEX.UseVisualStyleBackColor = false;
            this.BtnPRIVEMEX.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnPRIVEMEX.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BackgroundWorker_Internet
            // 
            this.BackgroundWorker_Internet.WorkerSupportsCancellation = true;
            this.BackgroundWorker_Internet.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_Internet_DoWork);
            this.BackgroundWorker_Internet.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_Internet_RunWorkerCompleted);
            // 
            // BackgroundWorker_Bereinigung
            // 
            this.BackgroundWorker_Bereinigung.WorkerSupportsCancellation = true;
            this.BackgroundWorker_Bereinigung.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_Bereinigung_DoWork);
            this.BackgroundWorker_Bereinigung.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_Bereinigung_RunWorkerCompleted);
            // 
            // BackgroundWorker_Artikel_Anpassen
            // 
            this.BackgroundWorker_Artikel_Anpassen.WorkerSupportsCancellation = true;
            this.BackgroundWorker_Artikel_Anpassen.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_Artikel_Anpassen_DoWork);
            this.BackgroundWorker_Artikel_Anpassen.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_Artikel_Anpassen_RunWorkerCompleted);
            // 
            // PanelAFS
            // 
            this.PanelAFS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.PanelAFS.Controls.Add(this.BtnFHP);
            this.PanelAFS.Controls.Add(this.BtnUpdate_DMS);
            this.PanelAFS.Controls.Add(this.BtnBereinigung);
            this.PanelAFS.Controls.Add(this.BtnInternetExport);
            this.PanelAFS.Controls.Add(this.BtnAFSStaffelpreise);
            this.PanelAFS.Location = new System.Drawing.Point(226, 174);
            this.PanelAFS.Name = "PanelAFS";
            this.PanelAFS.Size = new System.Drawing.Size(159, 186);
            this.PanelAFS.TabIndex = 204;
            // 
            // BtnUpdate_DMS
            // 
            this.BtnUpdate_DMS.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnUpdate_DMS.FlatAppearance.BorderSize = 0;
            this.BtnUpdate_DMS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnUpdate_DMS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnUpdate_DMS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnUpdate_DMS.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnUpdate_DMS.ForeColor = System.Drawing.Color.LightGray;
            this.BtnUpdate_DMS.Location = new System.Drawing.Point(3, 113);
            this.BtnUpdate_DMS.Name = "BtnUpdate_DMS";
            this.BtnUpdate_DMS.Size = new System.Drawing.Size(151, 30);
            this.BtnUpdate_DMS.TabIndex = 193;
            this.BtnUpdate_DMS.TabStop = false;
            this.BtnUpdate_DMS.Text = "Update DMS";
            this.BtnUpdate_DMS.UseVisualStyleBackColor = false;
            this.BtnUpdate_DMS.Click += new System.EventHandler(this.BtnUpdate_DMS_Click);
            this.BtnUpdate_DMS.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnUpdate_DMS.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnBereinigung
            // 
            this.BtnBereinigung.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnBereinigung.FlatAppearance.BorderSize = 0;
            this.BtnBereinigung.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnBereinigung.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnBereinigung.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnBereinigung.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnBereinigung.ForeColor = System.Drawing.Color.LightGray;
            this.BtnBereinigung.Location = new System.Drawing.Point(3, 77);
            this.BtnBereinigung.Name = "BtnBereinigung";
            this.BtnBereinigung.Size = new System.Drawing.Size(151, 30);
            this.BtnBereinigung.TabIndex = 192;
            this.BtnBereinigung.TabStop = false;
            this.BtnBereinigung.Text = "Bereinigung";
            this.BtnBereinigung.UseVisualStyleBackColor = false;
            this.BtnBereinigung.Click += new System.EventHandler(this.BtnBereinigung_Click);
            this.BtnBereinigung.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnBereinigung.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnInternetExport
            // 
            this.BtnInternetExport.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnInternetExport.FlatAppearance.BorderSize = 0;
            this.BtnInternetExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnInternetExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnInternetExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnInternetExport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnInternetExport.ForeColor = System.Drawing.Color.LightGray;
            this.BtnInternetExport.Location = new System.Drawing.Point(3, 41);
            this.BtnInternetExport.Name = "BtnInternetExport";
            this.BtnInternetExport.Size = new System.Drawing.Size(151, 30);
            this.BtnInternetExport.TabIndex = 191;
            this.BtnInternetExport.TabStop = false;
            this.BtnInternetExport.Text = "Internet Export";
            this.BtnInternetExport.UseVisualStyleBackColor = false;
            this.BtnInternetExport.Click += new System.EventHandler(this.BtnInternetExport_Click);
            this.BtnInternetExport.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnInternetExport.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnAFSStaffelpreise
            // 
            this.BtnAFSStaffelpreise.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnAFSStaffelpreise.FlatAppearance.BorderSize = 0;
            this.BtnAFSStaffelpreise.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnAFSStaffelpreise.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnAFSStaffelpreise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnAFSStaffelpreise.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAFSStaffelpreise.ForeColor = System.Drawing.Color.LightGray;
            this.BtnAFSStaffelpreise.Location = new System.Drawing.Point(2, 6);
            this.BtnAFSStaffelpreise.Name = "BtnAFSStaffelpreise";
            this.BtnAFSStaffelpreise.Size = new System.Drawing.Size(151, 30);
            this.BtnAFSStaffelpreise.TabIndex = 190;
            this.BtnAFSStaffelpreise.TabStop = false;
            this.BtnAFSStaffelpreise.Text = "Staffelpreise";
            this.BtnAFSStaffelpreise.UseVisualStyleBackColor = false;
            this.BtnAFSStaffelpreise.Click += new System.EventHandler(this.BtnAFSStaffelpreise_Click);
            this.BtnAFSStaffelpreise.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnAFSStaffelpreise.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnTestFunktion
            // 
            this.BtnTestFunktion.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnTestFunktion.FlatAppearance.BorderSize = 0;
            this.BtnTestFunktion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnTestFunktion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnTestFunktion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnTestFunktion.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnTestFunktion.ForeColor = System.Drawing.Color.LightGray;
            this.BtnTestFunktion.Location = new System.Drawing.Point(175, 185);
            this.BtnTestFunktion.Name = "BtnTestFunktion";
            this.BtnTestFunktion.Size = new System.Drawing.Size(59, 30);
            this.BtnTestFunktion.TabIndex = 205;
            this.BtnTestFunktion.TabStop = false;
            this.BtnTestFunktion.Text = "Test";
            this.BtnTestFunktion.UseVisualStyleBackColor = false;
            this.BtnTestFunktion.Click += new System.EventHandler(this.BtnTestFunktion_Click);
            // 
            // BackgroundWorker_DMS
            // 
            this.BackgroundWorker_DMS.WorkerSupportsCancellation = true;
            this.BackgroundWorker_DMS.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DMS_DoWork);
            this.BackgroundWorker_DMS.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_DMS_RunWorkerCompleted);
            // 
            // PanelPRIVEMEX
            // 
            this.PanelPRIVEMEX.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(32)))), ((int)(((byte)(32)))), ((int)(((byte)(32)))));
            this.PanelPRIVEMEX.Controls.Add(this.BtnUstID);
            this.PanelPRIVEMEX.Controls.Add(this.BtnFegime);
            this.PanelPRIVEMEX.Controls.Add(this.BtnPictureUpload);
            this.PanelPRIVEMEX.Controls.Add(this.BtnImportpreise);
            this.PanelPRIVEMEX.Controls.Add(this.BtnAnpassen);
            this.PanelPRIVEMEX.Location = new System.Drawing.Point(345, 67);
            this.PanelPRIVEMEX.Name = "PanelPRIVEMEX";
            this.PanelPRIVEMEX.Size = new System.Drawing.Size(159, 186);
            this.PanelPRIVEMEX.TabIndex = 206;
            this.PanelPRIVEMEX.MouseLeave += new System.EventHandler(this.PanelPRIVEMEX_MouseLeave);
            // 
            // BtnUstID
            // 
            this.BtnUstID.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnUstID.FlatAppearance.BorderSize = 0;
            this.BtnUstID.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnUstID.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnUstID.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnUstID.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnUstID.ForeColor = System.Drawing.Color.LightGray;
            this.BtnUstID.Location = new System.Drawing.Point(3, 149);
            this.BtnUstID.Name = "BtnUstID";
            this.BtnUstID.Size = new System.Drawing.Size(151, 30);
            this.BtnUstID.TabIndex = 195;
            this.BtnUstID.TabStop = false;
            this.BtnUstID.Text = "UstID-Prüfen";
            this.BtnUstID.UseVisualStyleBackColor = false;
            this.BtnUstID.Click += new System.EventHandler(this.BtnUstID_Click);
            // 
            // BtnFegime
            // 
            this.BtnFegime.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnFegime.FlatAppearance.BorderSize = 0;
            this.BtnFegime.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnFegime.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnFegime.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnFegime.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnFegime.ForeColor = System.Drawing.Color.LightGray;
            this.BtnFegime.Location = new System.Drawing.Point(3, 113);
            this.BtnFegime.Name = "BtnFegime";
            this.BtnFegime.Size = new System.Drawing.Size(151, 30);
            this.BtnFegime.TabIndex = 194;
            this.BtnFegime.TabStop = false;
            this.BtnFegime.Text = "Sonder Import";
            this.BtnFegime.UseVisualStyleBackColor = false;
            this.BtnFegime.Click += new System.EventHandler(this.BtnFegime_Click);
            // 
            // BtnPictureUpload
            // 
            this.BtnPictureUpload.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnPictureUpload.FlatAppearance.BorderSize = 0;
            this.BtnPictureUpload.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnPictureUpload.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnPictureUpload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnPictureUpload.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnPictureUpload.ForeColor = System.Drawing.Color.LightGray;
            this.BtnPictureUpload.Location = new System.Drawing.Point(3, 77);
            this.BtnPictureUpload.Name = "BtnPictureUpload";
            this.BtnPictureUpload.Size = new System.Drawing.Size(151, 30);
            this.BtnPictureUpload.TabIndex = 193;
            this.BtnPictureUpload.TabStop = false;
            this.BtnPictureUpload.Text = "Upload Picture";
            this.BtnPictureUpload.UseVisualStyleBackColor = false;
            this.BtnPictureUpload.Click += new System.EventHandler(this.BtnPictureUpload_Click);
            // 
            // BtnImportpreise
            // 
            this.BtnImportpreise.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnImportpreise.FlatAppearance.BorderSize = 0;
            this.BtnImportpreise.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnImportpreise.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnImportpreise.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnImportpreise.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnImportpreise.ForeColor = System.Drawing.Color.LightGray;
            this.BtnImportpreise.Location = new System.Drawing.Point(3, 41);
            this.BtnImportpreise.Name = "BtnImportpreise";
            this.BtnImportpreise.Size = new System.Drawing.Size(151, 30);
            this.BtnImportpreise.TabIndex = 191;
            this.BtnImportpreise.TabStop = false;
            this.BtnImportpreise.Text = "Excel Preis Import";
            this.BtnImportpreise.UseVisualStyleBackColor = false;
            this.BtnImportpreise.Click += new System.EventHandler(this.BtnImportpreise_Click);
            this.BtnImportpreise.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnImportpreise.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BtnAnpassen
            // 
            this.BtnAnpassen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnAnpassen.FlatAppearance.BorderSize = 0;
            this.BtnAnpassen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnAnpassen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnAnpassen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnAnpassen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAnpassen.ForeColor = System.Drawing.Color.LightGray;
            this.BtnAnpassen.Location = new System.Drawing.Point(3, 5);
            this.BtnAnpassen.Name = "BtnAnpassen";
            this.BtnAnpassen.Size = new System.Drawing.Size(151, 30);
            this.BtnAnpassen.TabIndex = 190;
            this.BtnAnpassen.TabStop = false;
            this.BtnAnpassen.Text = "Artikel anpassen";
            this.BtnAnpassen.UseVisualStyleBackColor = false;
            this.BtnAnpassen.Click += new System.EventHandler(this.BtnAnpassen_Click);
            this.BtnAnpassen.MouseLeave += new System.EventHandler(this.Button_MouseLeave);
            this.BtnAnpassen.MouseHover += new System.EventHandler(this.Button_MouseHover);
            // 
            // BackgroundWorker_ExcelImport
            // 
            this.BackgroundWorker_ExcelImport.WorkerReportsProgress = true;
            this.BackgroundWorker_ExcelImport.WorkerSupportsCancellation = true;
            this.BackgroundWorker_ExcelImport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_ExcelImport_DoWork);
            this.BackgroundWorker_ExcelImport.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_ExcelImport_ProgressChanged);
            this.BackgroundWorker_ExcelImport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_ExcelImport_RunWorkerCompleted);
            // 
            // LblCounter
            // 
            this.LblCounter.AutoSize = true;
            this.LblCounter.ForeColor = System.Drawing.Color.Gainsboro;
            this.LblCounter.Location = new System.Drawing.Point(367, 129);
            this.LblCounter.Name = "LblCounter";
            this.LblCounter.Size = new System.Drawing.Size(13, 13);
            this.LblCounter.TabIndex = 207;
            this.LblCounter.Text = "0";
            // 
            // LblTablename
            // 
            this.LblTablename.AutoSize = true;
            this.LblTablename.ForeColor = System.Drawing.Color.Gainsboro;
            this.LblTablename.Location = new System.Drawing.Point(367, 112);
            this.LblTablename.Name = "LblTablename";
            this.LblTablename.Size = new System.Drawing.Size(41, 13);
            this.LblTablename.TabIndex = 208;
            this.LblTablename.Text = "Auftrag";
            // 
            // BackgroundWorker_UploadPicture
            // 
            this.BackgroundWorker_UploadPicture.WorkerSupportsCancellation = true;
            this.BackgroundWorker_UploadPicture.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_UploadPicture_DoWork);
            this.BackgroundWorker_UploadPicture.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_UploadPicture_RunWorkerCompleted);
            // 
            // BackgroundWorker_DeleteFolder
            // 
            this.BackgroundWorker_DeleteFolder.WorkerSupportsCancellation = true;
            this.BackgroundWorker_DeleteFolder.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_DeleteFolder_DoWork);
            this.BackgroundWorker_DeleteFolder.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_DeleteFolder_RunWorkerCompleted);
            // 
            // InterValTimer
            // 
            this.InterValTimer.Interval = 5000;
            this.InterValTimer.Tick += new System.EventHandler(this.InterValTimer_Tick);
            // 
            // BackgroundWorker_FegimeExcelImport
            // 
            this.BackgroundWorker_FegimeExcelImport.WorkerReportsProgress = true;
            this.BackgroundWorker_FegimeExcelImport.WorkerSupportsCancellation = true;
            this.BackgroundWorker_FegimeExcelImport.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_FegimeExcelImport_DoWork);
            this.BackgroundWorker_FegimeExcelImport.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_FegimeExcelImport_ProgressChanged);
            this.BackgroundWorker_FegimeExcelImport.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_FegimeExcelImport_RunWorkerCompleted);
            // 
            // BackgroundWorker_merXu_Preise
            // 
            this.BackgroundWorker_merXu_Preise.WorkerSupportsCancellation = true;
            this.BackgroundWorker_merXu_Preise.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_merXu_Preise_DoWork);
            this.BackgroundWorker_merXu_Preise.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_merXu_Preise_RunWorkerCompleted);
            // 
            // BtnFHP
            // 
            this.BtnFHP.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(50)))), ((int)(((byte)(50)))));
            this.BtnFHP.FlatAppearance.BorderSize = 0;
            this.BtnFHP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnFHP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(222)))), ((int)(((byte)(19)))), ((int)(((byte)(84)))));
            this.BtnFHP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnFHP.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnFHP.ForeColor = System.Drawing.Color.LightGray;
            this.BtnFHP.Location = new System.Drawing.Point(2, 148);
            this.BtnFHP.Name = "BtnFHP";
            this.BtnFHP.Size = new System.Drawing.Size(151, 30);
            this.BtnFHP.TabIndex = 194;
            this.BtnFHP.TabStop = false;
            this.BtnFHP.Text = "Update FHP";
            this.BtnFHP.UseVisualStyleBackColor = false;
            this.BtnFHP.Click += new System.EventHandler(this.BtnFHP_Click);
            // 
            // BackgroundWorker_FHP
            // 
            this.BackgroundWorker_FHP.WorkerSupportsCancellation = true;
            this.BackgroundWorker_FHP.DoWork += new System.ComponentModel.DoWorkEventHandler(this.BackgroundWorker_FHP_DoWork);
            this.BackgroundWorker_FHP.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.BackgroundWorker_FHP_ProgressChanged);
            this.BackgroundWorker_FHP.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.BackgroundWorker_FHP_RunWorkerCompleted);
            // 
            // gaugeControl3
            // 
            this.gaugeControl3.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.gaugeControl3.AutoSize = true;
            this.gaugeControl3.BackColor = System.Drawing.Color.Transparent;
            this.gaugeControl3.GaugeColor = System.Drawing.Color.Red;
            this.gaugeControl3.Label = "HDD";
            this.gaugeControl3.Location = new System.Drawing.Point(251, 164);
            this.gaugeControl3.Name = "gaugeControl3";
            this.gaugeControl3.Size = new System.Drawing.Size(50, 50);
            this.gaugeControl3.TabIndex = 199;
            this.gaugeControl3.TextVisible = false;
            this.gaugeControl3.Value = 0F;
            this.gaugeControl3.WarningColor = System.Drawing.Color.Red;
            this.gaugeControl3.WarningThreshold = 90F;
            // 
            // gaugeControl2
            // 
            this.gaugeControl2.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.gaugeControl2.AutoSize = true;
            this.gaugeControl2.BackColor = System.Drawing.Color.Transparent;
            this.gaugeControl2.GaugeColor = System.Drawing.Color.Red;
            this.gaugeControl2.Label = "RAM";
            this.gaugeControl2.Location = new System.Drawing.Point(302, 164);
            this.gaugeControl2.Name = "gaugeControl2";
            this.gaugeControl2.Size = new System.Drawing.Size(50, 50);
            this.gaugeControl2.TabIndex = 198;
            this.gaugeControl2.TextVisible = false;
            this.gaugeControl2.Value = 0F;
            this.gaugeControl2.WarningColor = System.Drawing.Color.Red;
            this.gaugeControl2.WarningThreshold = 90F;
            // 
            // gaugeControl1
            // 
            this.gaugeControl1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.gaugeControl1.AutoSize = true;
            this.gaugeControl1.BackColor = System.Drawing.Color.Transparent;
            this.gaugeControl1.GaugeColor = System.Drawing.Color.Red;
            this.gaugeControl1.Label = "CPU";
            this.gaugeControl1.Location = new System.Drawing.Point(354, 164);
            this.gaugeControl1.Name = "gaugeControl1";
            this.gaugeControl1.Size = new System.Drawing.Size(50, 50);
            this.gaugeControl1.TabIndex = 197;
            this.gaugeControl1.TextVisible = false;
            this.gaugeControl1.Value = 0F;
            this.gaugeControl1.WarningColor = System.Drawing.Color.Red;
            this.gaugeControl1.WarningThreshold = 90F;
            // 
            // CheckBoxAutoStart
            // 
            this.CheckBoxAutoStart.AutoSize = true;
            this.CheckBoxAutoStart.BorderColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxAutoStart.BorderSize = 1;
            this.CheckBoxAutoStart.Check = false;
            this.CheckBoxAutoStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CheckBoxAutoStart.Customizable = true;
            this.CheckBoxAutoStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.CheckBoxAutoStart.ForeColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxAutoStart.IconColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxAutoStart.Location = new System.Drawing.Point(12, 161);
            this.CheckBoxAutoStart.MinimumSize = new System.Drawing.Size(0, 21);
            this.CheckBoxAutoStart.Name = "CheckBoxAutoStart";
            this.CheckBoxAutoStart.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CheckBoxAutoStart.Size = new System.Drawing.Size(175, 21);
            this.CheckBoxAutoStart.Style = WelleNia.IVControls.ControlStyle.Solid;
            this.CheckBoxAutoStart.TabIndex = 187;
            this.CheckBoxAutoStart.Text = "Autostart Eintrag setzen";
            this.CheckBoxAutoStart.UseVisualStyleBackColor = true;
            this.CheckBoxAutoStart.CheckedChanged += new System.EventHandler(this.CheckBoxAutoStart_CheckedChanged);
            this.CheckBoxAutoStart.Click += new System.EventHandler(this.CheckBoxAutoStart_Click);
            // 
            // CheckBoxMinimized
            // 
            this.CheckBoxMinimized.AutoSize = true;
            this.CheckBoxMinimized.BorderColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxMinimized.BorderSize = 1;
            this.CheckBoxMinimized.Check = false;
            this.CheckBoxMinimized.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CheckBoxMinimized.Customizable = true;
            this.CheckBoxMinimized.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.CheckBoxMinimized.ForeColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxMinimized.IconColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxMinimized.Location = new System.Drawing.Point(12, 185);
            this.CheckBoxMinimized.MinimumSize = new System.Drawing.Size(0, 21);
            this.CheckBoxMinimized.Name = "CheckBoxMinimized";
            this.CheckBoxMinimized.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CheckBoxMinimized.Size = new System.Drawing.Size(134, 21);
            this.CheckBoxMinimized.Style = WelleNia.IVControls.ControlStyle.Solid;
            this.CheckBoxMinimized.TabIndex = 186;
            this.CheckBoxMinimized.Text = "Minimiert Starten";
            this.CheckBoxMinimized.UseVisualStyleBackColor = true;
            this.CheckBoxMinimized.Click += new System.EventHandler(this.CheckBoxMinimized_Click);
            // 
            // CheckBoxAutorestart
            // 
            this.CheckBoxAutorestart.AutoSize = true;
            this.CheckBoxAutorestart.BorderColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxAutorestart.BorderSize = 1;
            this.CheckBoxAutorestart.Check = false;
            this.CheckBoxAutorestart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CheckBoxAutorestart.Customizable = true;
            this.CheckBoxAutorestart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.CheckBoxAutorestart.ForeColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxAutorestart.IconColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxAutorestart.Location = new System.Drawing.Point(12, 137);
            this.CheckBoxAutorestart.MinimumSize = new System.Drawing.Size(0, 21);
            this.CheckBoxAutorestart.Name = "CheckBoxAutorestart";
            this.CheckBoxAutorestart.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CheckBoxAutorestart.Size = new System.Drawing.Size(167, 21);
            this.CheckBoxAutorestart.Style = WelleNia.IVControls.ControlStyle.Solid;
            this.CheckBoxAutorestart.TabIndex = 185;
            this.CheckBoxAutorestart.Text = "Bei Fehler neu Starten";
            this.CheckBoxAutorestart.UseVisualStyleBackColor = true;
            this.CheckBoxAutorestart.Click += new System.EventHandler(this.CheckBoxAutorestart_Click);
            // 
            // CheckBoxServerAutoStart
            // 
            this.CheckBoxServerAutoStart.AutoSize = true;
            this.CheckBoxServerAutoStart.BorderColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxServerAutoStart.BorderSize = 1;
            this.CheckBoxServerAutoStart.Check = false;
            this.CheckBoxServerAutoStart.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CheckBoxServerAutoStart.Customizable = true;
            this.CheckBoxServerAutoStart.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F);
            this.CheckBoxServerAutoStart.ForeColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxServerAutoStart.IconColor = System.Drawing.Color.Gainsboro;
            this.CheckBoxServerAutoStart.Location = new System.Drawing.Point(12, 114);
            this.CheckBoxServerAutoStart.MinimumSize = new System.Drawing.Size(0, 21);
            this.CheckBoxServerAutoStart.Name = "CheckBoxServerAutoStart";
            this.CheckBoxServerAutoStart.Padding = new System.Windows.Forms.Padding(10, 0, 0, 0);
            this.CheckBoxServerAutoStart.Size = new System.Drawing.Size(197, 21);
            this.CheckBoxServerAutoStart.Style = WelleNia.IVControls.ControlStyle.Solid;
            this.CheckBoxServerAutoStart.TabIndex = 184;
            this.CheckBoxServerAutoStart.Text = "Server Automatisch Starten";
            this.CheckBoxServerAutoStart.UseVisualStyleBackColor = true;
            this.CheckBoxServerAutoStart.Click += new System.EventHandler(this.CheckBoxServerAutoStart_Click);
            // 
            // ManagerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(23)))), ((int)(((byte)(23)))), ((int)(((byte)(23)))));
            this.ClientSize = new System.Drawing.Size(422, 271);
            this.Controls.Add(this.PanelPRIVEMEX);
            this.Controls.Add(this.PanelMerXu);
            this.Controls.Add(this.PanelAFS);
            this.Controls.Add(this.LblTablename);
            this.Controls.Add(this.LblCounter);
            this.Controls.Add(this.BtnTestFunktion);
            this.Controls.Add(this.PanelExtra);
            this.Controls.Add(this.BtnPRIVEMEX);
            this.Controls.Add(this.LblRAM);
            this.Controls.Add(this.LblHDD);
            this.Controls.Add(this.lblCPU);
            this.Controls.Add(this.gaugeControl3);
            this.Controls.Add(this.gaugeControl2);
            this.Controls.Add(this.gaugeControl1);
            this.Controls.Add(this.BtnExtra);
            this.Controls.Add(this.BtnAFS);
            this.Controls.Add(this.BtnMerXu);
            this.Controls.Add(this.CheckBoxAutoStart);
            this.Controls.Add(this.CheckBoxMinimized);
            this.Controls.Add(this.CheckBoxAutorestart);
            this.Controls.Add(this.CheckBoxServerAutoStart);
            this.Controls.Add(this.BtnEinstellungen);
            this.Controls.Add(this.BtnStartServer);
            this.Controls.Add(this.PanelTitleBar);
            this.Controls.Add(this.Consoletb);
            this.Controls.Add(this.Helpbtn);
            this.Controls.Add(this.LblDummy);
            this.Controls.Add(this.BtnDebug);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "ManagerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "DMS-Server Steuerung";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ManagerForm_FormClosing);
            this.Load += new System.EventHandler(this.ManagerForm_Load);
            this.MouseHover += new System.EventHandler(this.PanelsClosing);
            this.Resize += new System.EventHandler(this.ManagerForm_Resize);
            this.PanelTitleBar.ResumeLayout(false);
            this.PanelTitleBar.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.IconPictureBox1)).EndInit();
            this.PanelMerXu.ResumeLayout(false);
            this.PanelExtra.ResumeLayout(false);
            this.PanelAFS.ResumeLayout(false);
            this.PanelPRIVEMEX.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Button BtnStartServer;
        private System.Windows.Forms.Label LblDummy;
        private System.Windows.Forms.Button BtnEinstellungen;
        private System.Windows.Forms.Button Helpbtn;
        private System.Windows.Forms.RichTextBox Consoletb;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button BtnDebug;
        private System.Windows.Forms.NotifyIcon NotifyIcon1;
        private System.Windows.Forms.Panel PanelTitleBar;
        private System.Windows.Forms.Label LabelCaption;
        private System.Windows.Forms.Button Server3Infobtn;
        private System.Windows.Forms.Button Server2Infobtn;
        private System.Windows.Forms.Button Server1Infobtn;
        private FontAwesome.Sharp.IconPictureBox IconPictureBox2;
        private FontAwesome.Sharp.IconPictureBox IconPictureBox1;
        private FontAwesome.Sharp.IconPictureBox IconPictureBox3;
        private WelleNia.UserControls.IVCheckBox CheckBoxServerAutoStart;
        private WelleNia.UserControls.IVCheckBox CheckBoxAutorestart;
        private WelleNia.UserControls.IVCheckBox CheckBoxMinimized;
        private WelleNia.UserControls.IVCheckBox CheckBoxAutoStart;
        private System.Windows.Forms.Button Server4Infobtn;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_StaffelPreise;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_Export;
        private System.Windows.Forms.Button Server5Infobtn;
        private System.Windows.Forms.Panel PanelMerXu;
        private System.Windows.Forms.Button BtnMerXuExport;
        private System.Windows.Forms.Button BtnMerXu;
        private System.Windows.Forms.Button BtnMerXuUpdate;
        private System.Windows.Forms.Button BtnAFS;
        private System.Windows.Forms.Button BtnExtra;
        private System.Windows.Forms.Panel PanelExtra;
        private System.Windows.Forms.Button BtnDeleteFolder;
        private System.Windows.Forms.Button BtnOCRScan;
        private System.Windows.Forms.Button BtnQRScan;
        private WelleNia.UserControls.IVGaugeControl gaugeControl1;
        private WelleNia.UserControls.IVGaugeControl gaugeControl2;
        private WelleNia.UserControls.IVGaugeControl gaugeControl3;
        private System.Windows.Forms.Label lblCPU;
        private System.Windows.Forms.Label LblHDD;
        private System.Windows.Forms.Label LblRAM;
        private System.Windows.Forms.Button BtnPRIVEMEX;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_Internet;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_Bereinigung;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_Artikel_Anpassen;
        private System.Windows.Forms.Panel PanelAFS;
        private System.Windows.Forms.Button BtnBereinigung;
        private System.Windows.Forms.Button BtnInternetExport;
        private System.Windows.Forms.Button BtnAFSStaffelpreise;
        private System.Windows.Forms.Button BtnTestFunktion;
        private System.Windows.Forms.Button BtnUpdate_DMS;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_DMS;
        private System.Windows.Forms.Panel PanelPRIVEMEX;
        private System.Windows.Forms.Button BtnImportpreise;
        private System.Windows.Forms.Button BtnAnpassen;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_ExcelImport;
        private System.Windows.Forms.Label LblCounter;
        private System.Windows.Forms.Label LblTablename;
        private System.Windows.Forms.Button BtnPictureUpload;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_UploadPicture;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_DeleteFolder;
        private System.Windows.Forms.Timer InterValTimer;
        private System.Windows.Forms.Button BtnFegime;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_FegimeExcelImport;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_merXu_Preise;
        private System.Windows.Forms.Button BtnMerXuPreise;
        private System.Windows.Forms.Button BtnUstID;
        private System.Windows.Forms.Button BtnFHP;
        private System.ComponentModel.BackgroundWorker BackgroundWorker_FHP;
    }
}
