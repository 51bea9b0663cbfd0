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
        internal const string SerialPfad = "/wp-json/privemex/v1/serial";

        internal static HttpClient Client()
        {
            string benutzer = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Username", "", "");
            string passwort = MyFunctions.Get_InI("PRIVEMEX-Wordpress", "Passwort", "", "");
            if (passwort != "") passwort = MyFunctions.Decrypt(passwort);
            var client = new HttpClient { BaseAddress = new Uri(MyFunctions.Get_InI("PRIVEMEX-Wordpress", "URL", "https://shop.example", "").TrimEnd('/')) };
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(benutzer + ":" + passwort)));
            return client;
        }

        /// <summary>Trägt die Seriennummer in die ACF-Felder des Shops ein.</summary>
        public static async Task InsertACFDataAsync(string serialNumber)
        {
            using (HttpClient client = Client())
            {
                var inhalt = new StringContent(JsonConvert.SerializeObject(new { serial = serialNumber }), Encoding.UTF8, "application/json");
                HttpResponseMessage antwort = await client.PostAsync(SerialPfad, inhalt);
                if (!antwort.IsSuccessStatusCode)
                    MyFunctions.LogError(serialNumber + ": " + await antwort.Content.ReadAsStringAsync(), "InsertACFDataAsync");
            }
        }
    }
}
