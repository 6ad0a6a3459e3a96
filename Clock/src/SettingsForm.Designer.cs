namespace Clock
{
    partial class SettingsForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SettingsForm));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.textBoxAnnouncement = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.numericUpDownS = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownM = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownH = new System.Windows.Forms.NumericUpDown();
            this.radioButtonTimer = new System.Windows.Forms.RadioButton();
            this.radioButtonClock = new System.Windows.Forms.RadioButton();
            this.label8 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonClearBackground = new System.Windows.Forms.Button();
            this.buttonBrowseBackground = new System.Windows.Forms.Button();
            this.pictureBoxBackground = new System.Windows.Forms.PictureBox();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonTimerExpiresClear = new System.Windows.Forms.Button();
            this.buttonTimerExpiresBrowse = new System.Windows.Forms.Button();
            this.buttonTimerExpiresPlay = new System.Windows.Forms.Button();
            this.buttonClockTickingClear = new System.Windows.Forms.Button();
            this.buttonClockTickingBrowse = new System.Windows.Forms.Button();
            this.buttonClockTickingPlay = new System.Windows.Forms.Button();
            this.label9 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownS)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownM)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownH)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).BeginInit();
            this.groupBox3.SuspendLayout();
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
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // textBoxAnnouncement
            // 
            resources.ApplyResources(this.textBoxAnnouncement, "textBoxAnnouncement");
            this.textBoxAnnouncement.Name = "textBoxAnnouncement";
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.numericUpDownS);
            this.groupBox1.Controls.Add(this.numericUpDownM);
            this.groupBox1.Controls.Add(this.numericUpDownH);
            this.groupBox1.Controls.Add(this.radioButtonTimer);
            this.groupBox1.Controls.Add(this.radioButtonClock);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // numericUpDownS
            // 
            resources.ApplyResources(this.numericUpDownS, "numericUpDownS");
            this.numericUpDownS.Name = "numericUpDownS";
            // 
            // numericUpDownM
            // 
            resources.ApplyResources(this.numericUpDownM, "numericUpDownM");
            this.numericUpDownM.Name = "numericUpDownM";
            // 
            // numericUpDownH
            // 
            resources.ApplyResources(this.numericUpDownH, "numericUpDownH");
            this.numericUpDownH.Name = "numericUpDownH";
            // 
            // radioButtonTimer
            // 
            resources.ApplyResources(this.radioButtonTimer, "radioButtonTimer");
            this.radioButtonTimer.Name = "radioButtonTimer";
            this.radioButtonTimer.TabStop = true;
            this.radioButtonTimer.UseVisualStyleBackColor = true;
            this.radioButtonTimer.CheckedChanged += new System.EventHandler(this.radioButtonTimer_CheckedChanged);
            // 
            // radioButtonClock
            // 
            resources.ApplyResources(this.radioButtonClock, "radioButtonClock");
            this.radioButtonClock.Name = "radioButtonClock";
            this.radioButtonClock.TabStop = true;
            this.radioButtonClock.UseVisualStyleBackColor = true;
            this.radioButtonClock.CheckedChanged += new System.EventHandler(this.radioButtonClock_CheckedChanged);
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Controls.Add(this.buttonClearBackground);
            this.groupBox2.Controls.Add(this.buttonBrowseBackground);
            this.groupBox2.Controls.Add(this.pictureBoxBackground);
            this.groupBox2.Controls.Add(this.label3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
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
            this.buttonBrowseBackground.Click += new System.EventHandler(this.buttonBrowseBackground_Click_1);
            // 
            // pictureBoxBackground
            // 
            resources.ApplyResources(this.pictureBoxBackground, "pictureBoxBackground");
            this.pictureBoxBackground.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBoxBackground.Name = "pictureBoxBackground";
            this.pictureBoxBackground.TabStop = false;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // groupBox3
            // 
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Controls.Add(this.buttonTimerExpiresClear);
            this.groupBox3.Controls.Add(this.buttonTimerExpiresBrowse);
            this.groupBox3.Controls.Add(this.buttonTimerExpiresPlay);
            this.groupBox3.Controls.Add(this.buttonClockTickingClear);
            this.groupBox3.Controls.Add(this.buttonClockTickingBrowse);
            this.groupBox3.Controls.Add(this.buttonClockTickingPlay);
            this.groupBox3.Controls.Add(this.label9);
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.TabStop = false;
            // 
            // buttonTimerExpiresClear
            // 
            resources.ApplyResources(this.buttonTimerExpiresClear, "buttonTimerExpiresClear");
            this.buttonTimerExpiresClear.Name = "buttonTimerExpiresClear";
            this.buttonTimerExpiresClear.UseVisualStyleBackColor = true;
            this.buttonTimerExpiresClear.Click += new System.EventHandler(this.TimerExpiresClear_Click);
            // 
            // buttonTimerExpiresBrowse
            // 
            resources.ApplyResources(this.buttonTimerExpiresBrowse, "buttonTimerExpiresBrowse");
            this.buttonTimerExpiresBrowse.Name = "buttonTimerExpiresBrowse";
            this.buttonTimerExpiresBrowse.UseVisualStyleBackColor = true;
            this.buttonTimerExpiresBrowse.Click += new System.EventHandler(this.TimerExpiresBrowse_Click);
            // 
            // buttonTimerExpiresPlay
            // 
            resources.ApplyResources(this.buttonTimerExpiresPlay, "buttonTimerExpiresPlay");
            this.buttonTimerExpiresPlay.Name = "buttonTimerExpiresPlay";
            this.buttonTimerExpiresPlay.UseVisualStyleBackColor = true;
            this.buttonTimerExpiresPlay.Click += new System.EventHandler(this.TimerExpiresPlay_Click);
            // 
            // buttonClockTickingClear
            // 
            resources.ApplyResources(this.buttonClockTickingClear, "buttonClockTickingClear");
            this.buttonClockTickingClear.Name = "buttonClockTickingClear";
            this.buttonClockTickingClear.UseVisualStyleBackColor = true;
            this.buttonClockTickingClear.Click += new System.EventHandler(this.ClockTickingClear_Click);
            // 
            // buttonClockTickingBrowse
            // 
            resources.ApplyResources(this.buttonClockTickingBrowse, "buttonClockTickingBrowse");
            this.buttonClockTickingBrowse.Name = "buttonClockTickingBrowse";
            this.buttonClockTickingBrowse.UseVisualStyleBackColor = true;
            this.buttonClockTickingBrowse.Click += new System.EventHandler(this.ClockTickingBrowse_Click);
            // 
            // buttonClockTickingPlay
            // 
            resources.ApplyResources(this.buttonClockTickingPlay, "buttonClockTickingPlay");
            this.buttonClockTickingPlay.Name = "buttonClockTickingPlay";
            this.buttonClockTickingPlay.UseVisualStyleBackColor = true;
            this.buttonClockTickingPlay.Click += new System.EventHandler(this.ClockTickingPlay_Click);
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // SettingsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.textBoxAnnouncement);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SettingsForm_FormClosed);
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownS)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownM)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownH)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxBackground)).EndInit();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textBoxAnnouncement;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numericUpDownS;
        private System.Windows.Forms.NumericUpDown numericUpDownM;
        private System.Windows.Forms.NumericUpDown numericUpDownH;
        private System.Windows.Forms.RadioButton radioButtonTimer;
        private System.Windows.Forms.RadioButton radioButtonClock;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Button buttonClearBackground;
        private System.Windows.Forms.Button buttonBrowseBackground;
        private System.Windows.Forms.PictureBox pictureBoxBackground;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button buttonTimerExpiresClear;
        private System.Windows.Forms.Button buttonTimerExpiresBrowse;
        private System.Windows.Forms.Button buttonTimerExpiresPlay;
        private System.Windows.Forms.Button buttonClockTickingClear;
        private System.Windows.Forms.Button buttonClockTickingBrowse;
        private System.Windows.Forms.Button buttonClockTickingPlay;

    }
}
