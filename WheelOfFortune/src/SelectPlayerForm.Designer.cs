namespace WheelOfFortune
{
    partial class SelectPlayerForm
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
            System.Windows.Forms.ColumnHeader columnHeaderName;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectPlayerForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.listViewPlayers = new System.Windows.Forms.ListView();
            this.columnHeaderKeypad = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderScore = new System.Windows.Forms.ColumnHeader();
            this.labelExplanation = new System.Windows.Forms.Label();
            this.pictureBoxTeams = new System.Windows.Forms.PictureBox();
            this.buttonFirst5 = new System.Windows.Forms.Button();
            this.buttonFirst10 = new System.Windows.Forms.Button();
            this.buttonFirst20 = new System.Windows.Forms.Button();
            this.buttonFirst30 = new System.Windows.Forms.Button();
            this.checkBoxFillup = new System.Windows.Forms.CheckBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonSelectNone = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelNumberOfSlots = new System.Windows.Forms.Label();
            this.comboBoxSlots = new System.Windows.Forms.ComboBox();
            columnHeaderName = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeams)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeaderName
            // 
            resources.ApplyResources(columnHeaderName, "columnHeaderName");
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
            // listViewPlayers
            // 
            resources.ApplyResources(this.listViewPlayers, "listViewPlayers");
            this.listViewPlayers.CheckBoxes = true;
            this.listViewPlayers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeaderName,
            this.columnHeaderKeypad,
            this.columnHeaderScore});
            this.listViewPlayers.FullRowSelect = true;
            this.listViewPlayers.Name = "listViewPlayers";
            this.listViewPlayers.UseCompatibleStateImageBehavior = false;
            this.listViewPlayers.View = System.Windows.Forms.View.Details;
            this.listViewPlayers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewPlayers_ColumnClick);
            this.listViewPlayers.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.listViewPlayers_ItemChecked);
            this.listViewPlayers.SelectedIndexChanged += new System.EventHandler(this.listViewPlayers_SelectedIndexChanged);
            // 
            // columnHeaderKeypad
            // 
            resources.ApplyResources(this.columnHeaderKeypad, "columnHeaderKeypad");
            // 
            // columnHeaderScore
            // 
            resources.ApplyResources(this.columnHeaderScore, "columnHeaderScore");
            // 
            // labelExplanation
            // 
            resources.ApplyResources(this.labelExplanation, "labelExplanation");
            this.labelExplanation.Name = "labelExplanation";
            // 
            // pictureBoxTeams
            // 
            resources.ApplyResources(this.pictureBoxTeams, "pictureBoxTeams");
            this.pictureBoxTeams.Name = "pictureBoxTeams";
            this.pictureBoxTeams.TabStop = false;
            // 
            // buttonFirst5
            // 
            resources.ApplyResources(this.buttonFirst5, "buttonFirst5");
            this.buttonFirst5.Name = "buttonFirst5";
            this.buttonFirst5.UseVisualStyleBackColor = true;
            this.buttonFirst5.Click += new System.EventHandler(this.buttonFirst5_Click);
            // 
            // buttonFirst10
            // 
            resources.ApplyResources(this.buttonFirst10, "buttonFirst10");
            this.buttonFirst10.Name = "buttonFirst10";
            this.buttonFirst10.UseVisualStyleBackColor = true;
            this.buttonFirst10.Click += new System.EventHandler(this.buttonFirst10_Click);
            // 
            // buttonFirst20
            // 
            resources.ApplyResources(this.buttonFirst20, "buttonFirst20");
            this.buttonFirst20.Name = "buttonFirst20";
            this.buttonFirst20.UseVisualStyleBackColor = true;
            this.buttonFirst20.Click += new System.EventHandler(this.buttonFirst20_Click);
            // 
            // buttonFirst30
            // 
            resources.ApplyResources(this.buttonFirst30, "buttonFirst30");
            this.buttonFirst30.Name = "buttonFirst30";
            this.buttonFirst30.UseVisualStyleBackColor = true;
            this.buttonFirst30.Click += new System.EventHandler(this.buttonFirst30_Click);
            // 
            // checkBoxFillup
            // 
            resources.ApplyResources(this.checkBoxFillup, "checkBoxFillup");
            this.checkBoxFillup.Name = "checkBoxFillup";
            this.checkBoxFillup.UseVisualStyleBackColor = true;
            this.checkBoxFillup.CheckedChanged += new System.EventHandler(this.checkBoxFillup_CheckedChanged);
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.buttonSelectNone);
            this.groupBox1.Controls.Add(this.buttonFirst5);
            this.groupBox1.Controls.Add(this.buttonFirst10);
            this.groupBox1.Controls.Add(this.buttonFirst30);
            this.groupBox1.Controls.Add(this.buttonFirst20);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonSelectNone
            // 
            resources.ApplyResources(this.buttonSelectNone, "buttonSelectNone");
            this.buttonSelectNone.Name = "buttonSelectNone";
            this.buttonSelectNone.UseVisualStyleBackColor = true;
            this.buttonSelectNone.Click += new System.EventHandler(this.buttonSelectNone_Click);
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.labelNumberOfSlots);
            this.groupBox2.Controls.Add(this.comboBoxSlots);
            this.groupBox2.Controls.Add(this.checkBoxFillup);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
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
            // SelectPlayerForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.pictureBoxTeams);
            this.Controls.Add(this.labelExplanation);
            this.Controls.Add(this.listViewPlayers);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPlayerForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SelectPlayerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeams)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ListView listViewPlayers;
        private System.Windows.Forms.ColumnHeader columnHeaderKeypad;
        private System.Windows.Forms.Label labelExplanation;
        private System.Windows.Forms.PictureBox pictureBoxTeams;
        private System.Windows.Forms.ColumnHeader columnHeaderScore;
        private System.Windows.Forms.Button buttonFirst5;
        private System.Windows.Forms.Button buttonFirst10;
        private System.Windows.Forms.Button buttonFirst20;
        private System.Windows.Forms.Button buttonFirst30;
        private System.Windows.Forms.CheckBox checkBoxFillup;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button buttonSelectNone;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Label labelNumberOfSlots;
        private System.Windows.Forms.ComboBox comboBoxSlots;
    }
}
