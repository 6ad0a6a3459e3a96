/*
 * Modal dialog with a message, a link showing the shop address from resources, and a Cancel button
 * that closes it. Clicking the link opens that address through the shell.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using IQLib;
using TORVORIO.QX.Plugin;
using System.Diagnostics;

namespace CupsAndBalls
{
    public class EvaluationMessageDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Label label1;
        private LinkLabel linkLabelShopURL;
        private Button button1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EvaluationMessageDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.linkLabelShopURL = new System.Windows.Forms.LinkLabel();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // linkLabelShopURL
            // 
            resources.ApplyResources(this.linkLabelShopURL, "linkLabelShopURL");
            this.linkLabelShopURL.Name = "linkLabelShopURL";
            this.linkLabelShopURL.TabStop = true;
            this.linkLabelShopURL.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AccessibleRole = System.Windows.Forms.AccessibleRole.None;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button1;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.linkLabelShopURL);
            this.Controls.Add(this.label1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EvaluationMessageDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public EvaluationMessageDialog()
        {
            InitializeComponent();
            // Replaces the designer's link text with the resource address, so the text shown
            // matches what a click opens.
            linkLabelShopURL.Text = Resources.ShopURL;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Process.Start with a URL hands it to the system's default handler.
            Process.Start(Resources.ShopURL);
        }
    }
}
