namespace IQ
{
    partial class PdfOptionsForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PdfOptionsForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.textBoxTargetFile = new System.Windows.Forms.TextBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkBoxIncludeAsText = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCorrectAnswers = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeSlides = new System.Windows.Forms.CheckBox();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.radioButtonOneSlidePerPageWithNotes = new System.Windows.Forms.RadioButton();
            this.radioButtonFourSlidesPerPageWithNotes = new System.Windows.Forms.RadioButton();
            this.radioButtonEightSlidesPerPage = new System.Windows.Forms.RadioButton();
            this.radioButtonFourSlidesPerPage = new System.Windows.Forms.RadioButton();
            this.radioButtonTwoSlidesPerPage = new System.Windows.Forms.RadioButton();
            this.radioButtonOneSlidePerPage = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.buttonBrowse);
            this.groupBox1.Controls.Add(this.textBoxTargetFile);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // textBoxTargetFile
            // 
            resources.ApplyResources(this.textBoxTargetFile, "textBoxTargetFile");
            this.textBoxTargetFile.Name = "textBoxTargetFile";
            this.textBoxTargetFile.ReadOnly = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkBoxIncludeAsText);
            this.groupBox2.Controls.Add(this.checkBoxShowCorrectAnswers);
            this.groupBox2.Controls.Add(this.checkBoxIncludeSlides);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // checkBoxIncludeAsText
            // 
            resources.ApplyResources(this.checkBoxIncludeAsText, "checkBoxIncludeAsText");
            this.checkBoxIncludeAsText.Checked = true;
            this.checkBoxIncludeAsText.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeAsText.Name = "checkBoxIncludeAsText";
            this.checkBoxIncludeAsText.UseVisualStyleBackColor = true;
            this.checkBoxIncludeAsText.CheckedChanged += new System.EventHandler(this.checkBoxIncludeAsText_CheckedChanged);
            // 
            // checkBoxShowCorrectAnswers
            // 
            resources.ApplyResources(this.checkBoxShowCorrectAnswers, "checkBoxShowCorrectAnswers");
            this.checkBoxShowCorrectAnswers.Checked = true;
            this.checkBoxShowCorrectAnswers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowCorrectAnswers.Name = "checkBoxShowCorrectAnswers";
            this.checkBoxShowCorrectAnswers.UseVisualStyleBackColor = true;
            // 
            // checkBoxIncludeSlides
            // 
            resources.ApplyResources(this.checkBoxIncludeSlides, "checkBoxIncludeSlides");
            this.checkBoxIncludeSlides.Checked = true;
            this.checkBoxIncludeSlides.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeSlides.Name = "checkBoxIncludeSlides";
            this.checkBoxIncludeSlides.UseVisualStyleBackColor = true;
            this.checkBoxIncludeSlides.CheckedChanged += new System.EventHandler(this.checkBoxIncludeSlides_CheckedChanged);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.radioButtonOneSlidePerPageWithNotes);
            this.groupBox3.Controls.Add(this.radioButtonFourSlidesPerPageWithNotes);
            this.groupBox3.Controls.Add(this.radioButtonEightSlidesPerPage);
            this.groupBox3.Controls.Add(this.radioButtonFourSlidesPerPage);
            this.groupBox3.Controls.Add(this.radioButtonTwoSlidesPerPage);
            this.groupBox3.Controls.Add(this.radioButtonOneSlidePerPage);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // radioButtonOneSlidePerPageWithNotes
            // 
            resources.ApplyResources(this.radioButtonOneSlidePerPageWithNotes, "radioButtonOneSlidePerPageWithNotes");
            this.radioButtonOneSlidePerPageWithNotes.Name = "radioButtonOneSlidePerPageWithNotes";
            this.radioButtonOneSlidePerPageWithNotes.TabStop = true;
            this.radioButtonOneSlidePerPageWithNotes.UseVisualStyleBackColor = true;
            this.radioButtonOneSlidePerPageWithNotes.CheckedChanged += new System.EventHandler(this.radioButtonOneSlidePerPageWithNotes_CheckedChanged);
            // 
            // radioButtonFourSlidesPerPageWithNotes
            // 
            resources.ApplyResources(this.radioButtonFourSlidesPerPageWithNotes, "radioButtonFourSlidesPerPageWithNotes");
            this.radioButtonFourSlidesPerPageWithNotes.Name = "radioButtonFourSlidesPerPageWithNotes";
            this.radioButtonFourSlidesPerPageWithNotes.TabStop = true;
            this.radioButtonFourSlidesPerPageWithNotes.UseVisualStyleBackColor = true;
            this.radioButtonFourSlidesPerPageWithNotes.CheckedChanged += new System.EventHandler(this.radioButtonFourSlidesPerPageWithNotes_CheckedChanged);
            // 
            // radioButtonEightSlidesPerPage
            // 
            resources.ApplyResources(this.radioButtonEightSlidesPerPage, "radioButtonEightSlidesPerPage");
            this.radioButtonEightSlidesPerPage.Name = "radioButtonEightSlidesPerPage";
            this.radioButtonEightSlidesPerPage.TabStop = true;
            this.radioButtonEightSlidesPerPage.UseVisualStyleBackColor = true;
            this.radioButtonEightSlidesPerPage.CheckedChanged += new System.EventHandler(this.radioButtonEightSlidesPerPage_CheckedChanged);
            // 
            // radioButtonFourSlidesPerPage
            // 
            resources.ApplyResources(this.radioButtonFourSlidesPerPage, "radioButtonFourSlidesPerPage");
            this.radioButtonFourSlidesPerPage.Name = "radioButtonFourSlidesPerPage";
            this.radioButtonFourSlidesPerPage.TabStop = true;
            this.radioButtonFourSlidesPerPage.UseVisualStyleBackColor = true;
            this.radioButtonFourSlidesPerPage.CheckedChanged += new System.EventHandler(this.radioButtonFourSlidesPerPage_CheckedChanged);
            // 
            // radioButtonTwoSlidesPerPage
            // 
            resources.ApplyResources(this.radioButtonTwoSlidesPerPage, "radioButtonTwoSlidesPerPage");
            this.radioButtonTwoSlidesPerPage.Name = "radioButtonTwoSlidesPerPage";
            this.radioButtonTwoSlidesPerPage.TabStop = true;
            this.radioButtonTwoSlidesPerPage.UseVisualStyleBackColor = true;
            this.radioButtonTwoSlidesPerPage.CheckedChanged += new System.EventHandler(this.radioButtonTwoSlidesPerPage_CheckedChanged);
            // 
            // radioButtonOneSlidePerPage
            // 
            resources.ApplyResources(this.radioButtonOneSlidePerPage, "radioButtonOneSlidePerPage");
            this.radioButtonOneSlidePerPage.Name = "radioButtonOneSlidePerPage";
            this.radioButtonOneSlidePerPage.TabStop = true;
            this.radioButtonOneSlidePerPage.UseVisualStyleBackColor = true;
            this.radioButtonOneSlidePerPage.CheckedChanged += new System.EventHandler(this.radioButtonOneSlidePerPage_CheckedChanged);
            // 
            // PdfOptionsForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PdfOptionsForm";
            this.Load += new System.EventHandler(this.PdfOptionsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.TextBox textBoxTargetFile;
        private System.Windows.Forms.CheckBox checkBoxIncludeAsText;
        private System.Windows.Forms.CheckBox checkBoxShowCorrectAnswers;
        private System.Windows.Forms.CheckBox checkBoxIncludeSlides;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioButtonFourSlidesPerPage;
        private System.Windows.Forms.RadioButton radioButtonTwoSlidesPerPage;
        private System.Windows.Forms.RadioButton radioButtonOneSlidePerPage;
        private System.Windows.Forms.RadioButton radioButtonEightSlidesPerPage;
        private System.Windows.Forms.RadioButton radioButtonOneSlidePerPageWithNotes;
        private System.Windows.Forms.RadioButton radioButtonFourSlidesPerPageWithNotes;
    }
}
