// Startet die Ersatz-Server aus stubs/Dienste von der Kommandozeile, z. B.
//   mono Dienste.exe smtp 2525 /tmp/mails
//   mono Dienste.exe merxu 8090 produkte.json <Schlüssel>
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
            else
            {
                Console.WriteLine("Aufruf: Dienste.exe smtp <port> <ordner>");
                return;
            }
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
