using System;
using System.IO;

namespace IQLib
{
  /// <summary>
  /// The folders of the suite. Per-user data lives under the user's application-data folder
  /// (QuizXpress, as iQSettings keeps it); install data (Data, Plugins) beside the programs. Every
  /// folder is created the first time it is asked for.
  /// </summary>
  public static class QXEnvironment
  {
    public enum Product
    {
      QuizXpress4
    }

    private static string UserFolder(string name)
    {
      var root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "QuizXpress");
      return Ensure(name == null ? root : Path.Combine(root, name));
    }

    private static string Ensure(string folder)
    {
      if (!Directory.Exists(folder))
      {
        Directory.CreateDirectory(folder);
      }
      return folder;
    }

    /// <summary>The folder of the programs.</summary>
    public static string InstallDir
    {
      get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar); }
    }

    /// <summary>Data shipped with the programs (Examples, Shapes).</summary>
    public static string DataDir
    {
      get { return Ensure(Path.Combine(InstallDir, "Data")); }
    }

    public static string PluginImagesInstallFolder
    {
      get { return Ensure(Path.Combine(Path.Combine(InstallDir, "Plugins"), "Images")); }
    }

    public static string SettingsDir { get { return UserFolder("Settings"); } }
    public static string ConfigFolder { get { return UserFolder("Config"); } }
    public static string LogFolder { get { return UserFolder("Logfiles"); } }
    public static string MediaFolder { get { return UserFolder("Media"); } }
    public static string StyleCacheFolder { get { return UserFolder("StyleCache"); } }
    public static string CustomBackgroundsFolder { get { return UserFolder("Backgrounds"); } }
    public static string PluginDataFolder { get { return UserFolder("PluginData"); } }
    public static string PluginImagesFolder { get { return UserFolder("PluginImages"); } }
    public static string PluginSoundFolder { get { return UserFolder("PluginSounds"); } }

    /// <summary>The media player's licence key; the stand-in player needs none.</summary>
    public static string MPLK
    {
      get { return string.Empty; }
    }

    /// <summary>The environment variable QX_NOMIRROR (any value) turns the 3-D mirror off.</summary>
    public static bool IsNoMirror()
    {
      return !string.IsNullOrEmpty(Environment.GetEnvironmentVariable("QX_NOMIRROR"));
    }

    /// <summary>Records whether the product is on its first use (a marker file per product).</summary>
    public static void SetFirstUse(Product product, bool firstUse)
    {
      File.WriteAllText(Path.Combine(UserFolder(null), product + ".firstuse"), firstUse.ToString());
    }
  }
}
