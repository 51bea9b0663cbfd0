// Ersatz (Stand-in) für OfficeDevPnP.Core, das keine Registry hier anbietet; nur, was FrmDMSAuto aufruft.
// Eine Anmeldung im Browserfenster gibt es nicht: der Kontext gehört zu der Site, die ClientContext aus der URL
// bildet (eine file://-URL ist ein Ordner dieser Maschine, siehe ClientContext.cs).
using System.Drawing;
using Microsoft.SharePoint.Client;

namespace OfficeDevPnP.Core
{
    public class AuthenticationManager
    {
        /// <summary>Der Kontext der Site; ob sie erreichbar ist, zeigt erst ExecuteQuery.</summary>
        public ClientContext GetWebLoginClientContext(string siteUrl, Icon icon = null, bool scriptErrorsSuppressed = true)
            => new ClientContext(siteUrl);
    }
}
