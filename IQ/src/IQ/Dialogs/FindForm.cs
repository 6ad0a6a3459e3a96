/*
 * Find window built in code that does no searching itself: the owner subscribes to OnFindNext, and
 * each Find next click, or Enter through AcceptButton, sends the text and the two match options.
 * Escape or Close shuts it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IQ.Dialogs
{
    /// <summary>
    /// Modeless find window: each "Find next" hands the text and the match options to the owner.
    /// </summary>
    public class FindForm : Form
    {
        public delegate void FindNextHandler(string text, bool matchCase, bool matchWholeWord);

        public event FindNextHandler OnFindNext;

        private readonly TextBox _textBoxFind = new TextBox();
        private readonly CheckBox _checkBoxMatchCase = new CheckBox();
        private readonly CheckBox _checkBoxWholeWord = new CheckBox();
        private readonly Button _buttonFindNext = new Button();
        private readonly Button _buttonClose = new Button();

        public FindForm(string text)
        {
            Text = "Find";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(360, 100);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            var label = new Label { Text = "Find what:", Location = new Point(10, 14), AutoSize = true };
            _textBoxFind.SetBounds(80, 10, 180, 20);
            _textBoxFind.Text = text;
            // Keeps Find next enabled only while the box holds text.
            _textBoxFind.TextChanged += (s, e) => _buttonFindNext.Enabled = _textBoxFind.Text.Length > 0;
            _checkBoxMatchCase.Text = "Match case";
            _checkBoxMatchCase.SetBounds(10, 44, 150, 20);
            _checkBoxWholeWord.Text = "Find whole words only";
            _checkBoxWholeWord.SetBounds(10, 68, 170, 20);
            _buttonFindNext.Text = "Find next";
            _buttonFindNext.SetBounds(270, 8, 80, 24);
            // Set directly because the text was assigned before the TextChanged handler was
            // attached; null text counts as empty.
            _buttonFindNext.Enabled = !string.IsNullOrEmpty(text);
            _buttonFindNext.Click += (s, e) => FindNext();
            _buttonClose.Text = "Close";
            _buttonClose.SetBounds(270, 38, 80, 24);
            _buttonClose.Click += (s, e) => Close();
            // Enter runs Find next and Escape closes the window.
            AcceptButton = _buttonFindNext;
            CancelButton = _buttonClose;
            Controls.AddRange(new Control[] { label, _textBoxFind, _checkBoxMatchCase, _checkBoxWholeWord, _buttonFindNext, _buttonClose });
        }

        private void FindNext()
        {
            // Checked again here, so nothing is sent with no subscriber or an empty box, however
            // Find next was reached.
            if (OnFindNext != null && _textBoxFind.Text.Length > 0)
            {
                OnFindNext(_textBoxFind.Text, _checkBoxMatchCase.Checked, _checkBoxWholeWord.Checked);
            }
        }
    }
}
