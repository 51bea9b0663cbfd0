/*
 * Tests for WelleNia dialogs and controls: a WinForms timer clicks buttons in whichever modal
 * dialog opens next, then the tests check return values, ref results, form disposal, gauge pixel
 * colours, checkbox event order and wait-cursor reset. KlickeImDialog must be called before the
 * blocking Show call, because its timer ticks inside the dialog's modal message loop.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using WelleNia;
using WelleNia.UserControls;
using Xunit;

namespace Tests
{
    public class WelleNiaTests
    {
        /// <summary>Klickt im nächsten offenen Dialog auf den Button mit dem Text.</summary>
        internal static void KlickeImDialog(string buttonText, Action<Form> vorher = null)
        {
            // Polls every 100 ms on the UI thread; while no modal form is open, the tick returns
            // early and the timer keeps running.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                if (dlg == null) return;
                // Stopping first means only one dialog is clicked. The vorher callback runs before
                // the click, for example to capture the form or fill its text box.
                timer.Stop();
                vorher?.Invoke(dlg);
                // The text must match exactly, including the & mnemonic; First throws if no such
                // button exists.
                Control b = Alle(dlg).First(c => c is Button && c.Text == buttonText);
                ((Button)b).PerformClick();
            };
            timer.Start();
        }

        /// <summary>
        /// Recursive depth-first walk: each child comes before its descendants, so buttons nested
        /// in panels are also found.
        /// </summary>
        internal static System.Collections.Generic.IEnumerable<Control> Alle(Control c) =>
            c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Alle(x)));

        [Fact]
        public void Show_JaNein_liefert_den_geklickten_Button()
        {
            Form dialog = null;
            // Capturing the form lets the test check that Show disposed it after returning.
            KlickeImDialog("Nein", dlg => dialog = dlg);
            Assert.Equal(DialogResult.No, CustomMessageBox.Show("Wirklich löschen?", "Frage", MessageBoxButtons.YesNo));
            Assert.True(dialog.IsDisposed);
            KlickeImDialog("Ja");
            Assert.Equal(DialogResult.Yes, CustomMessageBox.Show("Wirklich löschen?", "Frage", MessageBoxButtons.YesNo));
        }

        [Fact]
        public void ShowInputDialogAusfuehren_gibt_Text_zurueck_und_leer_bei_Abbrechen()
        {
            string eingabe = "alt";
            Form dialog = null;
            // Single requires exactly one IVTextBox in the dialog; its text is set before
            // Ausführen is clicked.
            KlickeImDialog("&Ausführen", dlg => Alle(dialog = dlg).OfType<IVTextBox>().Single().Text = "12345");
            Assert.Equal(DialogResult.OK, CustomMessageBox.ShowInputDialogAusführen("Artikelnummer", ref eingabe, null));
            Assert.Equal("12345", eingabe);
            Assert.True(dialog.IsDisposed);

            KlickeImDialog("&Abbrechen", dlg => Alle(dlg).OfType<IVTextBox>().Single().Text = "999");
            Assert.Equal(DialogResult.Cancel, CustomMessageBox.ShowInputDialogAusführen("Artikelnummer", ref eingabe, null));
            // After Abbrechen the ref value is emptied, even though "999" was typed and "12345"
            // was there before.
            Assert.Equal("", eingabe);
        }

        [Fact]
        public void ShowInputDialog_und_ShowInputDialogOld_geben_ihr_Fenster_frei()
        {
            string eingabe = "alt";
            Form dialog = null;
            KlickeImDialog("&Abbrechen", dlg => dialog = dlg);
            Assert.Equal(DialogResult.Cancel, CustomMessageBox.ShowInputDialog("Name", ref eingabe, null));
            Assert.True(dialog.IsDisposed);
            KlickeImDialog("&Speichern", dlg => dialog = dlg);
            Assert.Equal(DialogResult.OK, CustomMessageBox.ShowInputDialogOld("Name", ref eingabe, null));
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void Gauge_zeichnet_ab_Schwellwert_in_WarningColor()
        {
            var gauge = new IVGaugeControl { GaugeColor = Color.RoyalBlue, WarningColor = Color.Magenta, WarningThreshold = 85f, TextVisible = false, BackColor = Color.Black };
            Color Pixel(float wert)
            {
                gauge.Value = wert;
                using (var bmp = new Bitmap(50, 50))
                {
                    gauge.DrawToBitmap(bmp, new Rectangle(0, 0, 50, 50));
                    return bmp.GetPixel(25, 25 - 21); // oben auf dem Bogen (Mitte des Bereichs)
                }
            }
            // 84 is below the threshold of 85 and gives GaugeColor; 85 gives WarningColor, so the
            // threshold counts as reached when equal.
            Assert.Equal(Color.RoyalBlue.ToArgb(), Pixel(84f).ToArgb());
            Assert.Equal(Color.Magenta.ToArgb(), Pixel(85f).ToArgb());
            // The tuple assigns 140 and then reads Value back as 100, so values above 100 are
            // capped.
            Assert.Equal(100f, (gauge.Value = 140f, gauge.Value).Item2);
        }

        [Fact]
        public void CheckBox_Click_schaltet_Checked_vor_dem_Click_Ereignis()
        {
            var box = new IVCheckBox();
            bool imClick = false; int geaendert = 0;
            box.CheckedChanged += (s, e) => geaendert++;
            box.Click += (s, e) => imClick = box.Checked;
            box.Checked = true;               // aus dem Code: nur CheckedChanged
            Assert.Equal(1, geaendert);
            Assert.False(imClick);
            // Calling CheckBox.OnClick through reflection toggles Checked from true to false and
            // raises CheckedChanged a second time.
            typeof(CheckBox).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(box, new object[] { EventArgs.Empty });   // wie ein Mausklick
            Assert.False(box.Checked);
            Assert.Equal(2, geaendert);
        }

        [Fact]
        public void CursorWait_setzt_den_Cursor_zurueck()
        {
            // Inside the block both the current cursor and Application.UseWaitCursor show waiting;
            // disposing restores the default cursor and false.
            using (new CursorWait(false, true))
            {
                Assert.Equal(Cursors.WaitCursor, Cursor.Current);
                Assert.True(Application.UseWaitCursor);
            }
            Assert.Equal(Cursors.Default, Cursor.Current);
            Assert.False(Application.UseWaitCursor);
        }
    }
}
