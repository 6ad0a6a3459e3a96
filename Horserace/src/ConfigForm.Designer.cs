namespace Horserace
{
    partial class ConfigForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.pictureBoxClose = new System.Windows.Forms.PictureBox();
            this.pictureBoxDistant = new System.Windows.Forms.PictureBox();
            this.radioButton90 = new System.Windows.Forms.RadioButton();
            this.radioButton50 = new System.Windows.Forms.RadioButton();
            this.radioButton30 = new System.Windows.Forms.RadioButton();
            this.label11 = new System.Windows.Forms.Label();
            this.numericNumHorses = new System.Windows.Forms.NumericUpDown();
            this.checkBoxMiniMap = new System.Windows.Forms.CheckBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.trackBarDistribution = new System.Windows.Forms.TrackBar();
            this.label6th = new System.Windows.Forms.Label();
            this.textBox6th = new System.Windows.Forms.TextBox();
            this.label5th = new System.Windows.Forms.Label();
            this.textBox5th = new System.Windows.Forms.TextBox();
            this.label23 = new System.Windows.Forms.Label();
            this.textBox4th = new System.Windows.Forms.TextBox();
            this.label24 = new System.Windows.Forms.Label();
            this.textBox3rd = new System.Windows.Forms.TextBox();
            this.label25 = new System.Windows.Forms.Label();
            this.textBox2nd = new System.Windows.Forms.TextBox();
            this.label26 = new System.Windows.Forms.Label();
            this.textBox1st = new System.Windows.Forms.TextBox();
            this.label27 = new System.Windows.Forms.Label();
            this.label28 = new System.Windows.Forms.Label();
            this.labelLane6 = new System.Windows.Forms.Label();
            this.textBoxTitleF = new System.Windows.Forms.TextBox();
            this.labelLane5 = new System.Windows.Forms.Label();
            this.textBoxTitleE = new System.Windows.Forms.TextBox();
            this.label31 = new System.Windows.Forms.Label();
            this.textBoxTitleD = new System.Windows.Forms.TextBox();
            this.label34 = new System.Windows.Forms.Label();
            this.textBoxTitleC = new System.Windows.Forms.TextBox();
            this.label35 = new System.Windows.Forms.Label();
            this.textBoxTitleB = new System.Windows.Forms.TextBox();
            this.label36 = new System.Windows.Forms.Label();
            this.label37 = new System.Windows.Forms.Label();
            this.label38 = new System.Windows.Forms.Label();
            this.textBoxTitleA = new System.Windows.Forms.TextBox();
            this.textBoxHeader = new System.Windows.Forms.TextBox();
            this.label39 = new System.Windows.Forms.Label();
            this.label40 = new System.Windows.Forms.Label();
            this.tabControl2 = new System.Windows.Forms.TabControl();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.buttonClearBackground = new System.Windows.Forms.Button();
            this.buttonBrowseBackground = new System.Windows.Forms.Button();
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.buttonClearBillboard4 = new System.Windows.Forms.Button();
            this.buttonBrowseBillboard4 = new System.Windows.Forms.Button();
            this.pictureBoxBillboard4 = new System.Windows.Forms.PictureBox();
            this.label4 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonClearBillboard3 = new System.Windows.Forms.Button();
            this.buttonBrowseBillboard3 = new System.Windows.Forms.Button();
            this.pictureBoxBillboard3 = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonClearBillboard2 = new System.Windows.Forms.Button();
            this.buttonBrowseBillboard2 = new System.Windows.Forms.Button();
            this.pictureBoxBillboard2 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonClearBillboard1 = new System.Windows.Forms.Button();
            this.buttonBrowseBillboard1 = new System.Windows.Forms.Button();
            this.pictureBoxBillboard1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDistant)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericNumHorses)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDistribution)).BeginInit();
            this.tabControl2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.tabPage4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard4)).BeginInit();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard3)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard2)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard1)).BeginInit();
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
            // pictureBoxClose
            // 
            resources.ApplyResources(this.pictureBoxClose, "pictureBoxClose");
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.TabStop = false;
            // 
            // pictureBoxDistant
            // 
            resources.ApplyResources(this.pictureBoxDistant, "pictureBoxDistant");
            this.pictureBoxDistant.Name = "pictureBoxDistant";
            this.pictureBoxDistant.TabStop = false;
            // 
            // radioButton90
            // 
            resources.ApplyResources(this.radioButton90, "radioButton90");
            this.radioButton90.Name = "radioButton90";
            this.radioButton90.TabStop = true;
            this.radioButton90.UseVisualStyleBackColor = true;
            // 
            // radioButton50
            // 
            resources.ApplyResources(this.radioButton50, "radioButton50");
            this.radioButton50.Name = "radioButton50";
            this.radioButton50.TabStop = true;
            this.radioButton50.UseVisualStyleBackColor = true;
            // 
            // radioButton30
            // 
            resources.ApplyResources(this.radioButton30, "radioButton30");
            this.radioButton30.Name = "radioButton30";
            this.radioButton30.TabStop = true;
            this.radioButton30.UseVisualStyleBackColor = true;
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // numericNumHorses
            // 
            resources.ApplyResources(this.numericNumHorses, "numericNumHorses");
            this.numericNumHorses.Maximum = new decimal(new int[] {
            6,
            0,
            0,
            0});
            this.numericNumHorses.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericNumHorses.Name = "numericNumHorses";
            this.numericNumHorses.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numericNumHorses.ValueChanged += new System.EventHandler(this.numericNumHorses_ValueChanged);
            // 
            // checkBoxMiniMap
            // 
            resources.ApplyResources(this.checkBoxMiniMap, "checkBoxMiniMap");
            this.checkBoxMiniMap.Name = "checkBoxMiniMap";
            this.checkBoxMiniMap.UseVisualStyleBackColor = true;
            // 
            // label19
            // 
            resources.ApplyResources(this.label19, "label19");
            this.label19.Name = "label19";
            // 
            // label20
            // 
            resources.ApplyResources(this.label20, "label20");
            this.label20.Name = "label20";
            // 
            // trackBarDistribution
            // 
            resources.ApplyResources(this.trackBarDistribution, "trackBarDistribution");
            this.trackBarDistribution.Name = "trackBarDistribution";
            this.trackBarDistribution.Value = 5;
            // 
            // label6th
            // 
            resources.ApplyResources(this.label6th, "label6th");
            this.label6th.Name = "label6th";
            // 
            // textBox6th
            // 
            resources.ApplyResources(this.textBox6th, "textBox6th");
            this.textBox6th.Name = "textBox6th";
            // 
            // label5th
            // 
            resources.ApplyResources(this.label5th, "label5th");
            this.label5th.Name = "label5th";
            // 
            // textBox5th
            // 
            resources.ApplyResources(this.textBox5th, "textBox5th");
            this.textBox5th.Name = "textBox5th";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // textBox4th
            // 
            resources.ApplyResources(this.textBox4th, "textBox4th");
            this.textBox4th.Name = "textBox4th";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // textBox3rd
            // 
            resources.ApplyResources(this.textBox3rd, "textBox3rd");
            this.textBox3rd.Name = "textBox3rd";
            // 
            // label25
            // 
            resources.ApplyResources(this.label25, "label25");
            this.label25.Name = "label25";
            // 
            // textBox2nd
            // 
            resources.ApplyResources(this.textBox2nd, "textBox2nd");
            this.textBox2nd.Name = "textBox2nd";
            // 
            // label26
            // 
            resources.ApplyResources(this.label26, "label26");
            this.label26.Name = "label26";
            // 
            // textBox1st
            // 
            resources.ApplyResources(this.textBox1st, "textBox1st");
            this.textBox1st.Name = "textBox1st";
            // 
            // label27
            // 
            resources.ApplyResources(this.label27, "label27");
            this.label27.Name = "label27";
            // 
            // label28
            // 
            resources.ApplyResources(this.label28, "label28");
            this.label28.Name = "label28";
            // 
            // labelLane6
            // 
            resources.ApplyResources(this.labelLane6, "labelLane6");
            this.labelLane6.Name = "labelLane6";
            // 
            // textBoxTitleF
            // 
            resources.ApplyResources(this.textBoxTitleF, "textBoxTitleF");
            this.textBoxTitleF.Name = "textBoxTitleF";
            // 
            // labelLane5
            // 
            resources.ApplyResources(this.labelLane5, "labelLane5");
            this.labelLane5.Name = "labelLane5";
            // 
            // textBoxTitleE
            // 
            resources.ApplyResources(this.textBoxTitleE, "textBoxTitleE");
            this.textBoxTitleE.Name = "textBoxTitleE";
            // 
            // label31
            // 
            resources.ApplyResources(this.label31, "label31");
            this.label31.Name = "label31";
            // 
            // textBoxTitleD
            // 
            resources.ApplyResources(this.textBoxTitleD, "textBoxTitleD");
            this.textBoxTitleD.Name = "textBoxTitleD";
            // 
            // label34
            // 
            resources.ApplyResources(this.label34, "label34");
            this.label34.Name = "label34";
            // 
            // textBoxTitleC
            // 
            resources.ApplyResources(this.textBoxTitleC, "textBoxTitleC");
            this.textBoxTitleC.Name = "textBoxTitleC";
            // 
            // label35
            // 
            resources.ApplyResources(this.label35, "label35");
            this.label35.Name = "label35";
            // 
            // textBoxTitleB
            // 
            resources.ApplyResources(this.textBoxTitleB, "textBoxTitleB");
            this.textBoxTitleB.Name = "textBoxTitleB";
            // 
            // label36
            // 
            resources.ApplyResources(this.label36, "label36");
            this.label36.Name = "label36";
            // 
            // label37
            // 
            resources.ApplyResources(this.label37, "label37");
            this.label37.Name = "label37";
            // 
            // label38
            // 
            resources.ApplyResources(this.label38, "label38");
            this.label38.Name = "label38";
            // 
            // textBoxTitleA
            // 
            resources.ApplyResources(this.textBoxTitleA, "textBoxTitleA");
            this.textBoxTitleA.Name = "textBoxTitleA";
            // 
            // textBoxHeader
            // 
            resources.ApplyResources(this.textBoxHeader, "textBoxHeader");
            this.textBoxHeader.Name = "textBoxHeader";
            // 
            // label39
            // 
            resources.ApplyResources(this.label39, "label39");
            this.label39.Name = "label39";
            // 
            // label40
            // 
            resources.ApplyResources(this.label40, "label40");
            this.label40.Name = "label40";
            // 
            // tabControl2
            // 
            resources.ApplyResources(this.tabControl2, "tabControl2");
            this.tabControl2.Controls.Add(this.tabPage3);
            this.tabControl2.Controls.Add(this.tabPage4);
            this.tabControl2.Name = "tabControl2";
            this.tabControl2.SelectedIndex = 0;
            // 
            // tabPage3
            // 
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Controls.Add(this.buttonClearBackground);
            this.tabPage3.Controls.Add(this.buttonBrowseBackground);
            this.tabPage3.Controls.Add(this.label40);
            this.tabPage3.Controls.Add(this.pictureBoxBackground);
            this.tabPage3.Controls.Add(this.label39);
            this.tabPage3.Controls.Add(this.pictureBoxClose);
            this.tabPage3.Controls.Add(this.textBoxHeader);
            this.tabPage3.Controls.Add(this.pictureBoxDistant);
            this.tabPage3.Controls.Add(this.textBoxTitleA);
            this.tabPage3.Controls.Add(this.radioButton90);
            this.tabPage3.Controls.Add(this.label38);
            this.tabPage3.Controls.Add(this.radioButton50);
            this.tabPage3.Controls.Add(this.label37);
            this.tabPage3.Controls.Add(this.radioButton30);
            this.tabPage3.Controls.Add(this.label36);
            this.tabPage3.Controls.Add(this.label11);
            this.tabPage3.Controls.Add(this.textBoxTitleB);
            this.tabPage3.Controls.Add(this.numericNumHorses);
            this.tabPage3.Controls.Add(this.label35);
            this.tabPage3.Controls.Add(this.checkBoxMiniMap);
            this.tabPage3.Controls.Add(this.textBoxTitleC);
            this.tabPage3.Controls.Add(this.label19);
            this.tabPage3.Controls.Add(this.label34);
            this.tabPage3.Controls.Add(this.label20);
            this.tabPage3.Controls.Add(this.textBoxTitleD);
            this.tabPage3.Controls.Add(this.trackBarDistribution);
            this.tabPage3.Controls.Add(this.label31);
            this.tabPage3.Controls.Add(this.label6th);
            this.tabPage3.Controls.Add(this.textBoxTitleE);
            this.tabPage3.Controls.Add(this.textBox6th);
            this.tabPage3.Controls.Add(this.labelLane5);
            this.tabPage3.Controls.Add(this.label5th);
            this.tabPage3.Controls.Add(this.textBoxTitleF);
            this.tabPage3.Controls.Add(this.textBox5th);
            this.tabPage3.Controls.Add(this.labelLane6);
            this.tabPage3.Controls.Add(this.label23);
            this.tabPage3.Controls.Add(this.label28);
            this.tabPage3.Controls.Add(this.textBox4th);
            this.tabPage3.Controls.Add(this.label27);
            this.tabPage3.Controls.Add(this.label24);
            this.tabPage3.Controls.Add(this.textBox1st);
            this.tabPage3.Controls.Add(this.textBox3rd);
            this.tabPage3.Controls.Add(this.label26);
            this.tabPage3.Controls.Add(this.label25);
            this.tabPage3.Controls.Add(this.textBox2nd);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // buttonClearBackground
            // 
            resources.ApplyResources(this.buttonClearBackground, "buttonClearBackground");
            this.buttonClearBackground.Name = "buttonClearBackground";
            this.buttonClearBackground.UseVisualStyleBackColor = true;
            this.buttonClearBackground.Click += new System.EventHandler(this.buttonClearBackground_Click);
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
            // tabPage4
            // 
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Controls.Add(this.groupBox4);
            this.tabPage4.Controls.Add(this.groupBox3);
            this.tabPage4.Controls.Add(this.groupBox2);
            this.tabPage4.Controls.Add(this.groupBox1);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.buttonClearBillboard4);
            this.groupBox4.Controls.Add(this.buttonBrowseBillboard4);
            this.groupBox4.Controls.Add(this.pictureBoxBillboard4);
            this.groupBox4.Controls.Add(this.label4);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // buttonClearBillboard4
            // 
            resources.ApplyResources(this.buttonClearBillboard4, "buttonClearBillboard4");
            this.buttonClearBillboard4.Name = "buttonClearBillboard4";
            this.buttonClearBillboard4.UseVisualStyleBackColor = true;
            this.buttonClearBillboard4.Click += new System.EventHandler(this.buttonClearBillboard4_Click);
            // 
            // buttonBrowseBillboard4
            // 
            resources.ApplyResources(this.buttonBrowseBillboard4, "buttonBrowseBillboard4");
            this.buttonBrowseBillboard4.Name = "buttonBrowseBillboard4";
            this.buttonBrowseBillboard4.UseVisualStyleBackColor = true;
            this.buttonBrowseBillboard4.Click += new System.EventHandler(this.buttonBrowseBillboard4_Click);
            // 
            // pictureBoxBillboard4
            // 
            resources.ApplyResources(this.pictureBoxBillboard4, "pictureBoxBillboard4");
            this.pictureBoxBillboard4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBillboard4.Name = "pictureBoxBillboard4";
            this.pictureBoxBillboard4.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.buttonClearBillboard3);
            this.groupBox3.Controls.Add(this.buttonBrowseBillboard3);
            this.groupBox3.Controls.Add(this.pictureBoxBillboard3);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // buttonClearBillboard3
            // 
            resources.ApplyResources(this.buttonClearBillboard3, "buttonClearBillboard3");
            this.buttonClearBillboard3.Name = "buttonClearBillboard3";
            this.buttonClearBillboard3.UseVisualStyleBackColor = true;
            this.buttonClearBillboard3.Click += new System.EventHandler(this.buttonClearBillboard3_Click);
            // 
            // buttonBrowseBillboard3
            // 
            resources.ApplyResources(this.buttonBrowseBillboard3, "buttonBrowseBillboard3");
            this.buttonBrowseBillboard3.Name = "buttonBrowseBillboard3";
            this.buttonBrowseBillboard3.UseVisualStyleBackColor = true;
            this.buttonBrowseBillboard3.Click += new System.EventHandler(this.buttonBrowseBillboard3_Click);
            // 
            // pictureBoxBillboard3
            // 
            resources.ApplyResources(this.pictureBoxBillboard3, "pictureBoxBillboard3");
            this.pictureBoxBillboard3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBillboard3.Name = "pictureBoxBillboard3";
            this.pictureBoxBillboard3.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.buttonClearBillboard2);
            this.groupBox2.Controls.Add(this.buttonBrowseBillboard2);
            this.groupBox2.Controls.Add(this.pictureBoxBillboard2);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // buttonClearBillboard2
            // 
            resources.ApplyResources(this.buttonClearBillboard2, "buttonClearBillboard2");
            this.buttonClearBillboard2.Name = "buttonClearBillboard2";
            this.buttonClearBillboard2.UseVisualStyleBackColor = true;
            this.buttonClearBillboard2.Click += new System.EventHandler(this.buttonClearBillboard2_Click);
            // 
            // buttonBrowseBillboard2
            // 
            resources.ApplyResources(this.buttonBrowseBillboard2, "buttonBrowseBillboard2");
            this.buttonBrowseBillboard2.Name = "buttonBrowseBillboard2";
            this.buttonBrowseBillboard2.UseVisualStyleBackColor = true;
            this.buttonBrowseBillboard2.Click += new System.EventHandler(this.buttonBrowseBillboard2_Click);
            // 
            // pictureBoxBillboard2
            // 
            resources.ApplyResources(this.pictureBoxBillboard2, "pictureBoxBillboard2");
            this.pictureBoxBillboard2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBillboard2.Name = "pictureBoxBillboard2";
            this.pictureBoxBillboard2.TabStop = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonClearBillboard1);
            this.groupBox1.Controls.Add(this.buttonBrowseBillboard1);
            this.groupBox1.Controls.Add(this.pictureBoxBillboard1);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonClearBillboard1
            // 
            resources.ApplyResources(this.buttonClearBillboard1, "buttonClearBillboard1");
            this.buttonClearBillboard1.Name = "buttonClearBillboard1";
            this.buttonClearBillboard1.UseVisualStyleBackColor = true;
            this.buttonClearBillboard1.Click += new System.EventHandler(this.buttonClearBillboard1_Click);
            // 
            // buttonBrowseBillboard1
            // 
            resources.ApplyResources(this.buttonBrowseBillboard1, "buttonBrowseBillboard1");
            this.buttonBrowseBillboard1.Name = "buttonBrowseBillboard1";
            this.buttonBrowseBillboard1.UseVisualStyleBackColor = true;
            this.buttonBrowseBillboard1.Click += new System.EventHandler(this.buttonBrowseBillboard1_Click);
            // 
            // pictureBoxBillboard1
            // 
            resources.ApplyResources(this.pictureBoxBillboard1, "pictureBoxBillboard1");
            this.pictureBoxBillboard1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBillboard1.Name = "pictureBoxBillboard1";
            this.pictureBoxBillboard1.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // ConfigForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.tabControl2);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxDistant)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericNumHorses)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDistribution)).EndInit();
            this.tabControl2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard4)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard3)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBillboard1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.PictureBox pictureBoxClose;
        private System.Windows.Forms.PictureBox pictureBoxDistant;
        private System.Windows.Forms.RadioButton radioButton90;
        private System.Windows.Forms.RadioButton radioButton50;
        private System.Windows.Forms.RadioButton radioButton30;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numericNumHorses;
        private System.Windows.Forms.CheckBox checkBoxMiniMap;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TrackBar trackBarDistribution;
        private System.Windows.Forms.Label label6th;
        private System.Windows.Forms.TextBox textBox6th;
        private System.Windows.Forms.Label label5th;
        private System.Windows.Forms.TextBox textBox5th;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox textBox4th;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox textBox3rd;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox textBox2nd;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.TextBox textBox1st;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label labelLane6;
        private System.Windows.Forms.TextBox textBoxTitleF;
        private System.Windows.Forms.Label labelLane5;
        private System.Windows.Forms.TextBox textBoxTitleE;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox textBoxTitleD;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.TextBox textBoxTitleC;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox textBoxTitleB;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.TextBox textBoxTitleA;
        private System.Windows.Forms.TextBox textBoxHeader;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button buttonClearBillboard4;
        private System.Windows.Forms.Button buttonBrowseBillboard4;
        private System.Windows.Forms.PictureBox pictureBoxBillboard4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button buttonClearBillboard3;
        private System.Windows.Forms.Button buttonBrowseBillboard3;
        private System.Windows.Forms.PictureBox pictureBoxBillboard3;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonClearBillboard2;
        private System.Windows.Forms.Button buttonBrowseBillboard2;
        private System.Windows.Forms.PictureBox pictureBoxBillboard2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonClearBillboard1;
        private System.Windows.Forms.Button buttonBrowseBillboard1;
        private System.Windows.Forms.PictureBox pictureBoxBillboard1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button buttonClearBackground;
        private System.Windows.Forms.Button buttonBrowseBackground;
        private System.Windows.Forms.PictureBox pictureBoxBackground;
    }
}
