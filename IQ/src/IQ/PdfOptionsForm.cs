/*
 * Dialog that collects PDF export options: a target file, whether to include slides and/or text,
 * whether to show correct answers, and a slide page layout. On load it restores the last saved
 * path, selects one slide per page and calls UpdateUI. UpdateUI runs again after each checkbox
 * change and each successful browse. Radio handlers keep _pageOption in step with the checked
 * layout. Callers read the public properties once the dialog has closed with OK.
 */
using System;
using System.Windows.Forms;
using System.IO;
using IQLib;
using IQ.Properties;
using IQLib.PdfExport;

namespace IQ
{
    public partial class PdfOptionsForm : Form
    {
        /// <summary>
        /// Holds the layout of the last radio button that became checked; it keeps that value even
        /// when the radios are disabled.
        /// </summary>
        private PageOption _pageOption; 

        public PdfOptionsForm()
        {
            InitializeComponent();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Only OK sets its result here; Cancel gets its result from the DialogResult property
            // set in the designer.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// These read the live control state, so they give the choices as they stand when the
        /// dialog closes.
        /// </summary>
        public string FileName { get { return this.textBoxTargetFile.Text; } }
        public bool IncludeSlides { get { return this.checkBoxIncludeSlides.Checked; } }
        public bool IncludeText { get { return this.checkBoxIncludeAsText.Checked; } }
        public bool ShowCorrectAnswers { get { return this.checkBoxShowCorrectAnswers.Checked; } }
        public PageOption PageOption { get { return _pageOption; } }

        private void PdfOptionsForm_Load(object sender, EventArgs e)
        {
            try
            {
                this.CenterToParent();

                // The path saved by the last completed browse; when it is empty the read-only text
                // box stays blank and OK stays disabled until Browse sets a file.
                string targetFile = Settings.Default.PdfExportFile;
                if (!string.IsNullOrEmpty(targetFile))
                {
                    this.textBoxTargetFile.Text = targetFile;
                }
                this.buttonBrowse.Focus();

                // Checking the radio can also fire its handler; the explicit assignment keeps
                // _pageOption correct either way.
                this.radioButtonOneSlidePerPage.Checked = true;
                _pageOption = PageOption.OneSlidePerPage;
                // Runs after the restored path is in place, so OK is enabled at once when a saved
                // path exists.
                this.UpdateUI();
            }
            catch(Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void checkBoxIncludeSlides_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                if (!string.IsNullOrEmpty(this.textBoxTargetFile.Text))
                {
                    // Opens the dialog in the current file's folder, e.g. C:\out\report.pdf gives
                    // C:\out.
                    saveFileDialog1.InitialDirectory = Path.GetDirectoryName(this.textBoxTargetFile.Text);
                }

                saveFileDialog1.Filter = "PDF Report (*.pdf)|*.pdf";
                if (saveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    this.textBoxTargetFile.Text = saveFileDialog1.FileName;
                    this.UpdateUI();
                    
                    // The path is saved only when the user confirms the save dialog, so a
                    // cancelled browse keeps the old setting.
                    Settings.Default.PdfExportFile = saveFileDialog1.FileName;
                    Settings.Default.Save();
                }
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        private void UpdateUI()
        {
            // Example: text checked, slides unchecked and a path set gives an enabled OK, while
            // the layout radios and the correct-answers box are disabled.
            bool somethingIncluded = this.checkBoxIncludeAsText.Checked || this.checkBoxIncludeSlides.Checked;
            bool targetFileSpecified = !string.IsNullOrEmpty(this.textBoxTargetFile.Text);

            this.buttonOK.Enabled = somethingIncluded && targetFileSpecified;
            this.radioButtonOneSlidePerPage.Enabled = this.checkBoxIncludeSlides.Checked;
            this.radioButtonOneSlidePerPageWithNotes.Enabled = this.checkBoxIncludeSlides.Checked;
            this.radioButtonTwoSlidesPerPage.Enabled = this.checkBoxIncludeSlides.Checked;
            this.radioButtonFourSlidesPerPage.Enabled = this.checkBoxIncludeSlides.Checked;
            this.radioButtonFourSlidesPerPageWithNotes.Enabled = this.checkBoxIncludeSlides.Checked;
            this.radioButtonEightSlidesPerPage.Enabled = this.checkBoxIncludeSlides.Checked;
            this.checkBoxShowCorrectAnswers.Enabled = this.checkBoxIncludeSlides.Checked;
        }

        private void checkBoxIncludeAsText_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// CheckedChanged fires both for the button losing the check and for the one gaining it, so
        /// only the newly checked button writes _pageOption.
        /// </summary>
        private void radioButtonOneSlidePerPage_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonOneSlidePerPage.Checked)
            {
                _pageOption = PageOption.OneSlidePerPage;
            }
        }

        private void radioButtonTwoSlidesPerPage_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonTwoSlidesPerPage.Checked)
            {
                _pageOption = PageOption.TwoSlidesPerPage;
            }
        }

        private void radioButtonFourSlidesPerPage_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonFourSlidesPerPage.Checked)
            {
                _pageOption = PageOption.FourSlidesPerPage;
            }
        }

        private void radioButtonEightSlidesPerPage_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonEightSlidesPerPage.Checked)
            {
                _pageOption = PageOption.EightSlidesPerPage;
            }        
        }

        private void radioButtonFourSlidesPerPageWithNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonFourSlidesPerPageWithNotes.Checked)
            {
                _pageOption = PageOption.FourSlidesPerPageWithNotes;
            }        
        }

        private void radioButtonOneSlidePerPageWithNotes_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radioButtonOneSlidePerPageWithNotes.Checked)
            {
                _pageOption = PageOption.OneSlidePerPageWithNotes;
            }        
        }
    }
}
