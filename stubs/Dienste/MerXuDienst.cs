// Ersatz (Stand-in) für die Web-Schnittstelle des Marktplatzes merXu: ein kleiner HTTP-Server auf 127.0.0.1,
// der Produkte und ihre Angebote aus einer JSON-Datei hält, die er beim Start liest:
//   [ { "id": "...", "sku": "<Artikelnummer>", "ean": "...", "name": "...", "category": "...",
//       "offers": [ { "seller": "...", "price": 12.5 } ] } ]
// GET /products liefert sie als JSON-Liste, mit ?sku=...&ean=... gefiltert. Jede Anfrage braucht den
// Schlüssel als "Authorization: Bearer <Schlüssel>", sonst 401.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace Dienste
{
    public class MerXuDienst : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly JArray produkte;
        private readonly string schluessel;

        public int Port { get; }
        public string Url => "http://127.0.0.1:" + Port + "/";

        /// <summary>Startet den Dienst mit den Produkten aus datei; Port 0 wählt einen freien Port.</summary>
        public MerXuDienst(int port, string datei, string schluessel)
        {
            produkte = JArray.Parse(File.ReadAllText(datei));
            this.schluessel = schluessel;
            if (port == 0)
            {
                var frei = new TcpListener(IPAddress.Loopback, 0);
                frei.Start();
                port = ((IPEndPoint)frei.LocalEndpoint).Port;
                frei.Stop();
            }
            Port = port;
            listener.Prefixes.Add(Url);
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
                catch (Exception) { kontext.Response.Abort(); }
            }
        }

        private void Beantworten(HttpListenerContext kontext)
        {
            HttpListenerRequest anfrage = kontext.Request;
            JToken antwort;
            if (anfrage.Headers["Authorization"] != "Bearer " + schluessel)
            {
                kontext.Response.StatusCode = 401;
                antwort = new JObject { ["error"] = "Schlüssel fehlt oder ist falsch" };
            }
            else if (anfrage.HttpMethod == "GET" && anfrage.Url.AbsolutePath.TrimEnd('/') == "/products")
            {
                string sku = anfrage.QueryString["sku"], ean = anfrage.QueryString["ean"];
                antwort = new JArray(produkte.Where(p => (sku == null || (string)p["sku"] == sku) && (ean == null || (string)p["ean"] == ean)));
            }
            else
            {
                kontext.Response.StatusCode = 404;
                antwort = new JObject { ["error"] = "Unbekannt: " + anfrage.HttpMethod + " " + anfrage.Url.AbsolutePath };
            }
            byte[] inhalt = Encoding.UTF8.GetBytes(antwort.ToString());
            kontext.Response.ContentType = "application/json; charset=utf-8";
            kontext.Response.ContentLength64 = inhalt.Length;
            kontext.Response.OutputStream.Write(inhalt, 0, inhalt.Length);
            kontext.Response.Close();
        }

        public void Dispose() => listener.Close();
    }
}
