using System;
using System.Drawing;
using System.Drawing.Text;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace IQLib
{
  /// <summary>Text for XML files.</summary>
  public static class XmlHelper
  {
    /// <summary>The text without the characters XML 1.0 cannot hold.</summary>
    public static string SanitizeXmlString(string text)
    {
      if (text == null)
      {
        return string.Empty;
      }
      var result = new StringBuilder(text.Length);
      foreach (char c in text)
      {
        if (c == 0x9 || c == 0xA || c == 0xD || (c >= 0x20 && c <= 0xD7FF) || (c >= 0xE000 && c <= 0xFFFD) || char.IsSurrogate(c))
        {
          result.Append(c);
        }
      }
      return result.ToString();
    }
  }

  /// <summary>
  /// Offered by a plug-in whose Unity Web Player content cannot be created: tells that the player
  /// is needed. OK tries again, Cancel gives up.
  /// </summary>
  public class UnityInstallDialog : Form
  {
    public UnityInstallDialog()
    {
      Text = "Unity Web Player";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      StartPosition = FormStartPosition.CenterParent;
      MinimizeBox = MaximizeBox = false;
      ClientSize = new Size(420, 130);
      var label = new Label
      {
        Text = "This plug-in needs the Unity Web Player, which could not be started. Install it and press Retry, or Cancel.",
        Location = new Point(12, 12),
        Size = new Size(396, 60)
      };
      var retry = new Button { Text = "Retry", DialogResult = DialogResult.OK, Location = new Point(232, 90), Size = new Size(85, 28) };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(323, 90), Size = new Size(85, 28) };
      Controls.AddRange(new Control[] { label, retry, cancel });
      AcceptButton = retry;
      CancelButton = cancel;
    }
  }
}

namespace IQLib.Controls
{
  /// <summary>A combo box of the installed font families.</summary>
  public class FontComboBox : ComboBox
  {
    public FontComboBox()
    {
      using (var fonts = new InstalledFontCollection())
      {
        Items.AddRange(fonts.Families.Select(f => (object)f.Name).ToArray());
      }
    }
  }
}

namespace IQLib.Helpers
{
  /// <summary>Copies model objects (slides with their media, shapes) through the clipboard as binary data.</summary>
  public static class CopyPasteCommands
  {
    public static bool IsFormatAvailable(string format)
    {
      return Clipboard.ContainsData(format);
    }

    public static void CopyToClipboard(object value, string format)
    {
      var shape = value as Shape;
      if (shape != null)
      {
        shape.PrepareClipboardCopy();
      }
      try
      {
        var data = new DataObject();
        data.SetData(format, Utils.SerializeToStream(value).ToArray());
        Clipboard.SetDataObject(data, true);
      }
      finally
      {
        if (shape != null)
        {
          shape.EndClipboardCopy();
        }
      }
    }

    /// <summary>The object on the clipboard in that format, null when there is none.</summary>
    public static object GetFromClipboard(string format)
    {
      var bytes = Clipboard.GetData(format) as byte[];
      return bytes == null ? null : Utils.DeserializeFromStream(new MemoryStream(bytes));
    }
  }
}

namespace IQLib.PdfExport
{
  /// <summary>How many slides a page of the PDF export holds.</summary>
  public enum PageOption
  {
    OneSlidePerPage,
    TwoSlidesPerPage,
    FourSlidesPerPage,
    EightSlidesPerPage,
    OneSlidePerPageWithNotes,
    FourSlidesPerPageWithNotes
  }
}

namespace IQLib.Plugin
{
  using System.Collections.Generic;
  using System.Reflection;
  using TORVORIO.QX.Plugin;

  /// <summary>
  /// Finds the plug-ins: every non-abstract IPlugin class in Plugins/*.dll beside the program. The
  /// interface is asked first: under Mono, asking IsClass of a type whose field type cannot load
  /// (a WPF host control) also spoils the plug-in class that holds that control.
  /// </summary>
  public static class PluginLoader
  {
    public static List<IPlugin> LoadPlugins()
    {
      var plugins = new List<IPlugin>();
      var folder = Path.Combine(QXEnvironment.InstallDir, "Plugins");
      if (!Directory.Exists(folder))
      {
        return plugins;
      }
      foreach (var file in Directory.GetFiles(folder, "*.dll").OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
      {
        Type[] types;
        try
        {
          types = Assembly.LoadFrom(file).GetTypes();
        }
        catch (ReflectionTypeLoadException ex)
        {
          // A plug-in whose WPF screen cannot load here (Mono) still offers its other types.
          types = ex.Types.Where(t => t != null).ToArray();
        }
        catch (Exception ex)
        {
          Utils.LogException(ex);
          continue;
        }
        foreach (var type in types.Where(t => t.GetInterfaces().Contains(typeof(IPlugin)) && t.IsClass && !t.IsAbstract))
        {
          try
          {
            plugins.Add((IPlugin)Activator.CreateInstance(type, true));
          }
          catch (Exception ex)
          {
            Utils.LogException(ex);
          }
        }
      }
      return plugins;
    }
  }
}

// Namespaces the programs import while using nothing from them.
namespace IQLib.Dialogs { internal static class NamespaceMarker { } }
namespace IQLib.UndoRedoInfra { internal static class NamespaceMarker { } }
namespace IQLib.BaseConcepts { internal static class NamespaceMarker { } }
namespace IQLib.FlashAdapter { internal static class NamespaceMarker { } }
namespace IQLib.FlashAdapter.ActionScript { internal static class NamespaceMarker { } }
namespace IQLib.FlashAdapter.Configurations { internal static class NamespaceMarker { } }
namespace IQLib.FlashAdapter.Configurations.Intermediate { internal static class NamespaceMarker { } }
namespace IQLib.ObjectModel { internal static class NamespaceMarker { } }
namespace IQLib.Modules.ObjectModel { internal static class NamespaceMarker { } }
namespace IQLib.Properties { internal static class NamespaceMarker { } }
namespace IQLib.Core { internal static class NamespaceMarker { } }
namespace IQLib.ConfigurationData { internal static class NamespaceMarker { } }

namespace IQLib
{
  /// <summary>Named by the editor's using alias Event; nothing is used from it.</summary>
  public sealed class Event
  {
    private Event()
    {
    }
  }
}
