// Ersatz (Stand-in) für die Seriennummern-Schnittstelle des WordPress-Shops ([PRIVEMEX-Wordpress] URL,
// Pfad /wp-json/privemex/v1/serial): ein kleiner HTTP-Server auf 127.0.0.1 (HttpListener).
// POST {"serial", "artikelnummer", "bezeichnung"} merkt sich die Seriennummer, GET ?serial=... beantwortet
// die Prüfung aus den gemerkten Nummern (found, serial, status, remaining_slots, artikelnummer, bezeichnung);
// Fehler kommen als {"error", "serial"}. Jede Anfrage braucht Basic-Auth mit dem Benutzer und dem Passwort,
// mit denen der Ersatz gestartet wurde.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;

namespace Dienste
{
    /// <summary>
    /// Serial numbers live only in this instance's memory, keyed by their exact text. Each request
    /// is checked in order: an Authorization header that differs from the precomputed Basic value
    /// gives 401, a path other than Pfad (a trailing slash is allowed) gives 404, then GET looks
    /// up, POST adds and other methods give 405. An unknown serial still answers 200 with found
    /// false; posting a known serial keeps the first entry and answers 200, while a new one gets
    /// 201.
    /// </summary>
    public class WordpressSeriennummern : HttpDienst
    {
        public const string Pfad = "/wp-json/privemex/v1/serial";

        [DataContract]
        private class Eintrag
        {
            [DataMember] public bool found;
            [DataMember] public string serial;
            [DataMember] public string status;
            [DataMember] public int remaining_slots;
            [DataMember] public string artikelnummer;
            [DataMember] public string bezeichnung;
        }

        [DataContract]
        private class Fehler
        {
            [DataMember] public string error;
            [DataMember] public string serial;
        }

        private readonly string anmeldung;
        private readonly ConcurrentDictionary<string, Eintrag> nummern = new ConcurrentDictionary<string, Eintrag>();

        public string Url => "http://127.0.0.1:" + Port;

        /// <summary>Startet den Ersatz; Port 0 wählt einen freien Port.</summary>
        public WordpressSeriennummern(int port, string benutzer, string passwort) : base(port)
        {
            anmeldung = "Basic " + Convert.ToBase64String(Encoding.UTF8.GetBytes(benutzer + ":" + passwort));
            Starten();
        }

        protected override void Beantworten(HttpListenerContext kontext)
        {
            HttpListenerRequest anfrage = kontext.Request;
            HttpListenerResponse antwort = kontext.Response;
            if (anfrage.Headers["Authorization"] != anmeldung)
            {
                Senden(antwort, 401, new Fehler { error = "Anmeldung fehlgeschlagen" });
                return;
            }
            if (anfrage.Url.AbsolutePath.TrimEnd('/') != Pfad)
            {
                Senden(antwort, 404, new Fehler { error = "Unbekannter Pfad " + anfrage.Url.AbsolutePath });
                return;
            }
            if (anfrage.HttpMethod == "GET")
            {
                string serial = anfrage.QueryString["serial"];
                if (string.IsNullOrEmpty(serial))
                    Senden(antwort, 400, new Fehler { error = "Seriennummer fehlt" });
                else if (nummern.TryGetValue(serial, out Eintrag eintrag))
                    Senden(antwort, 200, eintrag);
                else
                    Senden(antwort, 200, new Eintrag { found = false, serial = serial, status = "unbekannt" });
            }
            else if (anfrage.HttpMethod == "POST")
            {
                Eintrag neu;
                try
                {
                    neu = (Eintrag)new DataContractJsonSerializer(typeof(Eintrag)).ReadObject(anfrage.InputStream);
                }
                catch (SerializationException)
                {
                    Senden(antwort, 400, new Fehler { error = "Ungültiges JSON" });
                    return;
                }
                if (string.IsNullOrWhiteSpace(neu?.serial))
                {
                    Senden(antwort, 400, new Fehler { error = "Seriennummer fehlt" });
                    return;
                }
                // Eine schon bekannte Nummer bleibt wie sie ist (der Export schickt bei jedem Lauf alle).
                bool angelegt = false;
                Eintrag eintrag = nummern.GetOrAdd(neu.serial, s =>
                {
                    angelegt = true;
                    return new Eintrag { found = true, serial = s, status = "registriert", remaining_slots = 1, artikelnummer = neu.artikelnummer ?? "", bezeichnung = neu.bezeichnung ?? "" };
                });
                Senden(antwort, angelegt ? 201 : 200, eintrag);
            }
            else
            {
                Senden(antwort, 405, new Fehler { error = "Methode nicht erlaubt" });
            }
        }

        private static void Senden(HttpListenerResponse antwort, int status, object inhalt)
        {
            var puffer = new MemoryStream();
            new DataContractJsonSerializer(inhalt.GetType()).WriteObject(puffer, inhalt);
            Senden(antwort, status, "application/json; charset=utf-8", Encoding.UTF8.GetString(puffer.ToArray()));
        }
    }
}
