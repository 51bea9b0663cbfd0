using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Garlevex
{
    /// <summary>Lädt Dateien und Ordner per FTP hoch; fehlende Ordner auf dem Server werden angelegt.</summary>
    public class FtpUploader
    {
        private readonly string server;
        private readonly NetworkCredential anmeldung;
        private readonly string remoteDirectory;

        /// <param name="server">Host, Host:Port oder ftp://Host:Port</param>
        /// <param name="remoteDirectory">Basisordner auf dem Server, dem die Pfade der Uploads angehängt werden</param>
        public FtpUploader(string server, string username, string password, string remoteDirectory)
        {
            this.server = (server.StartsWith("ftp://", StringComparison.OrdinalIgnoreCase) ? server : "ftp://" + server).TrimEnd('/');
            anmeldung = new NetworkCredential(username, password);
            this.remoteDirectory = (remoteDirectory ?? "").Replace('\\', '/').Trim('/');
        }

        private string Uri(string pfad)
        {
            string voll = (remoteDirectory + "/" + pfad.Replace('\\', '/').Trim('/')).Trim('/');
            return server + "/" + voll;
        }

        private FtpWebRequest Anfrage(string uri, string methode)
        {
            var anfrage = (FtpWebRequest)WebRequest.Create(uri);
            anfrage.Method = methode;
            anfrage.Credentials = anmeldung;
            anfrage.UsePassive = true;
            anfrage.UseBinary = true;
            anfrage.KeepAlive = false;
            anfrage.Timeout = 30000;
            return anfrage;
        }

        /// <summary>true, wenn die Anmeldung klappt und der Basisordner gelistet werden kann.</summary>
        public bool TestConnection()
        {
            try
            {
                using (Anfrage(Uri("") + "/", WebRequestMethods.Ftp.ListDirectory).GetResponse()) return true;
            }
            catch (WebException ex)
            {
                MyFunctions.LogError(ex.Message, "FtpUploader.TestConnection");
                return false;
            }
        }

        /// <summary>Legt die Ordner des Pfades an, die es noch nicht gibt.</summary>
        private void OrdnerAnlegen(string ordnerPfad)
        {
            string bisher = "";
            foreach (string teil in ordnerPfad.Replace('\\', '/').Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                bisher += "/" + teil;
                try
                {
                    using (Anfrage(server + bisher, WebRequestMethods.Ftp.MakeDirectory).GetResponse()) { }
                }
                catch (WebException)
                {
                    // Den Ordner gibt es schon.
                }
            }
        }

        /// <summary>Lädt die Datei nach remotePath (relativ zum Basisordner) hoch und legt die Ordner dafür an.</summary>
        public bool UploadSingleFileWithDirectories(string filePath, string remotePath)
        {
            try
            {
                string ziel = Uri(remotePath);
                OrdnerAnlegen(ziel.Substring(server.Length, ziel.LastIndexOf('/') - server.Length));
                FtpWebRequest anfrage = Anfrage(ziel, WebRequestMethods.Ftp.UploadFile);
                using (FileStream datei = File.OpenRead(filePath))
                using (Stream strom = anfrage.GetRequestStream())
                    datei.CopyTo(strom);
                using (anfrage.GetResponse()) { }
                return true;
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(filePath + ": " + ex.Message, "FtpUploader.UploadSingleFileWithDirectories");
                return false;
            }
        }

        /// <summary>Lädt den Ordner mit allen Unterordnern nach remoteDirectoryPath hoch; hält an, wenn shutdownEvent gesetzt ist.</summary>
        public void UploadDirectory(string localDirectoryPath, string remoteDirectoryPath, ManualResetEvent shutdownEvent)
        {
            foreach (string datei in Directory.GetFiles(localDirectoryPath, "*", SearchOption.AllDirectories))
            {
                if (shutdownEvent?.WaitOne(0) == true) return;
                string relativ = datei.Substring(localDirectoryPath.TrimEnd('/', '\\').Length).Replace('\\', '/');
                if (UploadSingleFileWithDirectories(datei, remoteDirectoryPath.TrimEnd('/') + relativ))
                    MyFunctions.AddPurMessage("Hochgeladen: " + datei);
            }
        }
    }
}
