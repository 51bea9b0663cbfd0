/*
 * Mails the files of every FileLogProvider over SMTP with the [EmailSettings] values, then records
 * the delivery date. Missing or invalid settings end the method without any message. Any error
 * while building or sending the mail is only logged.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Mail;

namespace Garlevex
{
    public static class MainFunction
    {
        /// <summary>
        /// Schickt die Protokolldateien mit dem Server aus [EmailSettings] an [LoggingSettings] EmailReciever
        /// (sonst an den Absender) und merkt sich danach das Datum in LastEmailDeliver und MainVars.LastLoggingDate.
        /// </summary>
        public static void Send_LogFile()
        {
            // Mailing stays off unless the setting is exactly "1".
            if (MyFunctions.Get_InI("EmailSettings", "Enabled", "0") != "1") return;
            string von = MyFunctions.Get_InI("EmailSettings", "From", "");
            string server = MyFunctions.Get_InI("EmailSettings", "SMTP-Server", "");
            // A port that is not a number makes Convert.ToInt32 throw inside the try, so the error
            // is logged and no mail is sent.
            string port = MyFunctions.Get_InI("EmailSettings", "SMTP-Server-Port", "25");
            string benutzer = MyFunctions.Get_InI("EmailSettings", "Username", "");
            string passwort = MyFunctions.Get_InI("EmailSettings", "Passwort", "");
            string an = MyFunctions.Get_InI("LoggingSettings", "EmailReciever", von);
            // With no sender, no server, or a receiver that IsValidEmail rejects, nothing is sent
            // and nothing is logged.
            if (von == "" || server == "" || !MyFunctions.IsValidEmail(an)) return;
            try
            {
                // The display name falls back to PKtName. Disposing the message also disposes the
                // attachments and the streams created for them below.
                using (var mail = new MailMessage { From = new MailAddress(von, MyFunctions.Get_InI("EmailSettings", "FromName", MyFunctions.PKtName)) })
                using (var smtp = new SmtpClient(server, Convert.ToInt32(port)) { EnableSsl = MyFunctions.Get_InI("EmailSettings", "SSL", "0") == "1" })
                {
                    // Several receivers can be given, separated by ';', and each one is trimmed.
                    foreach (string adresse in an.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        mail.To.Add(adresse.Trim());
                    mail.Subject = MyFunctions.PKtName + " Protokoll vom " + DateTime.Now.ToString("dd.MM.yyyy HH:mm");
                    mail.Body = "Im Anhang das Protokoll von " + Environment.MachineName + ".";
                    foreach (string datei in LogManager.LogDateien())
                    {
                        if (!File.Exists(datei)) continue;
                        // Die Datei wird weiter beschrieben, deshalb geht eine Kopie in den Anhang.
                        var inhalt = new MemoryStream();
                        // FileShare.ReadWrite lets this read succeed while the log writer still
                        // holds the file open.
                        using (var fs = new FileStream(datei, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) fs.CopyTo(inhalt);
                        // Rewinding is needed, or the attachment would start at the end of the
                        // copied stream and come out empty.
                        inhalt.Position = 0;
                        mail.Attachments.Add(new Attachment(inhalt, Path.GetFileName(datei)));
                    }
                    // Credentials are set only when a user name is given; the stored password is
                    // decrypted unless it is empty.
                    if (benutzer != "")
                        smtp.Credentials = new NetworkCredential(benutzer, passwort == "" ? "" : MyFunctions.Decrypt(passwort));
                    smtp.Send(mail);
                }
                // Runs only after Send returns, so a failed delivery leaves both dates unchanged.
                MainVars.LastLoggingDate = DateTime.Now.Date;
                MyFunctions.Write_INI("LoggingSettings", "LastEmailDeliver", DateTime.Now.ToString());
                MyFunctions.AddPurMessage("Protokoll an " + an + " gesendet");
            }
            catch (Exception ex)
            {
                MyFunctions.LogError(ex.Message, "Send_LogFile");
            }
        }
    }
}
