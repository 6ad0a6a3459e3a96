using System.ComponentModel;
using System.Windows.Forms;

namespace Karaoke
{
    partial class SelectPlayerForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBoxTeams = new System.Windows.Forms.PictureBox();
            columnHeaderName = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeams)).BeginInit();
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
            this.listViewPlayers.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { columnHeaderName,
            this.columnHeaderKeypad});
            this.listViewPlayers.FullRowSelect = true;
            this.listViewPlayers.Name = "listViewPlayers";
            this.listViewPlayers.UseCompatibleStateImageBehavior = false;
            this.listViewPlayers.View = System.Windows.Forms.View.Details;
            this.listViewPlayers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewPlayers_ColumnClick);
            this.listViewPlayers.SelectedIndexChanged += new System.EventHandler(this.listViewPlayers_SelectedIndexChanged);
            this.listViewPlayers.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listViewPlayers_MouseDoubleClick);
            // 
            // columnHeaderKeypad
            // 
            resources.ApplyResources(this.columnHeaderKeypad, "columnHeaderKeypad");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // pictureBoxTeams
            // 
            resources.ApplyResources(this.pictureBoxTeams, "pictureBoxTeams");
            this.pictureBoxTeams.Name = "pictureBoxTeams";
            this.pictureBoxTeams.TabStop = false;
            // 
            // SelectPlayerForm
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.pictureBoxTeams);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.listViewPlayers);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectPlayerForm";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SelectPlayerForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxTeams)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Button buttonOK;
        private Button buttonCancel;
        private ListView listViewPlayers;
        private ColumnHeader columnHeaderKeypad;
        private Label label1;
        private PictureBox pictureBoxTeams;
    }
}
