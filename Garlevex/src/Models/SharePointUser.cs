/*
 * Reads the saved account file as XML into a DataTable and turns each row whose Art column is 0 to
 * 3 into a SharePointUser labelled with its sign-in kind. A missing or empty file gives an empty
 * list. Errors are swallowed: a failed read gives an empty list, and a failure mid-loop keeps the
 * entries added so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using Garlevex;

namespace DMS_Server.Models;

public class SharePointUser
{
    public string URL { get; set; } = string.Empty;
    public string UserName { get; set; } = string.Empty;
    public int ID { get; set; }
    public string SignUpType { get; set; } = string.Empty;
    // Mit MyFunctions.Encrypt geschützt (Spalte Passwort, wenn die Datei sie hat).
    public string Passwort { get; set; } = string.Empty;

    /// <summary>
    /// Works only from the account file and ignores this instance's own properties, so it can be
    /// called on any SharePointUser.
    /// </summary>
    public List<SharePointUser> GetList()
    {
        var ret = new List<SharePointUser>();
        if (File.Exists(MyFunctions.myAccountFile))
        {
            try
            {
                var dt = new DataTable("SharePointAccounts");
                var fileInfo = new FileInfo(MyFunctions.myAccountFile);
                // Skips reading a zero-length file, so it yields an empty list.
                if (fileInfo.Length > 0)
                {
                    // Columns come from the file, so SharePointUrl, Username and Art must exist
                    // there; if one is missing, the loop throws and stops at that row.
                    dt.ReadXml(MyFunctions.myAccountFile);
                    if (dt is { Rows.Count: > 0 })
                    {
                        try
                        {
                            // cnt counts every row, skipped ones included, so ID is the row's
                            // index in the file rather than in the list; rows with Art 0, 5, 1
                            // give IDs 0 and 2.
                            var cnt = 0;
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Any other Art value, including an empty one, adds no entry for
                                // this row.
                                switch (dr["Art"].ToString())
                                {
                                    case "0":
                                        ret.Add(new SharePointUser
                                        {
                                            ID = cnt,
                                            URL = dr["SharePointUrl"].ToString(),
                                            UserName = dr["Username"].ToString(),
                                            SignUpType = "Sharepoint Office 365"
                                        });
                                        break;
                                    case "1":
                                        ret.Add(new SharePointUser
                                        {
                                            ID = cnt,
                                            URL = dr["SharePointUrl"].ToString(),
                                            UserName = dr["Username"].ToString(),
                                            SignUpType = "Sharepoint On Premise"
                                        });
                                        break;
                                    case "2":
                                        ret.Add(new SharePointUser
                                        {
                                            ID = cnt,
                                            URL = dr["SharePointUrl"].ToString(),
                                            UserName = dr["Username"].ToString(),
                                            SignUpType = "Webbrower Based (MFA, Claims usw..)"
                                        });
                                        break;
                                    case "3":
                                        ret.Add(new SharePointUser
                                        {
                                            ID = cnt,
                                            URL = dr["SharePointUrl"].ToString(),
                                            UserName = dr["Username"].ToString(),
                                            SignUpType = "Sharepoint AppOnlyAuthenticated"
                                        });
                                        break;
                                }

                                // The last entry carries this cnt only if this row just added it,
                                // so a skipped row never overwrites the previous entry's password;
                                // the value is copied as stored, not decrypted.
                                if (ret.Count > 0 && ret[ret.Count - 1].ID == cnt && dt.Columns.Contains("Passwort"))
                                    ret[ret.Count - 1].Passwort = dr["Passwort"].ToString();

                                cnt += 1;
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        // Never null; callers get an empty list when nothing could be read.
        return ret;
    }
}
