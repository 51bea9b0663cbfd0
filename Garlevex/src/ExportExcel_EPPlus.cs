using System;
using System.IO;
using System.Net;

namespace Garlevex
{
    /// <summary>Excel-Importe (EPPlus) und die Bilder des Shops.</summary>
    public static partial class ExportExcel_EPPlus
    {
        /// <summary>
        /// Die Adresse eines lokalen Bildes im Shop ([Extra] BildUrl): mit relativ = true samt Unterordnern unter
        /// [Extra] LokalDirectory, sonst nur mit dem Dateinamen.
        /// </summary>
        public static string GetImageUrl(string Bild, bool relativ)
        {
            string basis = MyFunctions.AddSlash(MyFunctions.Get_InI("Extra", "BildUrl", "", ""));
            string lokal = MyFunctions.Get_InI("Extra", "LokalDirectory", "", "").Replace('\\', '/').TrimEnd('/');
            string pfad = Bild.Replace('\\', '/');
            if (relativ && lokal != "" && pfad.StartsWith(lokal + "/", StringComparison.OrdinalIgnoreCase))
                pfad = pfad.Substring(lokal.Length + 1);
            else
                pfad = Path.GetFileName(pfad);
            return basis + string.Join("/", Array.ConvertAll(pfad.Split('/'), Uri.EscapeDataString));
        }

        /// <summary>true, wenn die Adresse mit Erfolg antwortet.</summary>
        public static bool UrlExists(string url)
        {
            if (string.IsNullOrEmpty(url)) return false;
            try
            {
                var anfrage = (HttpWebRequest)WebRequest.Create(url);
                anfrage.Method = "HEAD";
                anfrage.Timeout = 10000;
                using (var antwort = (HttpWebResponse)anfrage.GetResponse())
                    return (int)antwort.StatusCode < 400;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static void DownloadFile(string url, string ziel)
        {
            using (var client = new WebClient()) client.DownloadFile(url, ziel);
        }
    }
}
