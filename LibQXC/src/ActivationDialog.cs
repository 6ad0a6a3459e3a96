/*
 * Builds a fixed-size licence activation dialog in code and hands the entered key to LV. The
 * status label starts with LV's plain-text licence info and licence ID. After each Activate press
 * it shows the message LV got back from the licence server. A successful activation sets
 * DialogResult to OK, which closes a dialog shown modally; Close or Escape leaves with Cancel. The
 * shop link only opens ShopURL.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using QXC;

namespace LibQXC
{
    /// <summary>
    /// Asks for a licence key and has the licence validator activate it with the licence server;
    /// the server's answer is shown in the dialog. The link opens the shop page.
    /// </summary>
    public class ActivationDialog : Form
    {
        public enum ActivationStyleEnum
        {
            Initial
        }

        private readonly LV _lv;
        private readonly TextBox _textBoxKey;
        private readonly Label _labelStatus;

        /// <summary>
        /// Set by the caller before showing the dialog; while it is null or empty the shop link
        /// does nothing.
        /// </summary>
        public string ShopURL { get; set; }

        public ActivationDialog(LV lv, ActivationStyleEnum style)
        {
            _lv = lv;
            Text = Resources.ActivationTitle;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ClientSize = new Size(420, 170);

            Label labelInfo = new Label { Text = Resources.EnterLicenseKey, Location = new Point(12, 12), Size = new Size(396, 20) };
            _textBoxKey = new TextBox { Name = "textBoxKey", Location = new Point(12, 38), Size = new Size(396, 20) };
            // Starts as LV.LicenseInfo(false, true): the not-licensed text, a line break, then the
            // licence ID.
            _labelStatus = new Label { Name = "labelStatus", Text = lv.LicenseInfo(false, true), Location = new Point(12, 66), Size = new Size(396, 50) };
            Button buttonActivate = new Button { Name = "buttonActivate", Text = Resources.Activate, Location = new Point(252, 130), Size = new Size(75, 26) };
            Button buttonClose = new Button { Text = Resources.Close, DialogResult = DialogResult.Cancel, Location = new Point(333, 130), Size = new Size(75, 26) };
            LinkLabel linkShop = new LinkLabel { Text = Resources.BuyLicense, Location = new Point(12, 135), AutoSize = true };

            buttonActivate.Click += buttonActivate_Click;
            linkShop.LinkClicked += linkShop_LinkClicked;
            // Enter runs the same handler as the Activate button, and Escape acts as Close.
            AcceptButton = buttonActivate;
            CancelButton = buttonClose;
            Controls.AddRange(new Control[] { labelInfo, _textBoxKey, _labelStatus, buttonActivate, buttonClose, linkShop });
        }

        private void buttonActivate_Click(object sender, EventArgs e)
        {
            string message;
            // The key is trimmed, so spaces around a pasted key do not reach the server.
            if (_lv.Activate(_textBoxKey.Text.Trim(), out message))
            {
                DialogResult = DialogResult.OK;
            }
            // Set whether or not activation succeeded, so a refused key leaves the dialog open
            // with the server's reason in it.
            _labelStatus.Text = message;
        }

        private void linkShop_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!string.IsNullOrEmpty(ShopURL))
            {
                Process.Start(ShopURL);
            }
        }
    }
}
