/*
 * A WinForms account manager that edits the parallel username, password and account-type arrays
 * held as statics on MainForm. Add, delete and selection handlers only change those arrays and set
 * the static UpdateAccounts flag. The UpdateAccountstm timer later sees the flag, rebuilds the
 * list view and rewrites the save file through SimpleEncryptFiles. The constructor raises the
 * flag, so the first tick fills the list.
 */
using WelleNia;
using Garlevex;
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DMS_Server
{
    public partial class FrmAccounts : Form
    {
        /// <summary>
        /// Shows a wait cursor until MyForm_Load resets it, and selects the first type so
        /// AcAccountTypetb.Text is never empty when adding.
        /// </summary>
        public FrmAccounts()
        {
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();
            AcAccountTypetb.SelectedIndex = 0;
            AcAccountTypetb.DropDownStyle = ComboBoxStyle.DropDownList; Accountlist.FullRowSelect = true;
            UpdateAccounts = true;
            Load += new EventHandler(MyForm_Load);
        }

        private void Accountlist_SelectedIndexChanged(object sender, EventArgs e)
        {
            // An empty selection leaves the stored index unchanged. The flag is raised either way,
            // so the next tick moves the grey highlight.
            if (Accountlist.SelectedItems.Count > 0)
                MainForm.SelectedAccountIndex = Accountlist.Items.IndexOf(Accountlist.SelectedItems[0]);

            UpdateAccounts = true;
        }

        private void AddAccountbtn_Click(object sender, EventArgs e)
        {
            // Empty username is reported first; the password message appears only once a username
            // is given.
            if (AcUsernametb.Text == "" || AcPasswordtb.Text == "")
            {
                if (string.IsNullOrEmpty(AcUsernametb.Text))
                { _ = CustomMessageBox.Show("Bitte Benutzername angeben", MyFunctions.PKtName); AcUsernametb.Focus(); return; }
                _ = CustomMessageBox.Show("Bitte Passwort angeben", MyFunctions.PKtName); AcPasswordtb.Focus(); return;
            }
            // The new account goes in at slot _UserCount of all three arrays, so the arrays stay
            // aligned by index.
            MainForm._Username[MainForm._UserCount] = AcUsernametb.Text;
            MainForm._Password[MainForm._UserCount] = AcPasswordtb.Text;
            MainForm._AccountType[MainForm._UserCount] = AcAccountTypetb.Text;
            MainForm._UserCount++;
            UpdateAccounts = true;
        }

        private void Button_MouseHover(object sender, EventArgs e)
        {
            if (sender is Button Button) { Button.BackColor = MainColorVars.RGBColors.MouseHover; }
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Button Button) { Button.BackColor = MainColorVars.RGBColors.ButtonBackColor; }
        }

        private void DeleteAccountbtn_Click(object sender, EventArgs e)
        {
            // An index of -1 means nothing is selected, and the click does nothing.
            if (MainForm.SelectedAccountIndex != -1)
            {
                // A single space marks the entry to remove. The loop below shifts every later
                // entry of all three arrays down by one and lowers the count.
                MainForm._Username[MainForm.SelectedAccountIndex] = " ";
                MainForm.SelectedAccountIndex = -1;

                for (int A = 0; A < MainForm._UserCount; A++)
                {
                    if (MainForm._Username[A] == " ")
                    {
                        for (int B = A + 1; B < MainForm._UserCount; B++)
                        {
                            MainForm._Username[B - 1] = MainForm._Username[B];
                            MainForm._Password[B - 1] = MainForm._Password[B];
                            MainForm._AccountType[B - 1] = MainForm._AccountType[B];
                        }
                        MainForm._UserCount--;
                    }
                }
                UpdateAccounts = true;
            }
        }

        private void FrmAccounts_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Shows the help text for the three rights levels offered in AcAccountTypetb.
        /// </summary>
        private void IconButton5_Click(object sender, EventArgs e)
        {
            _ = CustomMessageBox.Show("Rechte: Inspector kann sich nur Sachen anschauen ohne sie zu bearbeiten, \nBenutzer besitzt die Rechte vom Inspector und kann Bearbeiten/Hinzufügen, \nAdmin hat die Rechte vom Inspector, Benutzer und kann Accounts verwalten.", MyFunctions.PKtName);
        }

        private void IconButton5_MouseHover(object sender, EventArgs e)
        {
            IconButton5.IconColor = MainColorVars.RGBColors.MouseHover;
        }

        private void IconButton5_MouseLeave(object sender, EventArgs e)
        {
            IconButton5.IconColor = System.Drawing.Color.Gainsboro;
        }

        private void MyForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Reverses the text, then swaps character pairs. Out-of-range indexes are swallowed by the
        /// empty catch blocks.
        /// </summary>
        public string SimpleEncryptFiles(string Text)
        {

            string revText = "";
            string result = "";
            if (Text != null)
            {
                // The loop runs Length+1 times; I=0 reads index Length and throws, so reversal
                // starts at I=1.
                for (int I = 0; I < Text.Length + 1; I++)
                {
                    try
                    {
                        revText += Text[Text.Length - I].ToString();
                    }
                    catch { }

                }

                StringBuilder SB = new StringBuilder(revText);
                int ValidationI = 0;
                for (int I = 0; I < Text.Length + 1; I++)
                {
                    try
                    {
                        // Swaps happen at I=2, 4, 6…, exchanging positions 1-2, 3-4, and so on.
                        // For "abc": reversed "cba", swap at I=2 gives "cab".
                        if (ValidationI > 1)
                        {
                            SB[I] = revText[I - 1];
                            SB[I - 1] = revText[I];
                            ValidationI = 0;
                        }
                        ValidationI++;
                    }
                    catch
                    {

                    }
                }
                result = SB.ToString();


            }
            return result;
        }

        private void UpdateAccountstm_Tick(object sender, EventArgs e)
        {
            // Redraws and saves only when a handler raised the flag, not on every tick.
            if (UpdateAccounts)
            {
                Accountlist.Items.Clear();
                for (int A = 0; A < MainForm._UserCount; A++)
                {
                    ListViewItem ListViewItem = new ListViewItem(MainForm._Username[A]);
                    if (MainForm.SelectedAccountIndex == A) { ListViewItem.BackColor = Color.FromArgb(128, 128, 128); }

                    _ = Accountlist.Items.Add(ListViewItem);
                }

                UpdateAccounts = false;
                // The file holds the transformed count first, then all usernames, then all
                // passwords, then all types, each as one line.
                string UserDataFile = FileSystem.LocalFileName("DMS_Save_Data", "SaveDataAccounts.txt", true);
                TextWriter TW = new StreamWriter(UserDataFile);

                TW.WriteLine(SimpleEncryptFiles(MainForm._UserCount.ToString()));
                for (int A = 0; A < MainForm._UserCount; A++)
                {
                    TW.WriteLine(SimpleEncryptFiles(MainForm._Username[A]));
                }     
                for (int A = 0; A < MainForm._UserCount; A++)
                {
                    TW.WriteLine(SimpleEncryptFiles(MainForm._Password[A]));
                }  
                for (int A = 0; A < MainForm._UserCount; A++)
                {
                    TW.WriteLine(SimpleEncryptFiles(MainForm._AccountType[A]));
                }

                TW.Close();
            }
        }
    }
}
