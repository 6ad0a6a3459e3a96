/*
 * A modal dialog whose link label shows the shop address from Resources.ShopURL and passes that
 * address to Process.Start when clicked.
 */
using System.Windows.Forms;


namespace Horserace
{
    public partial class EvaluationMessageDialog : Form
    {
        public EvaluationMessageDialog()
        {
            InitializeComponent();
            linkLabelShopURL.Text = Resources.ShopURL;
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start(Resources.ShopURL);
        }
    }
}
