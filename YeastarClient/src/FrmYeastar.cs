using System.Windows.Forms;
using static WelleNia.MainColorVars;

namespace Yeastar_Client
{
    /// <summary>
    /// Das Hauptfenster des Yeastar-Clients: ein leeres, dunkles Fenster.
    /// </summary>
    public class FrmYeastar : Form
    {
        public FrmYeastar()
        {
            Text = "Yeastar Client";
            BackColor = RGBColors.DarkBackColor;
        }
    }
}
