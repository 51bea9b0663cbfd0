/*
 * Shows a borderless, single-instance window with a scrolling log of debug text. Instance creates
 * the form lazily and rebuilds it once disposed; AppendMessage moves calls onto the UI thread,
 * where AddMessageAndCleanIfNecessary appends a line and trims the oldest lines when the text
 * would pass MaxTextLength. The constructor turns an empty MainForm.DebugMessages into a "..."
 * placeholder, Load copies that text into the box, and the first append clears it. Title-bar mouse
 * handlers drag the window, WndProc reports edge and corner hits so the missing border can still
 * be used for resizing, and closing saves the position and clears MainVars.DebugFormOpen.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Garlevex;

namespace DMS_Server
{
    public partial class FrmDebugScreen : Form
    {
        private const int MaxTextLength = 1000000; // Maximum number of characters kept in the box
        private const int NumberOfLinesToRemove = 1000; // Number of lines to remove when max length is reached
        /// <summary>
        /// Width in pixels of the band along each client edge that WndProc treats as a resize
        /// border.
        /// </summary>
        private const int RESIZE_HANDLE_SIZE = 16;
        /// <summary>
        /// Drag state shared by MyMouseDown, MyMouseMove and MyMouseUp; startPoint is the press
        /// position relative to the control that was pressed.
        /// </summary>
        private bool isDragging;
        private Point startPoint;
        private static FrmDebugScreen _instance;
        public FrmDebugScreen()
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.None;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            SizeGripStyle = SizeGripStyle.Hide;
            DataTextBox.Dock = DockStyle.None;
            // Places the text box under the title bar with a 2-pixel margin; setting the anchors
            // after sizing makes it keep these margins as the form resizes.
            DataTextBox.Location = new Point(2, PanelTitleBar.Height);
            DataTextBox.Height = this.Height - 4 - PanelTitleBar.Height;
            DataTextBox.Width = this.Width - 4;
            DataTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            // An empty log becomes "...", so Load shows a placeholder that the first appended
            // message removes.
            if (MainForm.DebugMessages == "")
            {
                MainForm.DebugMessages = "...";
            }
            MyFunctions.SetFormPositionFromIni(this, false);
            this.Text = MyFunctions.PKtName + " Debug Logging";
            LabelCaption.Text = this.Text;
            DataTextBox.BringToFront();
        }

        public static FrmDebugScreen Instance
        {
            get
            {
                // A closed form is disposed and cannot be shown again, so a fresh one is built.
                if (_instance == null || _instance.IsDisposed)
                {
                    _instance = new FrmDebugScreen();
                }
                return _instance;
            }
        }

        protected override CreateParams CreateParams
        {
            get
            {
                var myCp = base.CreateParams;
                myCp.ClassStyle |= 0x00020000;  //CS_DROPSHADOW
                return myCp;
            }
        }

        private void AddMessageAndCleanIfNecessary(string message)
        {
            // The flag is cleared only when the placeholder is found, so the box is emptied at
            // most once this way.
            if (initialMessage)
            {
                if (DataTextBox.Text.StartsWith("..."))
                {
                    DataTextBox.Text = "";
                    initialMessage = false;
                }
            }
            // Check if the total length of the text will exceed the max length
            if (DataTextBox.Text.Length + message.Length > MaxTextLength)
            {
                // Remove the oldest lines
                RemoveTopLines(NumberOfLinesToRemove); // Number of lines being removed
                // After trimming, a leading "..." marks that older lines were dropped; with
                // initialMessage already false, this marker is not cleared again.
                if (!DataTextBox.Text.StartsWith("..."))
                {
                    DataTextBox.Text = "..." + Environment.NewLine + DataTextBox.Text;
                }
            }

            // Append the new message
            DataTextBox.AppendText(message + Environment.NewLine);
            // Scroll to the end
            ScrollToEnd();
        }

        public void AppendMessage(string message)
        {
            // From a worker thread, Invoke blocks the caller until the UI thread has appended the
            // message.
            if (DataTextBox.InvokeRequired)
            {
                DataTextBox.Invoke(new Action(() => AddMessageAndCleanIfNecessary(message)));
            }
            else
            {
                AddMessageAndCleanIfNecessary(message);
            }
        }

        private void FrmDebugScreen_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save window position:
            if (this.WindowState != FormWindowState.Minimized)
            {
                MyFunctions.Save_Form(this);
            }
            MainVars.DebugFormOpen = false;
        }

        private void FrmDebugScreen_Load(object sender, EventArgs e)
        {
            // If loading fails, the exception is ignored and the box keeps its designer text.
            try
            {
                // Load the debug messages
                DataTextBox.Text = MainForm.DebugMessages;
                ScrollToEnd();
            }
            catch (Exception)
            {
            }
        }

        private void FrmDebugScreen_Resize(object sender, EventArgs e)
        {
        }

        private void IconPictureBox1_Click(object sender, EventArgs e)
        {
            WindowState = FormWindowState.Minimized;
        }

        private void IconPictureBox2_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void MyMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            }
        }

        private void MyMouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                // Moving the form also moves the pressed control, so the pointer returns to
                // startPoint relative to it; pressing at (10,5) and moving to (14,5) shifts the
                // form 4 pixels right.
                int deltaX = e.X - startPoint.X;
                int deltaY = e.Y - startPoint.Y;
                Location = new Point(Location.X + deltaX, Location.Y + deltaY);
            }
        }

        private void MyMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isDragging = false;
            }
        }

        /// <summary>
        /// Finds the end of the first linesToRemove lines and keeps the rest; for "a\r\nb\r\nc" and
        /// 2 lines, lastIndex goes 3 then 6, leaving "c". If the last newline found ends the text,
        /// everything is removed.
        /// </summary>
        private void RemoveTopLines(int linesToRemove)
        {
            int lastIndex = 0;
            for (int i = 0; i < linesToRemove; i++)
            {
                int index = DataTextBox.Text.IndexOf(Environment.NewLine, lastIndex);
                if (index < 0)
                {
                    break;
                }
                lastIndex = index + Environment.NewLine.Length;
                if (lastIndex >= DataTextBox.Text.Length)
                {
                    break;
                }
            }
            DataTextBox.Text = DataTextBox.Text.Substring(lastIndex);
        }

        private void ScrollToEnd()
        {
            // Move the caret (cursor) to the end of the text
            DataTextBox.SelectionStart = DataTextBox.Text.Length;
            DataTextBox.SelectionLength = 0;

            // Ensure the caret is visible in the TextBox
            DataTextBox.ScrollToCaret();
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x0084) // WM_NCHITTEST
            {
                // LParam holds screen coordinates, with x in the low word and y in the high word,
                // both signed (negative left of or above the primary monitor).
                int x = (short)(m.LParam.ToInt64() & 0xFFFF);
                int y = (short)((m.LParam.ToInt64() & 0xFFFF0000) >> 16);

                // Hit tests are done in client coordinates so they can be compared against
                // ClientSize.
                Point pos = PointToClient(new Point(x, y));

                // Corners are checked before edges so that a point in both bands resizes
                // diagonally; on a mirrored (right-to-left) layout the left and right codes are
                // swapped.
                if (pos.X >= ClientSize.Width - RESIZE_HANDLE_SIZE && pos.Y >= ClientSize.Height - RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)(IsMirrored ? 0x0010 : 0x0011); // HTBOTTOMRIGHT
                    return;
                }

                if (pos.X < RESIZE_HANDLE_SIZE && pos.Y >= ClientSize.Height - RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)(IsMirrored ? 0x0011 : 0x0010); // HTBOTTOMLEFT
                    return;
                }

                if (pos.X < RESIZE_HANDLE_SIZE && pos.Y < RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)(IsMirrored ? 0x000E : 0x000D); // HTTOPLEFT
                    return;
                }

                if (pos.X >= ClientSize.Width - RESIZE_HANDLE_SIZE && pos.Y < RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)(IsMirrored ? 0x000D : 0x000E); // HTTOPRIGHT
                    return;
                }

                // The straight edges need no mirroring because top and bottom do not flip; left
                // and right below use fixed codes.
                if (pos.Y < RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)0x000C; // HTTOP
                    return;
                }

                if (pos.Y >= ClientSize.Height - RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)0x000F; // HTBOTTOM
                    return;
                }

                if (pos.X < RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)0x000A; // HTLEFT
                    return;
                }

                if (pos.X >= ClientSize.Width - RESIZE_HANDLE_SIZE)
                {
                    m.Result = (IntPtr)0x000B; // HTRIGHT
                    return;
                }
            }
            // Messages other than hit tests, and points away from the border bands, get the
            // default handling.
            base.WndProc(ref m);
        }
    }
}
