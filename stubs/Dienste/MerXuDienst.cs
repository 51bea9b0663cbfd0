// Ersatz (Stand-in) für die Web-Schnittstelle des Marktplatzes merXu: ein kleiner HTTP-Server auf 127.0.0.1,
// der Produkte und ihre Angebote aus einer JSON-Datei hält, die er beim Start liest:
//   [ { "id": "...", "sku": "<Artikelnummer>", "ean": "...", "name": "...", "category": "...",
//       "offers": [ { "seller": "...", "price": 12.5 } ] } ]
// GET /products liefert sie als JSON-Liste, mit ?sku=... gefiltert. Jede Anfrage braucht den
// Schlüssel als "Authorization: Bearer <Schlüssel>", sonst 401.
using System;
using System.IO;
using System.Linq;
using System.Net;
using Newtonsoft.Json.Linq;

namespace Dienste
{
    public class MerXuDienst : HttpDienst
    {
        private readonly JArray produkte;
        private readonly string schluessel;

        public string Url => "http://127.0.0.1:" + Port + "/";

        /// <summary>Startet den Dienst mit den Produkten aus datei; Port 0 wählt einen freien Port.</summary>
        public MerXuDienst(int port, string datei, string schluessel) : base(port)
        {
            produkte = JArray.Parse(File.ReadAllText(datei));
            this.schluessel = schluessel;
            Starten();
        }

        protected override void Beantworten(HttpListenerContext kontext)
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
                string sku = anfrage.QueryString["sku"];
                antwort = new JArray(produkte.Where(p => sku == null || (string)p["sku"] == sku));
            }
            else
            {
                kontext.Response.StatusCode = 404;
                antwort = new JObject { ["error"] = "Unbekannt: " + anfrage.HttpMethod + " " + anfrage.Url.AbsolutePath };
            }
            Senden(kontext.Response, kontext.Response.StatusCode, "application/json; charset=utf-8", antwort.ToString());
        }

    }
}
