/*
 * A modal dialog edits answer-reveal timing for a list of slides: a delay before answers, one of
 * four reveal modes with an optional interval, and whether media starts after the delay or with
 * the countdown. On Load, LoadUI fills the controls from the stored values when the list holds a
 * single question, and UpdateUI then enforces how the controls depend on each other. Each reveal
 * radio and the delay box call UpdateUI from their change events, which the _loadingUI flag
 * silences during loading. OK runs Apply, which writes into every Question in the shared list and
 * then closes. Cancel closes without writing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using IQLib;
using Resources = IQ.Properties.Resources;

namespace IQ.Dialogs
{
    public class DelayedAnsweringForm : Form
    {
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private GroupBox groupBox2;
        private Label labelHideAndShowDelay;
        private DevComponents.Editors.IntegerInput integerInputInterval;
        private RadioButton radioButtonHideIncorrect;
        private RadioButton radioButtonHideAndShowOneByOne;
        private RadioButton radioButtonHideAndShowAtOnce;
        private RadioButton radioButtonShowImmediately;
        private DevComponents.Editors.IntegerInput integerInputDelay;
        private Label label1;
        private Label labelHideAndShowSeconds;
        private Label label3;
        private Button buttonReset;
        private Label labelHideIncorrectSeconds;
        private Label labelHideIncorrectDelay;
        private DevComponents.Editors.IntegerInput integerInputHideInterval;
        private GroupBox groupBoxMediaSync;
        private RadioButton radioButtonStartMediaAfterDelay;
        private RadioButton radioButtonStartMediaWithCountdown;
        private PictureBox pictureBox1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Minimums are set here: delay 0, one-by-one interval 1, hide-incorrect interval 2. The
        /// CheckedChanged handlers reset to the same numbers. Handlers are attached here, so any
        /// later assignment to Checked or Value re-enters UpdateUI through them.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DelayedAnsweringForm));
            this.buttonOK = new Button();
            this.buttonCancel = new Button();
            this.groupBox2 = new GroupBox();
            this.labelHideIncorrectSeconds = new Label();
            this.labelHideIncorrectDelay = new Label();
            this.integerInputHideInterval = new DevComponents.Editors.IntegerInput();
            this.labelHideAndShowSeconds = new Label();
            this.labelHideAndShowDelay = new Label();
            this.integerInputInterval = new DevComponents.Editors.IntegerInput();
            this.radioButtonHideIncorrect = new RadioButton();
            this.radioButtonHideAndShowOneByOne = new RadioButton();
            this.radioButtonHideAndShowAtOnce = new RadioButton();
            this.radioButtonShowImmediately = new RadioButton();
            this.integerInputDelay = new DevComponents.Editors.IntegerInput();
            this.label1 = new Label();
            this.label3 = new Label();
            this.buttonReset = new Button();
            this.groupBoxMediaSync = new GroupBox();
            this.radioButtonStartMediaAfterDelay = new RadioButton();
            this.radioButtonStartMediaWithCountdown = new RadioButton();
            this.pictureBox1 = new PictureBox();
            this.groupBox2.SuspendLayout();
            ((ISupportInitialize)(this.integerInputHideInterval)).BeginInit();
            ((ISupportInitialize)(this.integerInputInterval)).BeginInit();
            ((ISupportInitialize)(this.integerInputDelay)).BeginInit();
            this.groupBoxMediaSync.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.labelHideIncorrectSeconds);
            this.groupBox2.Controls.Add(this.labelHideIncorrectDelay);
            this.groupBox2.Controls.Add(this.integerInputHideInterval);
            this.groupBox2.Controls.Add(this.labelHideAndShowSeconds);
            this.groupBox2.Controls.Add(this.labelHideAndShowDelay);
            this.groupBox2.Controls.Add(this.integerInputInterval);
            this.groupBox2.Controls.Add(this.radioButtonHideIncorrect);
            this.groupBox2.Controls.Add(this.radioButtonHideAndShowOneByOne);
            this.groupBox2.Controls.Add(this.radioButtonHideAndShowAtOnce);
            this.groupBox2.Controls.Add(this.radioButtonShowImmediately);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // labelHideIncorrectSeconds
            // 
            resources.ApplyResources(this.labelHideIncorrectSeconds, "labelHideIncorrectSeconds");
            this.labelHideIncorrectSeconds.Name = "labelHideIncorrectSeconds";
            // 
            // labelHideIncorrectDelay
            // 
            resources.ApplyResources(this.labelHideIncorrectDelay, "labelHideIncorrectDelay");
            this.labelHideIncorrectDelay.Name = "labelHideIncorrectDelay";
            // 
            // integerInputHideInterval
            // 
            resources.ApplyResources(this.integerInputHideInterval, "integerInputHideInterval");
            this.integerInputHideInterval.BackgroundStyle.Class = "DateTimeInputBackground";
            this.integerInputHideInterval.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.integerInputHideInterval.ButtonCalculator.DisplayPosition = ((int)(resources.GetObject("integerInputHideInterval.ButtonCalculator.DisplayPosition")));
            this.integerInputHideInterval.ButtonCalculator.Image = ((System.Drawing.Image)(resources.GetObject("integerInputHideInterval.ButtonCalculator.Image")));
            this.integerInputHideInterval.ButtonCalculator.Text = resources.GetString("integerInputHideInterval.ButtonCalculator.Text");
            this.integerInputHideInterval.ButtonCalculator.Tooltip = resources.GetString("integerInputHideInterval.ButtonCalculator.Tooltip");
            this.integerInputHideInterval.ButtonClear.DisplayPosition = ((int)(resources.GetObject("integerInputHideInterval.ButtonClear.DisplayPosition")));
            this.integerInputHideInterval.ButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("integerInputHideInterval.ButtonClear.Image")));
            this.integerInputHideInterval.ButtonClear.Text = resources.GetString("integerInputHideInterval.ButtonClear.Text");
            this.integerInputHideInterval.ButtonClear.Tooltip = resources.GetString("integerInputHideInterval.ButtonClear.Tooltip");
            this.integerInputHideInterval.ButtonCustom.DisplayPosition = ((int)(resources.GetObject("integerInputHideInterval.ButtonCustom.DisplayPosition")));
            this.integerInputHideInterval.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("integerInputHideInterval.ButtonCustom.Image")));
            this.integerInputHideInterval.ButtonCustom.Text = resources.GetString("integerInputHideInterval.ButtonCustom.Text");
            this.integerInputHideInterval.ButtonCustom.Tooltip = resources.GetString("integerInputHideInterval.ButtonCustom.Tooltip");
            this.integerInputHideInterval.ButtonCustom2.DisplayPosition = ((int)(resources.GetObject("integerInputHideInterval.ButtonCustom2.DisplayPosition")));
            this.integerInputHideInterval.ButtonCustom2.Image = ((System.Drawing.Image)(resources.GetObject("integerInputHideInterval.ButtonCustom2.Image")));
            this.integerInputHideInterval.ButtonCustom2.Text = resources.GetString("integerInputHideInterval.ButtonCustom2.Text");
            this.integerInputHideInterval.ButtonCustom2.Tooltip = resources.GetString("integerInputHideInterval.ButtonCustom2.Tooltip");
            this.integerInputHideInterval.ButtonDropDown.DisplayPosition = ((int)(resources.GetObject("integerInputHideInterval.ButtonDropDown.DisplayPosition")));
            this.integerInputHideInterval.ButtonDropDown.Image = ((System.Drawing.Image)(resources.GetObject("integerInputHideInterval.ButtonDropDown.Image")));
            this.integerInputHideInterval.ButtonDropDown.Text = resources.GetString("integerInputHideInterval.ButtonDropDown.Text");
            this.integerInputHideInterval.ButtonDropDown.Tooltip = resources.GetString("integerInputHideInterval.ButtonDropDown.Tooltip");
            this.integerInputHideInterval.ButtonFreeText.DisplayPosition = ((int)(resources.GetObject("integerInputHideInterval.ButtonFreeText.DisplayPosition")));
            this.integerInputHideInterval.ButtonFreeText.Image = ((System.Drawing.Image)(resources.GetObject("integerInputHideInterval.ButtonFreeText.Image")));
            this.integerInputHideInterval.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.integerInputHideInterval.ButtonFreeText.Text = resources.GetString("integerInputHideInterval.ButtonFreeText.Text");
            this.integerInputHideInterval.ButtonFreeText.Tooltip = resources.GetString("integerInputHideInterval.ButtonFreeText.Tooltip");
            this.integerInputHideInterval.MinValue = 2;
            this.integerInputHideInterval.Name = "integerInputHideInterval";
            this.integerInputHideInterval.ShowUpDown = true;
            this.integerInputHideInterval.Value = 2;
            // 
            // labelHideAndShowSeconds
            // 
            resources.ApplyResources(this.labelHideAndShowSeconds, "labelHideAndShowSeconds");
            this.labelHideAndShowSeconds.Name = "labelHideAndShowSeconds";
            // 
            // labelHideAndShowDelay
            // 
            resources.ApplyResources(this.labelHideAndShowDelay, "labelHideAndShowDelay");
            this.labelHideAndShowDelay.Name = "labelHideAndShowDelay";
            // 
            // integerInputInterval
            // 
            resources.ApplyResources(this.integerInputInterval, "integerInputInterval");
            this.integerInputInterval.BackgroundStyle.Class = "DateTimeInputBackground";
            this.integerInputInterval.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.integerInputInterval.ButtonCalculator.DisplayPosition = ((int)(resources.GetObject("integerInputInterval.ButtonCalculator.DisplayPosition")));
            this.integerInputInterval.ButtonCalculator.Image = ((System.Drawing.Image)(resources.GetObject("integerInputInterval.ButtonCalculator.Image")));
            this.integerInputInterval.ButtonCalculator.Text = resources.GetString("integerInputInterval.ButtonCalculator.Text");
            this.integerInputInterval.ButtonCalculator.Tooltip = resources.GetString("integerInputInterval.ButtonCalculator.Tooltip");
            this.integerInputInterval.ButtonClear.DisplayPosition = ((int)(resources.GetObject("integerInputInterval.ButtonClear.DisplayPosition")));
            this.integerInputInterval.ButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("integerInputInterval.ButtonClear.Image")));
            this.integerInputInterval.ButtonClear.Text = resources.GetString("integerInputInterval.ButtonClear.Text");
            this.integerInputInterval.ButtonClear.Tooltip = resources.GetString("integerInputInterval.ButtonClear.Tooltip");
            this.integerInputInterval.ButtonCustom.DisplayPosition = ((int)(resources.GetObject("integerInputInterval.ButtonCustom.DisplayPosition")));
            this.integerInputInterval.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("integerInputInterval.ButtonCustom.Image")));
            this.integerInputInterval.ButtonCustom.Text = resources.GetString("integerInputInterval.ButtonCustom.Text");
            this.integerInputInterval.ButtonCustom.Tooltip = resources.GetString("integerInputInterval.ButtonCustom.Tooltip");
            this.integerInputInterval.ButtonCustom2.DisplayPosition = ((int)(resources.GetObject("integerInputInterval.ButtonCustom2.DisplayPosition")));
            this.integerInputInterval.ButtonCustom2.Image = ((System.Drawing.Image)(resources.GetObject("integerInputInterval.ButtonCustom2.Image")));
            this.integerInputInterval.ButtonCustom2.Text = resources.GetString("integerInputInterval.ButtonCustom2.Text");
            this.integerInputInterval.ButtonCustom2.Tooltip = resources.GetString("integerInputInterval.ButtonCustom2.Tooltip");
            this.integerInputInterval.ButtonDropDown.DisplayPosition = ((int)(resources.GetObject("integerInputInterval.ButtonDropDown.DisplayPosition")));
            this.integerInputInterval.ButtonDropDown.Image = ((System.Drawing.Image)(resources.GetObject("integerInputInterval.ButtonDropDown.Image")));
            this.integerInputInterval.ButtonDropDown.Text = resources.GetString("integerInputInterval.ButtonDropDown.Text");
            this.integerInputInterval.ButtonDropDown.Tooltip = resources.GetString("integerInputInterval.ButtonDropDown.Tooltip");
            this.integerInputInterval.ButtonFreeText.DisplayPosition = ((int)(resources.GetObject("integerInputInterval.ButtonFreeText.DisplayPosition")));
            this.integerInputInterval.ButtonFreeText.Image = ((System.Drawing.Image)(resources.GetObject("integerInputInterval.ButtonFreeText.Image")));
            this.integerInputInterval.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.integerInputInterval.ButtonFreeText.Text = resources.GetString("integerInputInterval.ButtonFreeText.Text");
            this.integerInputInterval.ButtonFreeText.Tooltip = resources.GetString("integerInputInterval.ButtonFreeText.Tooltip");
            this.integerInputInterval.MinValue = 1;
            this.integerInputInterval.Name = "integerInputInterval";
            this.integerInputInterval.ShowUpDown = true;
            this.integerInputInterval.Value = 1;
            // 
            // radioButtonHideIncorrect
            // 
            resources.ApplyResources(this.radioButtonHideIncorrect, "radioButtonHideIncorrect");
            this.radioButtonHideIncorrect.Name = "radioButtonHideIncorrect";
            this.radioButtonHideIncorrect.TabStop = true;
            this.radioButtonHideIncorrect.UseVisualStyleBackColor = true;
            this.radioButtonHideIncorrect.CheckedChanged += new EventHandler(this.radioButtonHideIncorrect_CheckedChanged);
            // 
            // radioButtonHideAndShowOneByOne
            // 
            resources.ApplyResources(this.radioButtonHideAndShowOneByOne, "radioButtonHideAndShowOneByOne");
            this.radioButtonHideAndShowOneByOne.Name = "radioButtonHideAndShowOneByOne";
            this.radioButtonHideAndShowOneByOne.TabStop = true;
            this.radioButtonHideAndShowOneByOne.UseVisualStyleBackColor = true;
            this.radioButtonHideAndShowOneByOne.CheckedChanged += new EventHandler(this.radioButtonHideAndShowOneByOne_CheckedChanged);
            // 
            // radioButtonHideAndShowAtOnce
            // 
            resources.ApplyResources(this.radioButtonHideAndShowAtOnce, "radioButtonHideAndShowAtOnce");
            this.radioButtonHideAndShowAtOnce.Name = "radioButtonHideAndShowAtOnce";
            this.radioButtonHideAndShowAtOnce.TabStop = true;
            this.radioButtonHideAndShowAtOnce.UseVisualStyleBackColor = true;
            this.radioButtonHideAndShowAtOnce.CheckedChanged += new EventHandler(this.radioButtonHideAndShowAtOnce_CheckedChanged);
            // 
            // radioButtonShowImmediately
            // 
            resources.ApplyResources(this.radioButtonShowImmediately, "radioButtonShowImmediately");
            this.radioButtonShowImmediately.Name = "radioButtonShowImmediately";
            this.radioButtonShowImmediately.TabStop = true;
            this.radioButtonShowImmediately.UseVisualStyleBackColor = true;
            this.radioButtonShowImmediately.CheckedChanged += new EventHandler(this.radioButtonShowImmediately_CheckedChanged);
            // 
            // integerInputDelay
            // 
            resources.ApplyResources(this.integerInputDelay, "integerInputDelay");
            this.integerInputDelay.BackgroundStyle.Class = "DateTimeInputBackground";
            this.integerInputDelay.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.integerInputDelay.ButtonCalculator.DisplayPosition = ((int)(resources.GetObject("integerInputDelay.ButtonCalculator.DisplayPosition")));
            this.integerInputDelay.ButtonCalculator.Image = ((System.Drawing.Image)(resources.GetObject("integerInputDelay.ButtonCalculator.Image")));
            this.integerInputDelay.ButtonCalculator.Text = resources.GetString("integerInputDelay.ButtonCalculator.Text");
            this.integerInputDelay.ButtonCalculator.Tooltip = resources.GetString("integerInputDelay.ButtonCalculator.Tooltip");
            this.integerInputDelay.ButtonClear.DisplayPosition = ((int)(resources.GetObject("integerInputDelay.ButtonClear.DisplayPosition")));
            this.integerInputDelay.ButtonClear.Image = ((System.Drawing.Image)(resources.GetObject("integerInputDelay.ButtonClear.Image")));
            this.integerInputDelay.ButtonClear.Text = resources.GetString("integerInputDelay.ButtonClear.Text");
            this.integerInputDelay.ButtonClear.Tooltip = resources.GetString("integerInputDelay.ButtonClear.Tooltip");
            this.integerInputDelay.ButtonCustom.DisplayPosition = ((int)(resources.GetObject("integerInputDelay.ButtonCustom.DisplayPosition")));
            this.integerInputDelay.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("integerInputDelay.ButtonCustom.Image")));
            this.integerInputDelay.ButtonCustom.Text = resources.GetString("integerInputDelay.ButtonCustom.Text");
            this.integerInputDelay.ButtonCustom.Tooltip = resources.GetString("integerInputDelay.ButtonCustom.Tooltip");
            this.integerInputDelay.ButtonCustom2.DisplayPosition = ((int)(resources.GetObject("integerInputDelay.ButtonCustom2.DisplayPosition")));
            this.integerInputDelay.ButtonCustom2.Image = ((System.Drawing.Image)(resources.GetObject("integerInputDelay.ButtonCustom2.Image")));
            this.integerInputDelay.ButtonCustom2.Text = resources.GetString("integerInputDelay.ButtonCustom2.Text");
            this.integerInputDelay.ButtonCustom2.Tooltip = resources.GetString("integerInputDelay.ButtonCustom2.Tooltip");
            this.integerInputDelay.ButtonDropDown.DisplayPosition = ((int)(resources.GetObject("integerInputDelay.ButtonDropDown.DisplayPosition")));
            this.integerInputDelay.ButtonDropDown.Image = ((System.Drawing.Image)(resources.GetObject("integerInputDelay.ButtonDropDown.Image")));
            this.integerInputDelay.ButtonDropDown.Text = resources.GetString("integerInputDelay.ButtonDropDown.Text");
            this.integerInputDelay.ButtonDropDown.Tooltip = resources.GetString("integerInputDelay.ButtonDropDown.Tooltip");
            this.integerInputDelay.ButtonFreeText.DisplayPosition = ((int)(resources.GetObject("integerInputDelay.ButtonFreeText.DisplayPosition")));
            this.integerInputDelay.ButtonFreeText.Image = ((System.Drawing.Image)(resources.GetObject("integerInputDelay.ButtonFreeText.Image")));
            this.integerInputDelay.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.integerInputDelay.ButtonFreeText.Text = resources.GetString("integerInputDelay.ButtonFreeText.Text");
            this.integerInputDelay.ButtonFreeText.Tooltip = resources.GetString("integerInputDelay.ButtonFreeText.Tooltip");
            this.integerInputDelay.MinValue = 0;
            this.integerInputDelay.Name = "integerInputDelay";
            this.integerInputDelay.ShowUpDown = true;
            this.integerInputDelay.ValueChanged += new EventHandler(this.integerInputDelay_ValueChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Click += new EventHandler(this.label3_Click);
            // 
            // buttonReset
            // 
            resources.ApplyResources(this.buttonReset, "buttonReset");
            this.buttonReset.Name = "buttonReset";
            this.buttonReset.UseVisualStyleBackColor = true;
            this.buttonReset.Click += new EventHandler(this.buttonReset_Click);
            // 
            // groupBoxMediaSync
            // 
            resources.ApplyResources(this.groupBoxMediaSync, "groupBoxMediaSync");
            this.groupBoxMediaSync.Controls.Add(this.radioButtonStartMediaAfterDelay);
            this.groupBoxMediaSync.Controls.Add(this.radioButtonStartMediaWithCountdown);
            this.groupBoxMediaSync.Name = "groupBoxMediaSync";
            this.groupBoxMediaSync.TabStop = false;
            // 
            // radioButtonStartMediaAfterDelay
            // 
            resources.ApplyResources(this.radioButtonStartMediaAfterDelay, "radioButtonStartMediaAfterDelay");
            this.radioButtonStartMediaAfterDelay.Name = "radioButtonStartMediaAfterDelay";
            this.radioButtonStartMediaAfterDelay.TabStop = true;
            this.radioButtonStartMediaAfterDelay.UseVisualStyleBackColor = true;
            this.radioButtonStartMediaAfterDelay.CheckedChanged += new EventHandler(this.radioButtonStartMediaAfterDelay_CheckedChanged);
            // 
            // radioButtonStartMediaWithCountdown
            // 
            resources.ApplyResources(this.radioButtonStartMediaWithCountdown, "radioButtonStartMediaWithCountdown");
            this.radioButtonStartMediaWithCountdown.Name = "radioButtonStartMediaWithCountdown";
            this.radioButtonStartMediaWithCountdown.TabStop = true;
            this.radioButtonStartMediaWithCountdown.UseVisualStyleBackColor = true;
            this.radioButtonStartMediaWithCountdown.CheckedChanged += new EventHandler(this.radioButtonStartMediaWithCountdown_CheckedChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = Resources.clock_delay;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // DelayedAnsweringForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.groupBoxMediaSync);
            this.Controls.Add(this.buttonReset);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.integerInputDelay);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DelayedAnsweringForm";
            this.Load += new EventHandler(this.DelayedAnsweringForm_Load);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((ISupportInitialize)(this.integerInputHideInterval)).EndInit();
            ((ISupportInitialize)(this.integerInputInterval)).EndInit();
            ((ISupportInitialize)(this.integerInputDelay)).EndInit();
            this.groupBoxMediaSync.ResumeLayout(false);
            this.groupBoxMediaSync.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        String _radioButtonStartMediaAfterDelayText = String.Empty;
        /// <summary>
        /// Can hold slides that are not questions; LoadUI and Apply both filter by type before
        /// touching them.
        /// </summary>
        List<IQLib.Slide> _selectedSlides;

        /// <summary>
        /// The list is kept by reference. Apply changes the questions in it directly.
        /// </summary>
        public DelayedAnsweringForm(List<IQLib.Slide> selectedSlides)
        {
            InitializeComponent();
            _selectedSlides = selectedSlides;
        }

        private void DelayedAnsweringForm_Load(object sender, EventArgs e)
        {
            try
            {
                CenterToParent();
                LoadUI();
                // This runs after LoadUI because every UpdateUI call made during loading was
                // skipped.
                UpdateUI();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Set only inside LoadUI's single-question branch and read only by UpdateUI, so the
        /// handlers' own value resets still run while it is set.
        /// </summary>
        bool _loadingUI;

        /// <summary>
        /// Copies stored values into the controls without enforcing rules; UpdateUI does that
        /// afterwards in the Load handler.
        /// </summary>
        void LoadUI()
        {
            try
            {
                // The original text is kept as a format template. UpdateUI overwrites the radio's
                // Text with the formatted result, so reading it again would lose the {0}
                // placeholder.
                _radioButtonStartMediaAfterDelayText = radioButtonStartMediaAfterDelay.Text;

                // Stored values are loaded only when exactly one slide is selected and it is a
                // question. Otherwise the dialog opens with its designer defaults.
                if (_selectedSlides.Count == 1 && _selectedSlides[0] is IQLib.Question)
                {
                    // While this flag is set, the CheckedChanged and ValueChanged handlers still
                    // fire, but UpdateUI returns at once. This keeps the delay-is-zero rule from
                    // clearing the radios before the stored values are in place.
                    _loadingUI = true;

                    // The one-by-one box starts disabled and blank, so every mode except
                    // one-by-one leaves it empty. The hide-incorrect box gets no reset here; the
                    // later UpdateUI clears it when its mode is not chosen.
                    integerInputInterval.Enabled = false;
                    labelHideAndShowDelay.Enabled = false;
                    labelHideAndShowSeconds.Enabled = false;
                    integerInputInterval.ResetText();
                    IQLib.Question question = _selectedSlides[0] as IQLib.Question;
                    // No default case exists: an unlisted action checks no radio, and with a delay
                    // above 0 UpdateUI then keeps OK disabled until a mode is picked.
                    switch (question.ShowAnswersAction)
                    {
                    case IQLib.Question.ShowAnswersActionEnum.ShowImmediately:
                        radioButtonShowImmediately.Checked = true;
                        break;
                    case IQLib.Question.ShowAnswersActionEnum.HideAndShowAtOnce:
                        radioButtonHideAndShowAtOnce.Checked = true;
                        break;
                    case IQLib.Question.ShowAnswersActionEnum.HideAndShowOneByOne:
                        // Checked must be set before the value. The CheckedChanged handler resets
                        // the interval to 1, and this line then restores the stored value.
                        radioButtonHideAndShowOneByOne.Checked = true;
                        // Example: a stored interval of 3 is first overwritten with 1 by the
                        // handler, then set back to 3 by this line.
                        integerInputInterval.Value = (int)question.DelayBetweenAnswers;
                        integerInputInterval.Enabled = true;
                        labelHideAndShowDelay.Enabled = true;
                        labelHideAndShowSeconds.Enabled = true;
                        break;
                    case IQLib.Question.ShowAnswersActionEnum.HideIncorrect:
                        // The same order applies as for one-by-one: the handler resets the hide
                        // interval to 2, and the next line restores the stored value.
                        radioButtonHideIncorrect.Checked = true;
                        integerInputHideInterval.Value = (int)question.DelayBetweenAnswers;
                        integerInputHideInterval.Enabled = true;
                        labelHideIncorrectDelay.Enabled = true;
                        labelHideIncorrectSeconds.Enabled = true;
                        break;
                    }
                    integerInputDelay.Value = (int)question.DelayBeforeAnswer;
                    // True selects start-after-delay and false selects start-with-countdown; Apply
                    // reads back only the after-delay radio.
                    radioButtonStartMediaAfterDelay.Checked = question.SyncMedia;
                    radioButtonStartMediaWithCountdown.Checked = !question.SyncMedia;
                }
            }
            finally
            {
                // The flag is cleared in finally, so a failed load cannot leave UpdateUI
                // permanently disabled.
                _loadingUI = false;
            }
        }

        /// <summary>
        /// Derives every enabled and checked state from the current delay and radio values, so
        /// calling it repeatedly gives the same result. Clearing a checked radio raises its
        /// CheckedChanged, which calls UpdateUI again. That nested pass finds nothing left to
        /// change, so the recursion stops.
        /// </summary>
        void UpdateUI()
        {
            if (_loadingUI)
                return;

            // With no delay there is nothing to reveal later. Every reveal mode is cleared and
            // media is tied to the countdown.
            if (integerInputDelay.Value == 0)
            {
                radioButtonHideAndShowAtOnce.Checked = false;
                radioButtonHideAndShowOneByOne.Checked = false;
                radioButtonHideIncorrect.Checked = false;
                radioButtonShowImmediately.Checked = false;
                radioButtonStartMediaWithCountdown.Checked = true;
            }
            // Together with forcing the countdown radio above, a zero delay locks the media choice
            // to the countdown.
            groupBoxMediaSync.Enabled = integerInputDelay.Value > 0;

            integerInputInterval.Enabled = radioButtonHideAndShowOneByOne.Checked;
            labelHideAndShowDelay.Enabled = radioButtonHideAndShowOneByOne.Checked;
            labelHideAndShowSeconds.Enabled = radioButtonHideAndShowOneByOne.Checked;

            integerInputHideInterval.Enabled = radioButtonHideIncorrect.Checked;
            labelHideIncorrectDelay.Enabled = radioButtonHideIncorrect.Checked;
            labelHideIncorrectSeconds.Enabled = radioButtonHideIncorrect.Checked;

            // A disabled interval box is cleared so it shows no stale number.
            if (!integerInputInterval.Enabled)
                integerInputInterval.ResetText();
            if (!integerInputHideInterval.Enabled)
                integerInputHideInterval.ResetText();

            // At a delay of 0 the mode radios are disabled as well as cleared, so a delay must be
            // entered before a mode can be chosen. Example: delay 0 enables OK with no mode; delay
            // 3 with no mode disables OK until a radio is checked.
            radioButtonHideAndShowAtOnce.Enabled = integerInputDelay.Value > 0;
            radioButtonHideAndShowOneByOne.Enabled = integerInputDelay.Value > 0;
            radioButtonHideIncorrect.Enabled = integerInputDelay.Value > 0;
            radioButtonShowImmediately.Enabled = integerInputDelay.Value > 0;

            // OK stays disabled while a delay is set but no reveal mode is chosen.
            buttonOK.Enabled = (integerInputDelay.Value == 0 || radioButtonHideAndShowAtOnce.Checked || radioButtonHideAndShowOneByOne.Checked || radioButtonHideIncorrect.Checked || radioButtonShowImmediately.Checked);

            // The placeholder receives the delay, so a delay of 5 puts 5 into the label.
            radioButtonStartMediaAfterDelay.Text = String.Format(_radioButtonStartMediaAfterDelayText, integerInputDelay.Value);
        }

        /// <summary>
        /// Apply changes the questions before the result is set. If it throws partway, questions
        /// already processed keep their new values.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            try
            {
                // If Apply throws, the error is reported and the dialog stays open without a
                // result.
                Apply();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                Utils.ReportException(ex);
            }
        }

        /// <summary>
        /// Example: delay 5, one-by-one, interval 3 gives DelayBeforeAnswer 5, DelayBetweenAnswers
        /// 3 and action HideAndShowOneByOne. Ticking show-immediately instead with the same delay
        /// gives interval 0.
        /// </summary>
        void Apply()
        {
            // Selected slides that are not questions are skipped.
            foreach (IQLib.Question question in _selectedSlides.OfType<IQLib.Question>())
            {
                // The same settings go to every selected question, replacing any per-question
                // differences.
                question.DelayBeforeAnswer = (uint)integerInputDelay.Value;
                // This is zeroed first, so only the one-by-one and hide-incorrect modes store a
                // non-zero interval.
                question.DelayBetweenAnswers = 0;
                // At a delay of 0 UpdateUI has forced the countdown radio on, so SyncMedia becomes
                // false.
                question.SyncMedia = radioButtonStartMediaAfterDelay.Checked;
                // With a delay of 0 no radio is checked. ShowAnswersAction then keeps its previous
                // value, while the delay, interval and SyncMedia are still overwritten.
                if (radioButtonShowImmediately.Checked)
                    question.ShowAnswersAction = IQLib.Question.ShowAnswersActionEnum.ShowImmediately;
                else if (radioButtonHideAndShowAtOnce.Checked)
                    question.ShowAnswersAction = IQLib.Question.ShowAnswersActionEnum.HideAndShowAtOnce;
                else if (radioButtonHideAndShowOneByOne.Checked)
                {
                    question.ShowAnswersAction = IQLib.Question.ShowAnswersActionEnum.HideAndShowOneByOne;
                    question.DelayBetweenAnswers = (uint)integerInputInterval.Value;
                }
                else if (radioButtonHideIncorrect.Checked)
                {
                    question.ShowAnswersAction = IQLib.Question.ShowAnswersActionEnum.HideIncorrect;
                    question.DelayBetweenAnswers = (uint)integerInputHideInterval.Value;
                }
            }
        }

        /// <summary>
        /// Because this button is the form's CancelButton, Escape ends here too. The shared list is
        /// left untouched.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// CheckedChanged fires for the radio losing its check as well as the one gaining it, so
        /// switching modes runs UpdateUI twice.
        /// </summary>
        private void radioButtonShowImmediately_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        private void radioButtonHideAndShowAtOnce_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// The Checked test keeps the reset from running when this radio is being unchecked.
        /// </summary>
        private void radioButtonHideAndShowOneByOne_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
            // Each time this mode is chosen the interval starts again at 1. This is set after
            // UpdateUI has enabled the box.
            if (radioButtonHideAndShowOneByOne.Checked)
                integerInputInterval.Value = 1;
        }

        /// <summary>
        /// As with one-by-one, only selection resets the value, and the reset runs even while
        /// _loadingUI is set.
        /// </summary>
        private void radioButtonHideIncorrect_CheckedChanged(object sender, EventArgs e)
        {
            UpdateUI();
            // The default of 2 matches this box's MinValue.
            if (radioButtonHideIncorrect.Checked)
                integerInputHideInterval.Value = 2;
        }

        /// <summary>
        /// Every delay change, whether typed, from Reset or from LoadUI, passes through here.
        /// </summary>
        private void integerInputDelay_ValueChanged(object sender, EventArgs e)
        {
            UpdateUI();
        }

        /// <summary>
        /// Setting the delay also reaches UpdateUI through ValueChanged. The direct call runs it
        /// again, which changes nothing because UpdateUI only derives states from current values.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            integerInputDelay.Value = 0;
            UpdateUI();
        }

        private void radioButtonStartMediaWithCountdown_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void radioButtonStartMediaAfterDelay_CheckedChanged(object sender, EventArgs e)
        {

        }

        private void label3_Click(object sender, EventArgs e)
        {

        }
    }
}
