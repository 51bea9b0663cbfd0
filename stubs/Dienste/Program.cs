// Startet die Ersatz-Server aus stubs/Dienste von der Kommandozeile, z. B.
//   mono Dienste.exe smtp 2525 /tmp/mails
//   mono Dienste.exe merxu 8090 produkte.json <Schlüssel>
//   mono Dienste.exe ustid 8090 register.txt   (Zeilen "Nummer;Name;Ort;PLZ;Strasse")
//   mono Dienste.exe wordpress 8088 shop geheim
using System;
using System.Threading;

namespace Dienste
{
    internal static class Program
    {
        private static void Main(string[] args)
        {
            if (args.Length >= 3 && args[0] == "smtp")
            {
                var smtp = new SmtpEmpfaenger(int.Parse(args[1]), args[2]);
                Console.WriteLine("SMTP auf 127.0.0.1:" + smtp.Port + ", Nachrichten in " + args[2]);
            }
            else if (args.Length >= 4 && args[0] == "merxu")
            {
                var merXu = new MerXuDienst(int.Parse(args[1]), args[2], args[3]);
                Console.WriteLine("merXu auf " + merXu.Url + ", Produkte aus " + args[2]);
            }
            else if (args.Length >= 3 && args[0] == "ustid")
            {
                var ustid = new UstIdDienst(int.Parse(args[1]), System.IO.File.ReadAllLines(args[2]));
                Console.WriteLine("USt-IdNr-Bestätigung auf http://127.0.0.1:" + ustid.Port + "/, Register " + args[2]);
            }
            else if (args.Length >= 4 && args[0] == "wordpress")
            {
                var wp = new WordpressSeriennummern(int.Parse(args[1]), args[2], args[3]);
                Console.WriteLine("WordPress-Seriennummern auf " + wp.Url + WordpressSeriennummern.Pfad);
            }
            else
            {
                Console.WriteLine("Aufruf: Dienste.exe smtp <port> <ordner> | merxu <port> <produkte.json> <schlüssel> | ustid <port> <registerdatei> | wordpress <port> <benutzer> <passwort>");
                return;
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
