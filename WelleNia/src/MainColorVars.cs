using System.Drawing;

namespace WelleNia
{
    /// <summary>
    /// Die Farben, die alle Formulare und Dialoge gemeinsam benutzen (Werte aus den Designer-Dateien).
    /// </summary>
    public static class MainColorVars
    {
        public static class RGBColors
        {
            public static readonly Color MouseHover = Color.FromArgb(222, 19, 84);
            public static readonly Color ButtonBackColor = Color.FromArgb(50, 50, 50);
            public static readonly Color FormBackColor = Color.FromArgb(32, 32, 32);
            public static readonly Color TitleBar = Color.FromArgb(11, 7, 17);
            public static readonly Color DarkBackColor = Color.FromArgb(23, 23, 23);
            public static readonly Color ServerAktiv = Color.FromArgb(32, 160, 32);
            public static readonly Color ServerNotAktiv = Color.FromArgb(160, 32, 32);
        }
    }
}
