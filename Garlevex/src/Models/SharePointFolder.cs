/*
 * Describes one SharePoint-backed processing folder and reads the configured folders from the
 * SharePoint folder file. GetList loads the file into a DataTable and walks its rows in order.
 * Each row's ProcessingType picks which columns supply the two SharePoint paths, and a second step
 * then writes ProcessingType and AccountID onto the entry just added. An error while reading ends
 * the load without a message, so callers get whatever was collected before it, which may be an
 * empty list. GetList ignores the state of the instance it runs on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace DMS_Server.Models
{
    /// <summary>
    /// Settings for one SharePoint-backed folder; GetList fills only ID, the two SharePoint
    /// paths, ProcessingType and AccountID.
    /// </summary>
    public class SharePointFolder
    {
        #region Variables

        public int AccountID { get; set; }
        public int AnalyzeType { get; set; }
        public string Archiv { get; set; } = string.Empty;
        public int Art { get; set; }
        public string Ausgang { get; set; } = string.Empty;
        public string Eingang { get; set; } = string.Empty;
        public string EmailReciver { get; set; } = string.Empty;
        public string EmailSender { get; set; } = string.Empty;
        public int ID { get; set; }
        public int OutputType { get; set; }
        public string Passwort { get; set; } = string.Empty;
        public string Prefix { get; set; } = string.Empty;
        /// <summary>
        /// For entries built by GetList this lies between 0 and 4, because rows with any other
        /// value are not added.
        /// </summary>
        public int ProcessingType { get; set; }
        public string SharePointAusgang { get; set; } = string.Empty;
        public string SharePointEingang { get; set; } = string.Empty;
        public string SharePointUrl { get; set; } = string.Empty;
        public bool SMTPUseCustom { get; set; }
        public string SMTPPassword { get; set; } = string.Empty;
        public string SMTPPort { get; set; } = string.Empty;
        public bool SMTPUseSSL { get; set; }
        public string SMTPServer { get; set; } = string.Empty;
        public string SMTPUsername { get; set; } = string.Empty;
        public bool UseArchiv { get; set; }
        public bool UseAutoDocument { get; set; }
        public bool UseBarCode { get; set; }
        public bool UseConfiguration { get; set; }
        public bool UseEmail { get; set; }
        public bool UseOCR { get; set; }
        public bool UsePDFA { get; set; }
        public bool UsePrefix { get; set; }
        public bool UseQR { get; set; }
        public bool UseUnprocessed { get; set; }
        public bool UseUpload { get; set; }
        public bool UseUpscale { get; set; }
        public string Unprocessed { get; set; } = string.Empty;
        public string Username { get; set; } = string.Empty;


        #endregion



        #region Methods

        public List<SharePointFolder> GetList()
        {
            var folderList = new List<SharePointFolder>();

            // A missing or empty SharePoint folder file gives an empty list.
            if (File.Exists(Garlevex.MyFunctions.mySharePointFile))
            {
                try
                {
                    var folderTable = new DataTable("SharePointFolder");
                    if (new FileInfo(Garlevex.MyFunctions.mySharePointFile).Length > 0)
                    {
                        // A file that ReadXml cannot load is caught by the outer handler, and the
                        // method returns an empty list.
                        folderTable.ReadXml(Garlevex.MyFunctions.mySharePointFile);

                        if (folderTable != null && folderTable.Rows.Count > 0)
                            try
                            {
                                // aktID counts every row, whether it is added or not, so an ID is
                                // the zero-based row position and a skipped row leaves a gap. For
                                // example, rows of types 0, 7 and 2 give entries with IDs 0 and 2.
                                int aktID = 0;

                                // Reading a column that the file lacks throws, and the inner catch
                                // then stops the loop, so only the entries gathered before that
                                // row are returned.
                                foreach (DataRow tmpFolder in folderTable.Rows)
                                {
                                    // The cell is compared as text, so a value such as "02" or "
                                    // 2", or an empty cell, matches no case and the row gets no
                                    // entry.
                                    switch (tmpFolder["ProcessingType"].ToString())
                                    {
                                        case "0":
                                            // Types 0 and 1 take the output path from the Ausgang
                                            // column, not from SharePointAusgang.
                                            folderList.Add(new SharePointFolder
                                            {
                                                ID = aktID,
                                                SharePointEingang = tmpFolder["SharePointEingang"].ToString(),
                                                SharePointAusgang = tmpFolder["Ausgang"].ToString()
                                            });
                                            break;

                                        case "1":
                                            folderList.Add(new SharePointFolder
                                            {
                                                ID = aktID,
                                                SharePointEingang = tmpFolder["SharePointEingang"].ToString(),
                                                SharePointAusgang = tmpFolder["Ausgang"].ToString()
                                            });
                                            break;

                                        case "2":
                                            // Types 2 and 3 read both paths from their SharePoint
                                            // columns.
                                            folderList.Add(new SharePointFolder
                                            {
                                                ID = aktID,
                                                SharePointEingang = tmpFolder["SharePointEingang"].ToString(),
                                                SharePointAusgang = tmpFolder["SharePointAusgang"].ToString()
                                            });
                                            break;

                                        case "3":
                                            folderList.Add(new SharePointFolder
                                            {
                                                ID = aktID,
                                                SharePointEingang = tmpFolder["SharePointEingang"].ToString(),
                                                SharePointAusgang = tmpFolder["SharePointAusgang"].ToString()
                                            });
                                            break;

                                        case "4":
                                            // Type 4 uses the input path as the output path too.
                                            folderList.Add(new SharePointFolder
                                            {
                                                ID = aktID,
                                                SharePointEingang = tmpFolder["SharePointEingang"].ToString(),
                                                SharePointAusgang = tmpFolder["SharePointEingang"].ToString()
                                            });
                                            break;
                                    }

                                    // Dienst_ProcessSharePoint braucht die Art (0/1: SharePointAusgang ist ein lokaler Ordner)
                                    // und das Konto (Spalte AccountID = ID in myAccountFile, ohne die Spalte das erste).
                                    if (folderList.Count > 0 && folderList[folderList.Count - 1].ID == aktID)
                                    {
                                        // The ID check above keeps a row that matched no case from
                                        // overwriting the previous entry. Convert.ToInt32 succeeds
                                        // here because the switch let through only the strings "0"
                                        // to "4".
                                        folderList[folderList.Count - 1].ProcessingType = Convert.ToInt32(tmpFolder["ProcessingType"]);
                                        // If the AccountID column exists but this cell is empty,
                                        // Convert.ToInt32 throws on DBNull and the catch below
                                        // ends the loop. The entry keeps its ProcessingType, its
                                        // AccountID stays 0, and later rows are not read.
                                        folderList[folderList.Count - 1].AccountID = folderTable.Columns.Contains("AccountID") ? Convert.ToInt32(tmpFolder["AccountID"]) : 0;
                                    }

                                    aktID += 1;
                                }
                            }
                            catch (Exception ex)
                            {
                            }
                    }
                }
                catch (Exception ex)
                {
                }
            }
            return folderList;
        }
        #endregion
    }
}
