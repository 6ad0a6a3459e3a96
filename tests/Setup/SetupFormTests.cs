using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BuzzerHAL;
using iQSettings;
using iQSetup;
using SourceGrid;
using Xunit;

namespace Quiz.Tests.Setup
{
  /// <summary>Quiz Setup's jobs, each through SetupForm as Program.Main starts it.</summary>
  public class SetupFormTests
  {
    private static void SonyWired()
    {
      iQSettings.Settings.BuzzerSystem = Device.Sony5;
    }

    private static void Keyboard()
    {
      iQSettings.Settings.BuzzerSystem = Device.Keyboard;
      iQSettings.Settings.KeypadString = "1,2,3,4,5,6,7,8,9,10";
    }

    [Fact]
    public void OpensTheActiveConfiguration()
    {
      using (var run = new SetupRun(() => { SonyWired(); iQSettings.Settings.TitleTop = "Pub quiz"; }))
      {
        Assert.EndsWith(run.ActiveConfig, run.Form.Text);
        Assert.Equal("Pub quiz", run.Get<TextBox>("textBoxTitleTop").Text);
        Assert.True(run.Get<RadioButton>("radioBuzzerSonyWired").Checked);
        Assert.Equal(9, run.Get<Grid>("gridTeams").RowsCount);
        Assert.Contains(run.Get<TabPage>("tabPageTeamsBuzz"), run.Get<TabControl>("tabControl1").TabPages.Cast<TabPage>());
        Assert.Equal(Path.GetFileName(run.ActiveConfig), run.Get<ListView>("listViewFiles").Items[0].Text);
        Assert.False(run.Form.Dirty);
      }
    }
  }
}
