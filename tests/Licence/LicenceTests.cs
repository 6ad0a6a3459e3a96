using System.Linq;
using System.Windows.Forms;
using LibQXC;
using QXC;
using Xunit;

namespace Quiz.Tests.Licence
{
  public class LicenceTests
  {
    [Fact]
    public void FreshMachineIsNotLicensedAndActivationIsRefused()
    {
      var lv = new LV();
      bool licensed = true;
      string message = null;
      lv.ValidateLicenseAtStartup("", ref licensed, ref message, false);
      Assert.False(licensed);
      Assert.False(lv.IsHome || lv.IsLiveOnly || lv.FK);
      Assert.DoesNotContain(Enumerable.Range(0, 101), slot => lv.CanFirePlugin(slot));

      using (var dialog = new ActivationDialog(lv, ActivationDialog.ActivationStyleEnum.Initial))
      {
        dialog.Show();
        dialog.Controls["textBoxKey"].Text = "ABCD-EFGH-IJKL";
        ((Button)dialog.Controls["buttonActivate"]).PerformClick();
        Assert.Contains("refused", dialog.Controls["labelStatus"].Text);
        Assert.Equal(DialogResult.None, dialog.DialogResult);
      }
      string restoredKey = "";
      Assert.False(lv.ReleaseLicense(ref restoredKey));
      Assert.False(lv.FK);
    }
  }
}
