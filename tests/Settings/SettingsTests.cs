/*
 * Checks how iQSettings.Settings picks and loads configurations from a per-user folder. Activating
 * a named configuration makes its contents what a load of the default file returns. A default file
 * that cannot be read is copied aside and defaults are used. The constructor points
 * XDG_CONFIG_HOME at a new temp folder, and Dispose restores the old value and deletes that
 * folder. xUnit builds one instance per test, so each test gets its own folder. Settings itself is
 * static, and each test starts with a Load.
 */
using System;
using System.IO;
using System.Linq;
using BuzzerHAL;
using iQSettings;
using Xunit;

namespace Quiz.Tests.Settings
{
  /// <summary>Each test runs on a fresh application data folder (XDG_CONFIG_HOME under Mono).</summary>
  public class SettingsTests : IDisposable
  {
    /// <summary>
    /// Kept so that Dispose can put it back; if the variable was unset, this is null and restoring
    /// it with null removes the variable again.
    /// </summary>
    private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    /// <summary>
    /// The GUID in "N" form has no hyphens and makes the folder unique for each test instance.
    /// </summary>
    private readonly string _configHome = Path.Combine(Path.GetTempPath(), "quiz-settings-" + Guid.NewGuid().ToString("N"));
    private static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;

    public SettingsTests()
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
    }

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
      Directory.Delete(_configHome, true);
    }

    [Fact]
    public void ActivatingAConfigurationMakesItTheOneLoaded()
    {
      // Loading first gives every other setting a known starting value before the two files are
      // written.
      iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppPath);
      string small = Path.Combine(iQSettings.Settings.ConfigFolder, "small.settings");
      string large = Path.Combine(iQSettings.Settings.ConfigFolder, "large.settings");
      // Moving SettingsFile before each Save writes two files: small with keypads "1-5" and large
      // with "1-100".
      iQSettings.Settings.SettingsFile = small;
      iQSettings.Settings.KeypadString = "1-5";
      iQSettings.Settings.Save();
      iQSettings.Settings.SettingsFile = large;
      iQSettings.Settings.KeypadString = "1-100";
      iQSettings.Settings.Save();

      Assert.True(iQSettings.Settings.Activate(small));
      Assert.Equal(small, iQSettings.Settings.GetActiveConfig());
      Assert.True(iQSettings.Settings.Activate(large));
      Assert.True(iQSettings.Settings.IsActive(large));
      // Saving the active configuration updates the copy the programs load.
      iQSettings.Settings.KeypadString = "1-120";
      iQSettings.Settings.Save();
      // The reload reads DefaultSettingsFile, not large, so seeing "1-120" shows that saving the
      // active configuration also updated the copy that is loaded.
      iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppPath);
      Assert.Equal("1-120", iQSettings.Settings.KeypadString);
    }

    [Fact]
    public void UnreadableFileIsSetAsideAndDefaultsAreUsed()
    {
      // Nothing has written to the fresh folder yet, so it must be created before the bad file can
      // go in.
      Directory.CreateDirectory(iQSettings.Settings.AppDataFolder);
      File.WriteAllText(iQSettings.Settings.DefaultSettingsFile, "not a settings file");
      // Set to something other than the default so that the "1-50" assert proves Load replaced it.
      iQSettings.Settings.KeypadString = "7";

      iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppPath);
      Assert.Equal("1-50", iQSettings.Settings.KeypadString);
      // The unreadable contents must be kept word for word under the loadfailed name.
      Assert.Equal("not a settings file", File.ReadAllText(Path.Combine(iQSettings.Settings.AppDataFolder, "quizshow.loadfailed.settings")));
    }
  }
}
