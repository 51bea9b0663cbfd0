using System.Drawing;
using System.Windows.Forms;
using static WelleNia.MainColorVars;

namespace Yeastar_Client
{
    /// <summary>
    /// Das Hauptfenster des Yeastar-Clients: randlos und dunkel wie die übrigen Fenster, mit eigener
    /// Titelleiste (Minimieren, Schließen, Verschieben mit der Maus).
    /// </summary>
    public partial class FrmYeastar : Form
    {
        private bool isDragging;
        private Point startPoint;

        public FrmYeastar()
        {
            InitializeComponent();
            BackColor = RGBColors.DarkBackColor;
            PanelTitleBar.BackColor = RGBColors.TitleBar;
            IconPictureBox1.BackColor = RGBColors.TitleBar;
            IconPictureBox2.BackColor = RGBColors.TitleBar;
            LabelCaption.Text = Text;
        }

        private void IconPictureBox1_Click(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void IconPictureBox2_Click(object sender, System.EventArgs e)
        {
            Close();
        }

        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            }
        }

        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                Location = new Point(Location.X + e.X - startPoint.X, Location.Y + e.Y - startPoint.Y);
            }
        }

        private void MyMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = false;
            }
        }
    }
}
