using WelleNia.UserControls;
using System;
using System.Drawing;
using System.Windows.Forms;
using static WelleNia.MainColorVars;

namespace WelleNia
{
    /// <summary>
    /// Every dialog is built in code as a borderless modal form, so the title panel added in each
    /// method is the only way to drag or close it.
    /// </summary>
    public static class CustomMessageBox
    {
        /// <summary>
        /// Also enters the width calculation in Show, so changing it resizes the message box as
        /// well as the buttons.
        /// </summary>
        private const int buttonWidth = 90;
        /// <summary>
        /// Serves as the gap between buttons, the margin under them and the top offset of the title
        /// label and close icon.
        /// </summary>
        private const int buttonSpacing = 10;

        /// <summary>
        /// Fügt der mitübergebenen Form einen Button als flache Schaltfläche hinzu.
        /// Verantwortlich dafür ist die Konstante buttonWidth und die Variable currentRightPosition.
        /// </summary>
        /// <param name="form">Die aktuelle Form.</param>
        /// <param name="text">Der Text, den auf der Schaltfläche steht.</param>
        /// <param name="dialogResult">Das DialogResult im Falle eines Mausklicks.</param>
        /// <param name="formSize">Die aktuelle Größe der Form</param>
        /// <param name="currentRightPosition">Die Positionsvariable (rechter Rand des Buttons)</param>
        /// <returns>Der neue Button wird zurückgegeben</returns>
        private static Button AddButtonToForm(Form form, string text, DialogResult dialogResult, Size formSize, ref int currentRightPosition)
        {
            // Positions come from the passed formSize, not from the form's current size. TabStop
            // is off, so Tab never lands on these buttons.
            Button button = new Button
            {
                DialogResult = dialogResult,
                Name = text + "Button",
                Text = text,
                Font = new Font("Microsoft Sans Serif", 9.75f),
                Size = new Size(buttonWidth, 30),
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                BackColor = RGBColors.ButtonBackColor,
                FlatStyle = FlatStyle.Flat,
                ForeColor = Color.Gainsboro,
                TabStop = false
            };

            button.FlatAppearance.BorderSize = 0;
            button.FlatAppearance.MouseOverBackColor = RGBColors.MouseHover;
            // Buttons are laid out from right to left, and currentRightPosition is the right edge
            // of the next button. With formSize 400 x 159 and a start of 390, the first button
            // sits at x 300, y 119.
            button.Location = new Point(currentRightPosition - button.Width, formSize.Height - button.Height - buttonSpacing);
            // Moves the edge left by one button plus one gap, so in the example the next button
            // ends at 290 and starts at 200. The first button added is always the rightmost.
            currentRightPosition -= (button.Width + buttonSpacing);
            form.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// Zeigt eine benutzerdefinierte Nachrichtenbox mit dem angegebenen Text und optionalem Titel an.
        /// </summary>
        /// <param name="message">Der Text der Nachricht.</param>
        /// <param name="title">Der Titel der Nachrichtenbox (optional).</param>
        /// <returns>Das DialogResult der Benutzerauswahl.</returns>
        public static DialogResult Show(string message, string title = "")
        {
            // A null title is handled like an empty one, so the title bar shows no text.
            if (string.IsNullOrEmpty(title))
            {
                title = ""; // Titelleistentext
            }

            // Calls without a button choice always get an OK-only box.
            return Show(message, title, MessageBoxButtons.OK);
        }

        /// <summary>
        /// Zeigt eine benutzerdefinierte Nachrichtenbox mit dem angegebenen Text und Titel sowie den angegebenen Schaltflächen an.
        /// </summary>
        /// <param name="message">Der Text der Nachricht.</param>
        /// <param name="title">Der Titel der Nachrichtenbox.</param>
        /// <param name="buttons">Die Schaltflächen, die in der Nachrichtenbox angezeigt werden sollen.</param>
        /// <returns>Das DialogResult der Benutzerauswahl.</returns>
        public static DialogResult Show(string message, string title, MessageBoxButtons buttons)
        {
            // These fixed heights are added to the measured text height. 35 is also the title
            // panel height, and 45 goes into the height as well.
            int titelHeight = 35;
            int inputBoxWidth = 45;
            int labelHeight = 30;

            // Messen der Textgröße, um die erforderlichen Abmessungen des Fensters zu bestimmen
            Size messageSize = TextRenderer.MeasureText(message, new Font("Microsoft Sans Serif", 10));

            // Unter Verwendung einer Switch-Anweisung die Anzahl der Schaltflächen ermitteln
            int numButtons = buttons switch
            {
                MessageBoxButtons.OK => 1,
                MessageBoxButtons.YesNo => 2,
                MessageBoxButtons.YesNoCancel => 3,

                _ => 1, // Standard
            };

            // Berechne die Breite der Form berücksichtigend aller Schaltflächen
            int totalButtonsWidth = numButtons * buttonWidth + (numButtons - 1) * buttonSpacing + 20; // Rahmenabstände

            // Berechne die maximale erforderliche Breite (je nach Breite des Textes und der Schaltflächen)
            Size formSize = new Size(Math.Max(totalButtonsWidth, messageSize.Width + 40), messageSize.Height + titelHeight + inputBoxWidth + labelHeight);

            // Example: three buttons give 3 * 90 + 2 * 10 + 20 = 310. A message measuring 200 x 16
            // then gives width max(310, 240) = 310 and height 16 + 35 + 45 + 30 = 126.
            using Form inputBox = new Form
            {
                MinimumSize = new Size(300, formSize.Height),
                FormBorderStyle = FormBorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ClientSize = formSize,
                Text = title, // Setze den Titel
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent
            };

            // Panel für den Titelbalken mit Beschriftung und Schließenbutton
            Panel titelPanel = new Panel
            {
                BackColor = RGBColors.TitleBar,
                Dock = DockStyle.Top, // Panel dockt oben an der Form an
                Height = titelHeight // Höhe des Panels, wie von Ihnen gewünscht
            };

            // Panel zum Eltern-Form hinzufügen
            inputBox.Controls.Add(titelPanel);

            // The label covers part of the title panel and receives the mouse input there, which
            // is why it gets its own drag handlers below.
            Label panelTitel = new Label()
            {
                Text = title, // Setze den Titel im Panel
                ForeColor = Color.Gainsboro, // Textfarbe 
                Location = new Point(12, buttonSpacing), // Position im Panel
                Font = new Font("Microsoft Sans Serif", 11.25f), // Schriftart  und Textgröße
                AutoSize = true
            };
            titelPanel.Controls.Add(panelTitel); // Titel-Label zum Panel hinzufügen (am Parent-Form ist es dann gar nicht mehr zu sehen, nur noch auf dem Panel)

            // Erstelle die Schaltfläche zum Schließenvom Panel aus (FontAwesome)
            var closeButton = new FontAwesome.Sharp.IconPictureBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right, // Set the anchor properties to position the PictureBox in the upper right corner
                Flip = FontAwesome.Sharp.FlipOrientation.Normal,
                BorderStyle = BorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                IconChar = FontAwesome.Sharp.IconChar.XmarkCircle,
                IconColor = Color.Gainsboro,
                IconFont = FontAwesome.Sharp.IconFont.Solid,
                IconSize = 20,
                Location = new Point(formSize.Width - 25, buttonSpacing),
                Size = new Size(20, 20),
                TabIndex = 95,
                TabStop = false
            };

            // Fensterschließen bei Mausklick
            closeButton.Click += (s, e) => inputBox.Close();
            // The icon is 20 px wide and placed at formSize.Width - 25, leaving 5 px to the right
            // edge. With width 310 it spans x 285 to 305.
            titelPanel.Controls.Add(closeButton); // An das Panel mit heften

            // Event-Handler für das Verschieben der Form hinzufügen
            bool isDragging = false;
            // Shared by the panel and label handlers. Holds the grab point in the coordinates of
            // whichever control was pressed.
            Point startPoint = new Point(0, 0);

            // Any mouse button starts a drag, not only the left one.
            titelPanel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            titelPanel.MouseUp += (s, e) =>
            {
                // The pressed control keeps mouse capture until release, so this MouseUp arrives
                // even if the cursor has left the panel.
                isDragging = false;
            };

            // During capture, moves keep reaching the panel, so a fast drag beyond its bounds
            // still moves the form.
            titelPanel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    // e.Location and startPoint come from the same control. With no border, the
                    // form's client origin equals its Location, so the form moves by the cursor's
                    // displacement. Example: form at (200, 100), grab at (50, 12), cursor now at
                    // (60, 15) gives (260, 115) - (50, 12) = (210, 103).
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            // Das Panel-Label zusätzlich benötigt, da es oben drauf gelegt ist
            panelTitel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            panelTitel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            panelTitel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    // Same calculation as for the panel. The label's own offset cancels out
                    // because both points are label-relative.
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            // Placed 10 px under the 35 px title bar, at y 45.
            Label textLabel = new Label()
            {
                Text = message, // Setze den benutzerdefinierten Text
                ForeColor = Color.Gainsboro, // Textfarbe
                Location = new Point(12, titelPanel.Height + buttonSpacing), // Position im Form
                Font = new Font("Microsoft Sans Serif", 10), // Schriftart und Textgröße
                AutoSize = true
            };
            inputBox.Controls.Add(textLabel);

            // Berechne die Anfangsbreite für die Button-Position
            int currentRightPosition = formSize.Width - (buttonSpacing);

            // Schaltflächen mit einer Switch-Anweisung hinzufügen
            switch (buttons)
            {
                // In each case the rightmost button is added first.
                case MessageBoxButtons.OK:
                    AddButtonToForm(inputBox, "OK", DialogResult.OK, formSize, ref currentRightPosition);
                    break;

                // "Nein" is added first, so it sits on the right and "Ja" to its left.
                case MessageBoxButtons.YesNo:
                    AddButtonToForm(inputBox, "Nein", DialogResult.No, formSize, ref currentRightPosition);
                    AddButtonToForm(inputBox, "Ja", DialogResult.Yes, formSize, ref currentRightPosition);
                    break;

                // Resulting order from left to right: Ja, Nein, Abbrechen.
                case MessageBoxButtons.YesNoCancel:
                    AddButtonToForm(inputBox, "Abbrechen", DialogResult.Cancel, formSize, ref currentRightPosition);
                    AddButtonToForm(inputBox, "Nein", DialogResult.No, formSize, ref currentRightPosition);
                    AddButtonToForm(inputBox, "Ja", DialogResult.Yes, formSize, ref currentRightPosition);
                    break;


                // Other MessageBoxButtons values, such as OKCancel, show a single OK button. This
                // matches the count of 1 used for the width.
                default:
                    // Springe zum OK-Button
                    AddButtonToForm(inputBox, "OK", DialogResult.OK, formSize, ref currentRightPosition);
                    break;
            }

            // No CancelButton is set here, so Escape does not close this box. A button click
            // closes it with that button's DialogResult. The close icon closes the modal form,
            // which ShowDialog reports as Cancel, even in an OK-only box. Without an owner
            // argument, the active window becomes the owner that CenterParent centers on.
            return inputBox.ShowDialog();
        }

        /// <summary>
        /// Zeigt ein benutzerdefiniertes Eingabedialogfenster an.
        /// </summary>
        /// <param name="info">Die Informationsnachricht.</param>
        /// <param name="input">Der aktuelle Text, der im Eingabehandler enthalten ist.</param>
        /// <param name="parentForm">Das übergeordnete Fenster für das Dialogfenster.</param>
        /// <returns>Das DialogResult der Benutzerauswahl.</returns>
        public static DialogResult ShowInputDialog(string info, ref string input, System.Windows.Forms.Form parentForm)
        {
            // Größe des Eingaberahmens festlegen
            Size textSize = TextRenderer.MeasureText(input, new Font("Microsoft Sans Serif", 10));
            // Each text is measured with the font its control uses: 11.25 for the info label and
            // 10 for the text box.
            Size infoSize = TextRenderer.MeasureText(info, new Font("Microsoft Sans Serif", 11.25f));
            int titelHeight = 35;
            int buttonHeight = 30;
            int OffSet = 20;
            int maxWidth = Math.Max(textSize.Width, infoSize.Width);
            int ButtonsWidth = 190;
            maxWidth = Math.Max(maxWidth, ButtonsWidth);
            // The width never drops below 350, whatever the text lengths.
            maxWidth = Math.Max(maxWidth, 350);
            int Height = textSize.Height + titelHeight + buttonHeight + OffSet + infoSize.Height;
            // Example: info 200 x 18 and input 100 x 16 give maxWidth 350 and a size of 390 x (16
            // + 35 + 30 + 20 + 18 + 40) = 390 x 159.
            Size formSize = new Size(maxWidth + (buttonSpacing * 4), Height + (buttonSpacing * 4));

            // The title bar text stays empty, and the info label below carries the prompt.
            using Form inputBox = new Form
            {
                MinimumSize = new Size(300, formSize.Height),
                FormBorderStyle = FormBorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ClientSize = formSize,
                Text = "",
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent
            };

            Panel titelPanel = new Panel
            {
                BackColor = RGBColors.TitleBar,
                Dock = DockStyle.Top, // Panel dockt oben an der Form an
                Height = titelHeight // Höhe des Panels, wie gewünscht
            };

            inputBox.Controls.Add(titelPanel); // Panel zum Eltern-Form hinzufügen

            // Panel-Label zur Beschriftung des Titelbalkens
            Label panelTitel = new Label()
            {
                Text = "",
                ForeColor = Color.Gainsboro,
                Location = new Point(12, buttonSpacing),
                Font = new Font("Microsoft Sans Serif", 11.25f),
                AutoSize = true
            };
            titelPanel.Controls.Add(panelTitel);

            // Schaltfläche zum Schließen (FontAwesome)
            var closeButton = new FontAwesome.Sharp.IconPictureBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right,
                Flip = FontAwesome.Sharp.FlipOrientation.Normal,
                BorderStyle = BorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                IconChar = FontAwesome.Sharp.IconChar.XmarkCircle,
                IconColor = Color.Gainsboro,
                IconFont = FontAwesome.Sharp.IconFont.Solid,
                IconSize = 20,
                Location = new Point(formSize.Width - 25, buttonSpacing),
                Size = new Size(20, 20),
                TabIndex = 95,
                TabStop = false
            };
            closeButton.Click += (s, e) => inputBox.Close();
            titelPanel.Controls.Add(closeButton);

            // Event-Handler für Mausbewegungen hinzufügen, um die Form und das Panel zu verschieben
            bool isDragging = false;
            Point startPoint = new Point(0, 0);

            titelPanel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            titelPanel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            titelPanel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            panelTitel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            panelTitel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            panelTitel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            // Dynamisches Label hinzufügen
            Label infoLabel = new Label()
            {
                Text = info,
                ForeColor = Color.Gainsboro,
                Location = new Point(12, titelPanel.Bottom + 5),
                Font = new Font("Microsoft Sans Serif", 11.25f),
                AutoSize = true
            };
            // The text box is placed 5 px below this label, so its y position follows the label's
            // measured height.
            inputBox.Controls.Add(infoLabel);

            // Benutzerdefiniertes TextBox hinzufügen
            IVTextBox inputTextBox = new IVTextBox
            {
                Size = new Size(formSize.Width - (buttonSpacing), 23),
                Location = new Point(5, infoLabel.Bottom + 5),
                Customizable = true,
                Style = WelleNia.IVControls.TextBoxStyle.MatteLine,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                BorderFocusColor = RGBColors.MouseHover,
                Text = input,
                Font = new Font("Microsoft Sans Serif", 10),
            };
            inputBox.Controls.Add(inputTextBox);

            // Speichern- und Abbrechen-Schaltflächen hinzufügen
            int currentRightPosition = formSize.Width - 15;
            // The ampersand makes the next letter an Alt mnemonic. OK is added first, so it is the
            // rightmost button. With width 390 it starts at x 285 and Cancel at x 185, both at y
            // 119.
            Button buttonOk = AddButtonToForm(inputBox, "&Speichern", DialogResult.OK, formSize, ref currentRightPosition);
            Button buttonCancel = AddButtonToForm(inputBox, "&Abbrechen", DialogResult.Cancel, formSize, ref currentRightPosition);
            // Enter triggers Save and Escape triggers Cancel.
            inputBox.AcceptButton = buttonOk;
            inputBox.CancelButton = buttonCancel;

            // Überprüfen, ob der Benutzer eine Benutzereingabe angefordert hat
            if (inputBox.ShowDialog(parentForm) == DialogResult.OK)
            {
                // The caller's string is replaced only when the dialog ends with OK.
                input = inputTextBox.Text;
                return DialogResult.OK;
            }
            else
            {
                // Every other ending, including the close icon and Escape, clears input to an
                // empty string instead of keeping the value passed in, and reports Cancel.
                input = "";
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Zeigt ein benutzerdefiniertes Eingabedialogfenster an.
        /// </summary>
        /// <param name="info">Die Informationsnachricht.</param>
        /// <param name="input">Der aktuelle Text, der im Eingabehandler enthalten ist.</param>
        /// <param name="parentForm">Das übergeordnete Fenster für das Dialogfenster.</param>
        /// <returns>DialogResult nach der Benutzereingabe.</returns>
        public static DialogResult ShowInputDialogAusführen(string info, ref string input, Form parentForm)
        {
            // Größe des Eingabedialogfensters festlegen
            Size textSize = TextRenderer.MeasureText(input, new Font("Microsoft Sans Serif", 10));
            // Layout, sizing and result handling match ShowInputDialog. Only the label of the OK
            // button differs.
            Size infoSize = TextRenderer.MeasureText(info, new Font("Microsoft Sans Serif", 11.25f));
            int titelHeight = 35;
            int buttonHeight = 30;
            int OffSet = 20;

            // Größe des Dialogfensters berechnen
            int maxWidth = Math.Max(textSize.Width, infoSize.Width);
            int ButtonsWidth = 190;
            maxWidth = Math.Max(maxWidth, ButtonsWidth);
            maxWidth = Math.Max(maxWidth, 350);
            int Height = textSize.Height + titelHeight + buttonHeight + OffSet + infoSize.Height;
            Size formSize = new Size(maxWidth + (buttonSpacing * 4), Height + (buttonSpacing * 4));

            using Form inputBox = new Form
            {
                MinimumSize = new Size(300, formSize.Height),
                FormBorderStyle = FormBorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ClientSize = formSize,
                Text = "",
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent
            };

            // Titelbarpanel erstellen
            Panel titelPanel = new Panel
            {
                BackColor = RGBColors.TitleBar,
                Dock = DockStyle.Top, // Panel dockt oben an der Form an
                Height = titelHeight // Höhe des Panels, wie gewünscht
            };
            inputBox.Controls.Add(titelPanel);

            // Label für die Titelbarbeschriftung erstellen
            Label panelTitel = new Label()
            {
                Text = "",
                ForeColor = Color.Gainsboro,
                Location = new Point(12, buttonSpacing),
                Font = new Font("Microsoft Sans Serif", 11.25f),
                AutoSize = true
            };
            titelPanel.Controls.Add(panelTitel);

            // Schließenknopf auf dem Titelbarpanel erstellen
            var closeButton = new FontAwesome.Sharp.IconPictureBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right, // Ankerstile zum Positionieren der Schaltfläche setzen
                Flip = FontAwesome.Sharp.FlipOrientation.Normal,
                BorderStyle = BorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                IconChar = FontAwesome.Sharp.IconChar.XmarkCircle,
                IconColor = Color.Gainsboro,
                IconFont = FontAwesome.Sharp.IconFont.Solid,
                IconSize = 20,
                Location = new Point(formSize.Width - 25, buttonSpacing),
                Size = new Size(20, 20),
                TabIndex = 95,
                TabStop = false
            };
            closeButton.Click += (s, e) => inputBox.Close();
            titelPanel.Controls.Add(closeButton);

            // Eventhandler für das Verschieben des Formulars hinzufügen
            bool isDragging = false;
            Point startPoint = new Point(0, 0);

            titelPanel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            titelPanel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            titelPanel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            panelTitel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            panelTitel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            panelTitel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            // Info-Beschriftung erstellen
            Label infoLabel = new Label()
            {
                Text = info,
                ForeColor = Color.Gainsboro,
                Location = new Point(12, titelPanel.Bottom + 5),
                Font = new Font("Microsoft Sans Serif", 11.25f),
                AutoSize = true
            };
            inputBox.Controls.Add(infoLabel);

            // Eingabefeld-Textfeld erstellen
            IVTextBox inputTextBox = new IVTextBox
            {
                Size = new Size(formSize.Width - (buttonSpacing), 23),
                Location = new Point(5, infoLabel.Bottom + 5),
                Customizable = true,
                Style = WelleNia.IVControls.TextBoxStyle.MatteLine,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                BorderFocusColor = RGBColors.MouseHover,
                Text = input,
                Font = new Font("Microsoft Sans Serif", 10),
            };
            inputBox.Controls.Add(inputTextBox);

            // Schaltflächen Ausführen und Abbrechen erstellen
            int currentRightPosition = formSize.Width - 15;
            // Added first, so "Ausführen" is the rightmost button and Enter triggers it.
            Button buttonOk = AddButtonToForm(inputBox, "&Ausführen", DialogResult.OK, formSize, ref currentRightPosition);
            Button buttonCancel = AddButtonToForm(inputBox, "&Abbrechen", DialogResult.Cancel, formSize, ref currentRightPosition);
            inputBox.AcceptButton = buttonOk;
            inputBox.CancelButton = buttonCancel;

            // Überprüfen, ob der Benutzer eine Benutzereingabe angefordert hat
            if (inputBox.ShowDialog(parentForm) == DialogResult.OK)
            {
                input = inputTextBox.Text;
                return DialogResult.OK;
            }
            else
            {
                // As in ShowInputDialog, any ending other than OK clears input and reports Cancel.
                input = "";
                return DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Zeigt ein benutzerdefiniertes Eingabedialogfenster an.
        /// </summary>
        /// <param name="title">Der Titel des Dialogfensters.</param>
        /// <param name="input">Der aktuelle Text, der im Eingabehandler enthalten ist.</param>
        /// <param name="parentForm">Das übergeordnete Fenster für das Dialogfenster.</param>
        /// <returns>DialogResult nach Benutzereingabe.</returns>
        public static DialogResult ShowInputDialogOld(string title, ref string input, Form parentForm)
        {
            // Größe des Dialogfensters basierte auf der Textgröße
            Size textSize = TextRenderer.MeasureText(input, new Font("Microsoft Sans Serif", 10));
            // Here the title is measured, because it is shown in the title bar instead of in an
            // info label.
            Size infoSize = TextRenderer.MeasureText(title, new Font("Microsoft Sans Serif", 11.25f));
            int titelHeight = 35;
            int buttonHeight = 30;
            int OffSet = 20;

            // Größe des Dialogfensters berechnen
            int maxWidth = Math.Max(textSize.Width, infoSize.Width);
            int ButtonsWidth = 190;
            maxWidth = Math.Max(maxWidth, ButtonsWidth);
            maxWidth = Math.Max(maxWidth, 350);
            // There is no info height term, because this dialog has no info label. The text box
            // sits directly under the title bar.
            int Height = textSize.Height + titelHeight + buttonHeight + OffSet;
            // The 40 equals buttonSpacing * 4 as used in the other input dialogs.
            Size formSize = new Size(maxWidth + 40, Height + 40);

            using Form inputBox = new Form
            {
                MinimumSize = new Size(300, formSize.Height),
                FormBorderStyle = FormBorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ClientSize = formSize,
                Text = title,
                MaximizeBox = false,
                MinimizeBox = false,
                StartPosition = FormStartPosition.CenterParent
            };

            // Titelbarpanel erstellen
            Panel titelPanel = new Panel
            {
                BackColor = RGBColors.TitleBar,
                Dock = DockStyle.Top, // Panel dockt oben an der Form an
                Height = titelHeight // Höhe des Panels, wie gewünscht
            };
            inputBox.Controls.Add(titelPanel);

            // Label für die Titelbarbeschriftung erstellen
            Label panelTitel = new Label()

            {
                Text = title,
                ForeColor = Color.Gainsboro,
                Location = new Point(12, buttonSpacing),
                Font = new Font("Microsoft Sans Serif", 11.25f),
                AutoSize = true
            };
            titelPanel.Controls.Add(panelTitel);

            // Schließenknopf auf dem Titelbarpanel erstellen
            var closeButton = new FontAwesome.Sharp.IconPictureBox
            {
                Anchor = AnchorStyles.Top | AnchorStyles.Right, // Ankerstile zum Positionieren der Schaltfläche setzen
                Flip = FontAwesome.Sharp.FlipOrientation.Normal,
                BorderStyle = BorderStyle.None,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                IconChar = FontAwesome.Sharp.IconChar.XmarkCircle,
                IconColor = Color.Gainsboro,
                IconFont = FontAwesome.Sharp.IconFont.Solid,
                IconSize = 20,
                Location = new Point(formSize.Width - 25, buttonSpacing),
                Size = new Size(20, 20),
                TabIndex = 95,
                TabStop = false
            };
            closeButton.Click += (s, e) => inputBox.Close();
            titelPanel.Controls.Add(closeButton);

            // Eventhandler für das Verschieben des Formulars hinzufügen
            bool isDragging = false;
            Point startPoint = new Point(0, 0);

            titelPanel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            titelPanel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            titelPanel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            panelTitel.MouseDown += (s, e) =>
            {
                isDragging = true;
                startPoint = new Point(e.X, e.Y);
            };

            panelTitel.MouseUp += (s, e) =>
            {
                isDragging = false;
            };

            panelTitel.MouseMove += (s, e) =>
            {
                if (isDragging)
                {
                    Point newPoint = inputBox.PointToScreen(e.Location);
                    inputBox.Location = new Point(newPoint.X - startPoint.X, newPoint.Y - startPoint.Y);
                }
            };

            // Benutzerdefiniertes TextBox hinzufügen
            IVTextBox inputTextBox = new IVTextBox
            {
                Size = new Size(formSize.Width - (buttonSpacing), 23),
                Location = new Point(5, 5),
                Customizable = true,
                Style = WelleNia.IVControls.TextBoxStyle.MatteLine,
                BackColor = RGBColors.FormBackColor,
                ForeColor = Color.Gainsboro,
                BorderFocusColor = RGBColors.MouseHover,
                Text = input,
                Font = new Font("Microsoft Sans Serif", 10),
            };

            // Set the position based on the title bar
            inputTextBox.Location = new Point(5, titelPanel.Bottom + 5);
            // The text box ends up at y 40, 5 px below the 35 px title bar.
            inputBox.Controls.Add(inputTextBox);

            // Schaltflächen Speichern und Abbrechen erstellen
            int currentRightPosition = formSize.Width - 15;
            Button buttonOk = AddButtonToForm(inputBox, "&Speichern", DialogResult.OK, formSize, ref currentRightPosition);
            Button buttonCancel = AddButtonToForm(inputBox, "&Abbrechen", DialogResult.Cancel, formSize, ref currentRightPosition);
            inputBox.AcceptButton = buttonOk;
            inputBox.CancelButton = buttonCancel;

            // Überprüfen, ob der Benutzer eine Benutzereingabe angefordert hat
            if (inputBox.ShowDialog(parentForm) == DialogResult.OK)
            {
                input = inputTextBox.Text;
                return DialogResult.OK;
            }
            else
            {
                // Any ending other than OK clears input and reports Cancel.
                input = "";
                return DialogResult.Cancel;
            }
        }
    }
}
