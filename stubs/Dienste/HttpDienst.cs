// Gemeinsamer Teil der Ersatz-Server über HTTP in stubs/Dienste: ein HttpListener auf 127.0.0.1, der
// jede Anfrage an Beantworten der abgeleiteten Klasse gibt.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Dienste
{
    public abstract class HttpDienst : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public int Port { get; }

        /// <summary>Port 0 wählt einen freien Port.</summary>
        protected HttpDienst(int port)
        {
            if (port == 0)
            {
                var frei = new TcpListener(IPAddress.Loopback, 0);
                frei.Start();
                port = ((IPEndPoint)frei.LocalEndpoint).Port;
                frei.Stop();
            }
            Port = port;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>Nimmt ab jetzt Anfragen an; die abgeleiteten Klassen rufen es am Ende ihres Konstruktors.</summary>
        protected void Starten()
        {
            listener.Start();
            new Thread(Annehmen) { IsBackground = true }.Start();
        }

        private void Annehmen()
        {
            while (listener.IsListening)
            {
                HttpListenerContext kontext;
                try { kontext = listener.GetContext(); }
                catch (Exception) { return; }
                try { Beantworten(kontext); }
                catch (Exception ex)
                {
                    try { Senden(kontext.Response, 500, "text/plain; charset=utf-8", ex.Message); }
                    catch (Exception) { kontext.Response.Abort(); }
                }
            }
        }

        protected abstract void Beantworten(HttpListenerContext kontext);

        protected static void Senden(HttpListenerResponse antwort, int status, string typ, string inhalt)
        {
            byte[] daten = Encoding.UTF8.GetBytes(inhalt);
            antwort.StatusCode = status;
            antwort.ContentType = typ;
            antwort.ContentLength64 = daten.Length;
            antwort.OutputStream.Write(daten, 0, daten.Length);
            antwort.Close();
        }

        public void Dispose() => listener.Close();
    }
}
