/*
 * Runs the SharePoint part of the service. It loads the folder list and the account list once per
 * pass, opens a ClientContext per folder with the matching account, and handles each inbox file
 * through a private local cache folder. Changes on the site are batched and sent with
 * ExecuteQuery, so each queued move or upload takes effect only at the next ExecuteQuery. An error
 * in one file ends the work on that folder; the outer loop logs it and goes on with the next
 * folder. OnServer2InfoChanged reports true while the pass runs and false afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using DMS_Server.Models;
using Microsoft.SharePoint.Client;
using File = Microsoft.SharePoint.Client.File;

namespace Garlevex
{
    public static partial class MyTasks
    {
        #region SharePoint Verarbeitung
        /// <summary>
        /// Jede Datei im Eingang der SharePoint-Ordner (MyFunctions.mySharePointFile, angemeldet mit dem Konto AccountID
        /// aus MyFunctions.myAccountFile) wird wie bei der lokalen Verarbeitung per OCR zu einem PDF im Ausgang: bei den
        /// Arten 0/1 ein lokaler Ordner, sonst ein Ordner der Site (Art 4: der Eingang selbst). Das Original kommt auf der
        /// Site in den Unterordner Archiv des Eingangs, oder nach Unverarbeitet, wenn das nicht gelingt.
        /// </summary>
        public static void Dienst_ProcessSharePoint(int counter, int syncCounter, ManualResetEvent shutdownEvent)
        {
            OnServer2InfoChanged?.Invoke(true);
            try
            {
                // Exceptions from loading the lists are not caught here, but the finally block
                // still reports false.
                List<SharePointUser> konten = new SharePointUser().GetList();
                foreach (SharePointFolder ordner in new SharePointFolder().GetList())
                {
                    if (shutdownEvent?.WaitOne(0) == true) return;
                    // Folders are matched to accounts by ID; a folder without an account is logged
                    // and skipped.
                    SharePointUser konto = konten.FirstOrDefault(k => k.ID == ordner.AccountID);
                    if (konto == null)
                    {
                        MyFunctions.LogError("Kein Konto " + ordner.AccountID + " für " + ordner.SharePointEingang, "Dienst_ProcessSharePoint");
                        continue;
                    }
                    try
                    {
                        Verarbeite_SharePoint_Ordner(ordner, konto, shutdownEvent);
                    }
                    catch (Exception ex)
                    {
                        MyFunctions.LogError(konto.URL + " " + ordner.SharePointEingang + ": " + ex.Message, "Dienst_ProcessSharePoint");
                    }
                }
            }
            finally
            {
                // Runs on every exit, including a shutdown return and an exception.
                OnServer2InfoChanged?.Invoke(false);
            }
        }

        private static void Verarbeite_SharePoint_Ordner(SharePointFolder ordner, SharePointUser konto, ManualResetEvent shutdownEvent)
        {
            using (var ctx = new ClientContext(konto.URL))
            {
                // An empty stored password is used as is; any other is decrypted first.
                ctx.Credentials = new NetworkCredential(konto.UserName, konto.Passwort != "" ? MyFunctions.Decrypt(konto.Passwort) : "");
                bool lokal = ordner.ProcessingType <= 1;
                Folder eingang = ctx.Web.GetFolderByServerRelativeUrl(ordner.SharePointEingang);
                Folder ausgang = lokal || ordner.ProcessingType == 4 ? eingang : ctx.Web.GetFolderByServerRelativeUrl(ordner.SharePointAusgang);
                // Both subfolders are queued for creation in the same batch as the loads, so
                // Archiv exists before its files are listed.
                Folder archiv = eingang.Folders.Add("Archiv");
                eingang.Folders.Add("Unverarbeitet");
                ctx.Load(eingang);
                ctx.Load(ausgang);
                ctx.Load(eingang.Files);
                ctx.Load(archiv.Files);
                ctx.ExecuteQuery();
                // Names without extension, so for type 4 the archived "Rechnung.tif" makes
                // "Rechnung.pdf" in the inbox count as done.
                List<string> archiviert = archiv.Files.Select(d => Path.GetFileNameWithoutExtension(d.Name)).ToList();

                // The inbox listing was loaded before the loop, so files moved during the loop do
                // not change what it walks.
                foreach (File datei in eingang.Files)
                {
                    if (shutdownEvent?.WaitOne(0) == true) return;
                    // Bei Art 4 liegt das Ergebnis im Eingang; sein Original ist schon im Archiv.
                    if (ordner.ProcessingType == 4 && archiviert.Contains(Path.GetFileNameWithoutExtension(datei.Name))) continue;
                    // A new GUID folder per file keeps copies of files with the same name apart,
                    // and it is removed in the finally block.
                    string cache = Path.Combine(MainForm.BasisFolder, MainForm.CacheLocalFolderPath, Guid.NewGuid().ToString("N"));
                    // There is no catch here: an exception still cleans the cache, then ends the
                    // loop for this folder.
                    try
                    {
                        ClientResult<Stream> inhalt = datei.OpenBinaryStream();
                        // The stream's Value can be read only after this ExecuteQuery.
                        ctx.ExecuteQuery();
                        Directory.CreateDirectory(cache);
                        string kopie = Path.Combine(cache, datei.Name);
                        using (FileStream fs = System.IO.File.Create(kopie)) inhalt.Value.CopyTo(fs);
                        // A result of "" means no PDF was made. For local types the PDF goes
                        // straight to SharePointAusgang as a local path; otherwise it goes to the
                        // cache for upload.
                        string pdf = Erstelle_OCR_PDF(kopie, lokal ? ordner.SharePointAusgang : Path.Combine(cache, "Ausgang"));
                        // The move is only queued, and the ExecuteQuery below sends it. Overwrite
                        // replaces a file of the same name in Archiv or Unverarbeitet.
                        datei.MoveTo(eingang.ServerRelativeUrl + (pdf != "" ? "/Archiv/" : "/Unverarbeitet/") + datei.Name, MoveOperations.Overwrite);
                        // The upload stream must stay open until ExecuteQuery has sent it, so the
                        // using block wraps that call.
                        using (Stream ergebnis = pdf != "" && !lokal ? System.IO.File.OpenRead(pdf) : null)
                        {
                            if (ergebnis != null)
                                ausgang.Files.Add(new FileCreationInformation { Url = Path.GetFileName(pdf), ContentStream = ergebnis, Overwrite = true });
                            ctx.ExecuteQuery();
                        }
                        if (pdf != "")
                            MyFunctions.AddPurMessage("SharePoint: " + eingang.ServerRelativeUrl + "/" + datei.Name + " -> "
                                + (lokal ? pdf : ausgang.ServerRelativeUrl + "/" + Path.GetFileName(pdf)));
                    }
                    finally
                    {
                        // Cleanup errors are ignored so they do not hide an earlier exception or
                        // stop the loop.
                        try { Directory.Delete(cache, true); } catch (Exception) { }
                    }
                }
            }
        }
        #endregion
    }
}
