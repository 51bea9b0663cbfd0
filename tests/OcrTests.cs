/*
 * Tests the OCR conversions on images whose text is drawn by the test itself, so the expected
 * words are known in advance. ZeichneBild renders one line of text on a white bitmap. ZeichnePdf
 * places one such image per page into a PDF that has no text layer. PdfText reads only a PDF's
 * text layer, so any word it finds must have come from OCR. The tests cover the in-place PDF
 * conversion, the PNG to PDF, byte and DOCX conversions, and the text read straight from images.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using Garlevex;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Xunit;

namespace Tests
{
    public class OcrTests
    {
        /// <summary>Ein Bild mit gut lesbarem Text, wie ein Scan.</summary>
        internal static string ZeichneBild(string ordner, string name, string text)
        {
            // Fixed 1400x300 canvas with 60-pixel black text on white; ZeichnePdf depends on this
            // 1400:300 ratio.
            string datei = Path.Combine(ordner, name + ".png");
            using (var bmp = new Bitmap(1400, 300))
            using (var g = Graphics.FromImage(bmp))
            using (var schrift = new Font("DejaVu Sans", 60, GraphicsUnit.Pixel))
            {
                g.Clear(Color.White);
                g.DrawString(text, schrift, Brushes.Black, 40, 100);
                bmp.Save(datei, System.Drawing.Imaging.ImageFormat.Png);
            }
            return datei;
        }

        /// <summary>Ein PDF aus gescannten Seiten (je ein Bild pro Seite).</summary>
        internal static string ZeichnePdf(string ordner, params string[] seitenTexte)
        {
            // The PDF is always named scan.pdf and its page images seite0.png, seite1.png and so
            // on in the same folder, so a second call in that folder overwrites them.
            string datei = Path.Combine(ordner, "scan.pdf");
            var pdf = new PdfDocument();
            for (int i = 0; i < seitenTexte.Length; i++)
            {
                PdfPage seite = pdf.AddPage();
                using (XGraphics gfx = XGraphics.FromPdfPage(seite))
                using (XImage bild = XImage.FromFile(ZeichneBild(ordner, "seite" + i, seitenTexte[i])))
                    gfx.DrawImage(bild, 0, 0, seite.Width.Point, seite.Width.Point * 300 / 1400);
            }
            pdf.Save(datei);
            return datei;
        }

        /// <summary>Die Wörter der Textebene eines PDF.</summary>
        internal static string PdfText(byte[] pdf)
        {
            // Only text-layer words are returned, and image content yields none, so for the drawn
            // PDFs any non-empty result comes from OCR.
            using (var gelesen = UglyToad.PdfPig.PdfDocument.Open(pdf))
                return string.Join(" ", gelesen.GetPages().SelectMany(s => s.GetWords()).Select(w => w.Text));
        }

        [Fact]
        public void Convert_PDF_To_OCR_PDF_schreibt_die_Seiten_lesbar_neu()
        {
            string ordner = TestBasis.NeuerOrdner("ocr-pdf");
            string pdf = ZeichnePdf(ordner, "Rechnung Garten", "Lieferschein Kunde");

            // Snapshot of the PNG files already in the temp folder, so only files the conversion
            // leaves behind are compared.
            string[] temp = Directory.GetFiles(Path.GetTempPath(), "*.png");
            // The converter returns the path it was given, because its result replaces the input
            // file.
            Assert.Equal(pdf, Convert_PDF.Convert_PDF_To_OCR_PDF(pdf));
            Assert.Empty(Directory.GetFiles(Path.GetTempPath(), "*.png").Except(temp)); // keine Seitenbilder im Temp-Ordner

            // Both pages survive the rewrite.
            Assert.Equal(2, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).Pages.Count);
            Assert.Contains("Lieferschein", PdfText(File.ReadAllBytes(pdf)));
            // Die zweite Seite wieder als Bild: der Text steht ganz auf der Seite.
            var seiten = SautinSoft.Document.DocumentCore.Load(pdf).GetPaginator(new SautinSoft.Document.PaginatorOptions());
            string bild = Path.Combine(ordner, "zurueck.png");
            // Pages[1] is the second page. Rendering it at 150 dpi on white and running OCR on the
            // picture shows the text is still visible, not only present in the text layer.
            using (var skia = seiten.Pages[1].Rasterize(new SautinSoft.Document.ImageSaveOptions { DpiX = 150, DpiY = 150 }, SautinSoft.Document.Color.White))
            using (var fs = File.Create(bild))
                skia.Encode(fs, SkiaSharp.SKEncodedImageFormat.Png, 100);
            Assert.Contains("Lieferschein", MainForm.PDFGetText(bild));
        }

        [Fact]
        public void Bild_wird_zu_PDF_DOCX_und_Text()
        {
            string ordner = TestBasis.NeuerOrdner("ocr-png");
            string png = ZeichneBild(ordner, "beleg", "Rechnung Garten");

            // PDFGetText also takes an image path and returns the recognised text.
            Assert.Contains("Rechnung Garten", MainForm.PDFGetText(png));

            string pdf = Convert_PDF.Convert_PNG_To_OCR_PDF(png);
            // The PDF is written beside the PNG with the same base name.
            Assert.Equal(Path.Combine(ordner, "beleg.pdf"), pdf);
            Assert.Contains("Rechnung Garten", PdfText(File.ReadAllBytes(pdf)));
            using (var gelesen = UglyToad.PdfPig.PdfDocument.Open(File.ReadAllBytes(pdf)))
            {
                // Das ganze Bild steht auf der einen Seite.
                var seite = gelesen.GetPages().Single();
                // The one-point tolerance allows for rounding in the image bounds.
                Assert.True(seite.GetImages().Single().Bounds.Right <= seite.Width + 1);
            }

            // Works on raw image bytes and returns PDF bytes with a text layer.
            byte[] ocrPdf = Convert_PDF.PerformOCRTesseract(File.ReadAllBytes(png));
            Assert.Contains("Garten", PdfText(ocrPdf));
            // Ein Fehler der Erkennung (kein Bild) kommt mit seinem Grund zurück.
            byte[] keinBild = System.Text.Encoding.UTF8.GetBytes("kein Bild");
            // The expected reason is taken from the ArgumentException that Image.FromStream throws
            // for the same bytes, so the test does not hard-code a runtime- or language-dependent
            // message. Assert.Throws<Exception> accepts only exactly System.Exception, not a
            // subtype.
            string grund = Assert.Throws<System.ArgumentException>(() => Image.FromStream(new MemoryStream(keinBild))).Message;
            Assert.Equal("Error Tesseract: " + grund, Assert.Throws<System.Exception>(() => Convert_PDF.PerformOCRTesseract(keinBild)).Message);

            // Returns the path of the written DOCX file.
            string docx = Convert_PDF.PNG_To_OCR_DOCX(png);
            using (var word = WordprocessingDocument.Open(docx, false))
                Assert.Contains("Rechnung Garten", word.MainDocumentPart.Document.Body.InnerText);
        }
    }
}
