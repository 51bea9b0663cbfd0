// Ersatz (Stand-in) für das Paket FontAwesome.Sharp, das keine Registry hier anbietet.
// Nur die Typen und Member, die die Formulare benutzen; die vier verwendeten Symbole werden
// mit System.Drawing als Bild des Steuerelements gezeichnet.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FontAwesome.Sharp
{
    /// <summary>
    /// Each of the four glyphs is drawn as simple shapes on a fresh square bitmap of IconSize
    /// pixels, whereas the library draws them from the Font Awesome font. Every setter of IconChar,
    /// IconColor and IconSize redraws the image and disposes the previous one.
    /// </summary>
    public enum IconChar { Question, RectangleXmark, WindowMinimize, XmarkCircle }

    public enum IconFont { Auto, Solid }

    public enum FlipOrientation { Normal }

    internal static class IconRenderer
    {
        /// <summary>Zeichnet das Symbol zentriert in der Größe size in der Farbe color.</summary>
        public static Bitmap Render(IconChar icon, Color color, int size)
        {
            if (size < 4) size = 4;
            var bmp = new Bitmap(size, size);
            using (var g = Graphics.FromImage(bmp))
            using (var pen = new Pen(color, System.Math.Max(1.5f, size / 10f)))
            using (var brush = new SolidBrush(color))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                float m = size * 0.12f, s = size - 2 * m;
                var r = new RectangleF(m, m, s, s);
                switch (icon)
                {
                    case IconChar.Question:
                        using (var f = new Font(FontFamily.GenericSansSerif, size * 0.6f, FontStyle.Bold, GraphicsUnit.Pixel))
                        using (var sf = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
                            g.DrawString("?", f, brush, new RectangleF(0, 0, size, size), sf);
                        break;
                    case IconChar.WindowMinimize:
                        g.FillRectangle(brush, m, size - m - size / 8f, s, size / 8f);
                        break;
                    case IconChar.RectangleXmark:
                        g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
                        DrawCross(g, pen, RectangleF.Inflate(r, -s * 0.25f, -s * 0.25f));
                        break;
                    case IconChar.XmarkCircle:
                        g.FillEllipse(brush, r);
                        using (var bg = new Pen(Color.FromArgb(color.A, 255 - color.R, 255 - color.G, 255 - color.B), pen.Width))
                            DrawCross(g, bg, RectangleF.Inflate(r, -s * 0.28f, -s * 0.28f));
                        break;
                }
            }
            return bmp;
        }

        private static void DrawCross(Graphics g, Pen pen, RectangleF r)
        {
            g.DrawLine(pen, r.Left, r.Top, r.Right, r.Bottom);
            g.DrawLine(pen, r.Left, r.Bottom, r.Right, r.Top);
        }
    }

    /// <summary>PictureBox, die ein Symbol als Bild zeigt.</summary>
    public class IconPictureBox : PictureBox
    {
        private IconChar iconChar;
        private Color iconColor = Color.Black;
        private int iconSize = 16;

        public IconPictureBox() { SizeMode = PictureBoxSizeMode.CenterImage; UpdateIcon(); }

        public IconChar IconChar { get => iconChar; set { iconChar = value; UpdateIcon(); } }
        public Color IconColor { get => iconColor; set { iconColor = value; UpdateIcon(); } }
        public int IconSize { get => iconSize; set { iconSize = value; UpdateIcon(); } }
        /// <summary>
        /// IconFont, Flip and UseIconCache are only stored and change nothing that is drawn,
        /// whereas the library uses them to choose the style, mirror the glyph and cache it.
        /// </summary>
        public IconFont IconFont { get; set; }
        public FlipOrientation Flip { get; set; }
        public bool UseIconCache { get; set; }

        private void UpdateIcon()
        {
            var old = Image;
            Image = IconRenderer.Render(iconChar, iconColor, iconSize);
            old?.Dispose();
        }
    }

    /// <summary>Button, der ein Symbol als Bild zeigt.</summary>
    public class IconButton : Button
    {
        private IconChar iconChar;
        private Color iconColor = Color.Black;
        private int iconSize = 16;

        public IconButton() { ImageAlign = ContentAlignment.MiddleCenter; UpdateIcon(); }

        public IconChar IconChar { get => iconChar; set { iconChar = value; UpdateIcon(); } }
        public Color IconColor { get => iconColor; set { iconColor = value; UpdateIcon(); } }
        public int IconSize { get => iconSize; set { iconSize = value; UpdateIcon(); } }
        public IconFont IconFont { get; set; }

        private void UpdateIcon()
        {
            var old = Image;
            Image = IconRenderer.Render(iconChar, iconColor, iconSize);
            old?.Dispose();
        }
    }
}
