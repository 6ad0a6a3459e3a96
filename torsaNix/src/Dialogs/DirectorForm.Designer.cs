namespace torsaNix.Dialogs
{
    partial class DirectorForm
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStripLabel toolStripLabel1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectorForm));
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.toolStripGeneralCommandItems = new ToolStripEx();
            this.toolStripButtonNext = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPauseCountdown = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonResumeCountdown = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEndQuestion = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonGroupChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRestartQuiz = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonShowScores = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRight = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonWrong = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRegisterAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonClose = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonFullScreen = new System.Windows.Forms.ToolStripButton();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPageQuestions = new System.Windows.Forms.TabPage();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.dataGridViewQuestions = new System.Windows.Forms.DataGridView();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.labelQuestion = new System.Windows.Forms.Label();
            this.labelNotes = new System.Windows.Forms.Label();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.pictureBox7 = new System.Windows.Forms.PictureBox();
            this.pictureBox6 = new System.Windows.Forms.PictureBox();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.labelAnswerA = new System.Windows.Forms.Label();
            this.labelAnswerB = new System.Windows.Forms.Label();
            this.labelAnswerC = new System.Windows.Forms.Label();
            this.labelAnswerD = new System.Windows.Forms.Label();
            this.labelAnswerE = new System.Windows.Forms.Label();
            this.labelAnswerF = new System.Windows.Forms.Label();
            this.labelAnswerG = new System.Windows.Forms.Label();
            this.labelAnswerH = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.toolStripQuestions = new ToolStripEx();
            this.toolStripButtonGoto = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEndQuiz = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonSplitHorizontal = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonVertical = new System.Windows.Forms.ToolStripButton();
            this.tabPageTeams = new System.Windows.Forms.TabPage();
            this.dataGridViewTeams = new System.Windows.Forms.DataGridView();
            this.toolStripTeams = new ToolStripEx();
            this.toolStripButtonRefreshTeams = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonDisableTeam = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEnableTeam = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonEditTeam = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonAddTeam = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonDeleteTeam = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonResetAllScores = new System.Windows.Forms.ToolStripButton();
            this.tabPageResponses = new System.Windows.Forms.TabPage();
            this.responseControl = new torsaNix.Controls.ResponseControl();
            this.tabPagePlugins = new System.Windows.Forms.TabPage();
            this.dataGridViewPlugins = new System.Windows.Forms.DataGridView();
            this.toolStrip1 = new ToolStripEx();
            this.toolStripButtonConfigurePlugin = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonRunPlugin = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonEndPlugin = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonResetPluginSettings = new System.Windows.Forms.ToolStripButton();
            this.tabPageMediaPlayer = new System.Windows.Forms.TabPage();
            this.mediaPlayerControl1 = new torsaNix.Controls.MediaPlayerControl();
            this.imageListForTabs = new System.Windows.Forms.ImageList(this.components);
            toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.toolStripGeneralCommandItems.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPageQuestions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewQuestions)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.toolStripQuestions.SuspendLayout();
            this.tabPageTeams.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTeams)).BeginInit();
            this.toolStripTeams.SuspendLayout();
            this.tabPageResponses.SuspendLayout();
            this.tabPagePlugins.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlugins)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.tabPageMediaPlayer.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripLabel1
            // 
            toolStripLabel1.ForeColor = System.Drawing.Color.White;
            toolStripLabel1.Name = "toolStripLabel1";
            resources.ApplyResources(toolStripLabel1, "toolStripLabel1");
            // 
            // splitContainer2
            // 
            resources.ApplyResources(this.splitContainer2, "splitContainer2");
            this.splitContainer2.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Panel1.Controls.Add(this.toolStripGeneralCommandItems);
            this.splitContainer2.Panel2.Controls.Add(this.tabControl1);
            // 
            // toolStripGeneralCommandItems
            // 
            this.toolStripGeneralCommandItems.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripGeneralCommandItems.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonNext,
            this.toolStripButtonPauseCountdown,
            this.toolStripButtonResumeCountdown,
            this.toolStripButtonEndQuestion,
            this.toolStripButtonShowChart,
            this.toolStripButtonGroupChart,
            this.toolStripButtonRestartQuiz,
            this.toolStripButtonShowScores,
            this.toolStripButtonRight,
            this.toolStripButtonWrong,
            this.toolStripButtonRegisterAll,
            this.toolStripButtonClose,
            this.toolStripSeparator1,
            this.toolStripButtonFullScreen});
            this.toolStripGeneralCommandItems.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
            resources.ApplyResources(this.toolStripGeneralCommandItems, "toolStripGeneralCommandItems");
            this.toolStripGeneralCommandItems.Name = "toolStripGeneralCommandItems";
            // 
            // toolStripButtonNext
            // 
            this.toolStripButtonNext.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonNext, "toolStripButtonNext");
            this.toolStripButtonNext.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonNext.Image = torsaNix.Properties.Resources.Next;
            this.toolStripButtonNext.Name = "toolStripButtonNext";
            this.toolStripButtonNext.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonNext.Click += new System.EventHandler(this.toolStripButtonNext_Click);
            // 
            // toolStripButtonPauseCountdown
            // 
            this.toolStripButtonPauseCountdown.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonPauseCountdown, "toolStripButtonPauseCountdown");
            this.toolStripButtonPauseCountdown.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonPauseCountdown.Image = torsaNix.Properties.Resources.Media_Pause;
            this.toolStripButtonPauseCountdown.Name = "toolStripButtonPauseCountdown";
            this.toolStripButtonPauseCountdown.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonPauseCountdown.Click += new System.EventHandler(this.toolStripButtonPauseCountdown_Click);
            // 
            // toolStripButtonResumeCountdown
            // 
            this.toolStripButtonResumeCountdown.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonResumeCountdown, "toolStripButtonResumeCountdown");
            this.toolStripButtonResumeCountdown.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonResumeCountdown.Image = torsaNix.Properties.Resources.Clock48;
            this.toolStripButtonResumeCountdown.Name = "toolStripButtonResumeCountdown";
            this.toolStripButtonResumeCountdown.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonResumeCountdown.Click += new System.EventHandler(this.toolStripButtonResumeCountdown_Click);
            // 
            // toolStripButtonEndQuestion
            // 
            this.toolStripButtonEndQuestion.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonEndQuestion, "toolStripButtonEndQuestion");
            this.toolStripButtonEndQuestion.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonEndQuestion.Image = torsaNix.Properties.Resources.Media_Stop;
            this.toolStripButtonEndQuestion.Name = "toolStripButtonEndQuestion";
            this.toolStripButtonEndQuestion.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonEndQuestion.Click += new System.EventHandler(this.toolStripButtonEndQuestion_Click);
            // 
            // toolStripButtonShowChart
            // 
            this.toolStripButtonShowChart.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonShowChart, "toolStripButtonShowChart");
            this.toolStripButtonShowChart.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonShowChart.Image = torsaNix.Properties.Resources.Bar_Chart;
            this.toolStripButtonShowChart.Name = "toolStripButtonShowChart";
            this.toolStripButtonShowChart.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonShowChart.Click += new System.EventHandler(this.toolStripButtonShowChart_Click);
            // 
            // toolStripButtonGroupChart
            // 
            this.toolStripButtonGroupChart.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonGroupChart, "toolStripButtonGroupChart");
            this.toolStripButtonGroupChart.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonGroupChart.Image = torsaNix.Properties.Resources.Bar_Chart;
            this.toolStripButtonGroupChart.Name = "toolStripButtonGroupChart";
            this.toolStripButtonGroupChart.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonGroupChart.Click += new System.EventHandler(this.toolStripButtonGroupChart_Click);
            // 
            // toolStripButtonRestartQuiz
            // 
            this.toolStripButtonRestartQuiz.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonRestartQuiz, "toolStripButtonRestartQuiz");
            this.toolStripButtonRestartQuiz.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonRestartQuiz.Image = torsaNix.Properties.Resources.Command_Restart;
            this.toolStripButtonRestartQuiz.Name = "toolStripButtonRestartQuiz";
            this.toolStripButtonRestartQuiz.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonRestartQuiz.Click += new System.EventHandler(this.toolStripButtonRestartQuiz_Click);
            // 
            // toolStripButtonShowScores
            // 
            this.toolStripButtonShowScores.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonShowScores, "toolStripButtonShowScores");
            this.toolStripButtonShowScores.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonShowScores.Image = torsaNix.Properties.Resources.Show_Scores;
            this.toolStripButtonShowScores.Name = "toolStripButtonShowScores";
            this.toolStripButtonShowScores.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonShowScores.Click += new System.EventHandler(this.toolStripButtonShowScores_Click);
            // 
            // toolStripButtonRight
            // 
            this.toolStripButtonRight.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonRight, "toolStripButtonRight");
            this.toolStripButtonRight.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonRight.Image = torsaNix.Properties.Resources.Thumbs_Up;
            this.toolStripButtonRight.Name = "toolStripButtonRight";
            this.toolStripButtonRight.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonRight.Click += new System.EventHandler(this.toolStripButtonRight_Click);
            // 
            // toolStripButtonWrong
            // 
            this.toolStripButtonWrong.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonWrong, "toolStripButtonWrong");
            this.toolStripButtonWrong.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonWrong.Image = torsaNix.Properties.Resources.Thumbs_Down;
            this.toolStripButtonWrong.Name = "toolStripButtonWrong";
            this.toolStripButtonWrong.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonWrong.Click += new System.EventHandler(this.toolStripButtonWrong_Click);
            // 
            // toolStripButtonRegisterAll
            // 
            this.toolStripButtonRegisterAll.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonRegisterAll, "toolStripButtonRegisterAll");
            this.toolStripButtonRegisterAll.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonRegisterAll.Image = torsaNix.Properties.Resources.Command_Register;
            this.toolStripButtonRegisterAll.Name = "toolStripButtonRegisterAll";
            this.toolStripButtonRegisterAll.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonRegisterAll.Click += new System.EventHandler(this.toolStripButtonRegisterAll_Click);
            // 
            // toolStripButtonClose
            // 
            this.toolStripButtonClose.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonClose, "toolStripButtonClose");
            this.toolStripButtonClose.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonClose.Name = "toolStripButtonClose";
            this.toolStripButtonClose.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonClose.Click += new System.EventHandler(this.toolStripButtonCommandClose_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonFullScreen
            // 
            this.toolStripButtonFullScreen.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            resources.ApplyResources(this.toolStripButtonFullScreen, "toolStripButtonFullScreen");
            this.toolStripButtonFullScreen.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonFullScreen.Image = torsaNix.Properties.Resources.Command_Full_Screen;
            this.toolStripButtonFullScreen.Name = "toolStripButtonFullScreen";
            this.toolStripButtonFullScreen.Padding = new System.Windows.Forms.Padding(5);
            this.toolStripButtonFullScreen.Click += new System.EventHandler(this.toolStripButtonFullScreen_Click);
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPageQuestions);
            this.tabControl1.Controls.Add(this.tabPageTeams);
            this.tabControl1.Controls.Add(this.tabPageResponses);
            this.tabControl1.Controls.Add(this.tabPagePlugins);
            this.tabControl1.Controls.Add(this.tabPageMediaPlayer);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.ImageList = this.imageListForTabs;
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            // 
            // tabPageQuestions
            // 
            this.tabPageQuestions.Controls.Add(this.splitContainer1);
            this.tabPageQuestions.Controls.Add(this.toolStripQuestions);
            resources.ApplyResources(this.tabPageQuestions, "tabPageQuestions");
            this.tabPageQuestions.Name = "tabPageQuestions";
            this.tabPageQuestions.ToolTipText = torsaNix.Properties.Resources.Yes;
            this.tabPageQuestions.UseVisualStyleBackColor = true;
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.dataGridViewQuestions);
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel1);
            // 
            // dataGridViewQuestions
            // 
            this.dataGridViewQuestions.AllowUserToAddRows = false;
            this.dataGridViewQuestions.AllowUserToDeleteRows = false;
            this.dataGridViewQuestions.AllowUserToOrderColumns = true;
            this.dataGridViewQuestions.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridViewQuestions.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridViewQuestions.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridViewQuestions, "dataGridViewQuestions");
            this.dataGridViewQuestions.MultiSelect = false;
            this.dataGridViewQuestions.Name = "dataGridViewQuestions";
            this.dataGridViewQuestions.ReadOnly = true;
            this.dataGridViewQuestions.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewQuestions.SelectionChanged += new System.EventHandler(this.dataGridViewQuestions_SelectionChanged);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.labelQuestion, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelNotes, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // labelQuestion
            // 
            resources.ApplyResources(this.labelQuestion, "labelQuestion");
            this.labelQuestion.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelQuestion.Name = "labelQuestion";
            // 
            // labelNotes
            // 
            resources.ApplyResources(this.labelNotes, "labelNotes");
            this.labelNotes.BackColor = System.Drawing.SystemColors.Info;
            this.labelNotes.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelNotes.Name = "labelNotes";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.pictureBox7, 2, 2);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox6, 2, 1);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox5, 2, 0);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox4, 0, 3);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox3, 0, 2);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox2, 0, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerA, 1, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerB, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerC, 1, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerD, 1, 3);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerE, 3, 0);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerF, 3, 1);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerG, 3, 2);
            this.tableLayoutPanel2.Controls.Add(this.labelAnswerH, 3, 3);
            this.tableLayoutPanel2.Controls.Add(this.pictureBox1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // pictureBox7
            // 
            resources.ApplyResources(this.pictureBox7, "pictureBox7");
            this.pictureBox7.Image = torsaNix.Properties.Resources.DirectorG;
            this.pictureBox7.Name = "pictureBox7";
            this.pictureBox7.TabStop = false;
            // 
            // pictureBox6
            // 
            resources.ApplyResources(this.pictureBox6, "pictureBox6");
            this.pictureBox6.Image = torsaNix.Properties.Resources.DirectorF;
            this.pictureBox6.Name = "pictureBox6";
            this.pictureBox6.TabStop = false;
            // 
            // pictureBox5
            // 
            resources.ApplyResources(this.pictureBox5, "pictureBox5");
            this.pictureBox5.Image = torsaNix.Properties.Resources.DirectorE;
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.TabStop = false;
            // 
            // pictureBox4
            // 
            resources.ApplyResources(this.pictureBox4, "pictureBox4");
            this.pictureBox4.Image = torsaNix.Properties.Resources.DirectorD;
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.TabStop = false;
            // 
            // pictureBox3
            // 
            resources.ApplyResources(this.pictureBox3, "pictureBox3");
            this.pictureBox3.Image = torsaNix.Properties.Resources.DirectorC;
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.TabStop = false;
            // 
            // pictureBox2
            // 
            resources.ApplyResources(this.pictureBox2, "pictureBox2");
            this.pictureBox2.Image = torsaNix.Properties.Resources.DirectorB;
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.TabStop = false;
            // 
            // labelAnswerA
            // 
            resources.ApplyResources(this.labelAnswerA, "labelAnswerA");
            this.labelAnswerA.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerA.Name = "labelAnswerA";
            // 
            // labelAnswerB
            // 
            resources.ApplyResources(this.labelAnswerB, "labelAnswerB");
            this.labelAnswerB.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerB.Name = "labelAnswerB";
            // 
            // labelAnswerC
            // 
            resources.ApplyResources(this.labelAnswerC, "labelAnswerC");
            this.labelAnswerC.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerC.Name = "labelAnswerC";
            // 
            // labelAnswerD
            // 
            resources.ApplyResources(this.labelAnswerD, "labelAnswerD");
            this.labelAnswerD.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerD.Name = "labelAnswerD";
            // 
            // labelAnswerE
            // 
            resources.ApplyResources(this.labelAnswerE, "labelAnswerE");
            this.labelAnswerE.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerE.Name = "labelAnswerE";
            // 
            // labelAnswerF
            // 
            resources.ApplyResources(this.labelAnswerF, "labelAnswerF");
            this.labelAnswerF.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerF.Name = "labelAnswerF";
            // 
            // labelAnswerG
            // 
            resources.ApplyResources(this.labelAnswerG, "labelAnswerG");
            this.labelAnswerG.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerG.Name = "labelAnswerG";
            // 
            // labelAnswerH
            // 
            resources.ApplyResources(this.labelAnswerH, "labelAnswerH");
            this.labelAnswerH.ImageKey = torsaNix.Properties.Resources.Yes;
            this.labelAnswerH.Name = "labelAnswerH";
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Image = torsaNix.Properties.Resources.DirectorA;
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.TabStop = false;
            // 
            // toolStripQuestions
            // 
            this.toolStripQuestions.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            this.toolStripQuestions.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripQuestions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonGoto,
            this.toolStripButtonEndQuiz,
            this.toolStripSeparator2,
            toolStripLabel1,
            this.toolStripButtonSplitHorizontal,
            this.toolStripButtonVertical});
            resources.ApplyResources(this.toolStripQuestions, "toolStripQuestions");
            this.toolStripQuestions.Name = "toolStripQuestions";
            // 
            // toolStripButtonGoto
            // 
            this.toolStripButtonGoto.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonGoto.Image = torsaNix.Properties.Resources.Goto32;
            resources.ApplyResources(this.toolStripButtonGoto, "toolStripButtonGoto");
            this.toolStripButtonGoto.Name = "toolStripButtonGoto";
            this.toolStripButtonGoto.Click += new System.EventHandler(this.toolStripButtonGoto_Click);
            // 
            // toolStripButtonEndQuiz
            // 
            this.toolStripButtonEndQuiz.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonEndQuiz.Image = torsaNix.Properties.Resources.Media_Fast_Forward32;
            resources.ApplyResources(this.toolStripButtonEndQuiz, "toolStripButtonEndQuiz");
            this.toolStripButtonEndQuiz.Name = "toolStripButtonEndQuiz";
            this.toolStripButtonEndQuiz.Click += new System.EventHandler(this.toolStripButtonGotoEnd_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // toolStripButtonSplitHorizontal
            // 
            this.toolStripButtonSplitHorizontal.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonSplitHorizontal.Image = torsaNix.Properties.Resources.view_top_bottom;
            resources.ApplyResources(this.toolStripButtonSplitHorizontal, "toolStripButtonSplitHorizontal");
            this.toolStripButtonSplitHorizontal.Name = "toolStripButtonSplitHorizontal";
            this.toolStripButtonSplitHorizontal.Click += new System.EventHandler(this.toolStripButtonSplitHorizontal_Click);
            // 
            // toolStripButtonVertical
            // 
            this.toolStripButtonVertical.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonVertical.Image = torsaNix.Properties.Resources.view_left_right;
            resources.ApplyResources(this.toolStripButtonVertical, "toolStripButtonVertical");
            this.toolStripButtonVertical.Name = "toolStripButtonVertical";
            this.toolStripButtonVertical.Click += new System.EventHandler(this.toolStripButtonVertical_Click);
            // 
            // tabPageTeams
            // 
            this.tabPageTeams.Controls.Add(this.dataGridViewTeams);
            this.tabPageTeams.Controls.Add(this.toolStripTeams);
            resources.ApplyResources(this.tabPageTeams, "tabPageTeams");
            this.tabPageTeams.Name = "tabPageTeams";
            this.tabPageTeams.ToolTipText = torsaNix.Properties.Resources.Yes;
            this.tabPageTeams.UseVisualStyleBackColor = true;
            // 
            // dataGridViewTeams
            // 
            this.dataGridViewTeams.AllowUserToAddRows = false;
            this.dataGridViewTeams.AllowUserToDeleteRows = false;
            this.dataGridViewTeams.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridViewTeams, "dataGridViewTeams");
            this.dataGridViewTeams.Name = "dataGridViewTeams";
            this.dataGridViewTeams.ReadOnly = true;
            this.dataGridViewTeams.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewTeams.SelectionChanged += new System.EventHandler(this.dataGridViewTeams_SelectionChanged);
            this.dataGridViewTeams.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.dataGridViewTeams_MouseDoubleClick);
            // 
            // toolStripTeams
            // 
            this.toolStripTeams.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            this.toolStripTeams.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripTeams.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStripTeams.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonRefreshTeams,
            this.toolStripSeparator3,
            this.toolStripButtonDisableTeam,
            this.toolStripButtonEnableTeam,
            this.toolStripSeparator4,
            this.toolStripButtonEditTeam,
            this.toolStripButtonAddTeam,
            this.toolStripButtonDeleteTeam,
            this.toolStripSeparator5,
            this.toolStripButtonResetAllScores});
            resources.ApplyResources(this.toolStripTeams, "toolStripTeams");
            this.toolStripTeams.Name = "toolStripTeams";
            // 
            // toolStripButtonRefreshTeams
            // 
            this.toolStripButtonRefreshTeams.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonRefreshTeams.Image = torsaNix.Properties.Resources.Refresh32;
            resources.ApplyResources(this.toolStripButtonRefreshTeams, "toolStripButtonRefreshTeams");
            this.toolStripButtonRefreshTeams.Name = "toolStripButtonRefreshTeams";
            this.toolStripButtonRefreshTeams.Click += new System.EventHandler(this.toolStripButtonRefreshTeams_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // toolStripButtonDisableTeam
            // 
            this.toolStripButtonDisableTeam.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonDisableTeam.Image = torsaNix.Properties.Resources.Media_Pause32;
            resources.ApplyResources(this.toolStripButtonDisableTeam, "toolStripButtonDisableTeam");
            this.toolStripButtonDisableTeam.Name = "toolStripButtonDisableTeam";
            this.toolStripButtonDisableTeam.Click += new System.EventHandler(this.toolStripButtonDisableTeam_Click);
            // 
            // toolStripButtonEnableTeam
            // 
            this.toolStripButtonEnableTeam.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonEnableTeam.Image = torsaNix.Properties.Resources.Media_Play32;
            resources.ApplyResources(this.toolStripButtonEnableTeam, "toolStripButtonEnableTeam");
            this.toolStripButtonEnableTeam.Name = "toolStripButtonEnableTeam";
            this.toolStripButtonEnableTeam.Click += new System.EventHandler(this.toolStripButtonEnableTeam_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // toolStripButtonEditTeam
            // 
            this.toolStripButtonEditTeam.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonEditTeam.Image = torsaNix.Properties.Resources.View_Details32;
            resources.ApplyResources(this.toolStripButtonEditTeam, "toolStripButtonEditTeam");
            this.toolStripButtonEditTeam.Name = "toolStripButtonEditTeam";
            this.toolStripButtonEditTeam.Click += new System.EventHandler(this.toolStripButtonEditTeam_Click);
            // 
            // toolStripButtonAddTeam
            // 
            this.toolStripButtonAddTeam.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonAddTeam.Image = torsaNix.Properties.Resources.Add32;
            resources.ApplyResources(this.toolStripButtonAddTeam, "toolStripButtonAddTeam");
            this.toolStripButtonAddTeam.Name = "toolStripButtonAddTeam";
            this.toolStripButtonAddTeam.Click += new System.EventHandler(this.toolStripButtonAddTeam_Click);
            // 
            // toolStripButtonDeleteTeam
            // 
            this.toolStripButtonDeleteTeam.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonDeleteTeam.Image = torsaNix.Properties.Resources.Delete32;
            resources.ApplyResources(this.toolStripButtonDeleteTeam, "toolStripButtonDeleteTeam");
            this.toolStripButtonDeleteTeam.Name = "toolStripButtonDeleteTeam";
            this.toolStripButtonDeleteTeam.Click += new System.EventHandler(this.toolStripButtonDeleteTeam_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // toolStripButtonResetAllScores
            // 
            this.toolStripButtonResetAllScores.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonResetAllScores.Image = torsaNix.Properties.Resources.ResetScores;
            resources.ApplyResources(this.toolStripButtonResetAllScores, "toolStripButtonResetAllScores");
            this.toolStripButtonResetAllScores.Name = "toolStripButtonResetAllScores";
            this.toolStripButtonResetAllScores.Click += new System.EventHandler(this.toolStripButtonResetScores_Click);
            // 
            // tabPageResponses
            // 
            this.tabPageResponses.Controls.Add(this.responseControl);
            resources.ApplyResources(this.tabPageResponses, "tabPageResponses");
            this.tabPageResponses.Name = "tabPageResponses";
            this.tabPageResponses.ToolTipText = torsaNix.Properties.Resources.Yes;
            this.tabPageResponses.UseVisualStyleBackColor = true;
            // 
            // responseControl
            // 
            resources.ApplyResources(this.responseControl, "responseControl");
            this.responseControl.Name = "responseControl";
            // 
            // tabPagePlugins
            // 
            this.tabPagePlugins.Controls.Add(this.dataGridViewPlugins);
            this.tabPagePlugins.Controls.Add(this.toolStrip1);
            resources.ApplyResources(this.tabPagePlugins, "tabPagePlugins");
            this.tabPagePlugins.Name = "tabPagePlugins";
            this.tabPagePlugins.ToolTipText = torsaNix.Properties.Resources.Yes;
            this.tabPagePlugins.UseVisualStyleBackColor = true;
            // 
            // dataGridViewPlugins
            // 
            this.dataGridViewPlugins.AllowUserToAddRows = false;
            this.dataGridViewPlugins.AllowUserToDeleteRows = false;
            this.dataGridViewPlugins.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resources.ApplyResources(this.dataGridViewPlugins, "dataGridViewPlugins");
            this.dataGridViewPlugins.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dataGridViewPlugins.MultiSelect = false;
            this.dataGridViewPlugins.Name = "dataGridViewPlugins";
            this.dataGridViewPlugins.ReadOnly = true;
            this.dataGridViewPlugins.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewPlugins.RowPostPaint += new System.Windows.Forms.DataGridViewRowPostPaintEventHandler(this.dataGridViewPlugins_RowPostPaint);
            this.dataGridViewPlugins.SelectionChanged += new System.EventHandler(this.dataGridViewPlugins_SelectionChanged);
            // 
            // toolStrip1
            // 
            this.toolStrip1.BackColor = System.Drawing.Color.FromArgb(90, 90, 92);
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonConfigurePlugin,
            this.toolStripButtonRunPlugin,
            this.toolStripButtonEndPlugin,
            this.toolStripSeparator6,
            this.toolStripButtonResetPluginSettings});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonConfigurePlugin
            // 
            this.toolStripButtonConfigurePlugin.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonConfigurePlugin.Image = torsaNix.Properties.Resources.Settings32;
            resources.ApplyResources(this.toolStripButtonConfigurePlugin, "toolStripButtonConfigurePlugin");
            this.toolStripButtonConfigurePlugin.Name = "toolStripButtonConfigurePlugin";
            this.toolStripButtonConfigurePlugin.Click += new System.EventHandler(this.toolStripButtonConfigurePlugin_Click);
            // 
            // toolStripButtonRunPlugin
            // 
            this.toolStripButtonRunPlugin.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonRunPlugin.Image = torsaNix.Properties.Resources.startplugin32;
            resources.ApplyResources(this.toolStripButtonRunPlugin, "toolStripButtonRunPlugin");
            this.toolStripButtonRunPlugin.Name = "toolStripButtonRunPlugin";
            this.toolStripButtonRunPlugin.Click += new System.EventHandler(this.toolStripButtonRunPlugin_Click);
            // 
            // toolStripButtonEndPlugin
            // 
            this.toolStripButtonEndPlugin.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonEndPlugin.Image = torsaNix.Properties.Resources.stopplugin32;
            resources.ApplyResources(this.toolStripButtonEndPlugin, "toolStripButtonEndPlugin");
            this.toolStripButtonEndPlugin.Name = "toolStripButtonEndPlugin";
            this.toolStripButtonEndPlugin.Click += new System.EventHandler(this.toolStripButtonEndPlugin_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // toolStripButtonResetPluginSettings
            // 
            this.toolStripButtonResetPluginSettings.ForeColor = System.Drawing.Color.White;
            this.toolStripButtonResetPluginSettings.Image = torsaNix.Properties.Resources.resetplugin32;
            resources.ApplyResources(this.toolStripButtonResetPluginSettings, "toolStripButtonResetPluginSettings");
            this.toolStripButtonResetPluginSettings.Margin = new System.Windows.Forms.Padding(4, 1, 0, 2);
            this.toolStripButtonResetPluginSettings.Name = "toolStripButtonResetPluginSettings";
            this.toolStripButtonResetPluginSettings.Click += new System.EventHandler(this.toolStripButtonResetPluginSettings_Click);
            // 
            // tabPageMediaPlayer
            // 
            this.tabPageMediaPlayer.Controls.Add(this.mediaPlayerControl1);
            resources.ApplyResources(this.tabPageMediaPlayer, "tabPageMediaPlayer");
            this.tabPageMediaPlayer.Name = "tabPageMediaPlayer";
            this.tabPageMediaPlayer.ToolTipText = torsaNix.Properties.Resources.Yes;
            this.tabPageMediaPlayer.UseVisualStyleBackColor = true;
            // 
            // mediaPlayerControl1
            // 
            resources.ApplyResources(this.mediaPlayerControl1, "mediaPlayerControl1");
            this.mediaPlayerControl1.Name = "mediaPlayerControl1";
            // 
            // imageListForTabs
            // 
            this.imageListForTabs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListForTabs.ImageStream")));
            this.imageListForTabs.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListForTabs.Images.SetKeyName(0, "Question24.png");
            this.imageListForTabs.Images.SetKeyName(1, "Media24.png");
            this.imageListForTabs.Images.SetKeyName(2, "Plugin24.png");
            this.imageListForTabs.Images.SetKeyName(3, "Responses24.png");
            this.imageListForTabs.Images.SetKeyName(4, "Teams24.png");
            // 
            // DirectorForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer2);
            this.Name = "DirectorForm";
            this.Activated += new System.EventHandler(this.DirectorForm_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DirectorForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DirectorForm_FormClosed);
            this.Load += new System.EventHandler(this.DirectorForm_Load);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DirectorForm_MouseMove);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel1.PerformLayout();
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.toolStripGeneralCommandItems.ResumeLayout(false);
            this.toolStripGeneralCommandItems.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPageQuestions.ResumeLayout(false);
            this.tabPageQuestions.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewQuestions)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox7)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.toolStripQuestions.ResumeLayout(false);
            this.toolStripQuestions.PerformLayout();
            this.tabPageTeams.ResumeLayout(false);
            this.tabPageTeams.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewTeams)).EndInit();
            this.toolStripTeams.ResumeLayout(false);
            this.toolStripTeams.PerformLayout();
            this.tabPageResponses.ResumeLayout(false);
            this.tabPagePlugins.ResumeLayout(false);
            this.tabPagePlugins.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewPlugins)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.tabPageMediaPlayer.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPageQuestions;
        private System.Windows.Forms.TabPage tabPageTeams;
        private System.Windows.Forms.DataGridView dataGridViewTeams;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.DataGridView dataGridViewQuestions;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label labelQuestion;
        private System.Windows.Forms.Label labelNotes;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label labelAnswerA;
        private System.Windows.Forms.Label labelAnswerB;
        private System.Windows.Forms.Label labelAnswerC;
        private System.Windows.Forms.Label labelAnswerD;
        private System.Windows.Forms.Label labelAnswerE;
        private System.Windows.Forms.Label labelAnswerF;
        private System.Windows.Forms.Label labelAnswerG;
        private System.Windows.Forms.Label labelAnswerH;
        private ToolStripEx toolStripQuestions;
        private ToolStripEx toolStripTeams;
        private System.Windows.Forms.ToolStripButton toolStripButtonRefreshTeams;
        private System.Windows.Forms.ToolStripButton toolStripButtonSplitHorizontal;
        private System.Windows.Forms.ToolStripButton toolStripButtonVertical;
        private System.Windows.Forms.ToolStripButton toolStripButtonGoto;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton toolStripButtonEnableTeam;
        private System.Windows.Forms.ToolStripButton toolStripButtonDisableTeam;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripButton toolStripButtonEditTeam;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndQuiz;
        private System.Windows.Forms.SplitContainer splitContainer2;
        private ToolStripEx toolStripGeneralCommandItems;
        private System.Windows.Forms.ToolStripButton toolStripButtonAddTeam;
        private System.Windows.Forms.TabPage tabPageResponses;
        private torsaNix.Controls.ResponseControl responseControl;
        private System.Windows.Forms.TabPage tabPagePlugins;
        private System.Windows.Forms.DataGridView dataGridViewPlugins;
        private ToolStripEx toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonConfigurePlugin;
        private System.Windows.Forms.ToolStripButton toolStripButtonRunPlugin;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndPlugin;
        private System.Windows.Forms.TabPage tabPageMediaPlayer;
        private torsaNix.Controls.MediaPlayerControl mediaPlayerControl1;
        private System.Windows.Forms.ToolStripButton toolStripButtonNext;
        private System.Windows.Forms.ToolStripButton toolStripButtonPauseCountdown;
        private System.Windows.Forms.ToolStripButton toolStripButtonResumeCountdown;
        private System.Windows.Forms.ToolStripButton toolStripButtonEndQuestion;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowChart;
        private System.Windows.Forms.ToolStripButton toolStripButtonRestartQuiz;
        private System.Windows.Forms.ToolStripButton toolStripButtonShowScores;
        private System.Windows.Forms.ToolStripButton toolStripButtonRight;
        private System.Windows.Forms.ToolStripButton toolStripButtonWrong;
        private System.Windows.Forms.ImageList imageListForTabs;
        private System.Windows.Forms.PictureBox pictureBox7;
        private System.Windows.Forms.PictureBox pictureBox6;
        private System.Windows.Forms.PictureBox pictureBox5;
        private System.Windows.Forms.PictureBox pictureBox4;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripButton toolStripButtonRegisterAll;
        private System.Windows.Forms.ToolStripButton toolStripButtonClose;
        private System.Windows.Forms.ToolStripButton toolStripButtonFullScreen;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonGroupChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetAllScores;
        private System.Windows.Forms.ToolStripButton toolStripButtonDeleteTeam;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        private System.Windows.Forms.ToolStripButton toolStripButtonResetPluginSettings;
    }
}
