/*
 * Builds a word list from a folder of training documents and tests structure scripts against that
 * list. Trainbtn_Click starts a worker thread running AnalyseDataandExtract. The worker loads each
 * file with SautinSoft.Document, renders up to ten pages to JPEG images, gets each page's text
 * from MainForm.PDFGetText and fills the static word arrays, then counts how many files contain
 * each distinct word. The worker talks to the UI only through static fields: ProgressValue feeds
 * UpdateBackgroundtm_Tick, and DataChanged makes Updatetm_Tick rebuild both list views.
 * Comparebtn_Click runs the scripts in MainForm.ScriptCode against the word list, Takebtn_Click
 * copies passing results into the required-terms box, and AutoTrainSavebtn_Click stores that box
 * in MainForm under a document type.
 */
using Garlevex;
using SkiaSharp;
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace DMS_Server
{
    public partial class FrmDMSAutoTrain : Form
    {
        public FrmDMSAutoTrain()
        {
            // The wait cursor set here is put back to the default by MyForm_Load, which runs once
            // the form loads.
            Cursor.Current = Cursors.WaitCursor;
            InitializeComponent();

            BackColor = WelleNia.MainColorVars.RGBColors.DarkBackColor;

            MyFunctions.ChangeColor(this, "NavButton,Comparebtn,Takebtn");

            // This handler is added after the designer's FrmDMSAutoTrain_Load, so on Load the
            // template list is filled first and the cursor is reset second.
            this.Load += new EventHandler(MyForm_Load);
        }
        /// <summary>
        /// Set by TrainSelectFolderbtn_Click to the number of files directly in TrainFolder. It
        /// bounds both phases of AnalyseDataandExtract and drives the time estimate, so a folder
        /// must be chosen before training.
        /// </summary>
        public static int TrainFileCount = 0;

        /// <summary>
        /// One row per training file, in Directory.GetFiles order. TrainFileWordCount[f] gives how
        /// many columns of row f are filled. Limits are 100 files and 50000 words per file.
        /// </summary>
        public static string[,] TrainFileWords = new string[100, 50000];
        public static int[] TrainFileWordCount = new int[100];

        /// <summary>
        /// Distinct words in first-seen order, at most 50000. WordsGlobalCount gives how many are
        /// filled, and WordsCollectionCount[i] holds the file count for entry i.
        /// </summary>
        public static string[] WordsCollection = new string[50000];
        public static int[] WordsCollectionCount = new int[50000];
        /// <summary>
        /// Read only by Load_AutoTrainlistData: a word whose entry here is above zero is drawn with
        /// a green background.
        /// </summary>
        public static int[] AutoTrainSelectedIndexes = new int[50000];

        public static int WordsGlobalCount = 0;
        /// <summary>
        /// An empty string means no folder has been chosen, and Trainbtn_Click refuses to start in
        /// that case.
        /// </summary>
        public static string TrainFolder = "";
        public static bool DataChanged = false;

        /// <summary>
        /// A percentage that the worker thread writes and UpdateBackgroundtm_Tick copies to the
        /// progress bar, which accepts 0 to 100.
        /// </summary>
        public static int ProgressValue = 0;
        /// <summary>
        /// Decides what the next Train click does: false starts a run, true cancels one. Nothing
        /// here clears it when a run ends on its own, so after a finished run the next click takes
        /// the cancel branch and restores the button.
        /// </summary>
        public static bool TrainOn = false;
        /// <summary>
        /// Kept so that the cancel branch of Trainbtn_Click can reach the thread it started.
        /// </summary>
        private static System.Threading.Thread TrainThread;
        public static void AnalyseDataandExtract()
        {
            // Every run starts with empty counts.
            WordsGlobalCount = 0;
            Array.Clear(TrainFileWordCount, 0, TrainFileWordCount.Length);
            Array.Clear(WordsCollectionCount, 0, WordsCollectionCount.Length);

            //Extracting Data from Pages
            for (int countf = 0; countf < TrainFileCount; countf++)
            {

                int zahler = 0;

                // Directory.GetFiles is called again for each file, so the row index countf
                // matches the order used when TrainFileCount was counted. Only the part before the
                // first dot is kept: "scan.v2.pdf" gives "scan".
                string StName = Path.GetFileName(Directory.GetFiles(TrainFolder)[countf]).Split('.')[0];

                if (!Directory.Exists(TrainFolder + "/TrainIMGData/" + StName))
                {
                    // A failure to create the folder is ignored, and the file is still processed.
                    try { Directory.CreateDirectory(TrainFolder + "/TrainIMGData/" + StName); } catch { }

                }

                // A file the library cannot load is skipped.
                SautinSoft.Document.DocumentCore dc;
                try { dc = SautinSoft.Document.DocumentCore.Load(Directory.GetFiles(TrainFolder)[countf]); } catch { continue; }
                SautinSoft.Document.DocumentPaginator dp = dc.GetPaginator(new SautinSoft.Document.PaginatorOptions());

                // Pages are rendered at 300 DPI on a white background and written as JPEG at
                // quality 100.
                SautinSoft.Document.ImageSaveOptions iso = new SautinSoft.Document.ImageSaveOptions() { DpiX = 300, DpiY = 300 };
                // At most the first ten pages of each file are rendered.
                for (int countd = 0; countd < 10; countd++)
                {
                    // Any failure while rendering or writing a page sets Error, and that page adds
                    // no words.
                    bool Error = false;
                    try
                    {
                        string imagePath = Path.Combine(Path.Combine(TrainFolder, "TrainIMGData"), StName + zahler.ToString() + ".jpg");
                        using (SKBitmap bitmap = dp.Pages[countd].Rasterize(iso, SautinSoft.Document.Color.White))
                        using (FileStream fs = new FileStream(imagePath, FileMode.Create))
                        {
                            bitmap.Encode(fs, SKEncodedImageFormat.Jpeg, 100);
                        }
                    }
                    catch { Error = true; }
                    if (!Error)
                    {

                        // This rebuilds the same path the page was just written to. zahler only
                        // advances after a page succeeds, so image names stay consecutive. If page
                        // 1 fails, pages 0 and 2 become name0.jpg and name1.jpg.
                        string imagePath = Path.Combine(Path.Combine(TrainFolder, "TrainIMGData"), StName + zahler.ToString() + ".jpg");
                        string pageText = MainForm.PDFGetText(imagePath);

                        // This test removes line breaks without putting anything in their place,
                        // while the split below turns them into spaces. A page whose only breaks
                        // are line breaks, such as "total\r\n42", is therefore skipped.
                        if (pageText.ToLower().Replace(Environment.NewLine, "").Contains(" "))
                        {
                            // Words are lower-cased and split on single spaces. Empty pieces left
                            // by runs of spaces are dropped. All pages of one file go into the
                            // same row countf.
                            for (int countb = 0; countb < pageText.ToLower().Replace(Environment.NewLine, " ").Split(' ').Length; countb++)
                            {
                                if (pageText.ToLower().Replace(Environment.NewLine, " ").Split(' ')[countb] != null && pageText.ToLower().Replace(Environment.NewLine, " ").Split(' ')[countb] != "")
                                {
                                    // Punctuation stays attached to words, so "iban:" and "iban"
                                    // are stored as different words.
                                    TrainFileWords[countf, TrainFileWordCount[countf]] = pageText.ToLower().Replace(Environment.NewLine, " ").Split(' ')[countb];

                                    TrainFileWordCount[countf]++;

                                }
                            }
                        }
                        zahler++;


                    }


                }

                // Progress for this phase is the share of files done. With four files it reads 25,
                // 50, 75 and then 100.
                ProgressValue = System.Convert.ToInt32(((float)(countf + 1) / TrainFileCount) * 100);

            }

            // Start comparing Words
            for (int countf = 0; countf < TrainFileCount; countf++)
            {
                // Holds the words already counted for file countf, so a word raises its file count
                // at most once per file, however often it repeats.
                string[] CheckForWordperPage = new string[50000];
                int ZahlerCheckForWordperPage = 0;
                // countc includes countf itself, so every word of file countf finds a match in its
                // own row and always ends up in WordsCollection.
                for (int countc = 0; countc < TrainFileCount; countc++)
                {


                    for (int countb = 0; countb < TrainFileWordCount[countf]; countb++)
                    {
                        for (int countd = 0; countd < TrainFileWordCount[countc]; countd++)
                        {

                            bool PassWordTest = true;
                            if (TrainFileWords[countf, countb].Contains(" "))
                            {
                                for (int counte = 0; counte < TrainFileWords[countf, countb].Length; counte++)
                                {
                                    if (TrainFileWords[countf, countb][counte] == ' ')
                                    {
                                        PassWordTest = false;

                                    }
                                }
                            }
                            if (PassWordTest)
                            {
                                // This is an exact, case-sensitive comparison of two words that
                                // were both lower-cased earlier.
                                if (TrainFileWords[countf, countb] == TrainFileWords[countc, countd])
                                {
                                    bool WordFound = false;
                                    // A linear scan of the whole collection. It keeps going after
                                    // a hit, and the per-file list guards against counting the
                                    // word twice.
                                    for (int counte = 0; counte < WordsGlobalCount; counte++)
                                    {
                                        if (TrainFileWords[countf, countb] == WordsCollection[counte])
                                        {
                                            WordFound = true;
                                            if (!CheckWordperPage(CheckForWordperPage, ZahlerCheckForWordperPage, TrainFileWords[countf, countb]))
                                            {

                                                CheckForWordperPage[ZahlerCheckForWordperPage] = TrainFileWords[countf, countb];
                                                ZahlerCheckForWordperPage++;
                                                WordsCollectionCount[counte]++;
                                            }
                                        }
                                    }

                                    // A word not yet in the collection is appended with a file
                                    // count of 1 and marked as counted for this file.
                                    if (!WordFound || WordsGlobalCount < 1)
                                    {
                                        WordsCollection[WordsGlobalCount] = TrainFileWords[countf, countb];
                                        WordsCollectionCount[WordsGlobalCount]++;
                                        WordsGlobalCount++;
                                        CheckForWordperPage[ZahlerCheckForWordperPage] = TrainFileWords[countf, countb];
                                        ZahlerCheckForWordperPage++;
                                    }
                                }
                            }
                        }
                    }
                    if (ProgressValue < 100)
                    {
                        ProgressValue += 10;
                    }
                }


            }
            // Updatetm_Tick shows the words found.
            DataChanged = true;
        }
        /// <summary>
        /// Treats only null, "" and a single space as empty. Two spaces count as text.
        /// </summary>
        public static bool CheckIfEmpty(string text)
        {
            bool Empty = false;
            if (text == null || text == "" || text == " ")
            {
                Empty = true;
            }
            return Empty;
        }
        /// <summary>
        /// Returns true when InputWord equals any of the first Length entries of Words. Entries at
        /// or beyond Length are never looked at.
        /// </summary>
        public static bool CheckWordperPage(string[] Words, int Length, string InputWord)
        {
            bool WordFound = false;
            for (int countb = 0; countb < Length; countb++)
            {
                if (Words[countb] == InputWord)
                {
                    WordFound = true;
                }
            }
            return WordFound;
        }

        /// <summary>
        /// Comparebtn_Click and Takebtn_Click read TrainFilesSearchTypes[k] next to
        /// MainForm.ScriptCode[k], so AutoTrainSearchAddbtn_Click raises this counter and
        /// MainForm.ScriptCodeCount together.
        /// </summary>
        public static int TrainFileSearchTypesCount = 0;
        public static string[] TrainFilesSearchTypes = new string[100];
        /// <summary>
        /// StructResults and StructWorks use the same index as MainForm.ScriptCode. They hold the
        /// joined value found by a script and whether that script passed.
        /// </summary>
        public static string[] StructResults = new string[1000];

        public static bool[] StructWorks = new bool[1000];

        private void AutoTrainSavebtn_Click(object sender, EventArgs e)
        {
            // Nothing is saved unless both a document type name and the required terms text are
            // filled in.
            if (DocumentTypesbox2.Text.Length > 0 && WordsCollectiontb2.Text.Length > 0)
            {
                // The pair is written at the next free slot, MainForm.AutoDocCount, and the
                // counter then moves on.
                MainForm.DocumentTypeNames[MainForm.AutoDocCount] = DocumentTypesbox2.Text;
                MainForm.WordsCollectionNames[MainForm.AutoDocCount] = WordsCollectiontb2.Text;
                MainForm.AutoDocCount++;
            }
            else
            {
                WelleNia.CustomMessageBox.Show("Anzahl der erfoderlichen Begriffe beträgt 0 oder der DokumentenTyp wurde nicht festgelegt", MyFunctions.PKtName);
            }
        }

        private void AutoTrainSearchAddbtn_Click(object sender, EventArgs e)
        {

            if (Structtypetb.Text.Length > 0)
            {
                // The name is stored before the template is looked up. Both counters advance even
                // when no template file matches, and in that case the ScriptCode slot keeps its
                // old value.
                TrainFilesSearchTypes[TrainFileSearchTypesCount] = Structtypetb.Text;

                string ExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                string[] files = Directory.GetFiles(Path.Combine(ExePath, "Template"));

                if (MainVars.Debug)
                {
                    WelleNia.CustomMessageBox.Show(Templatelist.Text ?? "", MyFunctions.PKtName);
                }
                foreach (var template_file in files)
                {
                    // A file matches when its name up to the first dot equals the selected entry.
                    // The read below still always opens the selected name plus ".txt".
                    if ((Templatelist.Text ?? "") == Path.GetFileName(template_file).Split('.')[0])
                    {
                        if (MainVars.Debug)
                        {

                            WelleNia.CustomMessageBox.Show("template_file: " + template_file.Split('.')[0] + ".txt", MyFunctions.PKtName);
                        }

                        string templateText = File.ReadAllText(Path.Combine(ExePath, "Template", Templatelist.Text + ".txt"));

                        Code2tb.Text = "";
                        // The script passes through the hidden Code2tb box before it is stored in
                        // MainForm.ScriptCode.
                        Code2tb.Text = templateText;
                        MainForm.ScriptCode[MainForm.ScriptCodeCount] = Code2tb.Text;
                    }
                }



                TrainFileSearchTypesCount++;
                MainForm.ScriptCodeCount++;
                DataChanged = true;

            }
            else
            {
                WelleNia.CustomMessageBox.Show("Für die Struktur Configureation, wird ein Name benötigt", MyFunctions.PKtName);
            }
        }

        private void AutoTrainSearchSubbtn_Click(object sender, EventArgs e)
        {

        }

        private void Button_MouseHover(object sender, EventArgs e)
        {
            if (sender is Button btn)
                btn.BackColor = WelleNia.MainColorVars.RGBColors.MouseHover;
        }

        private void Button_MouseLeave(object sender, EventArgs e)
        {
            if (sender is Button btn)
                btn.BackColor = WelleNia.MainColorVars.RGBColors.ButtonBackColor;
        }

        private void Comparebtn_Click(object sender, EventArgs e)
        {


            // Each script is lower-cased and read line by line. "word a,b" adds search words,
            // "check N" sets how many following words to take, "result" lines containing "==" add
            // tests, and "execute" closes the current block. Lines after the last "execute" belong
            // to no block and are never run.
            for (int countsc = 0; countsc < MainForm.ScriptCodeCount; countsc++)
            {
                WelleNia.CustomMessageBox.Show("MainForm.ScriptCodeCount: " + MainForm.ScriptCodeCount.ToString(), MyFunctions.PKtName);
                WelleNia.CustomMessageBox.Show("MainForm.ScriptCode[k].ToLower();: " + MainForm.ScriptCode[countsc]?.ToLower(), MyFunctions.PKtName);
                if (MainForm.ScriptCode[countsc] != null)
                {

                    string Script = MainForm.ScriptCode[countsc].ToLower();

                    string[] SearchWords = new string[1000];
                    int SearchWordCount = 0;
                    int[] SearchChecks = new int[1000];
                    string[,] ResultLines = new string[100, 200];
                    int SelfZahler = 0;
                    int GlobalZahler = 0;
                    for (int i = 0; i < Script.Split('\n').Length; i++)
                    {

                        // Only the second space-separated token is read, so "word iban,konto"
                        // gives the search words "iban" and "konto".
                        if (Script.Split('\n')[i].Split(' ')[0].ToLower() == "word")
                        {
                            for (int countb = 0; countb < Script.Split('\n')[i].Split(' ')[1].Split(',').Length; countb++)
                            {
                                if (!CheckIfEmpty(Script.Split('\n')[i].Split(' ')[1].Split(',')[countb]))
                                {
                                    SearchWords[SearchWordCount] = Script.Split('\n')[i].Split(' ')[1].Split(',')[countb];
                                    SearchWordCount++;

                                }

                            }

                        }

                        if (Script.Split('\n')[i].Split(' ')[0].ToLower() == "check")
                        {
                            // This sets the word count for the block that is open now. A second
                            // "check" line in the same block replaces the first.
                            SearchChecks[GlobalZahler] = Convert.ToInt32(Script.Split('\n')[i].Split(' ')[1]);
                        }

                        if (Script.Split('\n')[i].Contains("==") && Script.Split('\n')[i].Split(' ')[0].ToLower() == "result")
                        {
                            // Result tokens are read by position: token 1 indexes the taken words,
                            // token 3 names the test and token 4 is its argument. Example: "result
                            // 0 == length 4".
                            ResultLines[GlobalZahler, SelfZahler] = Script.Split('\n')[i].ToLower();
                            SelfZahler++;
                        }

                        if (Script.Split('\n')[i].Split(' ')[0].ToLower() == "execute")
                        {
                            // The next block's tests start at column 0 of a new row in
                            // ResultLines.
                            GlobalZahler++;
                            SelfZahler = 0;
                        }


                    }
                    // The value comes from the words after a matching search word in
                    // WordsCollection, not from the page text. That list holds each distinct word
                    // once, in first-seen order. Example: a collection "iban", "de12", "3456" with
                    // "word iban" and "check 2" gives "de123456". Words past the end of the list
                    // count as empty.
                    for (int y = 0; y < WordsGlobalCount; y++)
                    {
                        for (int i = 0; i < SearchWordCount; i++)
                        {
                            if (WordsCollection[y] == SearchWords[i])
                            {
                                for (int execid = 0; execid < GlobalZahler; execid++)
                                {
                                    string[] executesplit = new string[1000];
                                    string executenote = "";
                                    int passedTests = 0;
                                    int testCount = 0;

                                    for (int check = 0; check < SearchChecks[execid]; check++)
                                    {
                                        // Dots, commas and spaces are removed from each taken
                                        // word, so "1.234,56" becomes "123456". The cleaned words
                                        // are also joined into executenote, the value that a
                                        // passing block reports.
                                        string SplittedExecuted = y + (check + 1) < WordsGlobalCount ? WordsCollection[y + (check + 1)] : "";
                                        if (SplittedExecuted.Contains("."))
                                        {
                                            SplittedExecuted = SplittedExecuted.Replace(".", "");
                                        }
                                        if (SplittedExecuted.Contains(","))
                                        {
                                            SplittedExecuted = SplittedExecuted.Replace(",", "");
                                        }
                                        if (SplittedExecuted.Contains(" "))
                                        {
                                            SplittedExecuted = SplittedExecuted.Replace(" ", "");
                                        }
                                        executesplit[check] = SplittedExecuted;
                                        executenote += SplittedExecuted;
                                    }

                                    // Only the first 50 result lines of a block are evaluated.
                                    for (int i2 = 0; i2 < 50; i2++)
                                    {
                                        if (ResultLines[execid, i2] != null)
                                        {
                                            // "length" passes when the taken word has exactly the
                                            // given number of characters. For "result 0 == length
                                            // 4", "de12" passes and "de123" fails.
                                            if (ResultLines[execid, i2].Split(' ')[3] == "length")
                                            {


                                                string takenWord = executesplit[Convert.ToInt32(ResultLines[execid, i2].Split(' ')[1])];
                                                if (takenWord.Length == Convert.ToInt32(ResultLines[execid, i2].Split(' ')[4]))
                                                {
                                                    passedTests++;
                                                }

                                            }

                                            // "contains.number" passes once as soon as any single
                                            // character of the taken word is a digit that
                                            // int.Parse accepts.
                                            if (ResultLines[execid, i2].Split(' ')[3] == "contains.number")
                                            {
                                                bool numberFound = false;
                                                for (int castid = 0; castid < executesplit[Convert.ToInt32(ResultLines[execid, i2].Split(' ')[1])].Length; castid++)
                                                {
                                                    if (!numberFound)
                                                    {
                                                        try
                                                        {
                                                            int.Parse(executesplit[Convert.ToInt32(ResultLines[execid, i2].Split(' ')[1])][castid].ToString());
                                                            passedTests++;
                                                            numberFound = true;
                                                        }
                                                        catch { }
                                                    }
                                                }
                                            }

                                            // "contains" passes when token 4 appears anywhere in
                                            // the taken word, as a case-sensitive substring.
                                            if (ResultLines[execid, i2].Split(' ')[3] == "contains")
                                            {
                                                string takenWord = executesplit[Convert.ToInt32(ResultLines[execid, i2].Split(' ')[1])];
                                                if (takenWord.Contains(ResultLines[execid, i2].Split(' ')[4]))
                                                {
                                                    passedTests++;
                                                }
                                            }


                                            // Every non-null result line counts toward testCount,
                                            // so a line whose test name is none of the three known
                                            // tests never passes and makes its block fail.
                                            testCount++;

                                        }

                                    }
                                    // A block with no result lines passes, since 0 equals 0. A
                                    // later passing block for the same script overwrites
                                    // StructResults.
                                    if (passedTests == testCount)
                                    {
                                        WelleNia.CustomMessageBox.Show(TrainFilesSearchTypes[countsc] + ": " + executenote, MyFunctions.PKtName);

                                        StructResults[countsc] = executenote;
                                        StructWorks[countsc] = true;

                                        WelleNia.CustomMessageBox.Show("StructWorks[k]: " + StructWorks[countsc].ToString() + " :" + countsc.ToString(), MyFunctions.PKtName);
                                    }
                                    else
                                    {
                                        WelleNia.CustomMessageBox.Show("StructWorks[k]: " + StructWorks[countsc].ToString() + " :" + countsc.ToString(), MyFunctions.PKtName);
                                    }
                                }

                            }
                        }

                    }
                }


            }

            WelleNia.CustomMessageBox.Show("step2", MyFunctions.PKtName);
            bool Enable = false;
            // StructWorks is only ever set to true in this code, so once any script has passed,
            // Takebtn stays enabled on later clicks.
            for (int i = 0; i < 1000; i++)
            {
                if (StructWorks[i] == true)
                {
                    Enable = true;
                    WelleNia.CustomMessageBox.Show("StructWorks[i]" + StructWorks[i].ToString() + " :" + i.ToString(), MyFunctions.PKtName);
                }
            }
            if (Enable)
            {
                Takebtn.Enabled = true;
            }

        }

        private void FrmDMSAutoTrain_FormClosing(object sender, FormClosingEventArgs e)
        {
        }

        private void FrmDMSAutoTrain_Load(object sender, EventArgs e)
        {
            // Fills the template list right away instead of waiting for the first 2000 ms tick of
            // UpdateLongtm.
            UpdateLongtm_Tick(sender, e);

        }
        /// <summary>
        /// Rebuilds the word list from scratch: one row per collected word, with its file count in
        /// the second column.
        /// </summary>
        private void Load_AutoTrainlistData(ListView LV1)
        {
            LV1.Items.Clear();
            for (int i = 0; i < WordsGlobalCount; i++)
            {
                ListViewItem lvi = new ListViewItem(WordsCollection[i] ?? "");

                if (AutoTrainSelectedIndexes[i] > 0)
                {
                    lvi.SubItems.Add(WordsCollectionCount[i].ToString());

                    LV1.Items.Add(lvi);
                    lvi.BackColor = Color.FromArgb(64, 128, 64);
                }
                else
                {
                    lvi.SubItems.Add(WordsCollectionCount[i].ToString());

                    LV1.Items.Add(lvi);
                }

            }
        }

        /// <summary>
        /// Adds two rows per structure name: an "&lt;Error&gt;" row first, then the name after an
        /// arrow.
        /// </summary>
        private void Load_AutoTrainSearchlistData(ListView LV1)
        {
            LV1.Items.Clear();
            for (int i = 0; i < TrainFileSearchTypesCount; i++)
            {
                ListViewItem lvi = new ListViewItem("<Error>");


                LV1.Items.Add(lvi);



                lvi = new ListViewItem("--> " + TrainFilesSearchTypes[i]);

                LV1.Items.Add(lvi);


            }
        }


        private void MyForm_Load(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.Default;
        }

        private void Takebtn_Click(object sender, EventArgs e)
        {
            // Each click appends "{name;value}," for every passing structure, for example
            // "{IBAN;de123456},". The name keeps the case it was typed in, while the value is
            // lower-case. Clicking again appends the same entries once more.
            for (int i = 0; i < 1000; i++)
            {
                if (StructWorks[i] == true)
                {
                    WordsCollectiontb2.Text += "{" + TrainFilesSearchTypes[i] + ";" + StructResults[i] + "},";
                }
            }

        }

        private void Trainbtn_Click(object sender, EventArgs e)
        {

            if (TrainFolder != "")
            {
                // A new thread object is created on every click, but it is only started in the
                // first branch.
                System.Threading.Thread newThread = new System.Threading.Thread(AnalyseDataandExtract);
                // After the start branch runs, rechecked stops the cancel branch from running in
                // the same click.
                bool rechecked = false;

                if (TrainOn == false && !rechecked)
                {

                    TrainThread = newThread;
                    newThread.Start();
                    Trainbtn.Text = "Abbrechen";
                    Trainbtn.BackColor = Color.FromArgb(128, 64, 64);
                    rechecked = true;
                    TrainOn = true;
                }
                if (TrainOn == true && !rechecked)
                {

                    if (TrainThread != null)
                        TrainThread.Abort();
                    Trainbtn.Text = "Train";
                    Trainbtn.BackColor = Color.FromArgb(50, 50, 50);
                    rechecked = true;
                    TrainOn = false;
                }




            }
            else
            {
                WelleNia.CustomMessageBox.Show("Bitte zuerst einen Ordner auswählen", MyFunctions.PKtName);
                TrainSelectFolderbtn.Focus();
            }

        }

        private void TrainSelectFolderbtn_Click(object sender, EventArgs e)
        {

            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    TrainFolder = dialog.SelectedPath;
                    TrainFolderlbl.Text = "Ordner: " + TrainFolder;

                    // Images from an earlier run are deleted with their subfolders before a new
                    // run. Directory.GetFiles lists only files, so the image folder never counts
                    // toward TrainFileCount.
                    if (Directory.Exists(Path.Combine(TrainFolder, "TrainIMGData")))
                    {
                        Directory.Delete(Path.Combine(TrainFolder, "TrainIMGData"), true);
                    }

                    // Every file in the folder is counted, including ones the document library
                    // cannot load. AnalyseDataandExtract skips those later.
                    TrainFileCount = Directory.GetFiles(TrainFolder).Length;
                    TrainFilelbl.Text = "Anzahl: " + TrainFileCount.ToString();

                    if (!Directory.Exists(Path.Combine(TrainFolder, "TrainIMGData")))
                    {
                        Directory.CreateDirectory(Path.Combine(TrainFolder, "TrainIMGData"));
                    }



                }
            }
        }

        private void UpdateBackgroundtm_Tick(object sender, EventArgs e)
        {
            // This timer has no interval set in the designer, so it uses the WinForms default of
            // 100 ms. It reads ProgressValue, which the worker thread writes.
            TrainProgress.Value = ProgressValue;
            TrainProgress.Update();
            // The estimate is half a minute per file, using integer division. Five files show 2
            // minutes, and a single file shows 0.
            TrainTimelbl.Text = "Train: (" + ProgressValue.ToString() + "%) " + "(" + (TrainFileCount / 2).ToString() + " Minuten)";
        }

        private void UpdateLongtm_Tick(object sender, EventArgs e)
        {
            // Runs every 2000 ms and rebuilds the template entries from the Template folder next
            // to the executable, creating that folder if it is missing. Files that differ only
            // after the first dot, such as "a.txt" and "a.bak", produce the entry "a" twice.
            Templatelist.Items.Clear();


            string ExePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!Directory.Exists(Path.Combine(ExePath, "Template")))
                Directory.CreateDirectory(Path.Combine(ExePath, "Template"));
            string[] files = Directory.GetFiles(Path.Combine(ExePath, "Template"));
            foreach (var template_file in files)
            {
                Templatelist.Items.Add(Path.GetFileName(template_file).Split('.')[0]);
            }
        }

        private void Updatetm_Tick(object sender, EventArgs e)
        {
            if (DataChanged)
            {

                // The flag is cleared before the rebuild, so each set triggers exactly one
                // refresh. The list views are only touched here on the UI thread, never by the
                // worker.
                DataChanged = false;

                Load_AutoTrainlistData(AutoTrainlist);
                Load_AutoTrainSearchlistData(AutoTrainSearchlist);
            }
        }
    }
}
