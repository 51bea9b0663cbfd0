// Ersatz (Stand-in) für SautinSoft.Document, das keine Registry hier anbietet: nur die Optionen,
// Aufzählungen und Formate, die Convert_PDF.cs, ManagerForm.ConvertPDFtoPNG und FrmDMSAutoTrain benutzen.
using System;

namespace SautinSoft.Document
{
    public struct Color
    {
        public byte R, G, B;
        public Color(byte r, byte g, byte b) { R = r; G = g; B = b; }
        public static Color White => new Color(255, 255, 255);
        public static Color Black => new Color(0, 0, 0);
    }

    public enum ElementType { Section, Paragraph, Run }
    public enum LengthUnit { Point, Millimeter }
    public enum Orientation { Portrait, Landscape }
    public enum PaperType { A4 }
    public enum OCRMode { Printing }
    public enum PdfConversionMode { Flow }
    public enum PropertyState { False, True }

    public static class LengthUnitConverter
    {
        static double InPunkt(LengthUnit einheit) => einheit == LengthUnit.Millimeter ? 72 / 25.4 : 1;
        public static double Convert(double value, LengthUnit from, LengthUnit to) => value * InPunkt(from) / InPunkt(to);
    }

    public class PaginatorOptions { }

    public class ImageSaveOptions
    {
        public float DpiX { get; set; } = 96;
        public float DpiY { get; set; } = 96;
    }

    /// <summary>Der Text wird immer als Fließtext gelesen; eingebettete Schriften werden nie übernommen.</summary>
    public class PdfLoadOptions
    {
        public bool ShowInvisibleText { get; set; }
        public PropertyState PreserveEmbeddedFonts { get; set; }
        public PdfConversionMode ConversionMode { get; set; }
    }

    public class PdfSaveOptions { }

    public class OCROptions
    {
        public OCRMode OCRMode { get; set; }
        /// <summary>Bekommt die Bilddatei als Bytes und gibt ein PDF mit dem erkannten Text zurück.</summary>
        public Func<byte[], byte[]> Method { get; set; }
    }

    public class ImageLoadOptions
    {
        public OCROptions OCROptions { get; } = new OCROptions();
    }

    public class CharacterFormat
    {
        public Color FontColor { get; set; } = Color.Black;
        public double Size { get; set; } = 11;
        public double Scaling { get; set; } = 100;
        public double Spacing { get; set; }
    }

    public class PageMargins
    {
        public double Top { get; set; } = 72;
        public double Left { get; set; } = 72;
        public double Right { get; set; } = 72;
        public double Bottom { get; set; } = 72;
    }

    public class PageSetup
    {
        PaperType papier = PaperType.A4;
        // Seitengröße in Punkt: A4, oder die der ersten Seite eines geladenen PDF, bis PaperType gesetzt wird
        internal double Breite = 595.3, Hoehe = 841.9;
        public PaperType PaperType { get => papier; set { papier = value; (Breite, Hoehe) = Orientation == Orientation.Portrait ? (595.3, 841.9) : (841.9, 595.3); } }
        public Orientation Orientation
        {
            get => Breite > Hoehe ? Orientation.Landscape : Orientation.Portrait;
            set { if (value != Orientation) (Breite, Hoehe) = (Hoehe, Breite); }
        }
        public PageMargins PageMargins { get; set; } = new PageMargins();
    }
}
