/*
 * Sends serial numbers to a WordPress REST route of the shop and checks them there, using Basic
 * authentication built from the [PRIVEMEX-Wordpress] settings. Each public call builds its own
 * HttpClient with Client and disposes it when it is done. Responses with an error status are
 * logged rather than thrown, while network errors still reach the caller.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Garlevex.Klassen
{
    /// <summary>
    /// Die Schnittstelle der Seriennummern im Shop ([PRIVEMEX-Wordpress] URL, Username, Passwort).
    /// </summary>
    public static class PRIVEMEXWordpressApiClient
    {
        /// <summary>
        /// Shared by the POST that stores a serial and the GET that checks one, so both calls reach
        /// the same route.
        /// </summary>
        internal const string SerialPfad = "/wp-json/privemex/v1/serial";

        internal static HttpClient Client()
        {
            string benutzer = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Username", "", "");
            string passwort = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Passwort", "", "");
            // The stored password is decrypted only when it is set; an empty setting is sent as an
            // empty password.
            if (passwort != "") passwort = MyFunctions.Decrypt(passwort);
            var client = new HttpClient { BaseAddress = new Uri(MyFunctions.Get_InI("PRIVEMEX-Wordpress", "URL", "https://shop.example", "").TrimEnd('/')) };
            // Basic authentication sends "user:password" as UTF-8 bytes encoded in Base64, set
            // once as a default header for every request of this client.
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(benutzer + ":" + passwort)));
            return client;
        }

        /// <summary>Trägt die Seriennummer (mit Artikelnummer und Bezeichnung, sofern bekannt) in die ACF-Felder des Shops ein.</summary>
        public static async Task InsertACFDataAsync(string serialNumber, string artikelnummer = "", string bezeichnung = "")
        {
            using (HttpClient client = Client())
            {
                // The names of the anonymous members become the JSON keys serial, artikelnummer
                // and bezeichnung.
                var inhalt = new StringContent(JsonConvert.SerializeObject(new { serial = serialNumber, artikelnummer, bezeichnung }), Encoding.UTF8, "application/json");
                HttpResponseMessage antwort = await client.PostAsync(SerialPfad, inhalt).ConfigureAwait(false);
                // A rejected request is logged with the response body and the method returns
                // normally, so the caller gets no sign of the failure.
                if (!antwort.IsSuccessStatusCode)
                    MyFunctions.LogError(serialNumber + ": " + await antwort.Content.ReadAsStringAsync().ConfigureAwait(false), "InsertACFDataAsync");
            }
        }

        /// <summary>Fragt den Shop nach der Seriennummer; null, wenn er mit einem Fehler (ApiErrorResponse) antwortet.</summary>
        public static async Task<SerialCheckResponse> CheckSerialAsync(string serialNumber)
        {
            using (HttpClient client = Client())
            {
                HttpResponseMessage antwort = await client.GetAsync(SerialPfad + "?serial=" + Uri.EscapeDataString(serialNumber)).ConfigureAwait(false);
                // The body is read before the status check because both the success path and the
                // error path need it.
                string text = await antwort.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (antwort.IsSuccessStatusCode)
                    return JsonConvert.DeserializeObject<SerialCheckResponse>(text);
                ApiErrorResponse fehler = null;
                // A body that is not JSON makes deserialization throw; the exception is swallowed
                // and the raw text is logged instead.
                try { fehler = JsonConvert.DeserializeObject<ApiErrorResponse>(text); } catch (JsonException) { }
                MyFunctions.LogError(serialNumber + ": " + (fehler?.error ?? text), "CheckSerialAsync");
                return null;
            }
        }
    }
}
