/*
 * Configures six voting choices (A to F, each with a colour, a point value and a title), a header
 * text and font, a voting font, a background picture and three music tracks, one each for before,
 * during and after voting. The constructor only stores its arguments. ConfigForm_Load then fills
 * every control from Settings and decodes each stored Base64 track into a temp file, whose path
 * the Play buttons hand to the sink's sound service. Previews use the sound slots named "before",
 * "during" and "after", and the three music dialogs and the background dialog share one remembered
 * folder.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;
using TORVORIO.QX.Plugin;
using IQLib;
using System.IO;

namespace Karaoke
{
    /// <summary>
    /// This form edits a Settings instance in place. The header, colours, points, titles and
    /// background are copied back only on OK, while fonts and music are stored as soon as they
    /// change.
    /// </summary>
    public class ConfigForm : Form
    {
        /// <summary>
        /// components stays null unless designer components have been added to it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // base.Dispose runs whatever the value of disposing, so the Form's own resources are
            // released on both the explicit and the finalizer path.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Die Designerunterstützung ist nicht erforderlich. 
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageAppearance = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonRemoveBackground = new System.Windows.Forms.Button();
            this.buttonBrowseBackground = new System.Windows.Forms.Button();
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            this.label15 = new System.Windows.Forms.Label();
            this.groupBoxHeader = new System.Windows.Forms.GroupBox();
            this.buttonHeaderFont = new System.Windows.Forms.Button();
            this.textBoxHeader = new System.Windows.Forms.TextBox();
            this.groupBoxVoting = new System.Windows.Forms.GroupBox();
            this.buttonVoteFont = new System.Windows.Forms.Button();
            this.label12 = new System.Windows.Forms.Label();
            this.numericUpDownPointsE = new System.Windows.Forms.NumericUpDown();
            this.buttonPickColorF = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxTitleA = new System.Windows.Forms.TextBox();
            this.numericUpDownPointsB = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.buttonPickColorE = new System.Windows.Forms.Button();
            this.textBoxTitleF = new System.Windows.Forms.TextBox();
            this.textBoxTitleC = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.textBoxTitleE = new System.Windows.Forms.TextBox();
            this.buttonPickColorD = new System.Windows.Forms.Button();
            this.label11 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.numericUpDownPointsD = new System.Windows.Forms.NumericUpDown();
            this.textBoxTitleB = new System.Windows.Forms.TextBox();
            this.numericUpDownPointsF = new System.Windows.Forms.NumericUpDown();
            this.buttonPickColorC = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.numericUpDownPointsC = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.buttonPickColorA = new System.Windows.Forms.Button();
            this.buttonPickColorB = new System.Windows.Forms.Button();
            this.numericUpDownPointsA = new System.Windows.Forms.NumericUpDown();
            this.textBoxTitleD = new System.Windows.Forms.TextBox();
            this.tabPageSound = new System.Windows.Forms.TabPage();
            this.buttonPlaySoundAfterVoting = new System.Windows.Forms.Button();
            this.buttonRemoveSoundAfterVoting = new System.Windows.Forms.Button();
            this.buttonOpenSoundAfterVoting = new System.Windows.Forms.Button();
            this.buttonPlaySoundDuringVoting = new System.Windows.Forms.Button();
            this.buttonRemoveSoundDuringVoting = new System.Windows.Forms.Button();
            this.buttonOpenSoundDuringVoting = new System.Windows.Forms.Button();
            this.buttonPlaySoundBeforeVoting = new System.Windows.Forms.Button();
            this.buttonRemoveSoundBeforeVoting = new System.Windows.Forms.Button();
            this.buttonOpenSoundBeforeVoting = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.tabControl1.SuspendLayout();
            this.tabPageAppearance.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.groupBoxHeader.SuspendLayout();
            this.groupBoxVoting.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsE)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsD)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsF)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsA)).BeginInit();
            this.tabPageSound.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPageAppearance);
            this.tabControl1.Controls.Add(this.tabPageSound);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPageAppearance
            // 
            resources.ApplyResources(this.tabPageAppearance, "tabPageAppearance");
            this.tabPageAppearance.Controls.Add(this.groupBox5);
            this.tabPageAppearance.Controls.Add(this.groupBoxHeader);
            this.tabPageAppearance.Controls.Add(this.groupBoxVoting);
            this.tabPageAppearance.Name = "tabPageAppearance";
            this.tabPageAppearance.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.buttonRemoveBackground);
            this.groupBox5.Controls.Add(this.buttonBrowseBackground);
            this.groupBox5.Controls.Add(this.pictureBoxBackground);
            this.groupBox5.Controls.Add(this.label15);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // buttonRemoveBackground
            // 
            resources.ApplyResources(this.buttonRemoveBackground, "buttonRemoveBackground");
            this.buttonRemoveBackground.Name = "buttonRemoveBackground";
            this.buttonRemoveBackground.UseVisualStyleBackColor = true;
            this.buttonRemoveBackground.Click += new System.EventHandler(this.buttonRemoveBackground_Click);
            // 
            // buttonBrowseBackground
            // 
            resources.ApplyResources(this.buttonBrowseBackground, "buttonBrowseBackground");
            this.buttonBrowseBackground.Name = "buttonBrowseBackground";
            this.buttonBrowseBackground.UseVisualStyleBackColor = true;
            this.buttonBrowseBackground.Click += new System.EventHandler(this.buttonBrowseBackground_Click);
            // 
            // pictureBoxBackground
            // 
            resources.ApplyResources(this.pictureBoxBackground, "pictureBoxBackground");
            this.pictureBoxBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBackground.Name = "pictureBoxBackground";
            this.pictureBoxBackground.TabStop = false;
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // groupBoxHeader
            // 
            resources.ApplyResources(this.groupBoxHeader, "groupBoxHeader");
            this.groupBoxHeader.Controls.Add(this.buttonHeaderFont);
            this.groupBoxHeader.Controls.Add(this.textBoxHeader);
            this.groupBoxHeader.Name = "groupBoxHeader";
            this.groupBoxHeader.TabStop = false;
            // 
            // buttonHeaderFont
            // 
            resources.ApplyResources(this.buttonHeaderFont, "buttonHeaderFont");
            this.buttonHeaderFont.Name = "buttonHeaderFont";
            this.buttonHeaderFont.UseVisualStyleBackColor = true;
            this.buttonHeaderFont.Click += new System.EventHandler(this.buttonHeaderFont_Click);
            // 
            // textBoxHeader
            // 
            resources.ApplyResources(this.textBoxHeader, "textBoxHeader");
            this.textBoxHeader.Name = "textBoxHeader";
            // 
            // groupBoxVoting
            // 
            resources.ApplyResources(this.groupBoxVoting, "groupBoxVoting");
            this.groupBoxVoting.Controls.Add(this.buttonVoteFont);
            this.groupBoxVoting.Controls.Add(this.label12);
            this.groupBoxVoting.Controls.Add(this.numericUpDownPointsE);
            this.groupBoxVoting.Controls.Add(this.buttonPickColorF);
            this.groupBoxVoting.Controls.Add(this.label3);
            this.groupBoxVoting.Controls.Add(this.textBoxTitleA);
            this.groupBoxVoting.Controls.Add(this.numericUpDownPointsB);
            this.groupBoxVoting.Controls.Add(this.label10);
            this.groupBoxVoting.Controls.Add(this.buttonPickColorE);
            this.groupBoxVoting.Controls.Add(this.textBoxTitleF);
            this.groupBoxVoting.Controls.Add(this.textBoxTitleC);
            this.groupBoxVoting.Controls.Add(this.label4);
            this.groupBoxVoting.Controls.Add(this.label7);
            this.groupBoxVoting.Controls.Add(this.textBoxTitleE);
            this.groupBoxVoting.Controls.Add(this.buttonPickColorD);
            this.groupBoxVoting.Controls.Add(this.label11);
            this.groupBoxVoting.Controls.Add(this.label8);
            this.groupBoxVoting.Controls.Add(this.numericUpDownPointsD);
            this.groupBoxVoting.Controls.Add(this.textBoxTitleB);
            this.groupBoxVoting.Controls.Add(this.numericUpDownPointsF);
            this.groupBoxVoting.Controls.Add(this.buttonPickColorC);
            this.groupBoxVoting.Controls.Add(this.label5);
            this.groupBoxVoting.Controls.Add(this.numericUpDownPointsC);
            this.groupBoxVoting.Controls.Add(this.label9);
            this.groupBoxVoting.Controls.Add(this.label6);
            this.groupBoxVoting.Controls.Add(this.buttonPickColorA);
            this.groupBoxVoting.Controls.Add(this.buttonPickColorB);
            this.groupBoxVoting.Controls.Add(this.numericUpDownPointsA);
            this.groupBoxVoting.Controls.Add(this.textBoxTitleD);
            this.groupBoxVoting.Name = "groupBoxVoting";
            this.groupBoxVoting.TabStop = false;
            // 
            // buttonVoteFont
            // 
            resources.ApplyResources(this.buttonVoteFont, "buttonVoteFont");
            this.buttonVoteFont.Name = "buttonVoteFont";
            this.buttonVoteFont.UseVisualStyleBackColor = true;
            this.buttonVoteFont.Click += new System.EventHandler(this.buttonVoteFont_Click);
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // numericUpDownPointsE
            // 
            resources.ApplyResources(this.numericUpDownPointsE, "numericUpDownPointsE");
            this.numericUpDownPointsE.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPointsE.Name = "numericUpDownPointsE";
            this.numericUpDownPointsE.Value = new decimal(new int[] {
            3,
            0,
            0,
            -2147483648});
            // 
            // buttonPickColorF
            // 
            resources.ApplyResources(this.buttonPickColorF, "buttonPickColorF");
            this.buttonPickColorF.BackColor = System.Drawing.Color.Yellow;
            this.buttonPickColorF.Name = "buttonPickColorF";
            this.buttonPickColorF.UseVisualStyleBackColor = false;
            this.buttonPickColorF.Click += new System.EventHandler(this.buttonPickColorF_Click);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // textBoxTitleA
            // 
            resources.ApplyResources(this.textBoxTitleA, "textBoxTitleA");
            this.textBoxTitleA.Name = "textBoxTitleA";
            // 
            // numericUpDownPointsB
            // 
            resources.ApplyResources(this.numericUpDownPointsB, "numericUpDownPointsB");
            this.numericUpDownPointsB.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPointsB.Name = "numericUpDownPointsB";
            this.numericUpDownPointsB.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // buttonPickColorE
            // 
            resources.ApplyResources(this.buttonPickColorE, "buttonPickColorE");
            this.buttonPickColorE.BackColor = System.Drawing.Color.Yellow;
            this.buttonPickColorE.Name = "buttonPickColorE";
            this.buttonPickColorE.UseVisualStyleBackColor = false;
            this.buttonPickColorE.Click += new System.EventHandler(this.buttonPickColorE_Click);
            // 
            // textBoxTitleF
            // 
            resources.ApplyResources(this.textBoxTitleF, "textBoxTitleF");
            this.textBoxTitleF.Name = "textBoxTitleF";
            // 
            // textBoxTitleC
            // 
            resources.ApplyResources(this.textBoxTitleC, "textBoxTitleC");
            this.textBoxTitleC.Name = "textBoxTitleC";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // textBoxTitleE
            // 
            resources.ApplyResources(this.textBoxTitleE, "textBoxTitleE");
            this.textBoxTitleE.Name = "textBoxTitleE";
            // 
            // buttonPickColorD
            // 
            resources.ApplyResources(this.buttonPickColorD, "buttonPickColorD");
            this.buttonPickColorD.BackColor = System.Drawing.Color.Yellow;
            this.buttonPickColorD.Name = "buttonPickColorD";
            this.buttonPickColorD.UseVisualStyleBackColor = false;
            this.buttonPickColorD.Click += new System.EventHandler(this.buttonPickColorD_Click);
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // numericUpDownPointsD
            // 
            resources.ApplyResources(this.numericUpDownPointsD, "numericUpDownPointsD");
            this.numericUpDownPointsD.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPointsD.Name = "numericUpDownPointsD";
            // 
            // textBoxTitleB
            // 
            resources.ApplyResources(this.textBoxTitleB, "textBoxTitleB");
            this.textBoxTitleB.Name = "textBoxTitleB";
            // 
            // numericUpDownPointsF
            // 
            resources.ApplyResources(this.numericUpDownPointsF, "numericUpDownPointsF");
            this.numericUpDownPointsF.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPointsF.Name = "numericUpDownPointsF";
            this.numericUpDownPointsF.Value = new decimal(new int[] {
            5,
            0,
            0,
            -2147483648});
            // 
            // buttonPickColorC
            // 
            resources.ApplyResources(this.buttonPickColorC, "buttonPickColorC");
            this.buttonPickColorC.BackColor = System.Drawing.Color.Yellow;
            this.buttonPickColorC.Name = "buttonPickColorC";
            this.buttonPickColorC.UseVisualStyleBackColor = false;
            this.buttonPickColorC.Click += new System.EventHandler(this.buttonPickColorC_Click);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // numericUpDownPointsC
            // 
            resources.ApplyResources(this.numericUpDownPointsC, "numericUpDownPointsC");
            this.numericUpDownPointsC.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPointsC.Name = "numericUpDownPointsC";
            this.numericUpDownPointsC.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // buttonPickColorA
            // 
            resources.ApplyResources(this.buttonPickColorA, "buttonPickColorA");
            this.buttonPickColorA.BackColor = System.Drawing.Color.Yellow;
            this.buttonPickColorA.Name = "buttonPickColorA";
            this.buttonPickColorA.UseVisualStyleBackColor = false;
            this.buttonPickColorA.Click += new System.EventHandler(this.buttonPickColorA_Click);
            // 
            // buttonPickColorB
            // 
            resources.ApplyResources(this.buttonPickColorB, "buttonPickColorB");
            this.buttonPickColorB.BackColor = System.Drawing.Color.Yellow;
            this.buttonPickColorB.Name = "buttonPickColorB";
            this.buttonPickColorB.UseVisualStyleBackColor = false;
            this.buttonPickColorB.Click += new System.EventHandler(this.buttonPickColorB_Click);
            // 
            // numericUpDownPointsA
            // 
            resources.ApplyResources(this.numericUpDownPointsA, "numericUpDownPointsA");
            this.numericUpDownPointsA.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            -2147483648});
            this.numericUpDownPointsA.Name = "numericUpDownPointsA";
            this.numericUpDownPointsA.Value = new decimal(new int[] {
            5,
            0,
            0,
            0});
            // 
            // textBoxTitleD
            // 
            resources.ApplyResources(this.textBoxTitleD, "textBoxTitleD");
            this.textBoxTitleD.Name = "textBoxTitleD";
            // 
            // tabPageSound
            // 
            resources.ApplyResources(this.tabPageSound, "tabPageSound");
            this.tabPageSound.Controls.Add(this.buttonPlaySoundAfterVoting);
            this.tabPageSound.Controls.Add(this.buttonRemoveSoundAfterVoting);
            this.tabPageSound.Controls.Add(this.buttonOpenSoundAfterVoting);
            this.tabPageSound.Controls.Add(this.buttonPlaySoundDuringVoting);
            this.tabPageSound.Controls.Add(this.buttonRemoveSoundDuringVoting);
            this.tabPageSound.Controls.Add(this.buttonOpenSoundDuringVoting);
            this.tabPageSound.Controls.Add(this.buttonPlaySoundBeforeVoting);
            this.tabPageSound.Controls.Add(this.buttonRemoveSoundBeforeVoting);
            this.tabPageSound.Controls.Add(this.buttonOpenSoundBeforeVoting);
            this.tabPageSound.Controls.Add(this.label14);
            this.tabPageSound.Controls.Add(this.label13);
            this.tabPageSound.Controls.Add(this.label2);
            this.tabPageSound.Name = "tabPageSound";
            this.tabPageSound.UseVisualStyleBackColor = true;
            // 
            // buttonPlaySoundAfterVoting
            // 
            resources.ApplyResources(this.buttonPlaySoundAfterVoting, "buttonPlaySoundAfterVoting");
            this.buttonPlaySoundAfterVoting.Image = KaraokeResources.action_play;
            this.buttonPlaySoundAfterVoting.Name = "buttonPlaySoundAfterVoting";
            this.buttonPlaySoundAfterVoting.UseVisualStyleBackColor = true;
            this.buttonPlaySoundAfterVoting.Click += new System.EventHandler(this.buttonPlaySoundAfterVoting_Click);
            // 
            // buttonRemoveSoundAfterVoting
            // 
            resources.ApplyResources(this.buttonRemoveSoundAfterVoting, "buttonRemoveSoundAfterVoting");
            this.buttonRemoveSoundAfterVoting.Name = "buttonRemoveSoundAfterVoting";
            this.buttonRemoveSoundAfterVoting.UseVisualStyleBackColor = true;
            this.buttonRemoveSoundAfterVoting.Click += new System.EventHandler(this.buttonRemoveSoundAfterVoting_Click);
            // 
            // buttonOpenSoundAfterVoting
            // 
            resources.ApplyResources(this.buttonOpenSoundAfterVoting, "buttonOpenSoundAfterVoting");
            this.buttonOpenSoundAfterVoting.Name = "buttonOpenSoundAfterVoting";
            this.buttonOpenSoundAfterVoting.UseVisualStyleBackColor = true;
            this.buttonOpenSoundAfterVoting.Click += new System.EventHandler(this.buttonOpenSoundAfterVoting_Click);
            // 
            // buttonPlaySoundDuringVoting
            // 
            resources.ApplyResources(this.buttonPlaySoundDuringVoting, "buttonPlaySoundDuringVoting");
            this.buttonPlaySoundDuringVoting.Image = KaraokeResources.action_play;
            this.buttonPlaySoundDuringVoting.Name = "buttonPlaySoundDuringVoting";
            this.buttonPlaySoundDuringVoting.UseVisualStyleBackColor = true;
            this.buttonPlaySoundDuringVoting.Click += new System.EventHandler(this.buttonPlaySoundDuringVoting_Click);
            // 
            // buttonRemoveSoundDuringVoting
            // 
            resources.ApplyResources(this.buttonRemoveSoundDuringVoting, "buttonRemoveSoundDuringVoting");
            this.buttonRemoveSoundDuringVoting.Name = "buttonRemoveSoundDuringVoting";
            this.buttonRemoveSoundDuringVoting.UseVisualStyleBackColor = true;
            this.buttonRemoveSoundDuringVoting.Click += new System.EventHandler(this.buttonRemoveSoundDuringVoting_Click);
            // 
            // buttonOpenSoundDuringVoting
            // 
            resources.ApplyResources(this.buttonOpenSoundDuringVoting, "buttonOpenSoundDuringVoting");
            this.buttonOpenSoundDuringVoting.Name = "buttonOpenSoundDuringVoting";
            this.buttonOpenSoundDuringVoting.UseVisualStyleBackColor = true;
            this.buttonOpenSoundDuringVoting.Click += new System.EventHandler(this.buttonOpenSoundDuringVoting_Click);
            // 
            // buttonPlaySoundBeforeVoting
            // 
            resources.ApplyResources(this.buttonPlaySoundBeforeVoting, "buttonPlaySoundBeforeVoting");
            this.buttonPlaySoundBeforeVoting.Image = KaraokeResources.action_play;
            this.buttonPlaySoundBeforeVoting.Name = "buttonPlaySoundBeforeVoting";
            this.buttonPlaySoundBeforeVoting.UseVisualStyleBackColor = true;
            this.buttonPlaySoundBeforeVoting.Click += new System.EventHandler(this.buttonPlaySoundBeforeVoting_Click);
            // 
            // buttonRemoveSoundBeforeVoting
            // 
            resources.ApplyResources(this.buttonRemoveSoundBeforeVoting, "buttonRemoveSoundBeforeVoting");
            this.buttonRemoveSoundBeforeVoting.Name = "buttonRemoveSoundBeforeVoting";
            this.buttonRemoveSoundBeforeVoting.UseVisualStyleBackColor = true;
            this.buttonRemoveSoundBeforeVoting.Click += new System.EventHandler(this.buttonRemoveSoundBeforeVoting_Click);
            // 
            // buttonOpenSoundBeforeVoting
            // 
            resources.ApplyResources(this.buttonOpenSoundBeforeVoting, "buttonOpenSoundBeforeVoting");
            this.buttonOpenSoundBeforeVoting.Name = "buttonOpenSoundBeforeVoting";
            this.buttonOpenSoundBeforeVoting.UseVisualStyleBackColor = true;
            this.buttonOpenSoundBeforeVoting.Click += new System.EventHandler(this.buttonOpenSoundBeforeVoting_Click);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigForm_FormClosed);
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.tabControl1.ResumeLayout(false);
            this.tabPageAppearance.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
            this.groupBoxHeader.ResumeLayout(false);
            this.groupBoxHeader.PerformLayout();
            this.groupBoxVoting.ResumeLayout(false);
            this.groupBoxVoting.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsE)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsD)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsF)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsA)).EndInit();
            this.tabPageSound.ResumeLayout(false);
            this.tabPageSound.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// In the control names, the letters A to F pair each colour button, points box and title
        /// box with the Settings properties of the same letter, such as ColorA, PointsA and TitleA.
        /// </summary>
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageAppearance;
        private System.Windows.Forms.Button buttonPickColorF;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsB;
        private System.Windows.Forms.Button buttonPickColorE;
        private System.Windows.Forms.TextBox textBoxTitleC;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Button buttonPickColorD;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox textBoxTitleB;
        private System.Windows.Forms.Button buttonPickColorC;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsC;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button buttonPickColorB;
        private System.Windows.Forms.TextBox textBoxTitleD;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsA;
        private System.Windows.Forms.Button buttonPickColorA;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsF;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsD;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.TextBox textBoxTitleE;
        private System.Windows.Forms.TextBox textBoxHeader;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxTitleF;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox textBoxTitleA;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsE;
        /// <summary>
        /// The sound page holds three rows of Open, Play and Remove buttons, one row per music
        /// phase.
        /// </summary>
        private System.Windows.Forms.TabPage tabPageSound;
        /// <summary>
        /// The header group holds the header text box and the button that picks HeaderFont.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxHeader;
        private System.Windows.Forms.Button buttonHeaderFont;
        private System.Windows.Forms.Button buttonVoteFont;
        /// <summary>
        /// The voting group holds the VotingFont button and all six rows of colour, points and
        /// title controls.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBoxVoting;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonPlaySoundAfterVoting;
        private System.Windows.Forms.Button buttonRemoveSoundAfterVoting;
        private System.Windows.Forms.Button buttonOpenSoundAfterVoting;
        private System.Windows.Forms.Button buttonPlaySoundDuringVoting;
        private System.Windows.Forms.Button buttonRemoveSoundDuringVoting;
        private System.Windows.Forms.Button buttonOpenSoundDuringVoting;
        private System.Windows.Forms.Button buttonPlaySoundBeforeVoting;
        private System.Windows.Forms.Button buttonRemoveSoundBeforeVoting;
        private System.Windows.Forms.Button buttonOpenSoundBeforeVoting;
        /// <summary>
        /// This group holds the background preview with its Browse and Remove buttons.
        /// </summary>
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.Button buttonRemoveBackground;
        private System.Windows.Forms.Button buttonBrowseBackground;
        private System.Windows.Forms.PictureBox pictureBoxBackground;
        private System.Windows.Forms.Label label15;

        /// <summary>
        /// The caller's own Settings object is written to directly and never swapped for a copy, so
        /// the caller sees every change made through it.
        /// </summary>
        private Settings _settings;
        /// <summary>
        /// The sink supplies the file filters (Utils) and the sound service (Sound) that the
        /// previews use.
        /// </summary>
        private IPluginSink _sink;
        /// <summary>
        /// The plugin is passed on to Utils.SaveSoundDataTemp whenever a track is written to a temp
        /// file.
        /// </summary>
        private IPlugin _plugin;
        /// <summary>
        /// These hold the temp file paths that the previews load. Each is null until that phase's
        /// music has been decoded or picked.
        /// </summary>
        private string musicBeforeVoting;
        private string musicDuringVoting;
        private string musicAfterVoting;
        /// <summary>
        /// At most one of these three flags is true, because each play handler clears the other
        /// two.
        /// </summary>
        private bool _playingBeforeVoting;
        private bool _playingDuringVoting;
        private bool _playingAfterVoting;
        /// <summary>
        /// This is the folder of the last file picked in any of the four file dialogs. It stays
        /// null until a pick succeeds.
        /// </summary>
        private string _lastFolder;
        /// <summary>
        /// This keeps the QXL argument. When it is false, ConfigForm_Load switches the form to
        /// evaluation mode.
        /// </summary>
        private bool _qxl;

        /// <summary>
        /// When QXL is false the form runs in evaluation mode (see ConfigForm_Load). Nothing is
        /// read from settings until Load runs.
        /// </summary>
        public ConfigForm(Settings settings, bool QXL, IPlugin plugin, IPluginSink sink)
        {
            // InitializeComponent creates the controls and attaches the Load and FormClosed
            // handlers, so the fields assigned next are already set before Load can fire.
            InitializeComponent();
            _settings = settings;
            _sink = sink;
            _plugin = plugin;
            _qxl = QXL;
        }

        /// <summary>
        /// This runs when the form is first shown and fills every control from _settings before the
        /// user can act.
        /// </summary>
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            // A null Header leaves the box empty, because TextBox treats a null Text as an empty
            // string. OK then writes back an empty string instead of null.
            this.textBoxHeader.Text = _settings.Header;

            // Each colour button takes its stored colour in place of the Yellow set by the
            // designer.
            this.buttonPickColorA.BackColor = _settings.ColorA;
            this.buttonPickColorB.BackColor = _settings.ColorB;
            this.buttonPickColorC.BackColor = _settings.ColorC;
            this.buttonPickColorD.BackColor = _settings.ColorD;
            this.buttonPickColorE.BackColor = _settings.ColorE;
            this.buttonPickColorF.BackColor = _settings.ColorF;

            // The designer sets each Minimum to -100 (decimal 100 with the sign bit set). A stored
            // value below Minimum or above Maximum throws ArgumentOutOfRangeException here.
            this.numericUpDownPointsA.Value = _settings.PointsA;
            this.numericUpDownPointsB.Value = _settings.PointsB;
            this.numericUpDownPointsC.Value = _settings.PointsC;
            this.numericUpDownPointsD.Value = _settings.PointsD;
            this.numericUpDownPointsE.Value = _settings.PointsE;
            this.numericUpDownPointsF.Value = _settings.PointsF;

            // A null title also shows as empty text and comes back from OK as an empty string.
            this.textBoxTitleA.Text = _settings.TitleA;
            this.textBoxTitleB.Text = _settings.TitleB;
            this.textBoxTitleC.Text = _settings.TitleC;
            this.textBoxTitleD.Text = _settings.TitleD;
            this.textBoxTitleE.Text = _settings.TitleE;
            this.textBoxTitleF.Text = _settings.TitleF;
  
            // A null Base64 string means there is no music for this phase. The decoded bytes are
            // written to a temp file, and that file's path is what the preview loads.
            if (_settings.MusicBeforeVotingBase64 != null)
            {
                // Each phase passes its own KaraokePlugin name to SaveSoundDataTemp. The last
                // argument is false here, while the Open handlers pass true.
                musicBeforeVoting = Utils.SaveSoundDataTemp(_plugin, KaraokePlugin.MusicBeforeVoting, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBeforeVotingBase64), false);
            }
            if (_settings.MusicDuringVotingBase64 != null)
            {
                musicDuringVoting = Utils.SaveSoundDataTemp(_plugin, KaraokePlugin.MusicDuringVoting, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicDuringVotingBase64), false);
            }
            if (_settings.MusicAfterVotingBase64 != null)
            {
                musicAfterVoting = Utils.SaveSoundDataTemp(_plugin, KaraokePlugin.MusicAfterVoting, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicAfterVotingBase64), false);
            }

            // Play and Remove are enabled only when data exists, so a preview never loads a path
            // that was never written.
            buttonPlaySoundBeforeVoting.Enabled = _settings.MusicBeforeVotingBase64 != null;
            buttonPlaySoundDuringVoting.Enabled = _settings.MusicDuringVotingBase64 != null;
            buttonPlaySoundAfterVoting.Enabled = _settings.MusicAfterVotingBase64 != null;
            // Remove uses the same test as Play, so the two buttons of a phase start out enabled
            // or disabled together.
            buttonRemoveSoundBeforeVoting.Enabled = _settings.MusicBeforeVotingBase64 != null;
            buttonRemoveSoundDuringVoting.Enabled = _settings.MusicDuringVotingBase64 != null;
            buttonRemoveSoundAfterVoting.Enabled = _settings.MusicAfterVotingBase64 != null;

            // The picture box shows the same Image object that is held in settings.
            buttonRemoveBackground.Enabled = _settings.BackgroundImage != null;
            pictureBoxBackground.Image = _settings.BackgroundImage;

            // In evaluation mode the point and title controls are disabled only after they have
            // been filled. OK therefore writes the loaded values back unchanged.
            if (!_qxl)
            {
                // In evaluation mode this notice appears on every opening, before the dialog
                // itself becomes usable.
                MessageBox.Show(KaraokeResources.EvaluationMessage, KaraokeResources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                // Only the points and titles are locked. The header, colours, fonts, music and
                // background stay editable in evaluation mode.
                numericUpDownPointsA.Enabled = false;
                numericUpDownPointsB.Enabled = false;
                numericUpDownPointsC.Enabled = false;
                numericUpDownPointsD.Enabled = false;
                numericUpDownPointsE.Enabled = false;
                numericUpDownPointsF.Enabled = false;
                textBoxTitleA.Enabled = false;
                textBoxTitleB.Enabled = false;
                textBoxTitleC.Enabled = false;
                textBoxTitleD.Enabled = false;
                textBoxTitleE.Enabled = false;
                textBoxTitleF.Enabled = false;
            }

        }

        /// <summary>
        /// buttonCancel is also the form's CancelButton, so pressing Escape clicks it and runs this
        /// same handler. Nothing from the colour buttons, points, titles, header or background
        /// preview is written back.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Only the header, background, colours, points and titles are copied back here. Fonts and
        /// music are written to _settings as soon as they are chosen or removed, so pressing Cancel
        /// does not undo them.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // The preview holds the image from Load, one picked with Browse, or null after Remove,
            // and whichever it holds replaces the stored background.
            _settings.BackgroundImage = pictureBoxBackground.Image;
            
            _settings.Header = this.textBoxHeader.Text;

            _settings.ColorA = this.buttonPickColorA.BackColor;
            _settings.ColorB = this.buttonPickColorB.BackColor;
            _settings.ColorC = this.buttonPickColorC.BackColor;
            _settings.ColorD = this.buttonPickColorD.BackColor;
            _settings.ColorE = this.buttonPickColorE.BackColor;
            _settings.ColorF = this.buttonPickColorF.BackColor;

            // The cast drops any fraction toward zero. For example, 2.7 becomes 2 and -2.7 becomes
            // -2.
            _settings.PointsA = (int) this.numericUpDownPointsA.Value;
            _settings.PointsB = (int) this.numericUpDownPointsB.Value;
            _settings.PointsC = (int) this.numericUpDownPointsC.Value;
            _settings.PointsD = (int) this.numericUpDownPointsD.Value;
            _settings.PointsE = (int) this.numericUpDownPointsE.Value;
            _settings.PointsF = (int) this.numericUpDownPointsF.Value;

            _settings.TitleA = this.textBoxTitleA.Text;
            _settings.TitleB = this.textBoxTitleB.Text;
            _settings.TitleC = this.textBoxTitleC.Text;
            _settings.TitleD = this.textBoxTitleD.Text;
            _settings.TitleE = this.textBoxTitleE.Text;
            _settings.TitleF = this.textBoxTitleF.Text;

            // buttonOK is the AcceptButton, so Enter also lands here. Close raises FormClosed,
            // which unloads the preview slots.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// This field is static, so custom colours chosen in one dialog carry over to later colour
        /// dialogs. They also carry over to later instances of this form in the same process.
        /// </summary>
        private static int[] _customColors = new int[0];

        /// <summary>
        /// Every colour handler forwards its own button, because each one is attached only to that
        /// button's Click event.
        /// </summary>
        private void buttonPickColorD_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorA_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorB_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorC_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorE_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        private void buttonPickColorF_Click(object sender, EventArgs e)
        {
            BrowseColor(sender as Button);
        }

        /// <summary>
        /// The button's BackColor is the working colour, and OK reads it back from there. Custom
        /// colours are saved only when the dialog is confirmed.
        /// </summary>
        private void BrowseColor(Button sender)
        {
            // A new dialog is made on each call, and it opens on the button's current colour.
            var fontDialog = new ColorDialog();
            fontDialog.Color = sender.BackColor;
            // Passing the shared array lets the dialog open with the custom colours kept from
            // earlier confirmed picks.
            fontDialog.CustomColors = _customColors;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                sender.BackColor = fontDialog.Color;
                _customColors = fontDialog.CustomColors;
            }
        }

        /// <summary>
        /// The chosen font is stored immediately, not on OK.
        /// </summary>
        private void buttonHeaderFont_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current header font. If it is cancelled, _settings stays as
            // it was.
            var fontDialog = new FontDialog();
            fontDialog.Font = _settings.HeaderFont;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                _settings.HeaderFont = fontDialog.Font;
            }
        }

        /// <summary>
        /// This works like buttonHeaderFont_Click, but for VotingFont, which is stored at once in
        /// the same way.
        /// </summary>
        private void buttonVoteFont_Click(object sender, EventArgs e)
        {
            var fontDialog = new FontDialog();
            fontDialog.Font = _settings.VotingFont;
            if (fontDialog.ShowDialog() == DialogResult.OK)
            {
                _settings.VotingFont = fontDialog.Font;
            }
        }

        /// <summary>
        /// This returns the chosen path, or String.Empty when the dialog is cancelled, so a caller
        /// tests for an empty string rather than null. Unlike the Open handlers, it always starts
        /// in My Music and uses its own fixed filter.
        /// </summary>
        private string BrowseSound()
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "All music files (*.mp3)|*.mp3";
            openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                return openFileDialog.FileName;
            }
            return String.Empty;
        }

        /// <summary>
        /// Clearing the Base64 data is what removes the music. musicBeforeVoting keeps the old
        /// path, but Play is disabled, so that path is not loaded again until a new file is picked.
        /// </summary>
        private void buttonRemoveSoundBeforeVoting_Click(object sender, EventArgs e)
        {
            _settings.MusicBeforeVotingBase64 = null;
            buttonPlaySoundBeforeVoting.Enabled = false;
            // The data was cleared on the line above, so this is false and Remove disables itself
            // together with Play.
            buttonRemoveSoundBeforeVoting.Enabled = _settings.MusicBeforeVotingBase64 != null;
        }

        /// <summary>
        /// This takes the same steps as buttonRemoveSoundBeforeVoting_Click for the during-voting
        /// track. musicDuringVoting keeps its old path.
        /// </summary>
        private void buttonRemoveSoundDuringVoting_Click(object sender, EventArgs e)
        {
            _settings.MusicDuringVotingBase64 = null;
            buttonPlaySoundDuringVoting.Enabled = false;
            buttonRemoveSoundDuringVoting.Enabled = _settings.MusicDuringVotingBase64 != null;
        }

        /// <summary>
        /// This takes the same steps for the after-voting track. musicAfterVoting keeps its old
        /// path.
        /// </summary>
        private void buttonRemoveSoundAfterVoting_Click(object sender, EventArgs e)
        {
            _settings.MusicAfterVotingBase64 = null;
            buttonPlaySoundAfterVoting.Enabled = false;
            buttonRemoveSoundAfterVoting.Enabled = _settings.MusicAfterVotingBase64 != null;
        }

        /// <summary>
        /// The "before" slot is unloaded before its temp file is rewritten. musicBeforeVoting then
        /// holds the new path, so a preview started afterwards loads the new file.
        /// </summary>
        private void buttonOpenSoundBeforeVoting_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.Mp3FileFilter;

            // One _lastFolder serves both the music dialogs and the background dialog. A pick in
            // either one sets the start folder for all of them, and My Music is used only until
            // then.
            if (_lastFolder != null) openFileDialog.InitialDirectory = _lastFolder;
            else openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                _sink.Sound.UnloadMusic("before");

                // The whole file is read into memory, stored in Base64, and then decoded again to
                // write the temp file, so the stored text and the temp file hold the same bytes.
                // Base64 makes the stored text a third larger: a 3,000,000-byte file becomes
                // 4,000,000 characters.
                byte[] fileContents = File.ReadAllBytes(openFileDialog.FileName);
                _settings.MusicBeforeVotingBase64 = Convert.ToBase64String(fileContents);
                musicBeforeVoting = Utils.SaveSoundDataTemp(_plugin, KaraokePlugin.MusicBeforeVoting, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicBeforeVotingBase64), true);

                buttonPlaySoundBeforeVoting.Enabled = true;
                buttonRemoveSoundBeforeVoting.Enabled = true;

                // The folder is remembered only after a successful pick. A cancelled dialog leaves
                // _lastFolder as it was.
                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// This follows the same order as the before-voting handler: unload the slot, read and
        /// encode the file, rewrite the temp file, enable the buttons and remember the folder.
        /// </summary>
        private void buttonOpenSoundDuringVoting_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.Mp3FileFilter;

            if (_lastFolder != null) openFileDialog.InitialDirectory = _lastFolder;
            else openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Only the "during" slot is unloaded here, and this handler does not touch the
                // other two slots.
                _sink.Sound.UnloadMusic("during");

                byte[] fileContents = File.ReadAllBytes(openFileDialog.FileName);
                _settings.MusicDuringVotingBase64 = Convert.ToBase64String(fileContents);
                musicDuringVoting = Utils.SaveSoundDataTemp(_plugin, KaraokePlugin.MusicDuringVoting, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicDuringVotingBase64), true);

                buttonPlaySoundDuringVoting.Enabled = true;
                buttonRemoveSoundDuringVoting.Enabled = true;

                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// This is the same sequence for the "after" slot and MusicAfterVotingBase64.
        /// </summary>
        private void buttonOpenSoundAfterVoting_Click(object sender, EventArgs e)
        {
            var openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.Mp3FileFilter;

            if (_lastFolder != null) openFileDialog.InitialDirectory = _lastFolder;
            else openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                _sink.Sound.UnloadMusic("after");

                byte[] fileContents = File.ReadAllBytes(openFileDialog.FileName);
                _settings.MusicAfterVotingBase64 = Convert.ToBase64String(fileContents);
                musicAfterVoting = Utils.SaveSoundDataTemp(_plugin, KaraokePlugin.MusicAfterVoting, QXEnvironment.PluginSoundFolder, Convert.FromBase64String(_settings.MusicAfterVotingBase64), true);

                buttonPlaySoundAfterVoting.Enabled = true;
                buttonRemoveSoundAfterVoting.Enabled = true;

                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);
            }
        }

        /// <summary>
        /// Starting a preview unloads all three slots so only one track plays. It also clears the
        /// other two flags and icons to match. Stopping only stops this slot, which stays loaded
        /// until the next preview or until the form closes.
        /// </summary>
        private void buttonPlaySoundBeforeVoting_Click(object sender, EventArgs e)
        {
            if (!_playingBeforeVoting) 
            {
                _sink.Sound.UnloadMusic("before");
                _sink.Sound.UnloadMusic("during");
                _sink.Sound.UnloadMusic("after");

                // musicBeforeVoting is the path set in Load or by the last Open, and Play is
                // enabled only after one of those has set it.
                _sink.Sound.LoadMusic("before", musicBeforeVoting, false);
                _sink.Sound.PlayMusic("before");

                buttonPlaySoundBeforeVoting.Image = KaraokeResources.action_stop;
                buttonPlaySoundDuringVoting.Image = KaraokeResources.action_play;
                buttonPlaySoundAfterVoting.Image = KaraokeResources.action_play;
                // The other flags must be cleared. Otherwise a later click on another phase's Play
                // button would take its stop branch, even though its track was just unloaded
                // above.
                _playingDuringVoting = false;
                _playingAfterVoting = false;
            }
            else
            {
                // Stopping leaves the track loaded, so the next Play click goes through the full
                // unload and reload again.
                _sink.Sound.StopMusic("before");
                buttonPlaySoundBeforeVoting.Image = KaraokeResources.action_play;
            }
            // The flag flips after both branches, so it is true exactly while this button shows
            // the stop icon.
            _playingBeforeVoting = !_playingBeforeVoting;
        }

        /// <summary>
        /// This mirrors buttonPlaySoundBeforeVoting_Click for the "during" slot and follows the
        /// same flag rules.
        /// </summary>
        private void buttonPlaySoundDuringVoting_Click(object sender, EventArgs e)
        {
            if (!_playingDuringVoting)
            {
                _sink.Sound.UnloadMusic("before");
                _sink.Sound.UnloadMusic("during");
                _sink.Sound.UnloadMusic("after");

                _sink.Sound.LoadMusic("during", musicDuringVoting, false);
                _sink.Sound.PlayMusic("during");

                buttonPlaySoundDuringVoting.Image = KaraokeResources.action_stop;
                buttonPlaySoundBeforeVoting.Image = KaraokeResources.action_play;
                buttonPlaySoundAfterVoting.Image = KaraokeResources.action_play;
                _playingBeforeVoting = false;
                _playingAfterVoting = false;
            }
            else
            {
                _sink.Sound.StopMusic("during");
                buttonPlaySoundDuringVoting.Image = KaraokeResources.action_play;
            }
            // For example, the first click takes the play branch, shows the stop icon and flips
            // the flag to true. The second click stops the track, restores the play icon and flips
            // it back to false.
            _playingDuringVoting = !_playingDuringVoting;
        }

        /// <summary>
        /// This mirrors the before-voting handler for the "after" slot.
        /// </summary>
        private void buttonPlaySoundAfterVoting_Click(object sender, EventArgs e)
        {
            if (!_playingAfterVoting)
            {
                _sink.Sound.UnloadMusic("before");
                _sink.Sound.UnloadMusic("during");
                _sink.Sound.UnloadMusic("after");

                _sink.Sound.LoadMusic("after", musicAfterVoting, false);
                _sink.Sound.PlayMusic("after");

                buttonPlaySoundAfterVoting.Image = KaraokeResources.action_stop;
                buttonPlaySoundBeforeVoting.Image = KaraokeResources.action_play;
                buttonPlaySoundDuringVoting.Image = KaraokeResources.action_play;
                _playingBeforeVoting = false;
                _playingDuringVoting = false;
            }
            else
            {
                _sink.Sound.StopMusic("after");
                buttonPlaySoundAfterVoting.Image = KaraokeResources.action_play;
            }
            _playingAfterVoting = !_playingAfterVoting;
        }

        /// <summary>
        /// This runs after both OK and Cancel, so no preview keeps playing once the dialog is gone.
        /// </summary>
        private void ConfigForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // All three slots are unloaded, whichever one was previewed, and also when no preview
            // was played at all.
            _sink.Sound.UnloadMusic("before");
            _sink.Sound.UnloadMusic("during");
            _sink.Sound.UnloadMusic("after");
        }

        /// <summary>
        /// Browse starts in My Pictures only while no file has been picked yet. After a music pick,
        /// it opens in that music folder instead.
        /// </summary>
        private void buttonBrowseBackground_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = _sink.Utils.ImageFileFilter;

            if (_lastFolder != null) openFileDialog.InitialDirectory = _lastFolder;
            else openFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Image.FromFile keeps the file open for as long as the image lives. The image
                // reaches _settings only when OK is pressed.
                pictureBoxBackground.Image = Image.FromFile(openFileDialog.FileName);

                // Picking an image also moves the shared start folder used by the three music
                // dialogs.
                _lastFolder = Path.GetDirectoryName(openFileDialog.FileName);

                buttonRemoveBackground.Enabled = true;
            }
        }

        /// <summary>
        /// Only the preview is cleared here. _settings.BackgroundImage keeps its value unless OK is
        /// pressed.
        /// </summary>
        private void buttonRemoveBackground_Click(object sender, EventArgs e)
        {
            // The preview only drops its reference. The Image object is not disposed here, so
            // settings may still hold it.
            pictureBoxBackground.Image = null;
            // Remove stays disabled until Browse picks an image, which enables it again.
            buttonRemoveBackground.Enabled = false;
        }

     }


}
