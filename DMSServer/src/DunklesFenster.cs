/*
 * Gives borderless dark windows a hand-built title bar and keeps their position between runs. The
 * constructor lays out the bar, a caption label and two right-anchored icons, and wires dragging
 * on the bar and the label. OnTextChanged copies Text into the caption, OnLoad restores the
 * position from the INI before Load is raised, and OnFormClosing saves it. Subclasses call
 * Bildschirmfoto to capture the primary screen to a temporary PNG while the window is hidden.
 */
using System;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FontAwesome.Sharp;
using Garlevex;
using WelleNia;

namespace DMS_Server
{
    /// <summary>
    /// Grundlage der neuen Fenster (Einstellungen, Hilfe, Update, QR-Code, OCR): dunkel und ohne Rahmen, mit der Titelleiste
    /// der anderen Formulare (Beschriftung = Text, Minimieren, Schließen, Ziehen an der Leiste). Die Position
    /// steht unter dem Namen des Formulars in der INI.
    /// </summary>
    public class DunklesFenster : Form
    {
        protected readonly Panel PanelTitleBar = new Panel();
        protected readonly Label LabelCaption = new Label();
        protected readonly IconPictureBox IconPictureBox1 = new IconPictureBox(); // Minimieren
        protected readonly IconPictureBox IconPictureBox2 = new IconPictureBox(); // Schließen
        /// <summary>
        /// Set on a left-button press and cleared on release, so moving the mouse without a held
        /// left button never moves the window.
        /// </summary>
        private bool isDragging;
        /// <summary>
        /// Press point relative to the grip control, not the screen.
        /// </summary>
        private Point startPoint;

        public DunklesFenster()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            BackColor = MainColorVars.RGBColors.DarkBackColor;
            ClientSize = new Size(600, 400);
            PanelTitleBar.BackColor = MainColorVars.RGBColors.TitleBar;
            // Gleich breit wie das Fenster, damit die rechts verankerten Symbole an ihrem Platz bleiben.
            PanelTitleBar.Size = new Size(ClientSize.Width, 35);
            PanelTitleBar.Dock = DockStyle.Top;
            LabelCaption.AutoSize = true;
            LabelCaption.Font = new Font("Microsoft Sans Serif", 11.25F);
            LabelCaption.ForeColor = Color.White;
            LabelCaption.Location = new Point(12, 10);
            // Icons are placed from the right edge leftwards in 26-pixel steps: close at x = 570
            // and minimize at x = 544 for the 600-pixel width.
            int x = ClientSize.Width - 30;
            foreach (IconPictureBox icon in new[] { IconPictureBox2, IconPictureBox1 })
            {
                icon.BackColor = MainColorVars.RGBColors.TitleBar;
                icon.IconColor = icon.ForeColor = Color.Gainsboro;
                icon.IconSize = 20;
                icon.Size = new Size(20, 20);
                icon.Location = new Point(x, 8);
                // The right anchor keeps both icons at the right edge when a subclass changes
                // ClientSize after this constructor.
                icon.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                x -= 26;
            }
            IconPictureBox2.IconChar = IconChar.RectangleXmark;
            IconPictureBox1.IconChar = IconChar.WindowMinimize;
            IconPictureBox2.Click += (s, e) => Close();
            IconPictureBox1.Click += (s, e) => WindowState = FormWindowState.Minimized;
            foreach (Control griff in new Control[] { PanelTitleBar, LabelCaption })
            {
                griff.MouseDown += (s, e) => { isDragging = e.Button == MouseButtons.Left; startPoint = e.Location; };
                // The grip moves with the form, so after each move the mouse is back at startPoint
                // relative to it; e.g. press at (50,10) and move to (55,12) shifts the form by
                // (5,2).
                griff.MouseMove += (s, e) => { if (isDragging) Location = new Point(Location.X + e.X - startPoint.X, Location.Y + e.Y - startPoint.Y); };
                griff.MouseUp += (s, e) => isDragging = false;
            }
            PanelTitleBar.Controls.AddRange(new Control[] { IconPictureBox2, IconPictureBox1, LabelCaption });
            Controls.Add(PanelTitleBar);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Keeps the caption in step with Text, including the Text a subclass sets in its own
            // constructor.
            LabelCaption.Text = Text;
            base.OnTextChanged(e);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The saved position is applied before base.OnLoad raises Load, so Load handlers see
            // the final location.
            MyFunctions.SetFormPositionFromIni(this);
            base.OnLoad(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A minimized window reports an off-screen location in Windows Forms, so its position
            // is not stored.
            if (WindowState != FormWindowState.Minimized) MyFunctions.Save_Form(this);
            base.OnFormClosing(e);
        }

        /// <summary>
        /// Nimmt den Hauptbildschirm ohne dieses Fenster auf und legt das Bild als PNG im Temp-Ordner ab.
        /// </summary>
        protected string Bildschirmfoto()
        {
            // The name depends only on the form's Name, so each capture overwrites the previous
            // one from the same kind of window.
            string datei = Path.Combine(Path.GetTempPath(), Name + "_Bildschirm.png");
            // Only the primary monitor is captured.
            Rectangle bereich = Screen.PrimaryScreen.Bounds;
            // Hidden first so this window does not appear in the image.
            Hide();
            try
            {
                // Die Fenster darunter sollen sich neu zeichnen, bevor aufgenommen wird.
                Application.DoEvents();
                Thread.Sleep(300);
                Application.DoEvents();
                using (var bild = new Bitmap(bereich.Width, bereich.Height))
                {
                    using (Graphics g = Graphics.FromImage(bild))
                        g.CopyFromScreen(bereich.Location, Point.Empty, bereich.Size);
                    bild.Save(datei, System.Drawing.Imaging.ImageFormat.Png);
                }
            }
            finally
            {
                // In finally, so the window comes back even when the capture or saving throws.
                Show();
            }
            return datei;
        }
    }
}
