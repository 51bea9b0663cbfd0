/*
 * Turns PDFs and images into searchable OCR output, using Tesseract with English and German data
 * from the folder found by MyFunctions.Search_For_TessData_Files. Convert_PDF_To_OCR_PDF has
 * SautinSoft rasterise each page to a temporary PNG, OCRs every image and overwrites the input
 * PDF. Convert_PNG_To_OCR_PDF writes a searchable PDF next to an image. PerformOCRTesseract turns
 * image bytes into PDF bytes, and PNG_To_OCR_DOCX plugs it into SautinSoft's image loader as the
 * OCR callback to produce a DOCX. Tesseract's PDF renderer adds ".pdf" to the base name it
 * receives, which is why output paths carry an added ".pdf".
 */
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using SautinSoft.Document;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.CodeDom;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Tesseract;
using System.Data;

namespace Garlevex
{
    public static class Convert_PDF
    {
        /// <summary>
        /// Rasterises each page at 300 DPI and rebuilds the PDF from those images, each with its recognised text. The result
        /// overwrites InputFile, and the same path is returned.
        /// </summary>
        public static string Convert_PDF_To_OCR_PDF(string InputFile)
        {
            try
            {
                // Open the PDF
                var pdfDoc = PdfReader.Open(InputFile, PdfDocumentOpenMode.Import);
                // Load the PDF to do OCR
                SautinSoft.Document.DocumentCore.SetLicense("YOUR-LICENSE-KEY");
                // PdfSharp only supplies the page count, while SautinSoft loads the same file to
                // render the pages.
                var documentCore = SautinSoft.Document.DocumentCore.Load(InputFile);
                var paginator = documentCore.GetPaginator(new SautinSoft.Document.PaginatorOptions());

                var saveImageOptions = new ImageSaveOptions()
                {
                    DpiX = 300,
                    DpiY = 300,
                };

                // Get the PDF pages as images
                List<string> Pages_As_Images = new List<string>();
                // The loop bound comes from the PdfSharp import, but the images come from the
                // SautinSoft paginator, so both must see the same number of pages.
                for (int i = 0; i < pdfDoc.Pages.Count; i++)
                {
                    // A random name per page keeps the temporary images of concurrent or repeated
                    // runs from overwriting each other.
                    string outputFile = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".png");
                    var image = paginator.Pages[i].Rasterize(saveImageOptions, SautinSoft.Document.Color.White);
                    using (var imageStream = new FileStream(outputFile, FileMode.Create))
                    {
                        image.Encode(imageStream, SKEncodedImageFormat.Png, 100);
                    }
                    Pages_As_Images.Add(outputFile);
                }

                //Convert to text
                var strTessDataPath = MyFunctions.Search_For_TessData_Files();
                // Tesseract writes each page image with its recognised text over it into a new PDF (name + ".pdf")
                string ocrPdfFile = Path.GetTempFileName();
                using (var renderer = ResultRenderer.CreatePdfRenderer(ocrPdfFile, strTessDataPath, false))
                using (renderer.BeginDocument("Serachablepdf"))
                using (var engine = new TesseractEngine(strTessDataPath, "eng+deu", EngineMode.Default))
                {
                    foreach (var outputFile in Pages_As_Images)
                    {
                        using (var pix = Pix.LoadFromFile(outputFile))
                        {
                            // The pages were rasterised at 300 DPI: so each page keeps its size.
                            pix.XRes = pix.YRes = 300;
                            // The page result must be added to the renderer before it is disposed.
                            using (var page = engine.Process(pix))
                            {
                                renderer.AddPage(page);
                            }
                        }
                        // Each image is removed as soon as its page has been added.
                        File.Delete(outputFile);
                    }
                }

                // Save the final PDF
                File.Copy(ocrPdfFile + ".pdf", InputFile, true);
                File.Delete(ocrPdfFile + ".pdf");
                // GetTempFileName already created an empty file under the bare name, so that file
                // is removed as well as the renderer's ".pdf" output.
                File.Delete(ocrPdfFile);
                return InputFile;
            }
            catch (Exception ex)
            {
                // Failures are wrapped with the inner exception kept. A failure before the
                // File.Copy leaves InputFile unchanged.
                throw new Exception("Error while converting PDF to OCR PDF: " + ex.Message, ex);
            }
        }

        public static string Convert_PNG_To_OCR_PDF(string InputFile)
        {
            // The output sits next to the input, so "scan.png" becomes "scan.pdf".
            string strOutPut = FileSystem.GetFullPathWithoutExtension(InputFile) + ".pdf";
            try
            {
                var strTessDataPath = MyFunctions.Search_For_TessData_Files();
                // Without tessdata, nothing is written and "" is returned.
                if (strTessDataPath != "")
                {
                    // Tesseract writes the image with its recognised text over it to strOutPut (name + ".pdf"),
                    // the page as large as the image
                    using (var renderer = ResultRenderer.CreatePdfRenderer(FileSystem.GetFullPathWithoutExtension(InputFile), strTessDataPath, false))
                    using (renderer.BeginDocument("Serachablepdf"))
                    using (var engine = new TesseractEngine(strTessDataPath, "eng+deu", EngineMode.Default))
                    {
                        using (var pix = Pix.LoadFromFile(InputFile))
                        using (var page = engine.Process(pix))
                        {
                            renderer.AddPage(page);
                        }
                    }
                    return strOutPut;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                // Errors only reach the console, and the caller gets the same "" as when tessdata
                // is missing.
                Console.WriteLine(ex.Message);
                return "";
            }
        }

        public static byte[] PerformOCRTesseract(byte[] image)
        {
            var strTessDataPath = MyFunctions.Search_For_TessData_Files();

            // The temporary output goes into the tessdata folder under a random base name, and the
            // renderer writes it to that name plus ".pdf".
            var outputPdfFile = Path.Combine(strTessDataPath, Path.GetRandomFileName() + ".pdf");
            try
            {
                // The last argument asks Tesseract for a text-only PDF with no page image, unlike
                // the other methods, which pass false.
                using (var renderer = ResultRenderer.CreatePdfRenderer(outputPdfFile, strTessDataPath, true))
                {
                    using (renderer.BeginDocument("Serachablepdf"))
                    {
                        try
                        {
                            using (var engine = new TesseractEngine(strTessDataPath, "eng+deu", EngineMode.Default)) // Provide the path to your tessdata directory and the language code
                            {
                                engine.DefaultPageSegMode = PageSegMode.Auto;

                                using (var memoryStream = new MemoryStream(image))
                                {
                                    // The image is decoded once and walked frame by frame, so a
                                    // multi-page TIFF yields one PDF page per frame. Each frame is
                                    // re-encoded as PNG because Pix loads it from those bytes.
                                    using (var img = System.Drawing.Image.FromStream(memoryStream))
                                    for (var i = 0; i < img.GetFrameCount(FrameDimension.Page); i++)
                                    {
                                        img.SelectActiveFrame(FrameDimension.Page, i);
                                        using (MemoryStream pageMemoryStream = new MemoryStream())
                                        {
                                            img.Save(pageMemoryStream, System.Drawing.Imaging.ImageFormat.Png);
                                            byte[] pageBytes = pageMemoryStream.ToArray();
                                            using (var imgPg = Pix.LoadFromMemory(pageBytes))
                                            using (var page = engine.Process(imgPg, "Serachablepdf"))
                                            {
                                                renderer.AddPage(page);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            Console.WriteLine("Error: " + e.Message);
                            Console.WriteLine(e.ToString());
                            // Rethrown after logging, so the outer catch below turns it into the
                            // "Error Tesseract" exception.
                            throw;
                        }
                    }
                }

                // Tesseract's text layer is invisible, so ShowInvisibleText is needed for
                // SautinSoft to read it. Flow mode rebuilds it as flowing text instead of fixed
                // positions.
                var loadOptions = new PdfLoadOptions
                {
                    ShowInvisibleText = true,
                    PreserveEmbeddedFonts = PropertyState.False,
                    ConversionMode = PdfConversionMode.Flow
                };
                DocumentCore.SetLicense("YOUR-LICENSE-KEY");
                DocumentCore dc;
                using (var pdfStream = File.OpenRead(outputPdfFile + ".pdf"))
                {
                    dc = DocumentCore.Load(pdfStream, loadOptions);
                }
                byte[] output;
                using (var stream = new MemoryStream())
                {
                    var saveOptions = new PdfSaveOptions();
                    // These PDF bytes are what SautinSoft receives back when this method runs as
                    // the OCR callback of PNG_To_OCR_DOCX.
                    dc.Save(stream, saveOptions);
                    output = stream.ToArray();
                }

                return output;
            }
            catch (Exception ex)
            {
                Console.WriteLine();
                Console.WriteLine(@"Please be sure that you have Language data files (*.traineddata) in your folder ""tessdata""");
                Console.WriteLine(@"The Language data files can be download from here: https://github.com/tesseract-ocr/tessdata_fast");
                // Only the message of the original exception is carried into the new one.
                throw new Exception("Error Tesseract: " + ex.Message);
            }
            finally
            {
                // Runs on success and failure alike, so the temporary PDF never stays in the
                // tessdata folder.
                if (File.Exists(outputPdfFile + ".pdf"))
                    File.Delete(outputPdfFile + ".pdf");
            }
        }


        public static string PNG_To_OCR_DOCX(string InputFile)
        {
            try
            {
                var strTessDataPath = MyFunctions.Search_For_TessData_Files();
                if (strTessDataPath != "")
                {
                    // The output sits beside the input, so "scan.png" becomes "scan.docx".
                    string strOutPut = FileSystem.GetFullPathWithoutExtension(InputFile) + ".docx";

                    // OCRMode.Printing makes SautinSoft run OCR on the image, handing its bytes to
                    // PerformOCRTesseract and building the document from the PDF it returns.
                    ImageLoadOptions options = new ImageLoadOptions { OCROptions = { OCRMode = OCRMode.Printing, Method = PerformOCRTesseract } };
                    DocumentCore.SetLicense("YOUR-LICENSE-KEY");
                    DocumentCore dc = DocumentCore.Load(InputFile, options);

                    // Let's exract a whole image text.
                    foreach (var run in dc.GetChildElements(true, ElementType.Run).Cast<Run>())
                    {
                        run.CharacterFormat.FontColor = SautinSoft.Document.Color.Black;
                        run.CharacterFormat.Scaling = 100;
                        run.CharacterFormat.Spacing = 0;
                        run.CharacterFormat.Size = 12;
                    }
                    // Let's correct the page size and its margins
                    var section = dc.Sections[0];
                    section.PageSetup.PaperType = PaperType.A4;
                    section.PageSetup.Orientation = SautinSoft.Document.Orientation.Portrait;
                    // 5 mm converts to about 14.17 pt (5 / 25.4 × 72). Only the first section gets
                    // A4 portrait with these margins.
                    double margin = SautinSoft.Document.LengthUnitConverter.Convert(5, LengthUnit.Millimeter, LengthUnit.Point);
                    section.PageSetup.PageMargins = new PageMargins {Top = margin, Left = margin, Right = margin, Bottom = margin };


                    // Save the document to DOCX format.
                    dc.Save(strOutPut);
                    return strOutPut;
                }
                else
                {
                    // Without tessdata, nothing is written and "" is returned.
                    return "";
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                // Unlike Convert_PNG_To_OCR_PDF, failures are thrown with the inner exception
                // kept, not turned into "".
                throw new Exception("Error while converting PDF to OCR DOCX: " + ex.Message, ex);
            }

        }
    }
}
