using System;
using System.IO;
using System.Linq;
using System.Threading;
using Dienste;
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
            MyFunctions.Write_INI("export-database", "PORT", "3306", datei);
            MyFunctions.Write_INI("Export-Database", "Server", "localhost", datei);
            Assert.Equal("localhost", MyFunctions.Get_InI("Export-Database", "Server", "", datei));
            Assert.Equal("3306", MyFunctions.Get_InI("EXPORT-DATABASE", "port", "", datei));
            Assert.Equal("ftp.local", MyFunctions.Get_InI("FTP", "Server", "", datei));
            Assert.Equal("3600", MyFunctions.Get_InI("Settings", "LocalDelay", "3600", datei));

            MyFunctions.Write_Missing_INI("FTP", "Server", "anders", datei);
            MyFunctions.Write_Missing_INI("Cron", "Export_Hourly", "0", datei);
            Assert.Equal("ftp.local", MyFunctions.Get_InI("FTP", "Server", "", datei));
            Assert.Equal("0", MyFunctions.Get_InI("Cron", "Export_Hourly", "1", datei));
            // Der Abschnitt bleibt zusammen: der neue Port steht im Abschnitt Export-Database.
            string[] zeilen = File.ReadAllLines(datei);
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
            Assert.Equal("", MyFunctions.Decrypt("kein-schutz"));
        }

        [Fact]
        public void FileLogProvider_bleibt_unter_seiner_Groesse()
        {
            string datei = Path.Combine(TestBasis.NeuerOrdner("log"), "log.txt");
            var provider = new FileLogProvider(datei, 2000);
            for (int i = 0; i < 200; i++) provider.Log("Meldung Nummer " + i);
            Assert.True(new FileInfo(datei).Length <= 2000);
            Assert.EndsWith("Meldung Nummer 199", File.ReadAllLines(datei).Last());
        }

        [Fact]
        public void Lizenz_bleibt_aus_auch_mit_Schluessel()
        {
            MyFunctions.Write_INI("Lizenz", "Key", "ABCDE-FGHIJ-KLMNO-PQRST");
            MyFunctions.Load_MainVars(false);
            Assert.False(MyFunctions.Registriert);
            Assert.True(MyFunctions.Expiered);
            Assert.False(MyFunctions.Feature2 || MyFunctions.Feature6 || MyFunctions.PRIVEMEXMode);
        }

        [Fact]
        public void ClearFolder_leert_den_Ordner_und_haelt_beim_Ereignis_an()
        {
            string ordner = TestBasis.NeuerOrdner("leeren");
            Directory.CreateDirectory(Path.Combine(ordner, "unter"));
            for (int i = 0; i < 5; i++) File.WriteAllText(Path.Combine(ordner, "unter", i + ".txt"), "x");
            File.WriteAllText(Path.Combine(ordner, "a.txt"), "x");

            MyFunctions.ClearFolder(ordner, false, new ManualResetEvent(true));
            Assert.Equal(6, Directory.GetFiles(ordner, "*", SearchOption.AllDirectories).Length);

            MyFunctions.ClearFolder(ordner, false, new ManualResetEvent(false));
            Assert.True(Directory.Exists(ordner));
            Assert.Empty(Directory.GetFileSystemEntries(ordner));
        }

        [Fact]
        public void Send_LogFile_schickt_das_Protokoll_und_merkt_sich_das_Datum()
        {
            string postfach = TestBasis.NeuerOrdner("mail");
            string logDatei = Path.Combine(TestBasis.NeuerOrdner("mail-log"), "application-log.txt");
            LogManager.AddProvider(new FileLogProvider(logDatei, 100000));
            MyFunctions.AddPurMessage("Eintrag für den Versand");
            using (var smtp = new SmtpEmpfaenger(0, postfach))
            {
                MyFunctions.Write_INI("EmailSettings", "Enabled", "1");
                MyFunctions.Write_INI("EmailSettings", "From", "dms@localhost");
                MyFunctions.Write_INI("EmailSettings", "SMTP-Server", "127.0.0.1");
                MyFunctions.Write_INI("EmailSettings", "SMTP-Server-Port", smtp.Port.ToString());
                MyFunctions.Write_INI("EmailSettings", "Username", "");
                MyFunctions.Write_INI("LoggingSettings", "EmailReciever", "admin@localhost");
                MyFunctions.Write_INI("LoggingSettings", "LastEmailDeliver", "");
                MainVars.LastLoggingDate = DateTime.Now.AddDays(-3);

                MainFunction.Send_LogFile();
            }
            string mail = File.ReadAllText(Directory.GetFiles(postfach).Single());
            Assert.Contains("admin@localhost", mail);
            Assert.Contains("application-log.txt", mail);
            Assert.Equal(DateTime.Now.Date, MainVars.LastLoggingDate);
            Assert.Equal(DateTime.Now.Date, DateTime.Parse(MyFunctions.Get_InI("LoggingSettings", "LastEmailDeliver", "")).Date);
            MyFunctions.Write_INI("EmailSettings", "Enabled", "0");
        }
    }
}
