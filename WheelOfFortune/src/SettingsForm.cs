/*
 * A modal settings dialog that edits one Settings object for the wheel. The constructor stores the
 * settings, the licence flag and the plugin services, and SettingsForm_Load then copies every
 * value into the controls. The radio, checkbox and numeric handlers call UpdateUI and LoadSlots to
 * keep enabled and visible states and the slot list consistent. The three segment handlers keep
 * the positive, negative and kapow counts within a combined 30. buttonOK_Click is the only place
 * that writes the controls back into Settings, and each handler that can fail sends its exception
 * to the sink rather than letting it escape.
 */
namespace WheelOfFortune {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using TORVORIO.QX.Plugin;
    
    
    public class SettingsForm : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButtonDrawTeam;
        private System.Windows.Forms.RadioButton radioButtonDrawPrize;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonBrowseBackground;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Button buttonSetupPrizes;
        private System.Windows.Forms.NumericUpDown numericUpDownPositivePoints;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton radioButtonDrawBonusPoints;
        private System.Windows.Forms.GroupBox groupBoxShow;
        private System.Windows.Forms.RadioButton radioButtonShowKeypad;
        private System.Windows.Forms.RadioButton radioButtonShowTeamNames;
        private System.Windows.Forms.TextBox textBoxTitle;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBoxPrize;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Button buttonSetupTeamPrizes;
        private System.Windows.Forms.PictureBox pictureBoxBackground;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.NumericUpDown numericUpDownSpinTime;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.PictureBox pictureBoxWheelImage;
        private System.Windows.Forms.Button buttonBrowseWheelImage;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.Button buttonResetWheelImage;
        private System.Windows.Forms.Button buttonResetBackground;
        private IQLib.Controls.FontComboBox fontComboBoxTitle;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox4;
        private IQLib.Controls.FontComboBox fontComboBoxWheel;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TrackBar trackBarSpinSpeed;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.GroupBox groupBoxParticipants;
        private System.Windows.Forms.NumericUpDown numericTopXPlays;
        private System.Windows.Forms.RadioButton radioSelectedPlay;
        private System.Windows.Forms.Label labelNumberOfSlots;
        private System.Windows.Forms.ComboBox comboBoxSlots;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.GroupBox groupBox8;
        private System.Windows.Forms.NumericUpDown numericUpDownNegativeSegments;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.NumericUpDown numericUpDownNegativePoints;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown numericUpDownPositiveSegments;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.NumericUpDown numericUpDownKapowSegments;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.NumericUpDown numericUpDownKapowPoints;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.NumericUpDown numericPlayerRankingThatStops;
        private System.Windows.Forms.RadioButton radioStopWheel;
        private System.Windows.Forms.RadioButton radioTopXPlays;
        private System.Windows.Forms.CheckBox checkBoxShowPrize;
        /// <summary>
        /// The caller's Settings instance, kept by reference, so the assignments in buttonOK_Click
        /// change that same object and the caller sees them after the dialog closes.
        /// </summary>
        private Settings _settings;
        private IPluginSink _sink;
        private IPlugin _plugin;
        /// <summary>
        /// Null until the first successful image pick, after which both browse buttons start their
        /// dialogs in the folder of that image.
        /// </summary>
        private string _browseFolder;
        /// <summary>
        /// When false, SettingsForm_Load shows the evaluation message and locks the point, TopX and
        /// ranking fields. UpdateUI also leaves the point fields' enabled state alone.
        /// </summary>
        private bool _qxl;
        
        protected override void Dispose(bool disposing) {
            if ((disposing && (components != null))) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        /// <summary>
        /// Segment fields allow 0 to 30 (positive 1 to 30), the same cap of 30 that checkBonusTotal
        /// applies to their sum. Negative and kapow points run from -999,999 to -1.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelWarning = new System.Windows.Forms.Label();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.numericUpDownKapowSegments = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.numericUpDownKapowPoints = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.labelNumberOfSlots = new System.Windows.Forms.Label();
            this.comboBoxSlots = new System.Windows.Forms.ComboBox();
            this.groupBox8 = new System.Windows.Forms.GroupBox();
            this.numericUpDownNegativeSegments = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.numericUpDownNegativePoints = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.numericUpDownPositiveSegments = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numericUpDownPositivePoints = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.groupBoxPrize = new System.Windows.Forms.GroupBox();
            this.checkBoxShowPrize = new System.Windows.Forms.CheckBox();
            this.label5 = new System.Windows.Forms.Label();
            this.buttonSetupTeamPrizes = new System.Windows.Forms.Button();
            this.radioButtonDrawBonusPoints = new System.Windows.Forms.RadioButton();
            this.groupBoxShow = new System.Windows.Forms.GroupBox();
            this.radioButtonShowKeypad = new System.Windows.Forms.RadioButton();
            this.radioButtonShowTeamNames = new System.Windows.Forms.RadioButton();
            this.buttonSetupPrizes = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.radioButtonDrawTeam = new System.Windows.Forms.RadioButton();
            this.radioButtonDrawPrize = new System.Windows.Forms.RadioButton();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.fontComboBoxTitle = new IQLib.Controls.FontComboBox();
            this.label9 = new System.Windows.Forms.Label();
            this.textBoxTitle = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.pictureBoxWheelImage = new System.Windows.Forms.PictureBox();
            this.buttonResetWheelImage = new System.Windows.Forms.Button();
            this.buttonBrowseWheelImage = new System.Windows.Forms.Button();
            this.label8 = new System.Windows.Forms.Label();
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            this.buttonResetBackground = new System.Windows.Forms.Button();
            this.buttonBrowseBackground = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.trackBarSpinSpeed = new System.Windows.Forms.TrackBar();
            this.numericUpDownSpinTime = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.groupBoxParticipants = new System.Windows.Forms.GroupBox();
            this.numericTopXPlays = new System.Windows.Forms.NumericUpDown();
            this.radioSelectedPlay = new System.Windows.Forms.RadioButton();
            this.radioTopXPlays = new System.Windows.Forms.RadioButton();
            this.numericPlayerRankingThatStops = new System.Windows.Forms.NumericUpDown();
            this.radioStopWheel = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.fontComboBoxWheel = new IQLib.Controls.FontComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.groupBox1.SuspendLayout();
            this.groupBox6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKapowSegments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKapowPoints)).BeginInit();
            this.groupBox8.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNegativeSegments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNegativePoints)).BeginInit();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPositiveSegments)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPositivePoints)).BeginInit();
            this.groupBoxPrize.SuspendLayout();
            this.groupBoxShow.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWheelImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSpinSpeed)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpinTime)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.groupBoxParticipants.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTopXPlays)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPlayerRankingThatStops)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tabPage3.SuspendLayout();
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
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.labelWarning);
            this.groupBox1.Controls.Add(this.groupBox6);
            this.groupBox1.Controls.Add(this.labelNumberOfSlots);
            this.groupBox1.Controls.Add(this.comboBoxSlots);
            this.groupBox1.Controls.Add(this.groupBox8);
            this.groupBox1.Controls.Add(this.groupBox7);
            this.groupBox1.Controls.Add(this.groupBoxPrize);
            this.groupBox1.Controls.Add(this.radioButtonDrawBonusPoints);
            this.groupBox1.Controls.Add(this.groupBoxShow);
            this.groupBox1.Controls.Add(this.buttonSetupPrizes);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.radioButtonDrawTeam);
            this.groupBox1.Controls.Add(this.radioButtonDrawPrize);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.ForeColor = System.Drawing.Color.Red;
            this.labelWarning.Name = "labelWarning";
            // 
            // groupBox6
            // 
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Controls.Add(this.numericUpDownKapowSegments);
            this.groupBox6.Controls.Add(this.label18);
            this.groupBox6.Controls.Add(this.numericUpDownKapowPoints);
            this.groupBox6.Controls.Add(this.label19);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.TabStop = false;
            // 
            // numericUpDownKapowSegments
            // 
            resources.ApplyResources(this.numericUpDownKapowSegments, "numericUpDownKapowSegments");
            this.numericUpDownKapowSegments.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownKapowSegments.Name = "numericUpDownKapowSegments";
            this.numericUpDownKapowSegments.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownKapowSegments.ValueChanged += new System.EventHandler(this.numericUpDownKapowBonus_ValueChanged);
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
            // 
            // numericUpDownKapowPoints
            // 
            resources.ApplyResources(this.numericUpDownKapowPoints, "numericUpDownKapowPoints");
            this.numericUpDownKapowPoints.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numericUpDownKapowPoints.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDownKapowPoints.Name = "numericUpDownKapowPoints";
            this.numericUpDownKapowPoints.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // labelNumberOfSlots
            // 
            resources.ApplyResources(this.labelNumberOfSlots, "labelNumberOfSlots");
            this.labelNumberOfSlots.Name = "labelNumberOfSlots";
            // 
            // comboBoxSlots
            // 
            resources.ApplyResources(this.comboBoxSlots, "comboBoxSlots");
            this.comboBoxSlots.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSlots.FormattingEnabled = true;
            this.comboBoxSlots.Name = "comboBoxSlots";
            // 
            // groupBox8
            // 
            resources.ApplyResources(this.groupBox8, "groupBox8");
            this.groupBox8.Controls.Add(this.numericUpDownNegativeSegments);
            this.groupBox8.Controls.Add(this.label15);
            this.groupBox8.Controls.Add(this.numericUpDownNegativePoints);
            this.groupBox8.Controls.Add(this.label16);
            this.groupBox8.Name = "groupBox8";
            this.groupBox8.TabStop = false;
            // 
            // numericUpDownNegativeSegments
            // 
            resources.ApplyResources(this.numericUpDownNegativeSegments, "numericUpDownNegativeSegments");
            this.numericUpDownNegativeSegments.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownNegativeSegments.Name = "numericUpDownNegativeSegments";
            this.numericUpDownNegativeSegments.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNegativeSegments.ValueChanged += new System.EventHandler(this.numericUpDownNegativeBonus_ValueChanged);
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // numericUpDownNegativePoints
            // 
            resources.ApplyResources(this.numericUpDownNegativePoints, "numericUpDownNegativePoints");
            this.numericUpDownNegativePoints.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.numericUpDownNegativePoints.Minimum = new decimal(new int[] {
            999999,
            0,
            0,
            -2147483648});
            this.numericUpDownNegativePoints.Name = "numericUpDownNegativePoints";
            this.numericUpDownNegativePoints.Value = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            // 
            // groupBox7
            // 
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Controls.Add(this.numericUpDownPositiveSegments);
            this.groupBox7.Controls.Add(this.label3);
            this.groupBox7.Controls.Add(this.numericUpDownPositivePoints);
            this.groupBox7.Controls.Add(this.label14);
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // numericUpDownPositiveSegments
            // 
            resources.ApplyResources(this.numericUpDownPositiveSegments, "numericUpDownPositiveSegments");
            this.numericUpDownPositiveSegments.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.numericUpDownPositiveSegments.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPositiveSegments.Name = "numericUpDownPositiveSegments";
            this.numericUpDownPositiveSegments.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPositiveSegments.ValueChanged += new System.EventHandler(this.numericUpDownPositiveBonus_ValueChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // numericUpDownPositivePoints
            // 
            resources.ApplyResources(this.numericUpDownPositivePoints, "numericUpDownPositivePoints");
            this.numericUpDownPositivePoints.Maximum = new decimal(new int[] {
            1410065407,
            2,
            0,
            0});
            this.numericUpDownPositivePoints.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownPositivePoints.Name = "numericUpDownPositivePoints";
            this.numericUpDownPositivePoints.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // groupBoxPrize
            // 
            resources.ApplyResources(this.groupBoxPrize, "groupBoxPrize");
            this.groupBoxPrize.Controls.Add(this.checkBoxShowPrize);
            this.groupBoxPrize.Controls.Add(this.label5);
            this.groupBoxPrize.Controls.Add(this.buttonSetupTeamPrizes);
            this.groupBoxPrize.Name = "groupBoxPrize";
            this.groupBoxPrize.TabStop = false;
            // 
            // checkBoxShowPrize
            // 
            resources.ApplyResources(this.checkBoxShowPrize, "checkBoxShowPrize");
            this.checkBoxShowPrize.Name = "checkBoxShowPrize";
            this.checkBoxShowPrize.UseVisualStyleBackColor = true;
            this.checkBoxShowPrize.CheckedChanged += new System.EventHandler(this.checkBoxShowPrize_CheckedChanged);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // buttonSetupTeamPrizes
            // 
            resources.ApplyResources(this.buttonSetupTeamPrizes, "buttonSetupTeamPrizes");
            this.buttonSetupTeamPrizes.Name = "buttonSetupTeamPrizes";
            this.buttonSetupTeamPrizes.UseVisualStyleBackColor = true;
            this.buttonSetupTeamPrizes.Click += new System.EventHandler(this.buttonSetupTeamPrizes_Click);
            // 
            // radioButtonDrawBonusPoints
            // 
            resources.ApplyResources(this.radioButtonDrawBonusPoints, "radioButtonDrawBonusPoints");
            this.radioButtonDrawBonusPoints.Name = "radioButtonDrawBonusPoints";
            this.radioButtonDrawBonusPoints.TabStop = true;
            this.radioButtonDrawBonusPoints.UseVisualStyleBackColor = true;
            this.radioButtonDrawBonusPoints.CheckedChanged += new System.EventHandler(this.radioButtonDrawBonusPoints_CheckedChanged);
            // 
            // groupBoxShow
            // 
            resources.ApplyResources(this.groupBoxShow, "groupBoxShow");
            this.groupBoxShow.Controls.Add(this.radioButtonShowKeypad);
            this.groupBoxShow.Controls.Add(this.radioButtonShowTeamNames);
            this.groupBoxShow.Name = "groupBoxShow";
            this.groupBoxShow.TabStop = false;
            // 
            // radioButtonShowKeypad
            // 
            resources.ApplyResources(this.radioButtonShowKeypad, "radioButtonShowKeypad");
            this.radioButtonShowKeypad.Name = "radioButtonShowKeypad";
            this.radioButtonShowKeypad.UseVisualStyleBackColor = true;
            // 
            // radioButtonShowTeamNames
            // 
            resources.ApplyResources(this.radioButtonShowTeamNames, "radioButtonShowTeamNames");
            this.radioButtonShowTeamNames.Checked = true;
            this.radioButtonShowTeamNames.Name = "radioButtonShowTeamNames";
            this.radioButtonShowTeamNames.TabStop = true;
            this.radioButtonShowTeamNames.UseVisualStyleBackColor = true;
            // 
            // buttonSetupPrizes
            // 
            resources.ApplyResources(this.buttonSetupPrizes, "buttonSetupPrizes");
            this.buttonSetupPrizes.Name = "buttonSetupPrizes";
            this.buttonSetupPrizes.UseVisualStyleBackColor = true;
            this.buttonSetupPrizes.Click += new System.EventHandler(this.buttonSetupPrizes_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // radioButtonDrawTeam
            // 
            resources.ApplyResources(this.radioButtonDrawTeam, "radioButtonDrawTeam");
            this.radioButtonDrawTeam.Name = "radioButtonDrawTeam";
            this.radioButtonDrawTeam.TabStop = true;
            this.radioButtonDrawTeam.UseVisualStyleBackColor = true;
            this.radioButtonDrawTeam.CheckedChanged += new System.EventHandler(this.radioButtonDrawTeam_CheckedChanged);
            // 
            // radioButtonDrawPrize
            // 
            resources.ApplyResources(this.radioButtonDrawPrize, "radioButtonDrawPrize");
            this.radioButtonDrawPrize.Name = "radioButtonDrawPrize";
            this.radioButtonDrawPrize.TabStop = true;
            this.radioButtonDrawPrize.UseVisualStyleBackColor = true;
            this.radioButtonDrawPrize.CheckedChanged += new System.EventHandler(this.radioButtonDrawPrize_CheckedChanged);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.fontComboBoxTitle);
            this.groupBox2.Controls.Add(this.label9);
            this.groupBox2.Controls.Add(this.textBoxTitle);
            this.groupBox2.Controls.Add(this.label4);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // fontComboBoxTitle
            // 
            resources.ApplyResources(this.fontComboBoxTitle, "fontComboBoxTitle");
            this.fontComboBoxTitle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontComboBoxTitle.FormattingEnabled = true;
            this.fontComboBoxTitle.Items.AddRange(new object[] {
            resources.GetString("fontComboBoxTitle.Items"),
            resources.GetString("fontComboBoxTitle.Items1"),
            resources.GetString("fontComboBoxTitle.Items2"),
            resources.GetString("fontComboBoxTitle.Items3"),
            resources.GetString("fontComboBoxTitle.Items4"),
            resources.GetString("fontComboBoxTitle.Items5"),
            resources.GetString("fontComboBoxTitle.Items6"),
            resources.GetString("fontComboBoxTitle.Items7"),
            resources.GetString("fontComboBoxTitle.Items8"),
            resources.GetString("fontComboBoxTitle.Items9"),
            resources.GetString("fontComboBoxTitle.Items10"),
            resources.GetString("fontComboBoxTitle.Items11"),
            resources.GetString("fontComboBoxTitle.Items12"),
            resources.GetString("fontComboBoxTitle.Items13"),
            resources.GetString("fontComboBoxTitle.Items14"),
            resources.GetString("fontComboBoxTitle.Items15"),
            resources.GetString("fontComboBoxTitle.Items16"),
            resources.GetString("fontComboBoxTitle.Items17"),
            resources.GetString("fontComboBoxTitle.Items18"),
            resources.GetString("fontComboBoxTitle.Items19"),
            resources.GetString("fontComboBoxTitle.Items20"),
            resources.GetString("fontComboBoxTitle.Items21"),
            resources.GetString("fontComboBoxTitle.Items22"),
            resources.GetString("fontComboBoxTitle.Items23"),
            resources.GetString("fontComboBoxTitle.Items24"),
            resources.GetString("fontComboBoxTitle.Items25"),
            resources.GetString("fontComboBoxTitle.Items26"),
            resources.GetString("fontComboBoxTitle.Items27"),
            resources.GetString("fontComboBoxTitle.Items28"),
            resources.GetString("fontComboBoxTitle.Items29"),
            resources.GetString("fontComboBoxTitle.Items30"),
            resources.GetString("fontComboBoxTitle.Items31"),
            resources.GetString("fontComboBoxTitle.Items32"),
            resources.GetString("fontComboBoxTitle.Items33"),
            resources.GetString("fontComboBoxTitle.Items34"),
            resources.GetString("fontComboBoxTitle.Items35"),
            resources.GetString("fontComboBoxTitle.Items36"),
            resources.GetString("fontComboBoxTitle.Items37"),
            resources.GetString("fontComboBoxTitle.Items38"),
            resources.GetString("fontComboBoxTitle.Items39"),
            resources.GetString("fontComboBoxTitle.Items40"),
            resources.GetString("fontComboBoxTitle.Items41"),
            resources.GetString("fontComboBoxTitle.Items42"),
            resources.GetString("fontComboBoxTitle.Items43"),
            resources.GetString("fontComboBoxTitle.Items44"),
            resources.GetString("fontComboBoxTitle.Items45"),
            resources.GetString("fontComboBoxTitle.Items46"),
            resources.GetString("fontComboBoxTitle.Items47"),
            resources.GetString("fontComboBoxTitle.Items48"),
            resources.GetString("fontComboBoxTitle.Items49"),
            resources.GetString("fontComboBoxTitle.Items50"),
            resources.GetString("fontComboBoxTitle.Items51"),
            resources.GetString("fontComboBoxTitle.Items52"),
            resources.GetString("fontComboBoxTitle.Items53"),
            resources.GetString("fontComboBoxTitle.Items54"),
            resources.GetString("fontComboBoxTitle.Items55"),
            resources.GetString("fontComboBoxTitle.Items56"),
            resources.GetString("fontComboBoxTitle.Items57"),
            resources.GetString("fontComboBoxTitle.Items58"),
            resources.GetString("fontComboBoxTitle.Items59"),
            resources.GetString("fontComboBoxTitle.Items60"),
            resources.GetString("fontComboBoxTitle.Items61"),
            resources.GetString("fontComboBoxTitle.Items62"),
            resources.GetString("fontComboBoxTitle.Items63"),
            resources.GetString("fontComboBoxTitle.Items64"),
            resources.GetString("fontComboBoxTitle.Items65"),
            resources.GetString("fontComboBoxTitle.Items66"),
            resources.GetString("fontComboBoxTitle.Items67"),
            resources.GetString("fontComboBoxTitle.Items68"),
            resources.GetString("fontComboBoxTitle.Items69"),
            resources.GetString("fontComboBoxTitle.Items70"),
            resources.GetString("fontComboBoxTitle.Items71"),
            resources.GetString("fontComboBoxTitle.Items72"),
            resources.GetString("fontComboBoxTitle.Items73"),
            resources.GetString("fontComboBoxTitle.Items74"),
            resources.GetString("fontComboBoxTitle.Items75"),
            resources.GetString("fontComboBoxTitle.Items76"),
            resources.GetString("fontComboBoxTitle.Items77"),
            resources.GetString("fontComboBoxTitle.Items78"),
            resources.GetString("fontComboBoxTitle.Items79"),
            resources.GetString("fontComboBoxTitle.Items80"),
            resources.GetString("fontComboBoxTitle.Items81"),
            resources.GetString("fontComboBoxTitle.Items82"),
            resources.GetString("fontComboBoxTitle.Items83"),
            resources.GetString("fontComboBoxTitle.Items84"),
            resources.GetString("fontComboBoxTitle.Items85"),
            resources.GetString("fontComboBoxTitle.Items86"),
            resources.GetString("fontComboBoxTitle.Items87"),
            resources.GetString("fontComboBoxTitle.Items88"),
            resources.GetString("fontComboBoxTitle.Items89"),
            resources.GetString("fontComboBoxTitle.Items90"),
            resources.GetString("fontComboBoxTitle.Items91"),
            resources.GetString("fontComboBoxTitle.Items92"),
            resources.GetString("fontComboBoxTitle.Items93"),
            resources.GetString("fontComboBoxTitle.Items94"),
            resources.GetString("fontComboBoxTitle.Items95"),
            resources.GetString("fontComboBoxTitle.Items96"),
            resources.GetString("fontComboBoxTitle.Items97"),
            resources.GetString("fontComboBoxTitle.Items98"),
            resources.GetString("fontComboBoxTitle.Items99"),
            resources.GetString("fontComboBoxTitle.Items100"),
            resources.GetString("fontComboBoxTitle.Items101"),
            resources.GetString("fontComboBoxTitle.Items102"),
            resources.GetString("fontComboBoxTitle.Items103"),
            resources.GetString("fontComboBoxTitle.Items104"),
            resources.GetString("fontComboBoxTitle.Items105"),
            resources.GetString("fontComboBoxTitle.Items106"),
            resources.GetString("fontComboBoxTitle.Items107"),
            resources.GetString("fontComboBoxTitle.Items108"),
            resources.GetString("fontComboBoxTitle.Items109"),
            resources.GetString("fontComboBoxTitle.Items110"),
            resources.GetString("fontComboBoxTitle.Items111"),
            resources.GetString("fontComboBoxTitle.Items112"),
            resources.GetString("fontComboBoxTitle.Items113"),
            resources.GetString("fontComboBoxTitle.Items114"),
            resources.GetString("fontComboBoxTitle.Items115"),
            resources.GetString("fontComboBoxTitle.Items116"),
            resources.GetString("fontComboBoxTitle.Items117"),
            resources.GetString("fontComboBoxTitle.Items118"),
            resources.GetString("fontComboBoxTitle.Items119"),
            resources.GetString("fontComboBoxTitle.Items120"),
            resources.GetString("fontComboBoxTitle.Items121"),
            resources.GetString("fontComboBoxTitle.Items122"),
            resources.GetString("fontComboBoxTitle.Items123"),
            resources.GetString("fontComboBoxTitle.Items124"),
            resources.GetString("fontComboBoxTitle.Items125"),
            resources.GetString("fontComboBoxTitle.Items126"),
            resources.GetString("fontComboBoxTitle.Items127"),
            resources.GetString("fontComboBoxTitle.Items128"),
            resources.GetString("fontComboBoxTitle.Items129"),
            resources.GetString("fontComboBoxTitle.Items130"),
            resources.GetString("fontComboBoxTitle.Items131"),
            resources.GetString("fontComboBoxTitle.Items132"),
            resources.GetString("fontComboBoxTitle.Items133"),
            resources.GetString("fontComboBoxTitle.Items134"),
            resources.GetString("fontComboBoxTitle.Items135"),
            resources.GetString("fontComboBoxTitle.Items136"),
            resources.GetString("fontComboBoxTitle.Items137"),
            resources.GetString("fontComboBoxTitle.Items138"),
            resources.GetString("fontComboBoxTitle.Items139"),
            resources.GetString("fontComboBoxTitle.Items140"),
            resources.GetString("fontComboBoxTitle.Items141"),
            resources.GetString("fontComboBoxTitle.Items142"),
            resources.GetString("fontComboBoxTitle.Items143"),
            resources.GetString("fontComboBoxTitle.Items144"),
            resources.GetString("fontComboBoxTitle.Items145"),
            resources.GetString("fontComboBoxTitle.Items146"),
            resources.GetString("fontComboBoxTitle.Items147"),
            resources.GetString("fontComboBoxTitle.Items148"),
            resources.GetString("fontComboBoxTitle.Items149"),
            resources.GetString("fontComboBoxTitle.Items150"),
            resources.GetString("fontComboBoxTitle.Items151"),
            resources.GetString("fontComboBoxTitle.Items152"),
            resources.GetString("fontComboBoxTitle.Items153"),
            resources.GetString("fontComboBoxTitle.Items154"),
            resources.GetString("fontComboBoxTitle.Items155"),
            resources.GetString("fontComboBoxTitle.Items156"),
            resources.GetString("fontComboBoxTitle.Items157"),
            resources.GetString("fontComboBoxTitle.Items158"),
            resources.GetString("fontComboBoxTitle.Items159"),
            resources.GetString("fontComboBoxTitle.Items160"),
            resources.GetString("fontComboBoxTitle.Items161"),
            resources.GetString("fontComboBoxTitle.Items162"),
            resources.GetString("fontComboBoxTitle.Items163"),
            resources.GetString("fontComboBoxTitle.Items164"),
            resources.GetString("fontComboBoxTitle.Items165"),
            resources.GetString("fontComboBoxTitle.Items166"),
            resources.GetString("fontComboBoxTitle.Items167"),
            resources.GetString("fontComboBoxTitle.Items168"),
            resources.GetString("fontComboBoxTitle.Items169"),
            resources.GetString("fontComboBoxTitle.Items170"),
            resources.GetString("fontComboBoxTitle.Items171"),
            resources.GetString("fontComboBoxTitle.Items172"),
            resources.GetString("fontComboBoxTitle.Items173"),
            resources.GetString("fontComboBoxTitle.Items174"),
            resources.GetString("fontComboBoxTitle.Items175"),
            resources.GetString("fontComboBoxTitle.Items176"),
            resources.GetString("fontComboBoxTitle.Items177"),
            resources.GetString("fontComboBoxTitle.Items178"),
            resources.GetString("fontComboBoxTitle.Items179"),
            resources.GetString("fontComboBoxTitle.Items180"),
            resources.GetString("fontComboBoxTitle.Items181"),
            resources.GetString("fontComboBoxTitle.Items182"),
            resources.GetString("fontComboBoxTitle.Items183"),
            resources.GetString("fontComboBoxTitle.Items184"),
            resources.GetString("fontComboBoxTitle.Items185"),
            resources.GetString("fontComboBoxTitle.Items186"),
            resources.GetString("fontComboBoxTitle.Items187"),
            resources.GetString("fontComboBoxTitle.Items188"),
            resources.GetString("fontComboBoxTitle.Items189"),
            resources.GetString("fontComboBoxTitle.Items190"),
            resources.GetString("fontComboBoxTitle.Items191"),
            resources.GetString("fontComboBoxTitle.Items192"),
            resources.GetString("fontComboBoxTitle.Items193"),
            resources.GetString("fontComboBoxTitle.Items194"),
            resources.GetString("fontComboBoxTitle.Items195"),
            resources.GetString("fontComboBoxTitle.Items196"),
            resources.GetString("fontComboBoxTitle.Items197"),
            resources.GetString("fontComboBoxTitle.Items198"),
            resources.GetString("fontComboBoxTitle.Items199"),
            resources.GetString("fontComboBoxTitle.Items200"),
            resources.GetString("fontComboBoxTitle.Items201"),
            resources.GetString("fontComboBoxTitle.Items202"),
            resources.GetString("fontComboBoxTitle.Items203"),
            resources.GetString("fontComboBoxTitle.Items204"),
            resources.GetString("fontComboBoxTitle.Items205"),
            resources.GetString("fontComboBoxTitle.Items206"),
            resources.GetString("fontComboBoxTitle.Items207"),
            resources.GetString("fontComboBoxTitle.Items208"),
            resources.GetString("fontComboBoxTitle.Items209"),
            resources.GetString("fontComboBoxTitle.Items210"),
            resources.GetString("fontComboBoxTitle.Items211"),
            resources.GetString("fontComboBoxTitle.Items212"),
            resources.GetString("fontComboBoxTitle.Items213"),
            resources.GetString("fontComboBoxTitle.Items214"),
            resources.GetString("fontComboBoxTitle.Items215"),
            resources.GetString("fontComboBoxTitle.Items216"),
            resources.GetString("fontComboBoxTitle.Items217"),
            resources.GetString("fontComboBoxTitle.Items218"),
            resources.GetString("fontComboBoxTitle.Items219"),
            resources.GetString("fontComboBoxTitle.Items220"),
            resources.GetString("fontComboBoxTitle.Items221"),
            resources.GetString("fontComboBoxTitle.Items222"),
            resources.GetString("fontComboBoxTitle.Items223"),
            resources.GetString("fontComboBoxTitle.Items224"),
            resources.GetString("fontComboBoxTitle.Items225"),
            resources.GetString("fontComboBoxTitle.Items226"),
            resources.GetString("fontComboBoxTitle.Items227"),
            resources.GetString("fontComboBoxTitle.Items228"),
            resources.GetString("fontComboBoxTitle.Items229"),
            resources.GetString("fontComboBoxTitle.Items230"),
            resources.GetString("fontComboBoxTitle.Items231"),
            resources.GetString("fontComboBoxTitle.Items232"),
            resources.GetString("fontComboBoxTitle.Items233"),
            resources.GetString("fontComboBoxTitle.Items234"),
            resources.GetString("fontComboBoxTitle.Items235"),
            resources.GetString("fontComboBoxTitle.Items236"),
            resources.GetString("fontComboBoxTitle.Items237"),
            resources.GetString("fontComboBoxTitle.Items238"),
            resources.GetString("fontComboBoxTitle.Items239"),
            resources.GetString("fontComboBoxTitle.Items240"),
            resources.GetString("fontComboBoxTitle.Items241"),
            resources.GetString("fontComboBoxTitle.Items242"),
            resources.GetString("fontComboBoxTitle.Items243"),
            resources.GetString("fontComboBoxTitle.Items244"),
            resources.GetString("fontComboBoxTitle.Items245"),
            resources.GetString("fontComboBoxTitle.Items246"),
            resources.GetString("fontComboBoxTitle.Items247"),
            resources.GetString("fontComboBoxTitle.Items248"),
            resources.GetString("fontComboBoxTitle.Items249"),
            resources.GetString("fontComboBoxTitle.Items250"),
            resources.GetString("fontComboBoxTitle.Items251"),
            resources.GetString("fontComboBoxTitle.Items252"),
            resources.GetString("fontComboBoxTitle.Items253"),
            resources.GetString("fontComboBoxTitle.Items254"),
            resources.GetString("fontComboBoxTitle.Items255"),
            resources.GetString("fontComboBoxTitle.Items256")});
            this.fontComboBoxTitle.Name = "fontComboBoxTitle";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // textBoxTitle
            // 
            resources.ApplyResources(this.textBoxTitle, "textBoxTitle");
            this.textBoxTitle.Name = "textBoxTitle";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // pictureBoxWheelImage
            // 
            resources.ApplyResources(this.pictureBoxWheelImage, "pictureBoxWheelImage");
            this.pictureBoxWheelImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxWheelImage.Name = "pictureBoxWheelImage";
            this.pictureBoxWheelImage.TabStop = false;
            // 
            // buttonResetWheelImage
            // 
            resources.ApplyResources(this.buttonResetWheelImage, "buttonResetWheelImage");
            this.buttonResetWheelImage.Image = global::WheelOfFortune.Properties.Resources.delete;
            this.buttonResetWheelImage.Name = "buttonResetWheelImage";
            this.buttonResetWheelImage.UseVisualStyleBackColor = true;
            this.buttonResetWheelImage.Click += new System.EventHandler(this.buttonResetWheelImage_Click);
            // 
            // buttonBrowseWheelImage
            // 
            resources.ApplyResources(this.buttonBrowseWheelImage, "buttonBrowseWheelImage");
            this.buttonBrowseWheelImage.Image = global::WheelOfFortune.Properties.Resources.folder_open_picture;
            this.buttonBrowseWheelImage.Name = "buttonBrowseWheelImage";
            this.buttonBrowseWheelImage.UseVisualStyleBackColor = true;
            this.buttonBrowseWheelImage.Click += new System.EventHandler(this.buttonBrowseWheelImage_Click);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // pictureBoxBackground
            // 
            resources.ApplyResources(this.pictureBoxBackground, "pictureBoxBackground");
            this.pictureBoxBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBackground.Name = "pictureBoxBackground";
            this.pictureBoxBackground.TabStop = false;
            // 
            // buttonResetBackground
            // 
            resources.ApplyResources(this.buttonResetBackground, "buttonResetBackground");
            this.buttonResetBackground.Image = global::WheelOfFortune.Properties.Resources.delete;
            this.buttonResetBackground.Name = "buttonResetBackground";
            this.buttonResetBackground.UseVisualStyleBackColor = true;
            this.buttonResetBackground.Click += new System.EventHandler(this.buttonResetBackground_Click);
            // 
            // buttonBrowseBackground
            // 
            resources.ApplyResources(this.buttonBrowseBackground, "buttonBrowseBackground");
            this.buttonBrowseBackground.Image = global::WheelOfFortune.Properties.Resources.folder_open_picture;
            this.buttonBrowseBackground.Name = "buttonBrowseBackground";
            this.buttonBrowseBackground.UseVisualStyleBackColor = true;
            this.buttonBrowseBackground.Click += new System.EventHandler(this.buttonBrowseBackground_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.label13);
            this.groupBox3.Controls.Add(this.label12);
            this.groupBox3.Controls.Add(this.trackBarSpinSpeed);
            this.groupBox3.Controls.Add(this.numericUpDownSpinTime);
            this.groupBox3.Controls.Add(this.label7);
            this.groupBox3.Controls.Add(this.label11);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // trackBarSpinSpeed
            // 
            resources.ApplyResources(this.trackBarSpinSpeed, "trackBarSpinSpeed");
            this.trackBarSpinSpeed.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.trackBarSpinSpeed.LargeChange = 1;
            this.trackBarSpinSpeed.Minimum = 4;
            this.trackBarSpinSpeed.Name = "trackBarSpinSpeed";
            this.trackBarSpinSpeed.Value = 4;
            // 
            // numericUpDownSpinTime
            // 
            resources.ApplyResources(this.numericUpDownSpinTime, "numericUpDownSpinTime");
            this.numericUpDownSpinTime.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numericUpDownSpinTime.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numericUpDownSpinTime.Name = "numericUpDownSpinTime";
            this.numericUpDownSpinTime.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.groupBoxParticipants);
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // groupBoxParticipants
            // 
            resources.ApplyResources(this.groupBoxParticipants, "groupBoxParticipants");
            this.groupBoxParticipants.Controls.Add(this.numericTopXPlays);
            this.groupBoxParticipants.Controls.Add(this.radioSelectedPlay);
            this.groupBoxParticipants.Controls.Add(this.radioTopXPlays);
            this.groupBoxParticipants.Controls.Add(this.numericPlayerRankingThatStops);
            this.groupBoxParticipants.Controls.Add(this.radioStopWheel);
            this.groupBoxParticipants.Name = "groupBoxParticipants";
            this.groupBoxParticipants.TabStop = false;
            // 
            // numericTopXPlays
            // 
            resources.ApplyResources(this.numericTopXPlays, "numericTopXPlays");
            this.numericTopXPlays.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericTopXPlays.Name = "numericTopXPlays";
            this.numericTopXPlays.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericTopXPlays.ValueChanged += new System.EventHandler(this.numericTopXPlays_ValueChanged);
            // 
            // radioSelectedPlay
            // 
            resources.ApplyResources(this.radioSelectedPlay, "radioSelectedPlay");
            this.radioSelectedPlay.Name = "radioSelectedPlay";
            this.radioSelectedPlay.TabStop = true;
            this.radioSelectedPlay.UseVisualStyleBackColor = true;
            this.radioSelectedPlay.CheckedChanged += new System.EventHandler(this.radioSelectedPlay_CheckedChanged);
            // 
            // radioTopXPlays
            // 
            resources.ApplyResources(this.radioTopXPlays, "radioTopXPlays");
            this.radioTopXPlays.Name = "radioTopXPlays";
            this.radioTopXPlays.TabStop = true;
            this.radioTopXPlays.UseVisualStyleBackColor = true;
            this.radioTopXPlays.CheckedChanged += new System.EventHandler(this.radioTopXPlays_CheckedChanged);
            // 
            // numericPlayerRankingThatStops
            // 
            resources.ApplyResources(this.numericPlayerRankingThatStops, "numericPlayerRankingThatStops");
            this.numericPlayerRankingThatStops.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericPlayerRankingThatStops.Name = "numericPlayerRankingThatStops";
            this.numericPlayerRankingThatStops.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // radioStopWheel
            // 
            resources.ApplyResources(this.radioStopWheel, "radioStopWheel");
            this.radioStopWheel.Name = "radioStopWheel";
            this.radioStopWheel.TabStop = true;
            this.radioStopWheel.UseVisualStyleBackColor = true;
            this.radioStopWheel.CheckedChanged += new System.EventHandler(this.radioStopWheel_CheckedChanged);
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.groupBox5);
            this.tabPage2.Controls.Add(this.groupBox4);
            this.tabPage2.Controls.Add(this.groupBox2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.pictureBoxBackground);
            this.groupBox5.Controls.Add(this.label2);
            this.groupBox5.Controls.Add(this.buttonBrowseBackground);
            this.groupBox5.Controls.Add(this.buttonResetBackground);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.TabStop = false;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.fontComboBoxWheel);
            this.groupBox4.Controls.Add(this.pictureBoxWheelImage);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Controls.Add(this.buttonResetWheelImage);
            this.groupBox4.Controls.Add(this.buttonBrowseWheelImage);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // fontComboBoxWheel
            // 
            resources.ApplyResources(this.fontComboBoxWheel, "fontComboBoxWheel");
            this.fontComboBoxWheel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.fontComboBoxWheel.FormattingEnabled = true;
            this.fontComboBoxWheel.Items.AddRange(new object[] {
            resources.GetString("fontComboBoxWheel.Items"),
            resources.GetString("fontComboBoxWheel.Items1"),
            resources.GetString("fontComboBoxWheel.Items2"),
            resources.GetString("fontComboBoxWheel.Items3"),
            resources.GetString("fontComboBoxWheel.Items4"),
            resources.GetString("fontComboBoxWheel.Items5"),
            resources.GetString("fontComboBoxWheel.Items6"),
            resources.GetString("fontComboBoxWheel.Items7"),
            resources.GetString("fontComboBoxWheel.Items8"),
            resources.GetString("fontComboBoxWheel.Items9"),
            resources.GetString("fontComboBoxWheel.Items10"),
            resources.GetString("fontComboBoxWheel.Items11"),
            resources.GetString("fontComboBoxWheel.Items12"),
            resources.GetString("fontComboBoxWheel.Items13"),
            resources.GetString("fontComboBoxWheel.Items14"),
            resources.GetString("fontComboBoxWheel.Items15"),
            resources.GetString("fontComboBoxWheel.Items16"),
            resources.GetString("fontComboBoxWheel.Items17"),
            resources.GetString("fontComboBoxWheel.Items18"),
            resources.GetString("fontComboBoxWheel.Items19"),
            resources.GetString("fontComboBoxWheel.Items20"),
            resources.GetString("fontComboBoxWheel.Items21"),
            resources.GetString("fontComboBoxWheel.Items22"),
            resources.GetString("fontComboBoxWheel.Items23"),
            resources.GetString("fontComboBoxWheel.Items24"),
            resources.GetString("fontComboBoxWheel.Items25"),
            resources.GetString("fontComboBoxWheel.Items26"),
            resources.GetString("fontComboBoxWheel.Items27"),
            resources.GetString("fontComboBoxWheel.Items28"),
            resources.GetString("fontComboBoxWheel.Items29"),
            resources.GetString("fontComboBoxWheel.Items30"),
            resources.GetString("fontComboBoxWheel.Items31"),
            resources.GetString("fontComboBoxWheel.Items32"),
            resources.GetString("fontComboBoxWheel.Items33"),
            resources.GetString("fontComboBoxWheel.Items34"),
            resources.GetString("fontComboBoxWheel.Items35"),
            resources.GetString("fontComboBoxWheel.Items36"),
            resources.GetString("fontComboBoxWheel.Items37"),
            resources.GetString("fontComboBoxWheel.Items38"),
            resources.GetString("fontComboBoxWheel.Items39"),
            resources.GetString("fontComboBoxWheel.Items40"),
            resources.GetString("fontComboBoxWheel.Items41"),
            resources.GetString("fontComboBoxWheel.Items42"),
            resources.GetString("fontComboBoxWheel.Items43"),
            resources.GetString("fontComboBoxWheel.Items44"),
            resources.GetString("fontComboBoxWheel.Items45"),
            resources.GetString("fontComboBoxWheel.Items46"),
            resources.GetString("fontComboBoxWheel.Items47"),
            resources.GetString("fontComboBoxWheel.Items48"),
            resources.GetString("fontComboBoxWheel.Items49"),
            resources.GetString("fontComboBoxWheel.Items50"),
            resources.GetString("fontComboBoxWheel.Items51"),
            resources.GetString("fontComboBoxWheel.Items52"),
            resources.GetString("fontComboBoxWheel.Items53"),
            resources.GetString("fontComboBoxWheel.Items54"),
            resources.GetString("fontComboBoxWheel.Items55"),
            resources.GetString("fontComboBoxWheel.Items56"),
            resources.GetString("fontComboBoxWheel.Items57"),
            resources.GetString("fontComboBoxWheel.Items58"),
            resources.GetString("fontComboBoxWheel.Items59"),
            resources.GetString("fontComboBoxWheel.Items60"),
            resources.GetString("fontComboBoxWheel.Items61"),
            resources.GetString("fontComboBoxWheel.Items62"),
            resources.GetString("fontComboBoxWheel.Items63"),
            resources.GetString("fontComboBoxWheel.Items64"),
            resources.GetString("fontComboBoxWheel.Items65"),
            resources.GetString("fontComboBoxWheel.Items66"),
            resources.GetString("fontComboBoxWheel.Items67"),
            resources.GetString("fontComboBoxWheel.Items68"),
            resources.GetString("fontComboBoxWheel.Items69"),
            resources.GetString("fontComboBoxWheel.Items70"),
            resources.GetString("fontComboBoxWheel.Items71"),
            resources.GetString("fontComboBoxWheel.Items72"),
            resources.GetString("fontComboBoxWheel.Items73"),
            resources.GetString("fontComboBoxWheel.Items74"),
            resources.GetString("fontComboBoxWheel.Items75"),
            resources.GetString("fontComboBoxWheel.Items76"),
            resources.GetString("fontComboBoxWheel.Items77"),
            resources.GetString("fontComboBoxWheel.Items78"),
            resources.GetString("fontComboBoxWheel.Items79"),
            resources.GetString("fontComboBoxWheel.Items80"),
            resources.GetString("fontComboBoxWheel.Items81"),
            resources.GetString("fontComboBoxWheel.Items82"),
            resources.GetString("fontComboBoxWheel.Items83"),
            resources.GetString("fontComboBoxWheel.Items84"),
            resources.GetString("fontComboBoxWheel.Items85"),
            resources.GetString("fontComboBoxWheel.Items86"),
            resources.GetString("fontComboBoxWheel.Items87"),
            resources.GetString("fontComboBoxWheel.Items88"),
            resources.GetString("fontComboBoxWheel.Items89"),
            resources.GetString("fontComboBoxWheel.Items90"),
            resources.GetString("fontComboBoxWheel.Items91"),
            resources.GetString("fontComboBoxWheel.Items92"),
            resources.GetString("fontComboBoxWheel.Items93"),
            resources.GetString("fontComboBoxWheel.Items94"),
            resources.GetString("fontComboBoxWheel.Items95"),
            resources.GetString("fontComboBoxWheel.Items96"),
            resources.GetString("fontComboBoxWheel.Items97"),
            resources.GetString("fontComboBoxWheel.Items98"),
            resources.GetString("fontComboBoxWheel.Items99"),
            resources.GetString("fontComboBoxWheel.Items100"),
            resources.GetString("fontComboBoxWheel.Items101"),
            resources.GetString("fontComboBoxWheel.Items102"),
            resources.GetString("fontComboBoxWheel.Items103"),
            resources.GetString("fontComboBoxWheel.Items104"),
            resources.GetString("fontComboBoxWheel.Items105"),
            resources.GetString("fontComboBoxWheel.Items106"),
            resources.GetString("fontComboBoxWheel.Items107"),
            resources.GetString("fontComboBoxWheel.Items108"),
            resources.GetString("fontComboBoxWheel.Items109"),
            resources.GetString("fontComboBoxWheel.Items110"),
            resources.GetString("fontComboBoxWheel.Items111"),
            resources.GetString("fontComboBoxWheel.Items112"),
            resources.GetString("fontComboBoxWheel.Items113"),
            resources.GetString("fontComboBoxWheel.Items114"),
            resources.GetString("fontComboBoxWheel.Items115"),
            resources.GetString("fontComboBoxWheel.Items116"),
            resources.GetString("fontComboBoxWheel.Items117"),
            resources.GetString("fontComboBoxWheel.Items118"),
            resources.GetString("fontComboBoxWheel.Items119"),
            resources.GetString("fontComboBoxWheel.Items120"),
            resources.GetString("fontComboBoxWheel.Items121"),
            resources.GetString("fontComboBoxWheel.Items122"),
            resources.GetString("fontComboBoxWheel.Items123"),
            resources.GetString("fontComboBoxWheel.Items124"),
            resources.GetString("fontComboBoxWheel.Items125"),
            resources.GetString("fontComboBoxWheel.Items126"),
            resources.GetString("fontComboBoxWheel.Items127"),
            resources.GetString("fontComboBoxWheel.Items128"),
            resources.GetString("fontComboBoxWheel.Items129"),
            resources.GetString("fontComboBoxWheel.Items130"),
            resources.GetString("fontComboBoxWheel.Items131"),
            resources.GetString("fontComboBoxWheel.Items132"),
            resources.GetString("fontComboBoxWheel.Items133"),
            resources.GetString("fontComboBoxWheel.Items134"),
            resources.GetString("fontComboBoxWheel.Items135"),
            resources.GetString("fontComboBoxWheel.Items136"),
            resources.GetString("fontComboBoxWheel.Items137"),
            resources.GetString("fontComboBoxWheel.Items138"),
            resources.GetString("fontComboBoxWheel.Items139"),
            resources.GetString("fontComboBoxWheel.Items140"),
            resources.GetString("fontComboBoxWheel.Items141"),
            resources.GetString("fontComboBoxWheel.Items142"),
            resources.GetString("fontComboBoxWheel.Items143"),
            resources.GetString("fontComboBoxWheel.Items144"),
            resources.GetString("fontComboBoxWheel.Items145"),
            resources.GetString("fontComboBoxWheel.Items146"),
            resources.GetString("fontComboBoxWheel.Items147"),
            resources.GetString("fontComboBoxWheel.Items148"),
            resources.GetString("fontComboBoxWheel.Items149"),
            resources.GetString("fontComboBoxWheel.Items150"),
            resources.GetString("fontComboBoxWheel.Items151"),
            resources.GetString("fontComboBoxWheel.Items152"),
            resources.GetString("fontComboBoxWheel.Items153"),
            resources.GetString("fontComboBoxWheel.Items154"),
            resources.GetString("fontComboBoxWheel.Items155"),
            resources.GetString("fontComboBoxWheel.Items156"),
            resources.GetString("fontComboBoxWheel.Items157"),
            resources.GetString("fontComboBoxWheel.Items158"),
            resources.GetString("fontComboBoxWheel.Items159"),
            resources.GetString("fontComboBoxWheel.Items160"),
            resources.GetString("fontComboBoxWheel.Items161"),
            resources.GetString("fontComboBoxWheel.Items162"),
            resources.GetString("fontComboBoxWheel.Items163"),
            resources.GetString("fontComboBoxWheel.Items164"),
            resources.GetString("fontComboBoxWheel.Items165"),
            resources.GetString("fontComboBoxWheel.Items166"),
            resources.GetString("fontComboBoxWheel.Items167"),
            resources.GetString("fontComboBoxWheel.Items168"),
            resources.GetString("fontComboBoxWheel.Items169"),
            resources.GetString("fontComboBoxWheel.Items170"),
            resources.GetString("fontComboBoxWheel.Items171"),
            resources.GetString("fontComboBoxWheel.Items172"),
            resources.GetString("fontComboBoxWheel.Items173"),
            resources.GetString("fontComboBoxWheel.Items174"),
            resources.GetString("fontComboBoxWheel.Items175"),
            resources.GetString("fontComboBoxWheel.Items176"),
            resources.GetString("fontComboBoxWheel.Items177"),
            resources.GetString("fontComboBoxWheel.Items178"),
            resources.GetString("fontComboBoxWheel.Items179"),
            resources.GetString("fontComboBoxWheel.Items180"),
            resources.GetString("fontComboBoxWheel.Items181"),
            resources.GetString("fontComboBoxWheel.Items182"),
            resources.GetString("fontComboBoxWheel.Items183"),
            resources.GetString("fontComboBoxWheel.Items184"),
            resources.GetString("fontComboBoxWheel.Items185"),
            resources.GetString("fontComboBoxWheel.Items186"),
            resources.GetString("fontComboBoxWheel.Items187"),
            resources.GetString("fontComboBoxWheel.Items188"),
            resources.GetString("fontComboBoxWheel.Items189"),
            resources.GetString("fontComboBoxWheel.Items190"),
            resources.GetString("fontComboBoxWheel.Items191"),
            resources.GetString("fontComboBoxWheel.Items192"),
            resources.GetString("fontComboBoxWheel.Items193"),
            resources.GetString("fontComboBoxWheel.Items194"),
            resources.GetString("fontComboBoxWheel.Items195"),
            resources.GetString("fontComboBoxWheel.Items196"),
            resources.GetString("fontComboBoxWheel.Items197"),
            resources.GetString("fontComboBoxWheel.Items198"),
            resources.GetString("fontComboBoxWheel.Items199"),
            resources.GetString("fontComboBoxWheel.Items200"),
            resources.GetString("fontComboBoxWheel.Items201"),
            resources.GetString("fontComboBoxWheel.Items202"),
            resources.GetString("fontComboBoxWheel.Items203"),
            resources.GetString("fontComboBoxWheel.Items204"),
            resources.GetString("fontComboBoxWheel.Items205"),
            resources.GetString("fontComboBoxWheel.Items206"),
            resources.GetString("fontComboBoxWheel.Items207"),
            resources.GetString("fontComboBoxWheel.Items208"),
            resources.GetString("fontComboBoxWheel.Items209"),
            resources.GetString("fontComboBoxWheel.Items210"),
            resources.GetString("fontComboBoxWheel.Items211"),
            resources.GetString("fontComboBoxWheel.Items212"),
            resources.GetString("fontComboBoxWheel.Items213"),
            resources.GetString("fontComboBoxWheel.Items214"),
            resources.GetString("fontComboBoxWheel.Items215"),
            resources.GetString("fontComboBoxWheel.Items216"),
            resources.GetString("fontComboBoxWheel.Items217"),
            resources.GetString("fontComboBoxWheel.Items218"),
            resources.GetString("fontComboBoxWheel.Items219"),
            resources.GetString("fontComboBoxWheel.Items220"),
            resources.GetString("fontComboBoxWheel.Items221"),
            resources.GetString("fontComboBoxWheel.Items222"),
            resources.GetString("fontComboBoxWheel.Items223"),
            resources.GetString("fontComboBoxWheel.Items224"),
            resources.GetString("fontComboBoxWheel.Items225"),
            resources.GetString("fontComboBoxWheel.Items226"),
            resources.GetString("fontComboBoxWheel.Items227"),
            resources.GetString("fontComboBoxWheel.Items228"),
            resources.GetString("fontComboBoxWheel.Items229"),
            resources.GetString("fontComboBoxWheel.Items230"),
            resources.GetString("fontComboBoxWheel.Items231"),
            resources.GetString("fontComboBoxWheel.Items232"),
            resources.GetString("fontComboBoxWheel.Items233"),
            resources.GetString("fontComboBoxWheel.Items234"),
            resources.GetString("fontComboBoxWheel.Items235"),
            resources.GetString("fontComboBoxWheel.Items236"),
            resources.GetString("fontComboBoxWheel.Items237"),
            resources.GetString("fontComboBoxWheel.Items238"),
            resources.GetString("fontComboBoxWheel.Items239"),
            resources.GetString("fontComboBoxWheel.Items240"),
            resources.GetString("fontComboBoxWheel.Items241"),
            resources.GetString("fontComboBoxWheel.Items242"),
            resources.GetString("fontComboBoxWheel.Items243"),
            resources.GetString("fontComboBoxWheel.Items244"),
            resources.GetString("fontComboBoxWheel.Items245"),
            resources.GetString("fontComboBoxWheel.Items246"),
            resources.GetString("fontComboBoxWheel.Items247"),
            resources.GetString("fontComboBoxWheel.Items248"),
            resources.GetString("fontComboBoxWheel.Items249"),
            resources.GetString("fontComboBoxWheel.Items250"),
            resources.GetString("fontComboBoxWheel.Items251"),
            resources.GetString("fontComboBoxWheel.Items252"),
            resources.GetString("fontComboBoxWheel.Items253"),
            resources.GetString("fontComboBoxWheel.Items254"),
            resources.GetString("fontComboBoxWheel.Items255"),
            resources.GetString("fontComboBoxWheel.Items256")});
            this.fontComboBoxWheel.Name = "fontComboBoxWheel";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.groupBox3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // SettingsForm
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
            this.Name = "SettingsForm";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKapowSegments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownKapowPoints)).EndInit();
            this.groupBox8.ResumeLayout(false);
            this.groupBox8.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNegativeSegments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNegativePoints)).EndInit();
            this.groupBox7.ResumeLayout(false);
            this.groupBox7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPositiveSegments)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPositivePoints)).EndInit();
            this.groupBoxPrize.ResumeLayout(false);
            this.groupBoxPrize.PerformLayout();
            this.groupBoxShow.ResumeLayout(false);
            this.groupBoxShow.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxWheelImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarSpinSpeed)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpinTime)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.groupBoxParticipants.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericTopXPlays)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericPlayerRankingThatStops)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// The fields are assigned before InitializeComponent, so any handler fired while controls
        /// are built would already see _sink, _plugin and _qxl.
        /// </summary>
        internal SettingsForm(Settings settings, bool QXL, IPlugin plugin, IPluginSink sink) {
            // Settings is a class, so this keeps a reference and not a copy, and every later write
            // goes to the caller's object.
            _settings = settings;
            _sink = sink;
            _plugin = plugin;
            _qxl = QXL;
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Form fields are copied into _settings only here. Cancel closes without this copy.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e) {
            // Any exception below goes to the sink's ReportException and is not rethrown, and
            // Close at the end is then skipped.
            try {
                // Save our settings
                this.DialogResult = DialogResult.OK;
                // If no draw radio is checked, Mode keeps its previous value. The same holds for
                // TeamMode below.
                if (radioButtonDrawPrize.Checked) {
                    _settings.Mode = Settings.DrawMode.ModeDrawPrize;
                }
                if (radioButtonDrawTeam.Checked) {
                    _settings.Mode = Settings.DrawMode.ModeDrawTeam;
                }
                // The three draw radios share groupBox1, so at most one is checked and at most one
                // of these assignments applies.
                if (radioButtonDrawBonusPoints.Checked) {
                    _settings.Mode = Settings.DrawMode.ModeDrawPoints;
                }
                
                if (radioButtonShowTeamNames.Checked) {
                    _settings.TeamMode = Settings.TeamShowMode.ShowTeamName;
                }
                if (radioButtonShowKeypad.Checked) {
                    _settings.TeamMode = Settings.TeamShowMode.ShowTeamKeypad;
                }
                
                // The PictureBox's Image object is stored as it is. After a reset the picture box
                // holds null, so the setting is cleared.
                _settings.BackgroundImage = pictureBoxBackground.Image;
                _settings.WheelImage = pictureBoxWheelImage.Image;
                // The positive field reaches 9,999,999,999, above int.MaxValue. The decimal-to-int
                // cast throws OverflowException for such values, and the catch reports it after
                // the fields above are already stored.
                _settings.PointsPerSegment = ((int)(numericUpDownPositivePoints.Value));
                _settings.Title = textBoxTitle.Text;
                // The spin-time field only allows 5 to 1000, so this cast cannot overflow.
                _settings.SpinTimeInSeconds = ((int)(numericUpDownSpinTime.Value));
                // The track bar's minimum of 4 matches the Math.Max(4, …) floor that FromBag
                // applies on load.
                _settings.SpinSpeed = trackBarSpinSpeed.Value;

                // This is null when no participant radio is checked, and IndexOf(null) then yields
                // -1.
                RadioButton button = groupBoxParticipants.Controls.OfType<RadioButton>().FirstOrDefault(r => r.Checked);

                // The enum value is the checked radio's position among the group's radios in
                // Controls order: radioSelectedPlay 0, radioTopXPlays 1, radioStopWheel 2.
                // Reordering the Controls.Add calls changes this mapping, both here and in
                // SettingsForm_Load.
                _settings.PlayerSelectionMode = (Settings.enumPlayerSelectionMode)groupBoxParticipants.Controls.OfType<RadioButton>().ToList().IndexOf(button);
                // Both fields have a minimum of 1. The maximum is not set in the designer lines
                // shown, so NumericUpDown's default of 100 applies unless resources change it.
                _settings.TopX =  (int)numericTopXPlays.Value;
                _settings.PlayerRankingThatStops =  (int)numericPlayerRankingThatStops.Value;

                // With an empty list, SelectedItem is null and the cast would throw, so
                // NumberOfSlots is left unchanged.
                if (comboBoxSlots.Items.Count > 0)
                    _settings.NumberOfSlots = ((ComboboxItem)comboBoxSlots.SelectedItem).Value;

                // Index 0 and no selection (-1) both leave the stored font unchanged.
                if (fontComboBoxWheel.SelectedIndex > 0)
                    _settings.WheelFont = fontComboBoxWheel.SelectedItem as string;
                // As with the wheel font, this relies on FindString in SettingsForm_Load having
                // selected the stored font, and an index of 0 is never written back.
                if (fontComboBoxTitle.SelectedIndex > 0)
                    _settings.TitleFont = fontComboBoxTitle.SelectedItem as string;

                // PointsPerSegment above and PositivePoints both take the positive points field.
                _settings.PositivePoints = (int)numericUpDownPositivePoints.Value;
                // Negative and kapow values lie between -999,999 and -1, so these casts always fit
                // an int.
                _settings.NegativePoints = (int)numericUpDownNegativePoints.Value;
                _settings.KapowPoints = (int)numericUpDownKapowPoints.Value;

                // These counts come from fields that the ValueChanged handlers keep at a combined
                // 30 or less, unless a field was lowered while the total was already over the cap.
                _settings.PositivePointSegments = (int)numericUpDownPositiveSegments.Value;
                _settings.NegativePointSegments = (int)numericUpDownNegativeSegments.Value;
                _settings.KapowPointSegments = (int)numericUpDownKapowSegments.Value;

                _settings.DrawTeamShowPrizes = checkBoxShowPrize.Checked;

                // This is reached only when every assignment above succeeded.
                this.Close();
            }
            catch (Exception ex) {
                // The exception is reported and the dialog stays open, but the settings assigned
                // before the failure remain in _settings.
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        private void buttonCancel_Click(object sender, System.EventArgs e) {
            // Nothing from the controls is copied, so _settings keeps the values it had when the
            // dialog opened, as far as this form is concerned.
            this.DialogResult = DialogResult.Cancel;
            Close();
        }
        
        private void buttonBrowseBackground_Click(object sender, System.EventArgs e) {
            try {
                // A cancelled file dialog returns without error, so the next line enables Reset
                // even when no new image was chosen.
                BrowseForImage(pictureBoxBackground);
                buttonResetBackground.Enabled = true;
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        /// <summary>
        /// Setting the radios fires their CheckedChanged handlers, so UpdateUI runs several times
        /// during load. A stored value outside a NumericUpDown or TrackBar range throws
        /// ArgumentOutOfRangeException, and the remaining fields stay at designer defaults.
        /// </summary>
        private void SettingsForm_Load(object sender, System.EventArgs e) {
            try {
                // Each of these assignments can raise CheckedChanged and so run UpdateUI while
                // later fields still hold designer values, which is why UpdateUI is called once
                // more near the end.
                radioButtonDrawPrize.Checked = (_settings.Mode == Settings.DrawMode.ModeDrawPrize);
                radioButtonDrawTeam.Checked = (_settings.Mode == Settings.DrawMode.ModeDrawTeam);
                radioButtonDrawBonusPoints.Checked = (_settings.Mode == Settings.DrawMode.ModeDrawPoints);
                numericUpDownPositivePoints.Value = _settings.PointsPerSegment;
                radioButtonShowKeypad.Checked = _settings.TeamMode == Settings.TeamShowMode.ShowTeamKeypad;
                radioButtonShowTeamNames.Checked = _settings.TeamMode == Settings.TeamShowMode.ShowTeamName;
                // The picture boxes show the same Image objects held in Settings. Nothing is
                // cloned.
                pictureBoxBackground.Image = _settings.BackgroundImage;
                pictureBoxWheelImage.Image = _settings.WheelImage;
                // With the defaults of 10 seconds and speed 6, the assignments here and below stay
                // within the designer ranges.
                numericUpDownSpinTime.Value = _settings.SpinTimeInSeconds;
                // FindString returns -1 for a missing font, which clears the selection.
                fontComboBoxTitle.SelectedIndex = fontComboBoxTitle.FindString(_settings.TitleFont);
                fontComboBoxWheel.SelectedIndex = fontComboBoxWheel.FindString(_settings.WheelFont);
                trackBarSpinSpeed.Value = _settings.SpinSpeed;
                // Settings.Title may be an empty string and is shown as it is.
                textBoxTitle.Text = _settings.Title;

                // The index follows the Controls order described in buttonOK_Click. A stored mode
                // outside 0 to 2 throws from the list indexer.
                groupBoxParticipants.Controls.OfType<RadioButton>().ToList()[(int)_settings.PlayerSelectionMode].Checked = true;
                // Changing this value rebuilds the slot list through
                // numericTopXPlays_ValueChanged.
                numericTopXPlays.Value = _settings.TopX;
                // A stored value of 0 or less is below the minimum of 1 and throws, which skips
                // every assignment after it.
                numericPlayerRankingThatStops.Value = _settings.PlayerRankingThatStops;

                // The items are the ComboboxItem objects that LoadSlots built for the current
                // TopX. If none matches, for example when NumberOfSlots is 0 or not a multiple of
                // TopX, the largest option that LoadSlots chose stays selected.
                foreach (ComboboxItem item in comboBoxSlots.Items) {
                    if (item.Value == _settings.NumberOfSlots) {
                        comboBoxSlots.SelectedItem = item;
                        break;
                    }
                }

                // This overwrites the PointsPerSegment value set above, so the later assignment
                // wins.
                numericUpDownPositivePoints.Value = _settings.PositivePoints;
                // A stored zero or positive value is outside -999,999 to -1 and throws here.
                numericUpDownNegativePoints.Value = _settings.NegativePoints;
                numericUpDownKapowPoints.Value = _settings.KapowPoints;

                // Each assignment runs the segment ValueChanged handler, which can undo a rise
                // that pushes the total past 30.
                numericUpDownPositiveSegments.Value = _settings.PositivePointSegments;
                // Example: stored counts 20, 15 and 0, with the designer value 1 still in the
                // other fields. Positive becomes 20 and the total is 22. Negative 15 would make
                // 36, so its handler sets it back to 1. Kapow then becomes 0, which leaves 21. The
                // fields assigned first win.
                numericUpDownNegativeSegments.Value = _settings.NegativePointSegments;
                numericUpDownKapowSegments.Value = _settings.KapowPointSegments;


                // Reset is offered only when there is an image to remove.
                buttonResetWheelImage.Enabled = !(_settings.WheelImage == null);
                buttonResetBackground.Enabled = !(_settings.BackgroundImage == null);

                // CheckedChanged fires only when the value actually changes, so this alone may not
                // run UpdateUI.
                checkBoxShowPrize.Checked = _settings.DrawTeamShowPrizes;
                // This explicit call brings the enabled states up to date even if none of the
                // assignments above raised an event.
                UpdateUI();
                // Centres the dialog over its owner once all the values are in place.
                CenterToParent();

                // This runs after UpdateUI so the lock sticks. UpdateUI touches the point fields
                // only when _qxl is set, and it never touches TopX or the ranking.
                if (!_qxl) {
                    // This is shown on every load without the licence flag, before the fields are
                    // locked.
                    MessageBox.Show(Properties.Resources.EvaluationMessage, Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Information);

                    numericUpDownPositivePoints.Enabled = false;
                    numericUpDownNegativePoints.Enabled = false;
                    numericUpDownKapowPoints.Enabled = false;
                    numericTopXPlays.Enabled = false;
                    numericPlayerRankingThatStops.Enabled = false;
                }
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        private void buttonSetupPrizes_Click(object sender, System.EventArgs e) {
            try {
                // The prize setup dialog receives the same Settings instance and licence flag in
                // wheel-prize mode. Its dialog result is not examined.
                SetupPrizesForm setupPrizesForm = new SetupPrizesForm(_settings, _qxl, 
                    SetupPrizesForm.PrizeMode.WheelPrize, _plugin, _sink);
                setupPrizesForm.ShowDialog();
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        private void buttonSetupTeamPrizes_Click(object sender, System.EventArgs e) {
            try {
                // This is the same as buttonSetupPrizes_Click, but in team-prize mode.
                SetupPrizesForm setupPrizesForm = new SetupPrizesForm(_settings, 
                    this._qxl, SetupPrizesForm.PrizeMode.TeamPrize, this._plugin, this._sink);
                setupPrizesForm.ShowDialog();
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        /// <summary>
        /// CheckedChanged fires for both the radio being checked and the one being unchecked, so
        /// switching draw mode runs UpdateUI twice.
        /// </summary>
        private void radioButtonDrawPrize_CheckedChanged(object sender, System.EventArgs e) {
            UpdateUI();
        }
        
        private void radioButtonDrawTeam_CheckedChanged(object sender, System.EventArgs e) {
            UpdateUI();
        }

        private void radioButtonDrawBonusPoints_CheckedChanged(object sender, EventArgs e) {
            UpdateUI();
        }

        /// <summary>
        /// Keeps enabled states consistent with the chosen draw mode and participant option.
        /// </summary>
        private void UpdateUI() {
            try {
                // Prize setup is only available while the wheel draws prizes.
                buttonSetupPrizes.Enabled = radioButtonDrawPrize.Checked;
                // Without _qxl the point fields stay as SettingsForm_Load left them.
                if (this._qxl) {
                    // The point values can be edited only in bonus-points mode.
                    numericUpDownPositivePoints.Enabled = radioButtonDrawBonusPoints.Checked;
                    numericUpDownNegativePoints.Enabled = radioButtonDrawBonusPoints.Checked;
                    numericUpDownKapowPoints.Enabled = radioButtonDrawBonusPoints.Checked;
                }
                // The segment counts are editable only in bonus-points mode, whatever the licence
                // flag.
                numericUpDownPositiveSegments.Enabled = radioButtonDrawBonusPoints.Checked;
                numericUpDownNegativeSegments.Enabled = radioButtonDrawBonusPoints.Checked;
                numericUpDownKapowSegments.Enabled = radioButtonDrawBonusPoints.Checked;

                // These team-only controls are disabled as containers, which also disables their
                // children whatever their own Enabled values are.
                groupBoxPrize.Enabled = radioButtonDrawTeam.Checked;
                groupBoxShow.Enabled = radioButtonDrawTeam.Checked;
                comboBoxSlots.Enabled = radioButtonDrawTeam.Checked;
                // Team draw and stop-wheel selection exclude each other. Whichever is checked
                // disables the other.
                radioButtonDrawTeam.Enabled = !radioStopWheel.Checked;
                // If both were checked at load, both radios end up disabled.
                radioStopWheel.Enabled = !radioButtonDrawTeam.Checked;

                // Inside groupBoxPrize this only takes effect while team draw enables the group.
                buttonSetupTeamPrizes.Enabled = checkBoxShowPrize.Checked;

                // Rebuilding here keeps the current slot choice, as the list depends only on X.
                int selectedSlot = comboBoxSlots.SelectedIndex;
                // LoadSlots always selects the last option, so the index saved above is put back
                // afterwards.
                LoadSlots();
                // The bounds check keeps an index that is now too large, or -1, from throwing.
                if (selectedSlot >= 0 && selectedSlot < comboBoxSlots.Items.Count)
                    comboBoxSlots.SelectedIndex = selectedSlot;
            }
            catch (Exception ex) {
                // This is the same reporting path as the click handlers, so an error while the UI
                // updates never escapes the form.
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        /// <summary>
        /// The dialog starts in My Pictures, or in the folder of the last image picked in this
        /// form. Image.FromFile keeps the file open while the image lives. An unreadable file
        /// throws to the caller's catch, leaving the picture unchanged.
        /// </summary>
        private void BrowseForImage(PictureBox pictureBox) {
            OpenFileDialog selectImageDialog = new OpenFileDialog();
            // The file-type filter comes from the host's utilities, so the formats offered depend
            // on the sink.
            selectImageDialog.Filter = _sink.Utils.ImageFileFilter;
            selectImageDialog.InitialDirectory = System.Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            if (_browseFolder != null)
                selectImageDialog.InitialDirectory = _browseFolder;
            // Cancelling the dialog leaves both the picture and _browseFolder as they were.
            if ((selectImageDialog.ShowDialog() == DialogResult.OK)) {
                pictureBox.Image = System.Drawing.Image.FromFile(selectImageDialog.FileName);
                // This is updated only after a successful load, so a failed file does not move the
                // start folder.
                _browseFolder = System.IO.Path.GetDirectoryName(selectImageDialog.FileName);
            }
        }
        
        private void buttonBrowseWheelImage_Click(object sender, System.EventArgs e) {
            try {
                BrowseForImage(pictureBoxWheelImage);
                // The same as the background browse handler, except that it works on the wheel
                // image and its Reset button.
                buttonResetWheelImage.Enabled = true;
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        private void buttonResetBackground_Click(object sender, System.EventArgs e) {
            try {
                // Only the reference is dropped. buttonOK_Click then copies null into the
                // background setting.
                pictureBoxBackground.Image = null;
                buttonResetBackground.Enabled = false;
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }
        
        private void buttonResetWheelImage_Click(object sender, System.EventArgs e) {
            try {
                // Pressing OK after this leaves the settings without a wheel image.
                pictureBoxWheelImage.Image = null;
                buttonResetWheelImage.Enabled = false;
            }
            catch (Exception ex) {
                _sink.Utils.ReportException(ex, _plugin);
            }
        }

        private void radioTopXPlays_CheckedChanged(object sender, EventArgs e) {
            // The slot count is shown only for the top-X selection. Its Enabled state is still
            // controlled separately by UpdateUI.
            labelNumberOfSlots.Visible = radioTopXPlays.Checked;
            comboBoxSlots.Visible = radioTopXPlays.Checked;
        }

        private void radioSelectedPlay_CheckedChanged(object sender, EventArgs e) {
            // This hides the slot controls whether the radio was checked or unchecked.
            labelNumberOfSlots.Visible = false;
            comboBoxSlots.Visible = false;
        }

        /// <summary>
        /// Offers every multiple of X up to Globals.MaxSegments. For example, with a maximum of 30
        /// and X = 4, integer division gives 7 options: 4, 8, …, 28. If X exceeds the maximum, the
        /// list stays empty and nothing is selected.
        /// </summary>
        private void LoadSlots() {
            comboBoxSlots.Items.Clear();
            int multiSelectKey = 0;

            // X is the top-X field, which has a minimum of 1.
            multiSelectKey = (int)numericTopXPlays.Value;

            // This guard prevents a division by zero if X were ever 0.
            if (multiSelectKey > 0) {
                int totalOptions = Globals.MaxSegments / multiSelectKey;

                for (int i = 1; i <= totalOptions; i++) {
                    // Text is the formatted label from the resources. Value is the count that
                    // buttonOK_Click stores and that SettingsForm_Load matches against.
                    comboBoxSlots.Items.Add( new ComboboxItem{ Text = String.Format(Properties.Resources.SlotsCombo, i * multiSelectKey), Value = i * multiSelectKey});
                }

                // Defaults to the largest multiple. SelectedIndex -1 on an empty list is accepted.
                comboBoxSlots.SelectedIndex = comboBoxSlots.Items.Count - 1;
            }
        }

        /// <summary>
        /// Unlike UpdateUI, this rebuild does not restore the previous choice, so changing X always
        /// selects the largest multiple.
        /// </summary>
        private void numericTopXPlays_ValueChanged(object sender, EventArgs e) {
            LoadSlots();
        }

        private void checkBoxFillup_CheckedChanged(object sender, EventArgs e) {
            LoadSlots();
        }



        /// <summary>
        /// Sums the three segment counts against a cap of 30. It sets the warning text when
        /// exceeded and clears it otherwise.
        /// </summary>
        private bool checkBonusTotal() {
            // This cap is a fixed number and does not come from Globals.MaxSegments, which
            // LoadSlots uses.
            int maxSegments = 30;

            // Example: 20 positive, 9 negative and 2 kapow make 31, which exceeds 30, so the
            // warning is shown and false is returned.
            if (numericUpDownKapowSegments.Value + numericUpDownNegativeSegments.Value + numericUpDownPositiveSegments.Value > maxSegments) {
                labelWarning.Text = Properties.Resources.SegmentsExceeded;
                return false;
            }
            else {
                // An empty text hides the warning once the total is back at 30 or below.
                labelWarning.Text = "";
                return true;
            }
        }

        private void numericUpDownKapowBonus_ValueChanged(object sender, EventArgs e) {
            // During ValueChanged, Text still shows the count before the change. Only a rise that
            // breaks the cap is undone, and the reverting assignment re-enters this handler with a
            // valid total, so it stops there.
            if (!checkBonusTotal() && int.Parse(numericUpDownKapowSegments.Text) < numericUpDownKapowSegments.Value)
                numericUpDownKapowSegments.Value = int.Parse(numericUpDownKapowSegments.Text);
        }

        private void numericUpDownNegativeBonus_ValueChanged(object sender, EventArgs e) {
            // Example: counts of 25, 4 and 1 total 30. Raising negative to 5 makes 31 while Text
            // still reads 4, so the value goes back to 4. The re-entered call then sees 30 and
            // stops.
            if (!checkBonusTotal() && int.Parse(numericUpDownNegativeSegments.Text) < numericUpDownNegativeSegments.Value)
                numericUpDownNegativeSegments.Value = int.Parse(numericUpDownNegativeSegments.Text);
        }

        private void numericUpDownPositiveBonus_ValueChanged(object sender, EventArgs e) {
            // Lowering a count is never undone, even when the total is still above 30.
            if (!checkBonusTotal() && int.Parse(numericUpDownPositiveSegments.Text) < numericUpDownPositiveSegments.Value)
                numericUpDownPositiveSegments.Value = int.Parse(numericUpDownPositiveSegments.Text);
        }

        private void radioStopWheel_CheckedChanged(object sender, EventArgs e) {
            // Checking or unchecking stop-the-wheel changes whether team draw can be chosen, so
            // the states are updated again.
            UpdateUI();
        }

        /// <summary>
        /// The team prize button follows this checkbox through UpdateUI.
        /// </summary>
        private void checkBoxShowPrize_CheckedChanged(object sender, EventArgs e) {
            UpdateUI();
        }
    }
}
