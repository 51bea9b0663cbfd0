/*
 * Runs maintenance jobs against an ODBC database: it renames files below a picture folder,
 * rewrites the Werbetext1 HTML of articles, blanks one article column, and checks VAT IDs of
 * addresses. For the VAT check it saves a PNG or PDF proof per valid address, registers it in a
 * document table, and writes HTML reports that can also go out by email. Each database job first
 * stores Create_AFS_ConnectionStrg() in the shared DatabaseConnectionString field and returns
 * early when it is empty. The AFS-Database/Type INI value chooses the SQL dialect: 0 uses
 * square-bracket identifiers, any other value backticks. The AFS-Database/Mandant value limits
 * every query to one mandant.
 */
using SkiaSharp;
using System;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Threading.Tasks;

namespace Garlevex
{
    public static partial class AFS
    {
        //Replace a Folder
        public static int ReplaceFolderAndFiles()
        {
            int rez=0;
            // ReplaceFolderAndFiles takes its folder from Extra/LokalDirectory; an empty value is
            // replaced by a default and written back, so later runs read it from the INI.
            string folder = MyFunctions.Get_InI("Extra", "LokalDirectory", "", "");
            if (string.IsNullOrEmpty(folder))
            {
                // The default depends on how the process runs: under the IDE a network share,
                // otherwise a path on drive C; the chosen value is the one persisted.
                folder = MyFunctions.IsRunningFromIDE() ? @"\\192.168.80.240\ftp\1ivg\PRIVEMEX-Webshop-Bilder" : @"c:\PRIVEMEX-Webshop-Bilder";
                MyFunctions.Write_INI("Extra", "LokalDirectory", folder, "");
            }
            else
            {
                // When a folder is already stored, running under the IDE still swaps in the
                // network share, but only for this run; the INI keeps its value.
                if (MyFunctions.IsRunningFromIDE())
                    folder = @"\\192.168.80.240\ftp\1ivg\PRIVEMEX-Webshop-Bilder";
            }
            // A missing folder returns 0, the same value rez starts with, so the caller sees it
            // like a run whose rename step returned 0.
            if (!Directory.Exists(folder))
                return 0;
            if (folder!="")
            {
                // Each of these five characters (hyphen, both parentheses, space, dot) is handed
                // to RenameFilesAndDirectories together with the underscore as replacement.
                string[] search = { "-", "(", ")", " ", "." };
                string replaceWith = "_";
                // The method returns whatever RenameFilesAndDirectories reports, unchanged.
                rez=FileSystem.RenameFilesAndDirectories(folder, search, replaceWith);
            }
            return rez;
        }

        public static void Replace_Table_to_DIV_in_Werbetext(System.Threading.ManualResetEvent shutdownEvent = null)
        {
            // Replace_Table_to_DIV_in_Werbetext converts <table> markup in the advertising text of
            // web-shop articles; an empty or whitespace connection string ends it before any
            // message is logged.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrWhiteSpace(DatabaseConnectionString)) 
                return;
            using (OdbcConnection connSqlServer = new OdbcConnection(DatabaseConnectionString))
            {
                MyFunctions.AddPurMessage($"Starte Anpassung <table> to <div>");
                try
                {
                    connSqlServer.Open();
                    // int.Parse throws FormatException for a non-numeric INI value; that is not an
                    // OdbcException, so the catch below lets it through after the finally has
                    // closed the connection.
                    int Connection_Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                    int Mandant_Number = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                    // The mandant is placed into the SQL as a quoted literal, but it was parsed as
                    // int first, so only an integer's text reaches the query. Rows need Art 0 or
                    // NULL, Internet 1, and "<table" somewhere in Werbetext1.
                    string strSql = Connection_Type == 0 ?
                            $"Select * from [artikel] WHERE COALESCE([Art],0) = 0 AND COALESCE([Internet], 0) = 1 AND [mandant] = '{Mandant_Number}' and [Werbetext1] like '%<table%'" :
                            $"Select * from `artikel` WHERE COALESCE(`Art`,0) = 0 AND COALESCE(`internet`, 0) = 1 AND `mandant` = '{Mandant_Number}' and `Werbetext1` like '%<table%'";

                    using (OdbcCommand cmdArtikel = new OdbcCommand(strSql, connSqlServer))
                    {
                        using (OdbcDataReader readerDokument = cmdArtikel.ExecuteReader())
                        {
                            // With no matching rows nothing is changed, and the end message is
                            // still logged after the try block.
                            if (readerDokument.HasRows)
                            {
                                Console.WriteLine("Query: " + strSql + " has Rows");
                                while (readerDokument.Read())
                                {
                                    // The as-cast yields null for DBNull, so an article without a
                                    // number is skipped by the IsNullOrWhiteSpace test below.
                                    string Artikelnummer = readerDokument["Artikelnummer"] as string;
                                    string Werbetext = readerDokument["Werbetext1"] as string;
                                    // Contains is an ordinal, case-sensitive match, so a row that
                                    // LIKE returned because the database compares
                                    // case-insensitively, e.g. one with "<TABLE", is skipped here.
                                    if (!string.IsNullOrWhiteSpace(Artikelnummer) && Werbetext.Contains("<table"))
                                    {
                                        string new_Werbetext = MyFunctions.Convert_Werbe_Text(Werbetext);
                                        // Only a text that Convert_Werbe_Text actually changed is
                                        // written back, so rows it leaves as they are cause no
                                        // update and no message.
                                        if (new_Werbetext != Werbetext)
                                        {
                                            MyFunctions.AddPurMessage($"Anpassung des Werbetextes für {Artikelnummer}");
                                            // The update is keyed by the Artikel column of the
                                            // row, not by the article number shown in the message.
                                            Update_AFS_Werbetext(readerDokument["Artikel"].ToString(), new_Werbetext);
                                        }
                                    }
                                    // WaitOne(0) polls the event without blocking. The current row
                                    // is finished first; break then leaves the loop, so the
                                    // connection is closed and the end message is still logged.
                                    if (shutdownEvent?.WaitOne(0) == true)
                                    {
                                        break;
                                    }

                                }
                            }
                        }
                    }
                }
                catch (OdbcException ex)
                {
                    // Only ODBC errors are logged here; the method then continues to the end
                    // message.
                    MyFunctions.LogError(ex.Message, "Replace_Table_to_DIV_in_Werbetext");
                }
                finally
                {
                    if (connSqlServer.State == System.Data.ConnectionState.Open)
                        connSqlServer.Close();
                }
                MyFunctions.AddPurMessage($"Anpassung <table> to <div> beendet");
            }
        }

        public static void Reset_Werbetext(string Artikelnummer = "", System.Threading.ManualResetEvent shutdownEvent = null)
        {
            // Reset_Werbetext rebuilds the document block inside Werbetext1, either for every
            // article of the mandant that has a PDF document and contains the separator, or for
            // the one article number given.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (DatabaseConnectionString != "")
            {
                int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
                int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
                // All four DMS tags come from the INI with built-in defaults; if any of them is
                // empty, the method returns before touching the database and logs nothing.
                string Separator = MyFunctions.Get_InI("DMS", "Separator", "<div id=\"AFSDOKUMENTS\"></div>", "");
                string ReplaceTag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", "");
                if (string.IsNullOrEmpty(ReplaceTag) || string.IsNullOrEmpty(Separator))
                {
                    return;
                }
                string SearchTag = MyFunctions.Get_InI("DMS", "SearchTag", "<div class=\"privemex-downloads\"></div>", "");
                string UpdateTag = MyFunctions.Get_InI("DMS", "UpdateTag", "<div class=\"privemex-downloads\"><div class=\"afsdokuments\">[AFSDOKUMENTS]</div></div>", "");
                if (string.IsNullOrEmpty(SearchTag) || string.IsNullOrEmpty(UpdateTag))
                {
                    return;
                }
                string strSQL;
                // Without an article number the join keeps only articles with at least one
                // document whose upper-cased file name ends in .PDF; DISTINCT folds several such
                // documents into one row per article.
                if (string.IsNullOrEmpty(Artikelnummer))
                {
                    strSQL = Type == 0 ?
                        "SELECT DISTINCT a.[Artikelnummer], a.[Werbetext1], a.[artikel] FROM [artikel] a INNER JOIN [dokument] d ON d.[artikel] = a.[artikel] WHERE (COALESCE(a.[Art],0) = 0 AND a.[Werbetext1] LIKE ? AND a.[mandant] = ? AND UPPER(d.[Dateiname]) LIKE ?) Order BY a.[Artikelnummer]" :
                        "SELECT DISTINCT a.`Artikelnummer`, a.`Werbetext1`, a.`artikel` FROM `artikel` a INNER JOIN `dokument` d ON d.`artikel` = a.`artikel` WHERE (COALESCE(a.`Art`,0) = 0 AND a.`Werbetext1` LIKE ? AND a.`mandant` = ? AND UPPER(d.`Dateiname`) LIKE ?) Order BY a.`Artikelnummer`";
                }
                else
                {
                    strSQL = Type == 0 ?
                        "SELECT * FROM [artikel] WHERE COALESCE([Art],0) = 0 AND [Artikelnummer] = ? AND [mandant] = ?" :
                        "SELECT * FROM `artikel` WHERE COALESCE(`Art`,0) = 0 AND `Artikelnummer` = ? AND `mandant` = ?";
                }
                using (OdbcConnection connSqlServer = new OdbcConnection(DatabaseConnectionString))
                {
                    MyFunctions.AddPurMessage($"Starte Reset Werbetexte");
                    try
                    {
                        connSqlServer.Open();
                        using (OdbcCommand cmdArtikel = new OdbcCommand(strSQL, connSqlServer))
                        {
                            if (string.IsNullOrEmpty(Artikelnummer))
                            {
                                // ODBC binds ? placeholders by position, not by name, so these
                                // must stay in query order: text pattern, mandant, file pattern.
                                // With the default separator the first pattern matches any
                                // Werbetext1 that contains the empty AFSDOKUMENTS div.
                                cmdArtikel.Parameters.Add(new OdbcParameter("Param1", $"%{Separator}%"));
                                cmdArtikel.Parameters.Add(new OdbcParameter("Param2", Mandant));
                                cmdArtikel.Parameters.Add(new OdbcParameter("Param3", "%.PDF"));
                            }
                            else
                            {
                                // The single-article query has two placeholders, article number
                                // then mandant; it does not require the separator or a PDF
                                // document.
                                cmdArtikel.Parameters.Add(new OdbcParameter("ArtikelnummerParam", Artikelnummer));
                                cmdArtikel.Parameters.Add(new OdbcParameter("Param2", Mandant));
                            }
                            using (OdbcDataReader readerDokument = cmdArtikel.ExecuteReader())
                            {
                                if (readerDokument.HasRows)
                                {
                                    MyFunctions.AddPurMessage($"Starte Anpassung der Werbetexte");
                                    Console.WriteLine(strSQL + Environment.NewLine + " enthält Datensätze");
                                    while (readerDokument.Read())
                                    {
                                        string ArtikelNr = readerDokument["Artikelnummer"].ToString();
                                        string ArtikelText1 = readerDokument["Werbetext1"].ToString();
                                        string ArtikelPrimKeyCode = readerDokument["artikel"].ToString();
                                        // This test runs first, so a text holding both SearchTag
                                        // and Separator takes this branch. Find_Werbetext keeps
                                        // the text before the first SearchTag and the text between
                                        // the first and a second one, and UpdateTag goes in
                                        // between: "Intro<S>Outro" becomes "Intro" + UpdateTag +
                                        // "Outro".
                                        if (ArtikelText1.Contains(SearchTag)) //enthält den Suchtext - also bereits bearbeitet
                                        {
                                            // Aufteilung des Full_Werbetext mit dem SplitString
                                            var result = Find_Werbetext(readerDokument, SearchTag);
                                            string Werbetext1 = result.Item1;
                                            string restText = result.Item2;
                                            string NewWerbetext = Werbetext1 + UpdateTag + restText;
                                            MyFunctions.AddPurMessage($"Anpassung des Werbetextes für {ArtikelNr}");
                                            // Update the database with the new Werbetext
                                            Update_AFS_Werbetext(ArtikelPrimKeyCode, NewWerbetext);
                                            Console.WriteLine(ArtikelNr);
                                        }
                                        else if (ArtikelText1.Contains(Separator)) // Enthält den Trennstring, aber nicht den Suchtext
                                        {
                                            // Everything after the separator is cut off and
                                            // UpdateTag is appended behind it; the separator stays,
                                            // so Update_DMS takes the article again.
                                            string resttext = Split_Werbetext(readerDokument, Separator);
                                            if (ArtikelText1 != resttext)
                                            {
                                                MyFunctions.AddPurMessage($"Anpassung des Werbetextes für {ArtikelNr}");
                                                // Update the database with the new Werbetext
                                                Update_AFS_Werbetext(ArtikelPrimKeyCode, resttext + Separator + "\r\n" + UpdateTag);
                                                Console.WriteLine(ArtikelNr);
                                            }
                                        }
                                        // Check if shutdown has been signaled
                                        if (shutdownEvent != null && shutdownEvent.WaitOne(0))
                                        {
                                            // return leaves at once: the using blocks and the
                                            // finally still close reader and connection, but
                                            // "Reset Werbetext beendet" is not logged, unlike the
                                            // break in Replace_Table_to_DIV_in_Werbetext.
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    catch (OdbcException ex)
                    {
                        // Only OdbcException is caught; any other exception propagates after the
                        // finally has closed the connection.
                        MyFunctions.LogError(ex.Message, "Reset_Werbetext");
                    }
                    finally
                    {
                        if (connSqlServer.State == System.Data.ConnectionState.Open)
                            connSqlServer.Close();
                    }
                    MyFunctions.AddPurMessage($"Reset Werbetext beendet");
                }
            }
        }

        public static bool Reset_ZusatzFelder(string FeldNummer)
        {
            // Reset_ZusatzFelder sets one article column to an empty string for the mandant and
            // returns true only when the update ran without an exception.
            bool ret = false;
            // Both INI values are parsed before the connection string check and outside the try,
            // so a non-numeric value throws to the caller here.
            int Type = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            int Mandant = int.Parse(MyFunctions.Get_InI("AFS-Database", "Mandant", "1", ""));
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString))
            {
                return false;
            }
            // ^\w+$ admits only letters, digits and underscore, so the name cannot leave the
            // bracket or backtick quoting it is put into: "Zusatz1" passes, "Zusatz 1" or "Feld]"
            // is logged and gives false.
            if (string.IsNullOrEmpty(FeldNummer) || !System.Text.RegularExpressions.Regex.IsMatch(FeldNummer, @"^\w+$"))
            {
                MyFunctions.LogError("Ungültiger Feldname", "Reset_ZusatzFelder");
                return false;
            }
            OdbcConnection connSqlServer = new OdbcConnection(DatabaseConnectionString);
            try
            {
                // Unlike the other article queries there is no Art filter: every article row of
                // the mandant is blanked.
                string sql= Type == 0 ? 
                    "Update [artikel] set [" + FeldNummer + "] = '' WHERE ([Mandant] IN ('" + Mandant.ToString() + "'))" :
                    "Update `artikel` set `" + FeldNummer + "` = '' WHERE (`Mandant` IN ('" + Mandant.ToString() + "'))";
                OdbcCommand SqlCommandGetArtikel = new OdbcCommand(sql, connSqlServer);
                connSqlServer.Open();
                SqlCommandGetArtikel.ExecuteNonQuery();
                connSqlServer.Close();
                ret = true;
            }
            catch (Exception ex)
            {
                // Handle exception
                MyFunctions.LogError(ex.Message, "Reset_ZusatzFelder");
            }
            finally
            {
	            // The finally covers the exception path; on success the connection was already
	            // closed in the try, and closing it again has no effect.
	            connSqlServer?.Close();
            }
            return ret;
        }

        #region EMail
        private static bool SendEmail(string Empfaenger, string body)
        {
            // SendEmail returns false without trying when EmailSettings/Enabled is not "1" or when
            // recipient, sender, server or port is empty; it returns true only after Send has
            // returned.
            if (MyFunctions.Get_InI("EmailSettings", "Enabled", "0", "") != "1")
                return false;
            String FromEmail = MyFunctions.Get_InI("EmailSettings", "From", "", "");
            string fromName = MyFunctions.Get_InI("EmailSettings", "FromName", "", "");
            string SMTPAddress = MyFunctions.Get_InI("EmailSettings", "SMTP-Server", "", "");
            string port = MyFunctions.Get_InI("EmailSettings", "SMTP-Server-Port", "25", "");
            string userName = MyFunctions.Get_InI("EmailSettings", "Username", "", "");
            string password = MyFunctions.Get_InI("EmailSettings", "Passwort", "", "");
            bool SSL = MyFunctions.Get_InI("EmailSettings", "SSL", "0", "") == "1";
            // A stored password is passed through MyFunctions.Decrypt; an empty one stays empty
            // and then counts as no login.
            password = !string.IsNullOrEmpty(password) ? MyFunctions.Decrypt(password) : password;
            // Without a configured display name the sender is shown as MyFunctions.PKtName.
            fromName = string.IsNullOrEmpty(fromName) ? MyFunctions.PKtName : fromName;
            if (string.IsNullOrEmpty(Empfaenger) || string.IsNullOrEmpty(FromEmail) || string.IsNullOrEmpty(SMTPAddress) || string.IsNullOrEmpty(port))
                return false;
            try
            {
                MailMessage mail = new MailMessage { IsBodyHtml = true, From = new MailAddress(FromEmail, fromName) };
                using (mail)
                {
                    // Convert.ToInt32 throws for a non-numeric or too large port; the catch below
                    // logs it and returns false.
                    using (SmtpClient smtp = new SmtpClient(SMTPAddress, Convert.ToInt32(port)))
                    {
                        // A list splits at semicolons, empty entries are dropped and each entry is
                        // trimmed: "first; second;;third" sends To first and Bcc second and third.
                        if (Empfaenger.Contains(";"))
                        {
                            string[] emailAddresses = Empfaenger.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
                            mail.To.Add(emailAddresses[0].Trim());
                            for (int i = 1; i < emailAddresses.Length; i++)
                            {
                                mail.Bcc.Add(emailAddresses[i].Trim());
                            }
                        }
                        else
                        {
                            // A single address is added as given, without trimming.
                            mail.To.Add(Empfaenger);
                        }
                        // The subject is fixed, so the faulty and the valid report both arrive
                        // with the same subject.
                        mail.Subject = "USt-IdNr. Überprüfung";
                        mail.Body = body;
                        smtp.EnableSsl = SSL;
                        // Any server name containing "office365" overrides host, port 587 and the
                        // STARTTLS target name, so the configured port is ignored there, and
                        // credentials are set even when user name or password is empty.
                        if (SMTPAddress.Contains("office365"))
                        {
                            smtp.Host = "smtp.office365.com";
                            smtp.Port = 587;
                            smtp.UseDefaultCredentials = false;
                            smtp.TargetName = "STARTTLS/smtp.office365.com";
                            smtp.Credentials = new NetworkCredential(userName, password);
                        }
                        else
                        {
                            // Default credentials are used unless both the user name and the
                            // password are set; Mono has none (NotImplementedException), there the
                            // mail goes without login.
                            smtp.UseDefaultCredentials = (string.IsNullOrEmpty(password) || string.IsNullOrEmpty(userName)) && Type.GetType("Mono.Runtime") == null;
                            if (!string.IsNullOrEmpty(password) && !string.IsNullOrEmpty(userName))
                            {
                                smtp.Credentials = new NetworkCredential(userName, password);
                            }
                        }
                        smtp.Send(mail);
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure, including server refusal and address format errors from
                // MailAddress, ends here with false.
                MyFunctions.LogError("Fehler: " + ex.Message, "SendEmail");
                return false;
            }
        }
        #endregion Email

        #region UStIdNr Functions

        public static void SpeichernAlsBild(string errorCode, string errorText, string firma, string ustid, string url, string dateiname)
        {
            // SpeichernAlsBild draws the check result as black Arial text on a white bitmap of
            // fixed size and saves it as PNG: timestamp, URL, error code, error text, company and
            // VAT ID, one per line. Text below the bitmap's lower edge is not kept.
            string datum = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            Bitmap bmp = new Bitmap(1122, 1584);
            using (Graphics graphics = Graphics.FromImage(bmp))
            {
                using (Font font = new Font("Arial", 10))
                {
                    graphics.FillRectangle(Brushes.White, 0, 0, bmp.Width, bmp.Height);
                    float yPos = 10;
                    // Every line moves down by the font height plus 5 pixels, starting 10 pixels
                    // from the top.
                    float lineHeight = font.Height + 5;

                    graphics.DrawString("Datum: " + datum, font, Brushes.Black, new PointF(10, yPos)); yPos += lineHeight;
                    graphics.DrawString("URL: ", font, Brushes.Black, new PointF(10, yPos)); yPos += lineHeight;
                    // The URL is cut by character count, not by drawn width: a 150-character URL
                    // gives lines of 70, 70 and 10 characters; an empty URL draws no line under
                    // the "URL: " label.
                    int wrappedLineLength = 70;
                    while (url.Length > 0)
                    {
                        string line = url.Substring(0, Math.Min(url.Length, wrappedLineLength));
                        // Only the local copy of the url parameter is shortened; the caller's
                        // string is not changed.
                        url = url.Substring(Math.Min(url.Length, wrappedLineLength));
                        graphics.DrawString(url.Length > 0 ? line : line, font, Brushes.Black, new PointF(10, yPos));
                        yPos += lineHeight;
                    }
                    // The error text is drawn without a label, between the error code and the
                    // company.
                    string[] infoTexts = {
                        "ErrorCode: " + errorCode, errorText, "Firma: " + firma, "UStId: " + ustid
                    };

                    foreach (var text in infoTexts)
                    {
                        graphics.DrawString(text, font, Brushes.Black, new PointF(10, yPos));
                        yPos += lineHeight;
                    }
                }
            }
            // Writing the file replaces any existing file of the same name; the bitmap is
            // disposed after saving.
            bmp.Save(dateiname, ImageFormat.Png);
            bmp.Dispose();
        }

        public static void SpeichernAlsPdf(string errorCode, string errorText, string firma, string ustid, string url, string dateiname)
        {
            // PDFsharp (Core) bringt keine Schriften mit: unter Windows die Windows-Schriften, sonst seine eingebauten.
            PdfSharp.Fonts.GlobalFontSettings.UseWindowsFontsUnderWindows = true;
            // ??= installs the fallback resolver only when none is set; GlobalFontSettings is
            // static, so the first call fixes it for all later PDFs in the process.
            PdfSharp.Fonts.GlobalFontSettings.FallbackFontResolver ??= new PdfSharp.Snippets.Font.FailsafeFontResolver();
            // Create a new PDF document
            PdfSharp.Pdf.PdfDocument document = new PdfSharp.Pdf.PdfDocument();
            document.Info.Title = "Erzeugt mit PdfSharp";
            // Add a new page to the document
            PdfSharp.Pdf.PdfPage page = document.AddPage();
            // The page is A4; nothing adds a second page, so text placed below its lower edge does
            // not appear.
            page.Size = PdfSharp.PageSize.A4;
            // Get an XGraphics object for drawing
            PdfSharp.Drawing.XGraphics gfx = PdfSharp.Drawing.XGraphics.FromPdfPage(page);
            // Create a font
            PdfSharp.Drawing.XFont font = new PdfSharp.Drawing.XFont("Arial", 10, PdfSharp.Drawing.XFontStyleEx.Regular);
            string datum = DateTime.Now.ToString("dd.MM.yyyy HH:mm:ss");
            // Lines start 20 units from the top and each moves down a fixed 20, independent of the
            // font size.
            double yPos = 20;
            gfx.DrawString("Datum: " + datum, font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
            yPos += 20;
            gfx.DrawString("URL: ", font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
            yPos += 20;
            // The URL is wrapped with the same 70-character rule as the PNG version, so both
            // formats break it at the same places.
            int wrappedLineLength = 70;
            while (url.Length > 0)
            {
                string line = url.Substring(0, Math.Min(url.Length, wrappedLineLength));
                url = url.Substring(Math.Min(url.Length, wrappedLineLength));
                gfx.DrawString(url.Length > 0 ? line : line, font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
                yPos += 20;
            }
            gfx.DrawString("ErrorCode: " + errorCode, font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
            yPos += 20;
            gfx.DrawString(errorText, font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
            yPos += 20;
            gfx.DrawString("Firma: " + firma, font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
            yPos += 20;
            gfx.DrawString("UStId: " + ustid, font, PdfSharp.Drawing.XBrushes.Black, new PdfSharp.Drawing.XRect(20, yPos, page.Width, page.Height), PdfSharp.Drawing.XStringFormats.TopLeft);
            // Save the document
            document.Save(dateiname);
        }
        #endregion UStIdNr Functions

        #region Werbetext Functions

        public static (string, string) Find_Werbetext(OdbcDataReader reader, string separator)
        {
            // DBNull.ToString() gives "", so an empty text yields ("", ""). With separator "|",
            // "A|B|C" gives ("A", "B"): the part after a second separator is not returned; an
            // empty or absent separator gives the full text and "".
            string full_Werbetext = reader["Werbetext1"]?.ToString() ?? "";
            string Werbetext1 = full_Werbetext;
            string restText = "";
            if (!string.IsNullOrEmpty(separator) && full_Werbetext.Contains(separator))
            {
                string[] splitText = full_Werbetext.Split(new[] { separator }, StringSplitOptions.None);
                Werbetext1 = splitText.Length > 0 ? splitText[0] : "";
                restText = splitText.Length > 1 ? splitText[1] : "";
            }
            return (Werbetext1, restText);
        }

        public static string Replace_AFSTag_Werbetext(string Werbetext)
        {
            // Replace_AFSTag_Werbetext removes a Separator or ReplaceTag marker from the text and
            // joins the part before it with the part between its first and second occurrence:
            // "Intro<SEP>Docs" becomes "IntroDocs".
            string Separator = MyFunctions.Get_InI("DMS", "Separator", "<div id=\"AFSDOKUMENTS\"></div>", "");
            string ReplaceTag = MyFunctions.Get_InI("DMS", "ReplaceTag", "<div class=\"afsdokuments\">[AFSDOKUMENTS]</div>", "");
            // The text comes back unchanged only when both tags are empty; one empty tag simply
            // skips its own split below.
            if (string.IsNullOrEmpty(ReplaceTag) && string.IsNullOrEmpty(Separator))
            {
                return Werbetext;
            }
            string Werbetext1 = Werbetext;
            string restText = "";
            if (!string.IsNullOrEmpty(Separator) && Werbetext.Contains(Separator))
            {
                string[] splitText = Werbetext.Split(new[] { Separator }, StringSplitOptions.None);
                Werbetext1 = splitText.Length > 0 ? splitText[0] : "";
                restText = splitText.Length > 1 ? splitText[1] : "";
            }
            // A ReplaceTag found in the original text replaces the Separator result:
            // "A<SEP>B<RT>C" gives "A<SEP>B" and "C", so the result is "A<SEP>BC" with the
            // separator kept.
            if (!string.IsNullOrEmpty(ReplaceTag) && Werbetext.Contains(ReplaceTag))
            {
                string[] splitText = Werbetext.Split(new[] { ReplaceTag }, StringSplitOptions.None);
                Werbetext1 = splitText.Length > 0 ? splitText[0] : "";
                restText = splitText.Length > 1 ? splitText[1] : "";
            }
            return Werbetext1 + restText;
        }

        public static string Split_Werbetext(OdbcDataReader reader, string Separator = "")
		{
			// Split_Werbetext returns the text before the first separator; DBNull reads as "".
			string Werbetext = reader["Werbetext1"].ToString();
			// An empty argument is replaced by the DMS/Separator INI value; if that is empty too,
			// the text is returned whole.
			if (string.IsNullOrEmpty(Separator))
			{
				Separator = MyFunctions.Get_InI("DMS", "Separator", "<div id=\"AFSDOKUMENTS\"></div>", "");
			}
			string restText;
			if (!string.IsNullOrEmpty(Separator))
			{
				if (Werbetext.Contains(Separator))
				{
					string[] splitText = Werbetext.Split(new string[] { Separator }, StringSplitOptions.None);
					restText = splitText[0]; // nur der erste Teil
				}
				else
				{
					restText = Werbetext; // String zurückgeben da Textfragment fehlt
				}
			}
			else
			{
				restText = Werbetext; // String zurückgeben da kein Textfragment definiert ist
			}
			return restText;
		}
        #endregion Werbetext Functions
        #region UStIdNr Validation
        public static async Task Umsatzsteuer_Identifikationsnummer(System.Threading.ManualResetEvent _shutdownEvent = null)
        {
            // Umsatzsteuer_Identifikationsnummer checks the VAT IDs of all addresses of the
            // configured countries one by one, saves proof files, and collects two report lists.
            DatabaseConnectionString = Create_AFS_ConnectionStrg();
            if (string.IsNullOrEmpty(DatabaseConnectionString)) return;
            // An empty country list or a missing document folder returns before any database work;
            // no reports are written and the next execution date is not moved.
            string LandName = MyFunctions.Get_InI("UstIDCheck", "Laender", "", "");
            if (string.IsNullOrEmpty(LandName)) return;
            string baseFolder = MyFunctions.Get_InI("UstIDCheck", "DocumentenAblage", @"C:\AFS-Software\AFS-Manager\DMS", "");
            if (!Directory.Exists(baseFolder))
            {
                return;
            }
            // Erstellen der Fehlermeldung als html Datei bzw. optional die Erinnerung per Email senden
            string FehlerHafte = "";
            string InOrdnung = "";
            // An export type of "PNG" in any letter case writes PNG files; every other value
            // writes PDF.
            int ServerTyp = int.Parse(MyFunctions.Get_InI("AFS-Database", "Type", "1", ""));
            string ExportTyp = MyFunctions.Get_InI("UstIDCheck", "Art", "PNG", "");
            // datum goes into the report names and the document description; DateSuffix goes into
            // each customer's file name, so the already-checked test depends on it.
            string datum = DateTime.Now.ToString("yyyy_MM_dd");
            // The escaped invalid file and path characters form a regex character class used to
            // clean customer numbers for file names.
            string invalidChars = System.Text.RegularExpressions.Regex.Escape(new string(Path.GetInvalidFileNameChars()) + new string(Path.GetInvalidPathChars()));
            string DateSuffix = MyFunctions.GetNextDate();
            // Entries are trimmed, so "AT, DE" passes "DE" without the leading space.
            string[] landCodes = LandName.Split(',').Select(landCode => landCode.Trim()).ToArray();
            // One placeholder per entry: "AT, DE" becomes "?, ?" in the IN list.
            string formattedLandName = string.Join(", ", landCodes.Select(landCode => "?"));
            string query = ServerTyp == 0 ?
                        $"SELECT * from [adressen] WHERE [mandant] = ? AND COALESCE([Firma1], '') <> '' AND [Landname] IN ({formattedLandName}) AND [Art]= 0 ORDER BY [Landname], [Adresse]" :
                        $"SELECT * from `adressen` WHERE `mandant` = ? AND COALESCE(`Firma1`, '') <> '' AND `Landname` IN ({formattedLandName}) AND `Art`= 0 ORDER BY `Landname`, `Adresse`";
            using (OdbcConnection conn = new OdbcConnection(DatabaseConnectionString))
            {
                OdbcCommand cmd = new OdbcCommand(query, conn);
                // The mandant is added first, then the countries in list order, matching the
                // positional ? order; here the mandant is bound as the INI string, not parsed.
                cmd.Parameters.Add(new OdbcParameter("Mandant", MyFunctions.Get_InI("AFS-Database", "Mandant", "1", "")));
                foreach (string landCode in landCodes)
                {
                    cmd.Parameters.Add(new OdbcParameter("Landname", landCode));
                }
                try
                {
                    conn.Open();
                    OdbcDataReader reader = cmd.ExecuteReader();
                    while (reader.Read())
                    {
                        string ustid = "";
                        string url = "";
                        // NULL columns read as "", so an address counts as lacking a VAT ID only
                        // when both Steuernummer and EGID are NULL or empty.
                        string usidcheck = reader.IsDBNull(reader.GetOrdinal("Steuernummer")) ? "" : reader["Steuernummer"].ToString();
                        string egidcheck = reader.IsDBNull(reader.GetOrdinal("EGID")) ? "" : reader["EGID"].ToString();
                        if (usidcheck == "" && egidcheck == "")
                        {
                            // These lines use the semicolon field layout that ConvertToHTMLTable
                            // later splits under the four report headers.
                            FehlerHafte += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};;keine USt-IdNr vorhanden;\n";
                        }
                        else
                        {
                            string Landname = reader["Landname"].ToString();
                            string Steuernummer = "";
                            // EGID wins over Steuernummer when both are filled.
                            if (egidcheck != "")
                            {
                                Steuernummer = egidcheck;
                            }
                            else
                            {
                                Steuernummer = usidcheck;
                            }
                            // Every non-word character goes: "DE 123.456-789" becomes
                            // "DE123456789".
                            Steuernummer = System.Text.RegularExpressions.Regex.Replace(Steuernummer, @"[^\w]", "");
                            string Folder = CreateValidFolderName(reader["Nummer"].ToString(), baseFolder);
                            string Extension = ExportTyp.ToUpper() == "PNG" ? "png" : "pdf";
                            // Invalid characters are stripped from the customer number: "K/100"
                            // gives "K100_ustid_<suffix>.pdf" in that customer's folder.
                            string File = System.Text.RegularExpressions.Regex.Replace(reader["Nummer"].ToString(), "[" + invalidChars + "]", "") + "_ustid_" + DateSuffix + "." + Extension;
                            string Output = Path.Combine(Folder, File);
                            // An existing proof file counts as valid without a request, so a
                            // second run with the same DateSuffix skips customers already checked.
                            if (System.IO.File.Exists(Output))
                            {
                                InOrdnung += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};{Steuernummer};wurde bereits geprüft\n";
                            }
                            else
                            {
                                // Only the first two characters are compared; a country code or a
                                // tax number of fewer than two characters counts as a syntax error.
                                if (Landname.Length >= 2 && Steuernummer.Length >= 2 && Landname.Substring(0, 2).ToUpper() == Steuernummer.Substring(0, 2).ToUpper())
                                {
                                    switch (Landname)
                                    {
                                        case "AT":
                                            ustid = Steuernummer.Replace(" ", "");
                                            // The query URL is built from the cleaned VAT ID plus
                                            // company, city, postcode and street of the address.
                                            url = ErstellenURL(ustid, reader["Firma1"].ToString(), reader["Ort"].ToString(), reader["PLZ"].ToString(), reader["Strasse"].ToString());
                                            break;
                                        default:
                                            ustid = Steuernummer.Replace(" ", "");
                                            url = ErstellenURL(ustid, reader["Firma1"].ToString(), reader["Ort"].ToString(), reader["PLZ"].ToString(), reader["Strasse"].ToString());
                                            break;
                                    }
                                }
                                else
                                {
                                    // ustid and url stay empty here, so no request is made for
                                    // this address.
                                    FehlerHafte += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};{Steuernummer};USt-IdNr Syntax falsch\n";
                                }
                                if (url != "" && ustid != "")
                                {
                                    Console.WriteLine(url);
                                    // Requests are awaited one after another, so at most one check
                                    // is open at any time.
                                    string response = await HttpAnfrage(url);
                                    Console.Write(response);
                                    string errorCode = ExtrahiereErrorCode(response);
                                    // Validity is decided by comparing AuswertenErrorCode's text
                                    // with this exact sentence; any other result goes to the
                                    // faulty list with its code and the full text of
                                    // AuswertenErrorCodeComplete.
                                    if (AuswertenErrorCode(errorCode) == "Die angefragte USt-IdNr. ist gültig.")
                                    {
                                        if (ExportTyp.ToUpper() == "PNG")
                                        {
                                            SpeichernAlsBild(errorCode, AuswertenErrorCodeComplete(errorCode), reader["Firma1"].ToString(), ustid, url, Output);
                                        }
                                        else
                                        {
                                            SpeichernAlsPdf(errorCode, AuswertenErrorCodeComplete(errorCode), reader["Firma1"].ToString(), ustid, url, Output);
                                        }
                                        // The file is checked after saving; only an existing file
                                        // is registered under the address key, with the
                                        // description "USt-IdNr Prüfung vom" plus datum.
                                        if (System.IO.File.Exists(Output))
                                        {
                                            bool OK = Insert_UstIDCheck_to_Dokument_Table(reader["Adresse"].ToString(), "USt-IdNr Prüfung vom " + datum, Output);
                                            if (OK)
                                            {
                                                InOrdnung += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};{Steuernummer};" + AuswertenErrorCodeComplete(errorCode) + "\n";
                                            }
                                            else
                                            {
                                                FehlerHafte += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};{Steuernummer};USt-IdNr gültig - Fehler beim speichern der Ablage\n";
                                            }
                                        }
                                        else
                                        {
                                            FehlerHafte += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};{Steuernummer};USt-IdNr gültig - Fehler beim speichern der Ablage\n";
                                        }
                                    }
                                    else
                                    {
                                        FehlerHafte += $"{reader["Nummer"]};{reader["Landname"].ToString().ToUpper()};{Steuernummer};USt-IdNr ungültig - ErrorCode: {errorCode} {AuswertenErrorCodeComplete(errorCode)} \n";
                                    }
                                }
                            }
                        }
                        // Every address waits three seconds, including skipped and faulty ones, so
                        // 200 addresses take at least ten minutes.
                        await Task.Delay(3000);
                        // break only ends the loop: reports are still written and
                        // NextExecutionDate still runs for the addresses handled so far.
                        if (_shutdownEvent != null && _shutdownEvent.WaitOne(0))
                        {
                            break;
                        }
                    }
                    reader.Close(); // Close the reader
                }
                catch (Exception ex)
                {
                    // Any error is logged and ends the run without reports and without moving the
                    // next execution date, so the check is run again.
                    MyFunctions.LogError(ex.Message, "Umsatzsteuer_Identifikationsnummer");
                    return;
                }
            }
            // Without a configured report folder, c:\temp is used if it exists, otherwise the
            // system temp path; the choice is saved to the INI.
            string OutputFolder = MyFunctions.Get_InI("UstIDCheck", "ErgebnissPath", "", "");
            if (OutputFolder == "")
            {
                if (Directory.Exists(@"c:\temp"))
                {
                    OutputFolder = @"c:\temp";
                }
                else
                {
                    OutputFolder = Path.GetTempPath();
                }
                MyFunctions.Write_INI("UstIDCheck", "ErgebnissPath", OutputFolder, "");
            }
            string Reciever = MyFunctions.Get_InI("UstIDCheck", "EmailReciever", "", "");
            if (FehlerHafte != "")
            {
                // One report per day and kind: a file from an earlier run on the same day is
                // deleted and replaced.
                string dateiname = Path.Combine(OutputFolder, "UStIdNr_Prüfung_Fehlerhafte_" + datum + ".html");
                if (System.IO.File.Exists(dateiname))
                {
                    System.IO.File.Delete(dateiname);
                }
                string MailBody = MyFunctions.ConvertToHTMLTable(FehlerHafte, "Kundennummer;Land;USt-IdNr;Beschreibung");
                System.IO.File.WriteAllText(dateiname, MailBody);
                MyFunctions.Write_Missing_INI("EmailSettings", "Enabled", "0", "");
                // Enabled is checked here and again inside SendEmail; the receiver must also pass
                // MyFunctions.IsValidEmail before anything is sent.
                if (MyFunctions.Get_InI("EmailSettings", "Enabled", "0", "") == "1")
                {
                    if (MyFunctions.IsValidEmail(Reciever))
                    {
                        SendEmail(Reciever, MailBody);
                    }
                }
            }
            if (InOrdnung != "")
            {
                // The valid report follows the same steps, so when both lists have entries two
                // mails go out with the same subject.
                string dateiname = Path.Combine(OutputFolder, "UStIdNr_Prüfung_InOrdnung_" + datum + ".html");
                if (System.IO.File.Exists(dateiname))
                {
                    System.IO.File.Delete(dateiname);
                }
                string MailBody = MyFunctions.ConvertToHTMLTable(InOrdnung, "Kundennummer;Land;USt-IdNr;Beschreibung");
                System.IO.File.WriteAllText(dateiname, MailBody);
                MyFunctions.Write_Missing_INI("EmailSettings", "Enabled", "0", "");
                if (MyFunctions.Get_InI("EmailSettings", "Enabled", "0", "") == "1")
                {
                    if (MyFunctions.IsValidEmail(Reciever))
                    {
                        SendEmail(Reciever, MailBody);
                    }
                }
            }
            // Moves the schedule on only after a run without error.
            MyFunctions.NextExecutionDate();
        }
        #endregion UStIdNr Validation
    }
}
