namespace CupsAndBalls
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.buttonMusicDuringGamePlay = new System.Windows.Forms.Button();
            this.buttonRemoveMusic = new System.Windows.Forms.Button();
            this.buttonBrowseMusic = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonBrowseTableTexture = new System.Windows.Forms.Button();
            this.buttonRemoveTableTexture = new System.Windows.Forms.Button();
            this.pictureBoxTableTexture = new System.Windows.Forms.PictureBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonRemoveLogo = new System.Windows.Forms.Button();
            this.buttonBrowseLogo = new System.Windows.Forms.Button();
            this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.buttonRemoveBackground = new System.Windows.Forms.Button();
            this.buttonBrowseBackground = new System.Windows.Forms.Button();
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.labelWarning = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.textBoxPrize4 = new System.Windows.Forms.TextBox();
            this.textBoxPrize3 = new System.Windows.Forms.TextBox();
            this.textBoxPrize2 = new System.Windows.Forms.TextBox();
            this.numericUpDownPoints4 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPoints3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPoints2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPoints1 = new System.Windows.Forms.NumericUpDown();
            this.checkBoxActive4 = new System.Windows.Forms.CheckBox();
            this.checkBoxActive3 = new System.Windows.Forms.CheckBox();
            this.checkBoxActive2 = new System.Windows.Forms.CheckBox();
            this.comboBoxPrizeType4 = new System.Windows.Forms.ComboBox();
            this.comboBoxPrizeType3 = new System.Windows.Forms.ComboBox();
            this.comboBoxPrizeType2 = new System.Windows.Forms.ComboBox();
            this.buttonBrowse2 = new System.Windows.Forms.Button();
            this.buttonBrowse3 = new System.Windows.Forms.Button();
            this.buttonBrowse4 = new System.Windows.Forms.Button();
            this.label14 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.buttonClear2 = new System.Windows.Forms.Button();
            this.buttonClear3 = new System.Windows.Forms.Button();
            this.buttonClear4 = new System.Windows.Forms.Button();
            this.numericUpDownDuration1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDuration2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDuration3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownDuration4 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCups1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCups2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCups3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownCups4 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSpeed1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSpeed2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSpeed3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSpeed4 = new System.Windows.Forms.NumericUpDown();
            this.comboBoxPrizeType1 = new System.Windows.Forms.ComboBox();
            this.checkBoxActive1 = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.buttonClear1 = new System.Windows.Forms.Button();
            this.buttonBrowse1 = new System.Windows.Forms.Button();
            this.numericUpDownPointsLost1 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPointsLost2 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPointsLost3 = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownPointsLost4 = new System.Windows.Forms.NumericUpDown();
            this.textBoxPrize1 = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.label22 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label24 = new System.Windows.Forms.Label();
            this.groupBoxParticipants = new System.Windows.Forms.GroupBox();
            this.numericTopXPlays = new System.Windows.Forms.NumericUpDown();
            this.radioAllPlay = new System.Windows.Forms.RadioButton();
            this.radioSelectedPlay = new System.Windows.Forms.RadioButton();
            this.radioTopXPlays = new System.Windows.Forms.RadioButton();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.groupBox1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTableTexture)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost4)).BeginInit();
            this.groupBoxParticipants.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTopXPlays)).BeginInit();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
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
            this.groupBox1.Controls.Add(this.groupBox4);
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.groupBox5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            this.groupBox1.Enter += new System.EventHandler(this.groupBox1_Enter);
            // 
            // groupBox4
            // 
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Controls.Add(this.buttonMusicDuringGamePlay);
            this.groupBox4.Controls.Add(this.buttonRemoveMusic);
            this.groupBox4.Controls.Add(this.buttonBrowseMusic);
            this.groupBox4.Controls.Add(this.label10);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.TabStop = false;
            // 
            // buttonMusicDuringGamePlay
            // 
            resources.ApplyResources(this.buttonMusicDuringGamePlay, "buttonMusicDuringGamePlay");
            this.buttonMusicDuringGamePlay.Name = "buttonMusicDuringGamePlay";
            this.buttonMusicDuringGamePlay.UseVisualStyleBackColor = true;
            this.buttonMusicDuringGamePlay.Click += new System.EventHandler(this.buttonClockTickingPlay_Click);
            // 
            // buttonRemoveMusic
            // 
            resources.ApplyResources(this.buttonRemoveMusic, "buttonRemoveMusic");
            this.buttonRemoveMusic.Name = "buttonRemoveMusic";
            this.buttonRemoveMusic.UseVisualStyleBackColor = true;
            this.buttonRemoveMusic.Click += new System.EventHandler(this.buttonRemoveMusic_Click);
            // 
            // buttonBrowseMusic
            // 
            resources.ApplyResources(this.buttonBrowseMusic, "buttonBrowseMusic");
            this.buttonBrowseMusic.Name = "buttonBrowseMusic";
            this.buttonBrowseMusic.UseVisualStyleBackColor = true;
            this.buttonBrowseMusic.Click += new System.EventHandler(this.buttonBrowseMusic_Click);
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.buttonBrowseTableTexture);
            this.groupBox3.Controls.Add(this.buttonRemoveTableTexture);
            this.groupBox3.Controls.Add(this.pictureBoxTableTexture);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // buttonBrowseTableTexture
            // 
            resources.ApplyResources(this.buttonBrowseTableTexture, "buttonBrowseTableTexture");
            this.buttonBrowseTableTexture.Name = "buttonBrowseTableTexture";
            this.buttonBrowseTableTexture.UseVisualStyleBackColor = true;
            this.buttonBrowseTableTexture.Click += new System.EventHandler(this.buttonBrowseTableTexture_Click);
            // 
            // buttonRemoveTableTexture
            // 
            resources.ApplyResources(this.buttonRemoveTableTexture, "buttonRemoveTableTexture");
            this.buttonRemoveTableTexture.Name = "buttonRemoveTableTexture";
            this.buttonRemoveTableTexture.UseVisualStyleBackColor = true;
            this.buttonRemoveTableTexture.Click += new System.EventHandler(this.buttonRemoveTableTexture_Click);
            // 
            // pictureBoxTableTexture
            // 
            resources.ApplyResources(this.pictureBoxTableTexture, "pictureBoxTableTexture");
            this.pictureBoxTableTexture.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxTableTexture.Name = "pictureBoxTableTexture";
            this.pictureBoxTableTexture.TabStop = false;
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.buttonRemoveLogo);
            this.groupBox2.Controls.Add(this.buttonBrowseLogo);
            this.groupBox2.Controls.Add(this.pictureBoxLogo);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // buttonRemoveLogo
            // 
            resources.ApplyResources(this.buttonRemoveLogo, "buttonRemoveLogo");
            this.buttonRemoveLogo.Name = "buttonRemoveLogo";
            this.buttonRemoveLogo.UseVisualStyleBackColor = true;
            this.buttonRemoveLogo.Click += new System.EventHandler(this.buttonRemoveLogo_Click);
            // 
            // buttonBrowseLogo
            // 
            resources.ApplyResources(this.buttonBrowseLogo, "buttonBrowseLogo");
            this.buttonBrowseLogo.Name = "buttonBrowseLogo";
            this.buttonBrowseLogo.UseVisualStyleBackColor = true;
            this.buttonBrowseLogo.Click += new System.EventHandler(this.buttonBrowseLogo_Click);
            // 
            // pictureBoxLogo
            // 
            resources.ApplyResources(this.pictureBoxLogo, "pictureBoxLogo");
            this.pictureBoxLogo.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxLogo.Name = "pictureBoxLogo";
            this.pictureBoxLogo.TabStop = false;
            // 
            // groupBox5
            // 
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Controls.Add(this.buttonRemoveBackground);
            this.groupBox5.Controls.Add(this.buttonBrowseBackground);
            this.groupBox5.Controls.Add(this.pictureBoxBackground);
            this.groupBox5.Controls.Add(this.label5);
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
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // tabControl1
            // 
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Controls.Add(this.labelWarning);
            this.tabPage1.Controls.Add(this.panel1);
            this.tabPage1.Controls.Add(this.groupBoxParticipants);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click_1);
            // 
            // labelWarning
            // 
            resources.ApplyResources(this.labelWarning, "labelWarning");
            this.labelWarning.ForeColor = System.Drawing.Color.Red;
            this.labelWarning.Name = "labelWarning";
            // 
            // panel1
            // 
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label12);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.tableLayoutPanel1);
            this.panel1.Controls.Add(this.label21);
            this.panel1.Controls.Add(this.label22);
            this.panel1.Controls.Add(this.label23);
            this.panel1.Controls.Add(this.label24);
            this.panel1.Name = "panel1";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            this.label4.Tag = "Prizename";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.label3.Tag = "Pointslost";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.Name = "label17";
            this.label17.Tag = "Image";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.Name = "label16";
            this.label16.Tag = "Points";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.textBoxPrize4, 8, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPrize3, 8, 2);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPrize2, 8, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPoints4, 6, 3);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPoints3, 6, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPoints2, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPoints1, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxActive4, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxActive3, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxActive2, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxPrizeType4, 5, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxPrizeType3, 5, 2);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxPrizeType2, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonBrowse2, 10, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonBrowse3, 10, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonBrowse4, 10, 3);
            this.tableLayoutPanel1.Controls.Add(this.label14, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.label18, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.label19, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label20, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox2, 9, 1);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox3, 9, 2);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox4, 9, 3);
            this.tableLayoutPanel1.Controls.Add(this.buttonClear2, 11, 1);
            this.tableLayoutPanel1.Controls.Add(this.buttonClear3, 11, 2);
            this.tableLayoutPanel1.Controls.Add(this.buttonClear4, 11, 3);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownDuration1, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownDuration2, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownDuration3, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownDuration4, 3, 3);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownCups1, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownCups2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownCups3, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownCups4, 2, 3);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownSpeed1, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownSpeed2, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownSpeed3, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownSpeed4, 4, 3);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxPrizeType1, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxActive1, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.pictureBox1, 9, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonClear1, 11, 0);
            this.tableLayoutPanel1.Controls.Add(this.buttonBrowse1, 10, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPointsLost1, 7, 0);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPointsLost2, 7, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPointsLost3, 7, 2);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownPointsLost4, 7, 3);
            this.tableLayoutPanel1.Controls.Add(this.textBoxPrize1, 8, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.Paint += new System.Windows.Forms.PaintEventHandler(this.tableLayoutPanel1_Paint);
            // 
            // textBoxPrize4
            // 
            resources.ApplyResources(this.textBoxPrize4, "textBoxPrize4");
            this.textBoxPrize4.Name = "textBoxPrize4";
            this.textBoxPrize4.TextChanged += new System.EventHandler(this.textBoxPrize4_TextChanged);
            // 
            // textBoxPrize3
            // 
            resources.ApplyResources(this.textBoxPrize3, "textBoxPrize3");
            this.textBoxPrize3.Name = "textBoxPrize3";
            this.textBoxPrize3.TextChanged += new System.EventHandler(this.textBoxPrize3_TextChanged);
            // 
            // textBoxPrize2
            // 
            resources.ApplyResources(this.textBoxPrize2, "textBoxPrize2");
            this.textBoxPrize2.Name = "textBoxPrize2";
            this.textBoxPrize2.TextChanged += new System.EventHandler(this.textBoxPrize2_TextChanged);
            // 
            // numericUpDownPoints4
            // 
            resources.ApplyResources(this.numericUpDownPoints4, "numericUpDownPoints4");
            this.numericUpDownPoints4.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPoints4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPoints4.Name = "numericUpDownPoints4";
            this.numericUpDownPoints4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownPoints3
            // 
            resources.ApplyResources(this.numericUpDownPoints3, "numericUpDownPoints3");
            this.numericUpDownPoints3.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPoints3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPoints3.Name = "numericUpDownPoints3";
            this.numericUpDownPoints3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownPoints2
            // 
            resources.ApplyResources(this.numericUpDownPoints2, "numericUpDownPoints2");
            this.numericUpDownPoints2.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPoints2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPoints2.Name = "numericUpDownPoints2";
            this.numericUpDownPoints2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownPoints1
            // 
            resources.ApplyResources(this.numericUpDownPoints1, "numericUpDownPoints1");
            this.numericUpDownPoints1.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPoints1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPoints1.Name = "numericUpDownPoints1";
            this.numericUpDownPoints1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // checkBoxActive4
            // 
            resources.ApplyResources(this.checkBoxActive4, "checkBoxActive4");
            this.checkBoxActive4.Name = "checkBoxActive4";
            this.checkBoxActive4.UseVisualStyleBackColor = true;
            this.checkBoxActive4.CheckedChanged += new System.EventHandler(this.checkBoxActive4_CheckedChanged);
            // 
            // checkBoxActive3
            // 
            resources.ApplyResources(this.checkBoxActive3, "checkBoxActive3");
            this.checkBoxActive3.Name = "checkBoxActive3";
            this.checkBoxActive3.UseVisualStyleBackColor = true;
            this.checkBoxActive3.CheckedChanged += new System.EventHandler(this.checkBoxActive3_CheckedChanged);
            // 
            // checkBoxActive2
            // 
            resources.ApplyResources(this.checkBoxActive2, "checkBoxActive2");
            this.checkBoxActive2.Name = "checkBoxActive2";
            this.checkBoxActive2.UseVisualStyleBackColor = true;
            this.checkBoxActive2.CheckedChanged += new System.EventHandler(this.checkBoxActive2_CheckedChanged);
            // 
            // comboBoxPrizeType4
            // 
            resources.ApplyResources(this.comboBoxPrizeType4, "comboBoxPrizeType4");
            this.comboBoxPrizeType4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrizeType4.FormattingEnabled = true;
            this.comboBoxPrizeType4.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrizeType4.Items"),
            resources.GetString("comboBoxPrizeType4.Items1")});
            this.comboBoxPrizeType4.Name = "comboBoxPrizeType4";
            this.comboBoxPrizeType4.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrizeType4_SelectedIndexChanged);
            // 
            // comboBoxPrizeType3
            // 
            resources.ApplyResources(this.comboBoxPrizeType3, "comboBoxPrizeType3");
            this.comboBoxPrizeType3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrizeType3.FormattingEnabled = true;
            this.comboBoxPrizeType3.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrizeType3.Items"),
            resources.GetString("comboBoxPrizeType3.Items1")});
            this.comboBoxPrizeType3.Name = "comboBoxPrizeType3";
            this.comboBoxPrizeType3.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrizeType3_SelectedIndexChanged);
            // 
            // comboBoxPrizeType2
            // 
            resources.ApplyResources(this.comboBoxPrizeType2, "comboBoxPrizeType2");
            this.comboBoxPrizeType2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrizeType2.FormattingEnabled = true;
            this.comboBoxPrizeType2.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrizeType2.Items"),
            resources.GetString("comboBoxPrizeType2.Items1")});
            this.comboBoxPrizeType2.Name = "comboBoxPrizeType2";
            this.comboBoxPrizeType2.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrizeType2_SelectedIndexChanged);
            // 
            // buttonBrowse2
            // 
            resources.ApplyResources(this.buttonBrowse2, "buttonBrowse2");
            this.buttonBrowse2.Name = "buttonBrowse2";
            this.buttonBrowse2.UseVisualStyleBackColor = true;
            this.buttonBrowse2.Click += new System.EventHandler(this.buttonBrowse2_Click);
            // 
            // buttonBrowse3
            // 
            resources.ApplyResources(this.buttonBrowse3, "buttonBrowse3");
            this.buttonBrowse3.Name = "buttonBrowse3";
            this.buttonBrowse3.UseVisualStyleBackColor = true;
            this.buttonBrowse3.Click += new System.EventHandler(this.buttonBrowse3_Click);
            // 
            // buttonBrowse4
            // 
            resources.ApplyResources(this.buttonBrowse4, "buttonBrowse4");
            this.buttonBrowse4.Name = "buttonBrowse4";
            this.buttonBrowse4.UseVisualStyleBackColor = true;
            this.buttonBrowse4.Click += new System.EventHandler(this.buttonBrowse4_Click);
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label18
            // 
            resources.ApplyResources(this.label18, "label18");
            this.label18.Name = "label18";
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
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // buttonClear2
            // 
            resources.ApplyResources(this.buttonClear2, "buttonClear2");
            this.buttonClear2.Name = "buttonClear2";
            this.buttonClear2.UseVisualStyleBackColor = true;
            this.buttonClear2.Click += new System.EventHandler(this.buttonClear2_Click);
            // 
            // buttonClear3
            // 
            resources.ApplyResources(this.buttonClear3, "buttonClear3");
            this.buttonClear3.Name = "buttonClear3";
            this.buttonClear3.UseVisualStyleBackColor = true;
            this.buttonClear3.Click += new System.EventHandler(this.buttonClear3_Click);
            // 
            // buttonClear4
            // 
            resources.ApplyResources(this.buttonClear4, "buttonClear4");
            this.buttonClear4.Name = "buttonClear4";
            this.buttonClear4.UseVisualStyleBackColor = true;
            this.buttonClear4.Click += new System.EventHandler(this.buttonClear4_Click);
            // 
            // numericUpDownDuration1
            // 
            resources.ApplyResources(this.numericUpDownDuration1, "numericUpDownDuration1");
            this.numericUpDownDuration1.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDownDuration1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDuration1.Name = "numericUpDownDuration1";
            this.numericUpDownDuration1.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // numericUpDownDuration2
            // 
            resources.ApplyResources(this.numericUpDownDuration2, "numericUpDownDuration2");
            this.numericUpDownDuration2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDuration2.Name = "numericUpDownDuration2";
            this.numericUpDownDuration2.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // numericUpDownDuration3
            // 
            resources.ApplyResources(this.numericUpDownDuration3, "numericUpDownDuration3");
            this.numericUpDownDuration3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDuration3.Name = "numericUpDownDuration3";
            this.numericUpDownDuration3.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // numericUpDownDuration4
            // 
            resources.ApplyResources(this.numericUpDownDuration4, "numericUpDownDuration4");
            this.numericUpDownDuration4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownDuration4.Name = "numericUpDownDuration4";
            this.numericUpDownDuration4.Value = new decimal(new int[] { 8, 0, 0, 0 });
            // 
            // numericUpDownCups1
            // 
            resources.ApplyResources(this.numericUpDownCups1, "numericUpDownCups1");
            this.numericUpDownCups1.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownCups1.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numericUpDownCups1.Name = "numericUpDownCups1";
            this.numericUpDownCups1.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // numericUpDownCups2
            // 
            resources.ApplyResources(this.numericUpDownCups2, "numericUpDownCups2");
            this.numericUpDownCups2.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownCups2.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numericUpDownCups2.Name = "numericUpDownCups2";
            this.numericUpDownCups2.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // numericUpDownCups3
            // 
            resources.ApplyResources(this.numericUpDownCups3, "numericUpDownCups3");
            this.numericUpDownCups3.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownCups3.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numericUpDownCups3.Name = "numericUpDownCups3";
            this.numericUpDownCups3.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // numericUpDownCups4
            // 
            resources.ApplyResources(this.numericUpDownCups4, "numericUpDownCups4");
            this.numericUpDownCups4.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            this.numericUpDownCups4.Minimum = new decimal(new int[] { 3, 0, 0, 0 });
            this.numericUpDownCups4.Name = "numericUpDownCups4";
            this.numericUpDownCups4.Value = new decimal(new int[] { 3, 0, 0, 0 });
            // 
            // numericUpDownSpeed1
            // 
            resources.ApplyResources(this.numericUpDownSpeed1, "numericUpDownSpeed1");
            this.numericUpDownSpeed1.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDownSpeed1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownSpeed1.Name = "numericUpDownSpeed1";
            this.numericUpDownSpeed1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownSpeed2
            // 
            resources.ApplyResources(this.numericUpDownSpeed2, "numericUpDownSpeed2");
            this.numericUpDownSpeed2.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDownSpeed2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownSpeed2.Name = "numericUpDownSpeed2";
            this.numericUpDownSpeed2.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // 
            // numericUpDownSpeed3
            // 
            resources.ApplyResources(this.numericUpDownSpeed3, "numericUpDownSpeed3");
            this.numericUpDownSpeed3.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDownSpeed3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownSpeed3.Name = "numericUpDownSpeed3";
            this.numericUpDownSpeed3.Value = new decimal(new int[] { 7, 0, 0, 0 });
            // 
            // numericUpDownSpeed4
            // 
            resources.ApplyResources(this.numericUpDownSpeed4, "numericUpDownSpeed4");
            this.numericUpDownSpeed4.Maximum = new decimal(new int[] { 10, 0, 0, 0 });
            this.numericUpDownSpeed4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownSpeed4.Name = "numericUpDownSpeed4";
            this.numericUpDownSpeed4.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // comboBoxPrizeType1
            // 
            resources.ApplyResources(this.comboBoxPrizeType1, "comboBoxPrizeType1");
            this.comboBoxPrizeType1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrizeType1.FormattingEnabled = true;
            this.comboBoxPrizeType1.Items.AddRange(new object[] {
            resources.GetString("comboBoxPrizeType1.Items"),
            resources.GetString("comboBoxPrizeType1.Items1")});
            this.comboBoxPrizeType1.Name = "comboBoxPrizeType1";
            this.comboBoxPrizeType1.SelectedIndexChanged += new System.EventHandler(this.comboBoxPrizeType1_SelectedIndexChanged);
            // 
            // checkBoxActive1
            // 
            resources.ApplyResources(this.checkBoxActive1, "checkBoxActive1");
            this.checkBoxActive1.Name = "checkBoxActive1";
            this.checkBoxActive1.UseVisualStyleBackColor = true;
            this.checkBoxActive1.CheckedChanged += new System.EventHandler(this.checkBoxActive1_CheckedChanged);
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // buttonClear1
            // 
            resources.ApplyResources(this.buttonClear1, "buttonClear1");
            this.buttonClear1.Name = "buttonClear1";
            this.buttonClear1.UseVisualStyleBackColor = true;
            this.buttonClear1.Click += new System.EventHandler(this.buttonClear1_Click);
            // 
            // buttonBrowse1
            // 
            resources.ApplyResources(this.buttonBrowse1, "buttonBrowse1");
            this.buttonBrowse1.Name = "buttonBrowse1";
            this.buttonBrowse1.UseVisualStyleBackColor = true;
            this.buttonBrowse1.Click += new System.EventHandler(this.buttonBrowse1_Click);
            // 
            // numericUpDownPointsLost1
            // 
            resources.ApplyResources(this.numericUpDownPointsLost1, "numericUpDownPointsLost1");
            this.numericUpDownPointsLost1.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPointsLost1.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPointsLost1.Name = "numericUpDownPointsLost1";
            this.numericUpDownPointsLost1.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownPointsLost2
            // 
            resources.ApplyResources(this.numericUpDownPointsLost2, "numericUpDownPointsLost2");
            this.numericUpDownPointsLost2.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPointsLost2.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPointsLost2.Name = "numericUpDownPointsLost2";
            this.numericUpDownPointsLost2.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownPointsLost3
            // 
            resources.ApplyResources(this.numericUpDownPointsLost3, "numericUpDownPointsLost3");
            this.numericUpDownPointsLost3.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPointsLost3.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPointsLost3.Name = "numericUpDownPointsLost3";
            this.numericUpDownPointsLost3.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numericUpDownPointsLost4
            // 
            resources.ApplyResources(this.numericUpDownPointsLost4, "numericUpDownPointsLost4");
            this.numericUpDownPointsLost4.Maximum = new decimal(new int[] { 100000, 0, 0, 0 });
            this.numericUpDownPointsLost4.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericUpDownPointsLost4.Name = "numericUpDownPointsLost4";
            this.numericUpDownPointsLost4.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // textBoxPrize1
            // 
            resources.ApplyResources(this.textBoxPrize1, "textBoxPrize1");
            this.textBoxPrize1.Name = "textBoxPrize1";
            this.textBoxPrize1.TextChanged += new System.EventHandler(this.textBoxPrize1_TextChanged);
            // 
            // label21
            // 
            resources.ApplyResources(this.label21, "label21");
            this.label21.Name = "label21";
            // 
            // label22
            // 
            resources.ApplyResources(this.label22, "label22");
            this.label22.Name = "label22";
            // 
            // label23
            // 
            resources.ApplyResources(this.label23, "label23");
            this.label23.Name = "label23";
            // 
            // label24
            // 
            resources.ApplyResources(this.label24, "label24");
            this.label24.Name = "label24";
            // 
            // groupBoxParticipants
            // 
            resources.ApplyResources(this.groupBoxParticipants, "groupBoxParticipants");
            this.groupBoxParticipants.Controls.Add(this.numericTopXPlays);
            this.groupBoxParticipants.Controls.Add(this.radioAllPlay);
            this.groupBoxParticipants.Controls.Add(this.radioSelectedPlay);
            this.groupBoxParticipants.Controls.Add(this.radioTopXPlays);
            this.groupBoxParticipants.Name = "groupBoxParticipants";
            this.groupBoxParticipants.TabStop = false;
            // 
            // numericTopXPlays
            // 
            resources.ApplyResources(this.numericTopXPlays, "numericTopXPlays");
            this.numericTopXPlays.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericTopXPlays.Name = "numericTopXPlays";
            this.numericTopXPlays.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.numericTopXPlays.ValueChanged += new System.EventHandler(this.numericTopXPlays_ValueChanged);
            // 
            // radioAllPlay
            // 
            resources.ApplyResources(this.radioAllPlay, "radioAllPlay");
            this.radioAllPlay.Name = "radioAllPlay";
            this.radioAllPlay.TabStop = true;
            this.radioAllPlay.UseVisualStyleBackColor = true;
            // 
            // radioSelectedPlay
            // 
            resources.ApplyResources(this.radioSelectedPlay, "radioSelectedPlay");
            this.radioSelectedPlay.Name = "radioSelectedPlay";
            this.radioSelectedPlay.TabStop = true;
            this.radioSelectedPlay.UseVisualStyleBackColor = true;
            // 
            // radioTopXPlays
            // 
            resources.ApplyResources(this.radioTopXPlays, "radioTopXPlays");
            this.radioTopXPlays.Name = "radioTopXPlays";
            this.radioTopXPlays.TabStop = true;
            this.radioTopXPlays.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Controls.Add(this.groupBox1);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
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
            this.groupBox1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTableTexture)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPoints1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownDuration4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownCups4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSpeed4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownPointsLost4)).EndInit();
            this.groupBoxParticipants.ResumeLayout(false);
            this.groupBoxParticipants.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericTopXPlays)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.GroupBox groupBoxParticipants;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.NumericUpDown numericUpDownPoints4;
        private System.Windows.Forms.NumericUpDown numericUpDownPoints3;
        private System.Windows.Forms.NumericUpDown numericUpDownPoints2;
        private System.Windows.Forms.NumericUpDown numericUpDownPoints1;
        private System.Windows.Forms.CheckBox checkBoxActive4;
        private System.Windows.Forms.CheckBox checkBoxActive3;
        private System.Windows.Forms.CheckBox checkBoxActive2;
        private System.Windows.Forms.ComboBox comboBoxPrizeType4;
        private System.Windows.Forms.ComboBox comboBoxPrizeType3;
        private System.Windows.Forms.ComboBox comboBoxPrizeType2;
        private System.Windows.Forms.Button buttonBrowse2;
        private System.Windows.Forms.Button buttonBrowse3;
        private System.Windows.Forms.Button buttonBrowse4;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.Button buttonClear2;
        private System.Windows.Forms.Button buttonClear3;
        private System.Windows.Forms.Button buttonClear4;
        private System.Windows.Forms.NumericUpDown numericUpDownDuration1;
        private System.Windows.Forms.NumericUpDown numericUpDownDuration2;
        private System.Windows.Forms.NumericUpDown numericUpDownDuration3;
        private System.Windows.Forms.NumericUpDown numericUpDownDuration4;
        private System.Windows.Forms.NumericUpDown numericUpDownCups1;
        private System.Windows.Forms.NumericUpDown numericUpDownCups2;
        private System.Windows.Forms.NumericUpDown numericUpDownCups3;
        private System.Windows.Forms.NumericUpDown numericUpDownCups4;
        private System.Windows.Forms.NumericUpDown numericUpDownSpeed1;
        private System.Windows.Forms.NumericUpDown numericUpDownSpeed2;
        private System.Windows.Forms.NumericUpDown numericUpDownSpeed3;
        private System.Windows.Forms.NumericUpDown numericUpDownSpeed4;
        private System.Windows.Forms.ComboBox comboBoxPrizeType1;
        private System.Windows.Forms.CheckBox checkBoxActive1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Button buttonClear1;
        private System.Windows.Forms.Button buttonBrowse1;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsLost1;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsLost2;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsLost3;
        private System.Windows.Forms.NumericUpDown numericUpDownPointsLost4;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox textBoxPrize1;
        private System.Windows.Forms.TextBox textBoxPrize4;
        private System.Windows.Forms.TextBox textBoxPrize3;
        private System.Windows.Forms.TextBox textBoxPrize2;
        private System.Windows.Forms.NumericUpDown numericTopXPlays;
        private System.Windows.Forms.RadioButton radioTopXPlays;
        private System.Windows.Forms.RadioButton radioSelectedPlay;
        private System.Windows.Forms.RadioButton radioAllPlay;
        private System.Windows.Forms.Label labelWarning;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.PictureBox pictureBoxBackground;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.PictureBox pictureBoxTableTexture;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.PictureBox pictureBoxLogo;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.Button buttonRemoveMusic;
        private System.Windows.Forms.Button buttonBrowseMusic;
        private System.Windows.Forms.Button buttonBrowseTableTexture;
        private System.Windows.Forms.Button buttonRemoveTableTexture;
        private System.Windows.Forms.Button buttonRemoveLogo;
        private System.Windows.Forms.Button buttonBrowseLogo;
        private System.Windows.Forms.Button buttonRemoveBackground;
        private System.Windows.Forms.Button buttonBrowseBackground;
        private System.Windows.Forms.Button buttonMusicDuringGamePlay;
    }
}
