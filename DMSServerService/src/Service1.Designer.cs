using System.Security;
using Garlevex;

namespace DMS_Server_Service
{
    partial class Service1
    {
        private System.ComponentModel.IContainer components;

        #region Vom Komponenten-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

            // Dienstname festlegen
            ServiceName = "Service1";
        }

        #endregion
    }
}
