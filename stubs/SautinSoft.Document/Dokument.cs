// Ersatz (Stand-in) für SautinSoft.Document, das keine Registry hier anbietet: ein Dokument aus
// Abschnitten, Absätzen und Textläufen. PDF-Seiten rastert Debians pdftocairo (poppler-utils) in
// SkiaSharp-Bitmaps, den Text eines PDF liest PdfPig, PDF schreibt PdfPig, .docx DocumentFormat.OpenXml.
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.DocumentLayoutAnalysis.WordExtractor;
using UglyToad.PdfPig.Writer;
using W = DocumentFormat.OpenXml.Wordprocessing;

namespace SautinSoft.Document
{
    /// <summary>
    /// Loading keeps the PDF or image bytes for drawing pages and turns the text into one Section
    /// of Paragraphs, each holding one Run per text line. GetPaginator gives one DocumentPage per
    /// page number, and Rasterize renders that page from the stored PDF or decodes the stored
    /// image. Both Save methods write the current Runs anew, as PDF or as .docx.
    /// </summary>
    public abstract class Element
    {
        internal readonly List<Element> Inhalt = new List<Element>();
        public abstract ElementType ElementType { get; }
    }

    public class Section : Element
    {
        public override ElementType ElementType => ElementType.Section;
        public PageSetup PageSetup { get; } = new PageSetup();
    }

    public class Paragraph : Element
    {
        public override ElementType ElementType => ElementType.Paragraph;
    }

    public class Run : Element
    {
        internal Run(string text) { Text = text; }
        public override ElementType ElementType => ElementType.Run;
        public string Text { get; set; }
        public CharacterFormat CharacterFormat { get; } = new CharacterFormat();
    }

    public class DocumentPage
    {
        readonly DocumentCore dokument;
        readonly int nummer;
        internal DocumentPage(DocumentCore dokument, int nummer) { this.dokument = dokument; this.nummer = nummer; }

        /// <summary>Die Seite mit der verlangten Auflösung auf dem Hintergrund; ein Bild bleibt in seiner Größe.</summary>
        public SKBitmap Rasterize(ImageSaveOptions options, Color background)
        {
            byte[] png = dokument.Pdf == null ? dokument.Bild : DocumentCore.Pdftocairo(dokument.Pdf,
                string.Format(CultureInfo.InvariantCulture, "-png -transp -singlefile -rx {0} -ry {1} -f {2} -l {2} - -", options.DpiX, options.DpiY, nummer));
            using (var seite = SKBitmap.Decode(png))
            {
                var bild = new SKBitmap(seite.Width, seite.Height);
                using (var leinwand = new SKCanvas(bild))
                {
                    leinwand.Clear(new SKColor(background.R, background.G, background.B));
                    leinwand.DrawBitmap(seite, 0, 0);
                }
                return bild;
            }
        }
    }

    public class DocumentPaginator
    {
        public IList<DocumentPage> Pages { get; } = new List<DocumentPage>();
    }

    public class DocumentCore
    {
        internal byte[] Pdf, Bild;
        int seiten;
        public IList<Section> Sections { get; } = new List<Section> { new Section() };

        /// <summary>Lizenzschlüssel braucht der Ersatz nicht; der Aufruf ändert nichts.</summary>
        public static void SetLicense(string key) { }

        /// <summary>Ein PDF mit seinem Text oder ein Bild (PNG, JPEG, BMP, GIF, WebP) als eine Seite ohne Text.</summary>
        public static DocumentCore Load(string path)
        {
            // Input that is neither a PDF nor a decodable image throws NotSupportedException,
            // whereas the library also loads formats such as DOCX, RTF and HTML.
            byte[] daten = File.ReadAllBytes(path);
            if (IstPdf(daten))
                return LadePdf(daten, false);
            using (var bild = SKBitmap.Decode(daten))
                if (bild == null)
                    throw new NotSupportedException("Kein PDF und kein lesbares Bild: " + path);
            return new DocumentCore { Bild = daten, seiten = 1 };
        }

        public static DocumentCore Load(Stream stream, PdfLoadOptions options)
        {
            var puffer = new MemoryStream();
            stream.CopyTo(puffer);
            return LadePdf(puffer.ToArray(), options.ShowInvisibleText);
        }

        /// <summary>Das Bild geht an OCROptions.Method; aus dessen PDF wird der (auch unsichtbare) Text gelesen.</summary>
        public static DocumentCore Load(string path, ImageLoadOptions options)
        {
            byte[] bild = File.ReadAllBytes(path);
            var dc = LadePdf(options.OCROptions.Method(bild), true);
            dc.Pdf = null;
            dc.Bild = bild;
            dc.seiten = 1;
            return dc;
        }

        static bool IstPdf(byte[] daten) => daten.Length > 4 && daten[0] == '%' && daten[1] == 'P' && daten[2] == 'D' && daten[3] == 'F';

        static DocumentCore LadePdf(byte[] pdf, bool unsichtbarenTextZeigen)
        {
            var dc = new DocumentCore { Pdf = pdf };
            using (var pdfDok = UglyToad.PdfPig.PdfDocument.Open(pdf))
            {
                dc.seiten = pdfDok.NumberOfPages;
                var erste = pdfDok.GetPage(1);
                (dc.Sections[0].PageSetup.Breite, dc.Sections[0].PageSetup.Hoehe) = (erste.Width, erste.Height);
                foreach (var seite in pdfDok.GetPages())
                {
                    var buchstaben = seite.Letters.Where(b => unsichtbarenTextZeigen || b.RenderingMode != TextRenderingMode.Neither).ToList();
                    // Zeilen: Wörter mit fast gleicher Grundlinie, von oben nach unten, darin von links nach rechts
                    var zeilen = new List<List<UglyToad.PdfPig.Content.Word>>();
                    foreach (var wort in NearestNeighbourWordExtractor.Instance.GetWords(buchstaben).OrderByDescending(w => w.BoundingBox.Bottom))
                    {
                        var letzte = zeilen.LastOrDefault();
                        if (letzte != null && letzte[0].BoundingBox.Bottom - wort.BoundingBox.Bottom < letzte[0].BoundingBox.Height / 2)
                            letzte.Add(wort);
                        else
                            zeilen.Add(new List<UglyToad.PdfPig.Content.Word> { wort });
                    }
                    foreach (var zeile in zeilen)
                    {
                        var woerter = zeile.Where(w => !string.IsNullOrWhiteSpace(w.Text)).OrderBy(w => w.BoundingBox.Left).ToList();
                        if (woerter.Count == 0)
                            continue;
                        // Only the text and the rounded mean letter size of a line survive; the
                        // fonts, colors and layout of the PDF are lost, unlike in the library.
                        var run = new Run(string.Join(" ", woerter.Select(w => w.Text.Trim())));
                        run.CharacterFormat.Size = Math.Round(woerter.SelectMany(w => w.Letters).Average(b => b.PointSize));
                        var absatz = new Paragraph();
                        absatz.Inhalt.Add(run);
                        dc.Sections[0].Inhalt.Add(absatz);
                    }
                }
            }
            return dc;
        }

        internal static byte[] Pdftocairo(byte[] pdf, string argumente)
        {
            var start = new ProcessStartInfo("pdftocairo", argumente)
            {
                UseShellExecute = false, RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true
            };
            using (var prozess = Process.Start(start))
            {
                var schreiben = Task.Run(() => { prozess.StandardInput.BaseStream.Write(pdf, 0, pdf.Length); prozess.StandardInput.Close(); });
                var fehler = prozess.StandardError.ReadToEndAsync();
                var ausgabe = new MemoryStream();
                prozess.StandardOutput.BaseStream.CopyTo(ausgabe);
                prozess.WaitForExit();
                try { schreiben.Wait(); } catch (AggregateException) { }
                if (prozess.ExitCode != 0)
                    throw new InvalidOperationException("pdftocairo " + argumente + ": " + fehler.Result.Trim());
                return ausgabe.ToArray();
            }
        }

        public DocumentPaginator GetPaginator(PaginatorOptions options)
        {
            // Pages follow the loaded file, not the current elements, so edited Runs never show
            // when a page is rasterized, whereas the library lays out the document's content.
            // options is not read.
            var paginator = new DocumentPaginator();
            for (int i = 1; i <= seiten; i++)
                paginator.Pages.Add(new DocumentPage(this, i));
            return paginator;
        }

        public IEnumerable<Element> GetChildElements(bool deep, params ElementType[] types) =>
            Nachfahren(Sections, deep).Where(e => types.Length == 0 || types.Contains(e.ElementType));

        static IEnumerable<Element> Nachfahren(IEnumerable<Element> elemente, bool tief) =>
            elemente.SelectMany(e => tief ? new[] { e }.Concat(Nachfahren(e.Inhalt, true)) : new[] { e });

        IEnumerable<IEnumerable<Run>> Absaetze => Sections.SelectMany(s => s.Inhalt).Select(a => a.Inhalt.OfType<Run>());

        /// <summary>Schreibt den Text sichtbar als PDF: Seite und Ränder aus Sections[0], Zeilen umbrochen an Wortgrenzen.</summary>
        public void Save(Stream stream, PdfSaveOptions options)
        {
            // options is not read, although the library applies its settings. The layout uses only
            // Sections[0], one fixed font, and each run's Size and FontColor.
            var setup = Sections[0].PageSetup;
            var rand = setup.PageMargins;
            var builder = new PdfDocumentBuilder();
            // Eine Unicode-Schrift aus Debian (fonts-dejavu-core), damit Umlaute geschrieben werden können
            var schrift = builder.AddTrueTypeFont(File.ReadAllBytes("/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf"));
            PdfPageBuilder seite = null;
            double x = 0, y = 0, hoehe = 0;
            foreach (var absatz in Absaetze)
            {
                var woerter = absatz.SelectMany(r => r.Text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(t => (r, t))).ToList();
                hoehe = (woerter.Count == 0 ? 12 : woerter.Max(w => w.r.CharacterFormat.Size)) * 1.2;
                NeueZeile();
                foreach (var (run, text) in woerter)
                {
                    var format = run.CharacterFormat;
                    double breite = seite.MeasureText(text + " ", format.Size, new PdfPoint(0, 0), schrift).Last().EndBaseLine.X;
                    if (x > rand.Left && x + breite > setup.Breite - rand.Right)
                        NeueZeile();
                    seite.SetTextAndFillColor(format.FontColor.R, format.FontColor.G, format.FontColor.B);
                    seite.AddText(text, format.Size, new PdfPoint(x, y), schrift);
                    x += breite;
                }
            }
            if (seite == null)
                builder.AddPage(setup.Breite, setup.Hoehe);
            byte[] pdf = builder.Build();
            stream.Write(pdf, 0, pdf.Length);


            void NeueZeile()
            {
                x = rand.Left;
                y -= hoehe;
                if (seite == null || y < rand.Bottom)
                {
                    seite = builder.AddPage(setup.Breite, setup.Hoehe);
                    y = setup.Hoehe - rand.Top - hoehe;
                }
            }
        }

        /// <summary>Speichert nach der Endung: .pdf als PDF, sonst als Word-Datei (.docx).</summary>
        public void Save(string path)
        {
            // Every extension other than .pdf gets .docx content, whereas the library picks the
            // format, such as RTF or HTML, from the extension.
            if (Path.GetExtension(path).Equals(".pdf", StringComparison.OrdinalIgnoreCase))
            {
                using (var datei = File.Create(path))
                    Save(datei, new PdfSaveOptions());
                return;
            }
            var setup = Sections[0].PageSetup;
            var rand = setup.PageMargins;
            var body = new W.Body();
            foreach (var absatz in Absaetze)
                body.Append(new W.Paragraph(absatz.Select(r => new W.Run(
                    new W.RunProperties(
                        new W.Color { Val = $"{r.CharacterFormat.FontColor.R:X2}{r.CharacterFormat.FontColor.G:X2}{r.CharacterFormat.FontColor.B:X2}" },
                        new W.Spacing { Val = (int)Math.Round(r.CharacterFormat.Spacing * 20) },
                        new W.CharacterScale { Val = (int)Math.Round(r.CharacterFormat.Scaling) },
                        new W.FontSize { Val = ((int)Math.Round(r.CharacterFormat.Size * 2)).ToString() }),
                    new W.Text(r.Text) { Space = DocumentFormat.OpenXml.SpaceProcessingModeValues.Preserve }))));
            // Maße in Word in Zwanzigstel Punkt
            body.Append(new W.SectionProperties(
                new W.PageSize
                {
                    Width = (uint)Math.Round(setup.Breite * 20), Height = (uint)Math.Round(setup.Hoehe * 20),
                    Orient = setup.Orientation == Orientation.Portrait ? W.PageOrientationValues.Portrait : W.PageOrientationValues.Landscape
                },
                new W.PageMargin
                {
                    Top = (int)Math.Round(rand.Top * 20), Bottom = (int)Math.Round(rand.Bottom * 20),
                    Left = (uint)Math.Round(rand.Left * 20), Right = (uint)Math.Round(rand.Right * 20)
                }));
            using (var docx = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Create(path, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
            {
                docx.AddMainDocumentPart().Document = new W.Document(body);
            }
        }
    }
}
