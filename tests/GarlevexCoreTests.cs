/*
 * Checks the core helpers: INI writing and reading, Write_Missing_INI, the encryption round trip,
 * the size-bounded file logger and the licence state with a key set.
 */
using System;
using System.IO;
using System.Linq;
using Garlevex;
using Xunit;

namespace Tests
{
    public class GarlevexCoreTests
    {
        [Fact]
        public void INI_schreiben_lesen_fehlender_Schluessel_und_Write_Missing()
        {
            string datei = Path.Combine(TestBasis.NeuerOrdner("ini"), "test.ini");
            MyFunctions.Write_INI("Export-Database", "Server", "127.0.0.1", datei);
            MyFunctions.Write_INI("FTP", "Server", "ftp.local", datei);
            // Section and key names are matched without regard to case. This write lands in the
            // existing Export-Database section, and the read below finds it as
            // "EXPORT-DATABASE"/"port". Writing Server a second time replaces the value instead of
            // adding a line.
            MyFunctions.Write_INI("export-database", "PORT", "3306", datei);
            MyFunctions.Write_INI("Export-Database", "Server", "localhost", datei);
            Assert.Equal("localhost", MyFunctions.Get_InI("Export-Database", "Server", "", datei));
            Assert.Equal("3306", MyFunctions.Get_InI("EXPORT-DATABASE", "port", "", datei));
            Assert.Equal("ftp.local", MyFunctions.Get_InI("FTP", "Server", "", datei));
            Assert.Equal("3600", MyFunctions.Get_InI("Settings", "LocalDelay", "3600", datei));

            // Write_Missing_INI writes only absent keys: FTP/Server keeps ftp.local, while
            // Cron/Export_Hourly is added as "0".
            MyFunctions.Write_Missing_INI("FTP", "Server", "anders", datei);
            MyFunctions.Write_Missing_INI("Cron", "Export_Hourly", "0", datei);
            Assert.Equal("ftp.local", MyFunctions.Get_InI("FTP", "Server", "", datei));
            Assert.Equal("0", MyFunctions.Get_InI("Cron", "Export_Hourly", "1", datei));
            // Der Abschnitt bleibt zusammen: der neue Port steht im Abschnitt Export-Database.
            string[] zeilen = File.ReadAllLines(datei);
            // PORT=3306 must come directly after Server=localhost, which shows that the key was
            // placed inside its section.
            Assert.Equal(Array.IndexOf(zeilen, "Server=localhost") + 1, Array.IndexOf(zeilen, "PORT=3306"));

            // Ohne Dateiangabe ist es die Einstellungsdatei des Programms.
            MyFunctions.Write_INI("Test", "Wert", "42");
            Assert.Equal("42", MyFunctions.Get_InI("Test", "Wert", "", MyFunctions.Sysini));
        }

        [Fact]
        public void Passwort_wird_geschuetzt_gespeichert_und_von_Decrypt_gelesen()
        {
            string geschuetzt = MyFunctions.Encrypt("geheim!");
            Assert.NotEqual("geheim!", geschuetzt);
            Assert.Equal("geheim!", MyFunctions.Decrypt(geschuetzt));
            // A string that was not produced by Encrypt yields an empty string rather than an
            // exception.
            Assert.Equal("", MyFunctions.Decrypt("kein-schutz"));
        }

        [Fact]
        public void FileLogProvider_bleibt_unter_seiner_Groesse()
        {
            string datei = Path.Combine(TestBasis.NeuerOrdner("log"), "log.txt");
            // Two hundred messages into a 2000-byte limit: the file must stay within the limit and
            // still end with the newest message, so older lines are the ones dropped.
            var provider = new FileLogProvider(datei, 2000);
            for (int i = 0; i < 200; i++) provider.Log("Meldung Nummer " + i);
            Assert.True(new FileInfo(datei).Length <= 2000);
            Assert.EndsWith("Meldung Nummer 199", File.ReadAllLines(datei).Last());
        }

        [Fact]
        public void Lizenz_bleibt_aus_auch_mit_Schluessel()
        {
            // Even with a key in this grouped format, Load_MainVars must leave the program
            // unregistered and expired, with the checked features off.
            MyFunctions.Write_INI("Lizenz", "Key", "ABCDE-FGHIJ-KLMNO-PQRST");
            MyFunctions.Load_MainVars(false);
            Assert.False(MyFunctions.Registriert);
            Assert.True(MyFunctions.Expiered);
            Assert.False(MyFunctions.Feature2 || MyFunctions.Feature6 || MyFunctions.PRIVEMEXMode);
        }
    }
}
