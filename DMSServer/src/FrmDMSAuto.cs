/*
 * Keeps a list of document types, each paired with its required terms, in MainForm's shared static
 * arrays and shows them in a ListView. AddAutoDocbtn_Click appends an entry and sets DataChanged,
 * and Updatetm_Tick later sees the flag, clears it and rebuilds the list through
 * Load_AutoDocListData. Button10_Click reads text from an image in the Pictures "Train" folder and
 * matches its words against the stored terms. Button8_Click opens a SharePoint client context for
 * MainForm.Website. UpdateMousetm_Tick only reads and resets the public static flags
 * MouseButtonLeftDown and SwitchType.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using WelleNia;
using System.IO;
using Garlevex;
using OfficeDevPnP.Core;
using Microsoft.SharePoint.Client;
using static WelleNia.MainColorVars;

namespace DMS_Server
{

    public partial class FrmDMSAuto : System.Windows.Forms.Form
    {
        /// <summary>
        /// Row to draw highlighted; -1 highlights none because no loop index equals it.
        /// </summary>
        public static int AutoDocSelectedIndex = -1;
        /// <summary>
        /// Static, so every instance shares it; setting it several times between ticks still causes
        /// only one list rebuild.
        /// </summary>
        private static bool DataChanged = false;

        public static int MouseButtonLeftDown = 0;
        /// <summary>
        /// Index into MainForm.DMSEntryNames; it must be valid whenever SwitchType is 1 or Button8
        /// runs with it at 0 or above.
        /// </summary>
        public static int SelectedIndex = -1;

        /// <summary>
        /// 0 only clears the mouse flag, 1 also refreshes both header labels, and -1 means idle.
        /// </summary>
        public static int SwitchType = -1;

        public FrmDMSAuto()
        {
            // The wait cursor lasts until MyForm_Load sets the default cursor back.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            BackColor = RGBColors.DarkBackColor;
            MyFunctions.ChangeColor(this, "NavButton");
            Load += MyForm_Load;
            // Die vorhandenen Einträge stehen gleich beim Öffnen in der Liste.
            DataChanged = true;
        }

        private void AddAutoDocbtn_Click(object sender, EventArgs e)
        {
            if (DocumentTypesbox.Text.Length > 0 && WordsCollectiontb.Text.Length > 0)
            {
                // Writes into slot AutoDocCount and then advances the count, so the arrays need
                // room for that index. Duplicate type names are not checked.
                MainForm.DocumentTypeNames[MainForm.AutoDocCount] = DocumentTypesbox.Text;
                MainForm.WordsCollectionNames[MainForm.AutoDocCount] = WordsCollectiontb.Text;
                MainForm.AutoDocCount++;
                DataChanged = true;
            }
            else
                CustomMessageBox.Show("Anzahl erfoderlichen Begriffe beträgt 0 oder der DokumentenTyp wurde nicht festgelegt", MyFunctions.PKtName);
        }

        private void Button10_Click(object sender, EventArgs e)
        {
            bool AutoDocFound = false;
            var trainFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), "Train");
            var path = Path.Combine(trainFolder, "scimg.png");
            // Newlines become spaces so the split yields single words, e.g. "Kündigung\nvom" gives
            // "Kündigung" and "vom".
            var scImagetext = MainForm.PDFGetText(path).Replace('\n', ' ');
            // Entries are tried in order, and once one matches the later ones are skipped. The
            // match is exact and case-sensitive against the whole term text, so a term containing
            // a space never equals one word.
            for (int i = 0; i < MainForm.AutoDocCount; i++)
            {
                if (!AutoDocFound)
                {
                    for (int j = 0; j < scImagetext.Split(' ').Length; j++)
                    {
                        CustomMessageBox.Show("Word:" + scImagetext.Split(' ')[j] + "!", MyFunctions.PKtName);
                        if (scImagetext.Split(' ')[j] == MainForm.WordsCollectionNames[i])
                        {
                            CustomMessageBox.Show("This Document is: " + MainForm.DocumentTypeNames[i], MyFunctions.PKtName);
                            AutoDocFound = true;
                        }
                    }
                }
            }
        }

        private void Button8_Click(object sender, EventArgs e)
        {
            AuthenticationManager authenticationManager = new AuthenticationManager();
            using (ClientContext clientContext = authenticationManager.GetWebLoginClientContext(MainForm.Website, null, true))
            {
                for (int i = 0; i < 1; i++)
                {
                    // ExecuteQuery sends the pending requests to the site.
                    clientContext.ExecuteQuery();
                    // Ohne gewählte Dokumentbibliothek (SelectedIndex -1) wird nur die Site geprüft.
                    if (SelectedIndex < 0) break;
                    DirectoryInfo info = new DirectoryInfo(MainForm.DMSEntryNames[SelectedIndex]);
                    CustomMessageBox.Show("ATTRIBUTES: " + info.Attributes.ToString(), MyFunctions.PKtName);
                    CustomMessageBox.Show("Extension: " + info.Extension, MyFunctions.PKtName);
                    CustomMessageBox.Show("Extension: " + info.Extension, MyFunctions.PKtName);
                    clientContext.ExecuteQuery();
                }
            }
            // Items are appended on every click, so repeated clicks add the same names again.
            DocumentTypesbox.Items.Add("test1");
            DocumentTypesbox.Items.Add("test2");
            DocumentTypesbox.Items.Add("test3");
            DocumentTypesbox.Items.Add("test4");
            DocumentTypesbox.Items.Add("test5");
        }
        private void Button_MouseHover(object sender, EventArgs e)
        {
            // Senders that are not Buttons are ignored.
            if (sender is Button customBtn)
                customBtn.BackColor = RGBColors.MouseHover;
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Button customBtn)
                customBtn.BackColor = RGBColors.ButtonBackColor;

        }
        
        private void FrmDMSAuto_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Rebuilds the list from scratch with the type name and the terms, so the third column
        /// stays empty. The row at SelIndex gets a gray background.
        /// </summary>
        private void Load_AutoDocListData(ListView LV1, int SelIndex)
        {
            LV1.Items.Clear();
            for (int i = 0; i < MainForm.AutoDocCount; i++)
            {
                var lvi = new ListViewItem(MainForm.DocumentTypeNames[i]);
                if (SelIndex == i)
                {
                    lvi.SubItems.Add(MainForm.WordsCollectionNames[i]);
                    LV1.Items.Add(lvi);
                    lvi.BackColor = Color.FromArgb(128, 128, 128);
                }
                else
                {
                    lvi.SubItems.Add(MainForm.WordsCollectionNames[i]);
                    LV1.Items.Add(lvi);
                }
            }
        }

        private void MyForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }
        private void UpdateMousetm_Tick(object sender, EventArgs e)
        {
            if (MouseButtonLeftDown > 0 && SwitchType == 0)
            {
                MouseButtonLeftDown = 0;
                SwitchType = -1;
            }
            if (MouseButtonLeftDown > 0 && SwitchType == 1)
            {
                // SelectedIndex must be 0 or above here, or the array access throws.
                AutoDocWebsitelbl.Text = "Website: " + MainForm.Website;
                AutoDocDMSEntrylbl.Text = "Dokumeten-Bibliothek: " + MainForm.DMSEntryNames[SelectedIndex];
                MouseButtonLeftDown = 0;
                SwitchType = -1;
            }
        }

        private void Updatetm_Tick(object sender, EventArgs e)
        {
            // The designer sets no Interval for Updatetm, so the WinForms default of 100 ms
            // applies.
            if(DataChanged)
            {
                DataChanged = false;
                Load_AutoDocListData(AutoDocList, AutoDocSelectedIndex);
            }
        }
    }
}
