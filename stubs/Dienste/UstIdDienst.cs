// Ersatz (Stand-in) für den Bestätigungsdienst für USt-IdNrn, der hier nicht zu haben ist: ein kleiner
// HTTP-Server auf 127.0.0.1, der die GET-Anfrage von AFS.ErstellenURL (UstId_1, UstId_2, Firmenname, Ort,
// PLZ, Strasse, Druck) prüft und wie AFS.ExtrahiereErrorCode es liest antwortet: je Angabe ein param mit
// zwei string-Werten, Name und Wert. Gültig sind nur die Nummern seines Registers (Zeilen
// "Nummer;Name;Ort;PLZ;Strasse"); die Ergebniscodes sind die, die AFS.AuswertenErrorCode kennt.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;

namespace Dienste
{
    public class UstIdDienst : HttpDienst
    {
        // Der Aufbau der USt-IdNr je Mitgliedstaat (ohne Prüfziffern), nach dem Länderkennzeichen.
        private static readonly Dictionary<string, string> Aufbau = new Dictionary<string, string>
        {
            { "AT", @"U\d{8}" }, { "BE", @"[01]\d{9}" }, { "BG", @"\d{9,10}" }, { "CY", @"\d{8}[A-Z]" },
            { "CZ", @"\d{8,10}" }, { "DE", @"\d{9}" }, { "DK", @"\d{8}" }, { "EE", @"\d{9}" }, { "EL", @"\d{9}" },
            { "ES", @"[A-Z0-9]\d{7}[A-Z0-9]" }, { "FI", @"\d{8}" }, { "FR", @"[A-Z0-9]{2}\d{9}" }, { "HR", @"\d{11}" },
            { "HU", @"\d{8}" }, { "IE", @"\d{7}[A-Z]{1,2}|\d[A-Z]\d{5}[A-Z]" }, { "IT", @"\d{11}" },
            { "LT", @"\d{9}|\d{12}" }, { "LU", @"\d{8}" }, { "LV", @"\d{11}" }, { "MT", @"\d{8}" },
            { "NL", @"\d{9}B\d{2}" }, { "PL", @"\d{10}" }, { "PT", @"\d{9}" }, { "RO", @"\d{2,10}" },
            { "SE", @"\d{12}" }, { "SI", @"\d{8}" }, { "SK", @"\d{10}" }, { "XI", @"\d{9}|\d{12}" }
        };

        private readonly Dictionary<string, string[]> register = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Startet den Dienst; Port 0 wählt einen freien Port. register: Zeilen "Nummer;Name;Ort;PLZ;Strasse".</summary>
        public UstIdDienst(int port, IEnumerable<string> register) : base(port)
        {
            foreach (string zeile in register.Where(z => z.Trim() != ""))
            {
                string[] felder = (zeile + ";;;;").Split(';').Select(f => f.Trim()).ToArray();
                this.register[felder[0]] = felder;
            }
            Starten();
        }

        protected override void Beantworten(HttpListenerContext kontext)
        {
            var anfrage = kontext.Request.QueryString;
            Senden(kontext.Response, 200, "text/xml; charset=UTF-8", Antwort(k => anfrage[k] ?? ""));
        }

        private string Antwort(Func<string, string> wert)
        {
            string eigene = wert("UstId_1").Replace(" ", "").ToUpperInvariant();
            string nummer = wert("UstId_2").Replace(" ", "").ToUpperInvariant();
            string[] angaben = { wert("Firmenname"), wert("Ort"), wert("PLZ"), wert("Strasse") };
            bool qualifiziert = angaben.Any(a => a.Trim() != "");
            string code;
            if (eigene == "" || nummer == "") code = "215";
            else if (!Regex.IsMatch(eigene, @"^DE\d{9}$")) code = "214";
            else if (!register.ContainsKey(eigene)) code = "206";
            else if (!Regex.IsMatch(nummer, "^[A-Z0-9]+$")) code = "211";
            else if (nummer.StartsWith("DE")) code = "213";
            else if (nummer.Length < 2 || !Aufbau.ContainsKey(nummer.Substring(0, 2))) code = "212";
            else if (!Regex.IsMatch(nummer.Substring(2), "^(" + Aufbau[nummer.Substring(0, 2)] + ")$")) code = "209";
            else if (qualifiziert && (angaben[0].Trim() == "" || angaben[1].Trim() == "")) code = "216";
            else code = register.ContainsKey(nummer) ? "200" : "201";

            // Qualifizierte Bestätigung: A stimmt überein, B weicht ab, C nicht angefragt, D vom Mitgliedstaat nicht mitgeteilt.
            string[] ergebnis = new string[4];
            for (int i = 0; i < 4; i++)
            {
                if (code != "200" || !qualifiziert) ergebnis[i] = "";
                else if (angaben[i].Trim() == "") ergebnis[i] = "C";
                else if (register[nummer][i + 1] == "") ergebnis[i] = "D";
                else ergebnis[i] = Normal(register[nummer][i + 1]) == Normal(angaben[i]) ? "A" : "B";
            }
            var felder = new List<(string, string)>
            {
                ("UstId_1", wert("UstId_1")), ("UstId_2", wert("UstId_2")), ("ErrorCode", code), ("Druck", wert("Druck")),
                ("Firmenname", angaben[0]), ("Ort", angaben[1]), ("PLZ", angaben[2]), ("Strasse", angaben[3]),
                ("Erg_Name", ergebnis[0]), ("Erg_Ort", ergebnis[1]), ("Erg_PLZ", ergebnis[2]), ("Erg_Str", ergebnis[3]),
                ("Datum", DateTime.Now.ToString("dd.MM.yyyy")), ("Uhrzeit", DateTime.Now.ToString("HH:mm:ss")),
                ("Gueltig_ab", ""), ("Gueltig_bis", "")
            };
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n<params>\n");
            foreach (var (name, inhalt) in felder)
                xml.Append("<param><value><array><data><value><string>").Append(name).Append("</string></value><value><string>")
                   .Append(SecurityElement.Escape(inhalt)).Append("</string></value></data></array></value></param>\n");
            return xml.Append("</params>\n").ToString();
        }

        private static string Normal(string text) => Regex.Replace(text.Trim().ToUpperInvariant(), @"\s+", " ");

    }
}
