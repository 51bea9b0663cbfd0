/*
 * Holds the folder paths of one local processing folder and reads every configured folder from the
 * local folder settings file. GetList loads that file into a DataTable and turns each row into one
 * LocalFolder, in file order. It uses no state of the instance it is called on, so any instance,
 * even a new one, gives the same list.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace DMS_Server.Models;

public class LocalFolder
{
    #region Variables

    public int ID { get; set; }
    public string Name { get; set; } = string.Empty;
    public string Eingang { get; set; } = string.Empty;
    public string Ausgang { get; set; } = string.Empty;
    public string Archiv { get; set; } = string.Empty;
    public string Unverarbeitet { get; set; } = string.Empty;
    #endregion

    #region Methods


    public List<LocalFolder> GetList()
    {
        var folderList = new List<LocalFolder>();

        if (System.IO.File.Exists(Garlevex.MyFunctions.myLokalFolderFile))
        {
            try
            {
                var folderTable = new DataTable("DMSLocalSettings");
                // A missing or zero-length file skips ReadXml and gives an empty list, and a file
                // that ReadXml cannot load is caught by the outer handler with the same result.
                if (new System.IO.FileInfo(Garlevex.MyFunctions.myLokalFolderFile).Length > 0)
                {
                    folderTable.ReadXml(Garlevex.MyFunctions.myLokalFolderFile);

                    if (folderTable != null && folderTable.Rows.Count > 0)
                        try
                        {
                            // IDs are zero-based row positions, so the third row gets ID 2, and
                            // empty cells become empty strings through DBNull.ToString(). A column
                            // the file lacks throws, which ends the loop but keeps the rows
                            // already added.
                            int aktID = 0;

                            foreach (DataRow tmpFolder in folderTable.Rows)
                            {
                                folderList.Add(new LocalFolder
                                {
                                    ID = aktID,
                                    Name = tmpFolder["LocalName"].ToString(),
                                    Eingang = tmpFolder["Eingang"].ToString(),
                                    Ausgang = tmpFolder["Ausgang"].ToString(),
                                    Archiv = tmpFolder["Archiv"].ToString(),
                                    Unverarbeitet = tmpFolder["Unprocessed"].ToString()
                                });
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
