using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OfficeOpenXml;

namespace Garlevex
{
    public static partial class ExportExcel_EPPlus
    {
        /// <summary>
        /// Liest eine Preisliste (.xlsx, erstes Blatt, Kopfzeile in Zeile 1) und schreibt die Preise mit
        /// AFS.Update_AFS_Artikel_Preise: Artikelnummer in Spalte C, EK in M, VK1 in L, VK2 in E, VK3 in F,
        /// VK4 in G, Kosten in P. Nicht gefundene Artikelnummern stehen danach in MissingFile().
        /// Gibt die Zahl der geänderten Artikel zurück; progress erhält den Fortschritt in Prozent.
        /// </summary>
        public static int Import_PreisListe(string filePath, Action<int> progress)
        {
            return Import_Liste(filePath, progress, (id, zeile) => AFS.Update_AFS_Artikel_Preise(id,
                zeile(13), zeile(12), zeile(5), zeile(6), zeile(7), zeile(16), true));
        }

        /// <summary>
        /// Wie Import_PreisListe, für die Sonderliste (Fegime) mit AFS.Update_AFS_Artikel_Fegime:
        /// Artikelnummer in Spalte C, Hersteller in D, EAN-Nummer in E, Bruttogewicht in F, Nettogewicht in G.
        /// </summary>
        public static int Import_Fegime_PreisListe(string filePath, Action<int> progress)
        {
            return Import_Liste(filePath, progress, (id, zeile) => AFS.Update_AFS_Artikel_Fegime(id,
                zeile(4), zeile(5), zeile(6), zeile(7)));
        }

        /// <summary>Die Datei für nicht gefundene Artikel: C:\Temp\missing.txt, sonst missing.txt im Temp-Ordner.</summary>
        public static string MissingFile()
        {
            return Directory.Exists(@"C:\Temp") ? Path.Combine(@"C:\Temp", "missing.txt") : Path.Combine(Path.GetTempPath(), "missing.txt");
        }

        // Geht die Zeilen ab 2 durch; update erhält die Artikel-ID und den Zugriff auf die Zellen der Zeile (Spalte 1 = A).
        private static int Import_Liste(string filePath, Action<int> progress, Func<string, Func<int, string>, bool> update)
        {
            int count = 0;
            var missing = new List<string>();
            using (var package = new ExcelPackage(new FileInfo(filePath)))
            {
                ExcelWorksheet blatt = package.Workbook.Worksheets[1];
                int letzte = blatt.Dimension?.End.Row ?? 0;
                for (int row = 2; row <= letzte; row++)
                {
                    string Artikelnummer = Zelle(blatt, row, 3);
                    if (Artikelnummer != "")
                    {
                        string ids = AFS.Get_ArtikelID(Artikelnummer);
                        if (ids == "")
                        {
                            missing.Add(Artikelnummer);
                        }
                        foreach (string id in ids.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            if (update(id, spalte => Zelle(blatt, row, spalte)))
                            {
                                count++;
                            }
                        }
                    }
                    progress?.Invoke((row - 1) * 100 / (letzte - 1));
                }
            }
            File.WriteAllLines(MissingFile(), missing);
            return count;
        }

        // Zahlen kommen als Text in der Kultur des Rechners, so wie IsNumeric/Convert.ToDouble sie lesen.
        private static string Zelle(ExcelWorksheet blatt, int row, int spalte)
        {
            return Convert.ToString(blatt.Cells[row, spalte].Value, CultureInfo.CurrentCulture)?.Trim() ?? "";
        }
    }
}
