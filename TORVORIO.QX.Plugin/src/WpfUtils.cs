using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace TORVORIO.QX.Plugin
{
  /// <summary>Helpers for plug-ins that show WPF content inside the WinForms host.</summary>
  public static class WpfUtils
  {
    /// <summary>
    /// WPF content hosted in a WinForms program finds no Application and so no application
    /// resources; one is created here, shut down only explicitly.
    /// </summary>
    public static void FixWpfError()
    {
      if (System.Windows.Application.Current == null)
      {
        new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnExplicitShutdown };
      }
    }

    public static ImageSource ImageToBitmapSource(System.Drawing.Image image)
    {
      var stream = new MemoryStream();
      image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
      stream.Position = 0;
      var bitmap = new BitmapImage();
      bitmap.BeginInit();
      bitmap.CacheOption = BitmapCacheOption.OnLoad;
      bitmap.StreamSource = stream;
      bitmap.EndInit();
      bitmap.Freeze();
      return bitmap;
    }
  }
}
