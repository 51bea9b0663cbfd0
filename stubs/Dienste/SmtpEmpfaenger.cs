// Ersatz (Stand-in) für einen Mailserver: ein kleiner SMTP-Empfänger auf 127.0.0.1, der jede
// angenommene Nachricht als .eml-Datei in einen Ordner schreibt.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dienste
{
    /// <summary>
    /// Every accepted connection runs on its own background thread, and each line is answered by
    /// its first four letters. Apart from EHLO, AUTH, DATA and QUIT, every command gets 250 OK, so
    /// senders and recipients are never checked, unlike a real mail server. Dispose only stops the
    /// listener, which ends the accept loop; sessions already open keep running.
    /// </summary>
    public class SmtpEmpfaenger : IDisposable
    {
        private readonly TcpListener listener;
        private readonly string ordner;
        private int nummer;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        /// <summary>Startet den Empfänger; Port 0 wählt einen freien Port.</summary>
        public SmtpEmpfaenger(int port, string ordner)
        {
            this.ordner = ordner;
            Directory.CreateDirectory(ordner);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Annehmen) { IsBackground = true }.Start();
        }

        private void Annehmen()
        {
            while (true)
            {
                TcpClient client;
                try { client = listener.AcceptTcpClient(); }
                catch (Exception) { return; }
                new Thread(() => Sitzung(client)) { IsBackground = true }.Start();
            }
        }

        private void Sitzung(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            using (var leser = new StreamReader(stream, Encoding.ASCII))
            using (var schreiber = new StreamWriter(stream, Encoding.ASCII) { NewLine = "\r\n", AutoFlush = true })
            {
                schreiber.WriteLine("220 localhost SMTP bereit");
                string zeile;
                while ((zeile = leser.ReadLine()) != null)
                {
                    string befehl = zeile.Length >= 4 ? zeile.Substring(0, 4).ToUpperInvariant() : zeile.ToUpperInvariant();
                    switch (befehl)
                    {
                        case "EHLO":
                            schreiber.WriteLine("250-localhost");
                            schreiber.WriteLine("250 AUTH PLAIN LOGIN");
                            break;
                        case "AUTH":
                            // Jede Anmeldung wird angenommen; LOGIN fragt Benutzer und Passwort ab.
                            if (zeile.ToUpperInvariant().StartsWith("AUTH LOGIN"))
                            {
                                if (zeile.Trim().Length <= "AUTH LOGIN".Length) { schreiber.WriteLine("334 VXNlcm5hbWU6"); leser.ReadLine(); }
                                schreiber.WriteLine("334 UGFzc3dvcmQ6");
                                leser.ReadLine();
                            }
                            schreiber.WriteLine("235 Angemeldet");
                            break;
                        case "DATA":
                            schreiber.WriteLine("354 Ende mit <CRLF>.<CRLF>");
                            var inhalt = new StringBuilder();
                            while ((zeile = leser.ReadLine()) != null && zeile != ".")
                                inhalt.Append(zeile.StartsWith("..") ? zeile.Substring(1) : zeile).Append("\r\n");
                            string datei = Path.Combine(ordner, Interlocked.Increment(ref nummer) + "_" + DateTime.Now.Ticks + ".eml");
                            File.WriteAllText(datei, inhalt.ToString());
                            schreiber.WriteLine("250 Angenommen");
                            break;
                        case "QUIT":
                            schreiber.WriteLine("221 Tschüss");
                            return;
                        default: // HELO, MAIL, RCPT, RSET, NOOP
                            schreiber.WriteLine("250 OK");
                            break;
                    }
                }
            }
        }

        public void Dispose() => listener.Stop();
    }
}
