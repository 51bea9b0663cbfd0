using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using Dienste;
using Garlevex;
using Xunit;

// Die Tests teilen sich die Einstellungsdatei des Programms und das Fenstersystem: nacheinander ausführen, alle auf
// demselben Thread (WinForms unter Mono bindet seine Nachrichten an den Thread, der das erste Fenster anlegt).
[assembly: CollectionBehavior(CollectionBehavior.CollectionPerAssembly, MaxParallelThreads = 1)]

namespace Tests
{
    internal static class TestBasis
    {
        /// <summary>Ein neuer, leerer Ordner unter /tmp für einen Test.</summary>
        internal static string NeuerOrdner(string name)
        {
            string ordner = Path.Combine(Path.GetTempPath(), "dms-tests", name + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
            Directory.CreateDirectory(ordner);
            return ordner;
        }

        /// <summary>
        /// Richtet die Einstellungen auf die Ersatz-Datenbanken von .ci/datenbank.sh ein (MariaDB auf 127.0.0.1,
        /// Benutzer dms): AFS-Datenbank afs, Internet-Datenbank internet, Export-Datenbank export.
        /// </summary>
        internal static void DatenbankEinstellen()
        {
            string passwort = MyFunctions.Encrypt("dms");
            foreach (var (abschnitt, datenbank) in new[] { ("AFS-Database", "afs"), ("Source-Database", "internet"), ("Export-Database", "export") })
            {
                MyFunctions.Write_INI(abschnitt, "Type", "1");
                MyFunctions.Write_INI(abschnitt, "Server", "127.0.0.1");
                MyFunctions.Write_INI(abschnitt, "Port", "");
                MyFunctions.Write_INI(abschnitt, "Database", datenbank);
                MyFunctions.Write_INI(abschnitt, "Benutzername", "dms");
                MyFunctions.Write_INI(abschnitt, "Passwort", passwort);
            }
            MyFunctions.Write_INI("AFS-Database", "Mandant", "1");
        }

        /// <summary>
        /// Startet den SMTP-Empfänger, der die Nachrichten in postfach schreibt, und schaltet [EmailSettings] auf ihn ein,
        /// ohne Anmeldung (unter Mono gibt es keine Standard-Anmeldedaten).
        /// </summary>
        internal static SmtpEmpfaenger MailEinstellen(string postfach)
        {
            var smtp = new SmtpEmpfaenger(0, postfach);
            MyFunctions.Write_INI("EmailSettings", "Enabled", "1");
            MyFunctions.Write_INI("EmailSettings", "From", "dms@localhost");
            MyFunctions.Write_INI("EmailSettings", "SMTP-Server", "127.0.0.1");
            MyFunctions.Write_INI("EmailSettings", "SMTP-Server-Port", smtp.Port.ToString());
            MyFunctions.Write_INI("EmailSettings", "Username", "");
            MyFunctions.Write_INI("EmailSettings", "Passwort", "");
            return smtp;
        }

        /// <summary>Führt SQL mit ?-Parametern auf einer der Ersatz-Datenbanken aus und gibt das Ergebnis zurück.</summary>
        internal static DataTable Sql(string datenbank, string sql, params object[] werte)
        {
            using (var conn = new OdbcConnection($"Driver={{MySQL ODBC 3.51 Driver}};Server=127.0.0.1;Database={datenbank};User=dms;Password=dms;Option=3;"))
            using (var cmd = new OdbcCommand(sql, conn))
            {
                foreach (object wert in werte) cmd.Parameters.Add(new OdbcParameter { Value = wert ?? DBNull.Value });
                conn.Open();
                var tabelle = new DataTable();
                using (OdbcDataReader reader = cmd.ExecuteReader()) tabelle.Load(reader);
                return tabelle;
            }
        }
    }
}
