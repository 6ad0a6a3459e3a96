using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace TORVORIO.QX.Plugin.Settings
{
  /// <summary>
  /// A plug-in's saved settings: named text values kept in one XML file per plug-in. Lists and
  /// images are stored as a count under their name plus one value per item ("name.0", "name.1", ...);
  /// images as base64 PNG.
  /// </summary>
  public class PropertyBag
  {
    private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

    /// <summary>One value of the bag; reading a name that was never set gives the type's default.</summary>
    public class Property
    {
      private readonly PropertyBag _bag;
      private readonly string _name;

      internal Property(PropertyBag bag, string name)
      {
        _bag = bag;
        _name = name;
      }

      private string Raw
      {
        get { string value; return _bag._values.TryGetValue(_name, out value) ? value : null; }
      }

      public string AsString { get { return Raw; } }

      public int AsInt
      {
        get { int value; return int.TryParse(Raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0; }
      }

      public Color AsColor
      {
        get { int argb; return int.TryParse(Raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out argb) ? Color.FromArgb(argb) : Color.Empty; }
      }

      public Font AsFont
      {
        get { return Raw == null ? null : (Font)new FontConverter().ConvertFromInvariantString(Raw); }
      }

      public void Set(string value) { _bag._values[_name] = value; }
      public void Set(int value) { Set(value.ToString(CultureInfo.InvariantCulture)); }
      public void Set(Color value) { Set(value.ToArgb()); }
      public void Set(Font value) { Set(value == null ? null : new FontConverter().ConvertToInvariantString(value)); }
    }

    public Property this[string name]
    {
      get { return new Property(this, name); }
    }

    /// <summary>False for a bag nothing was loaded into or set in.</summary>
    public bool HasProperties
    {
      get { return _values.Count > 0; }
    }

    public bool HasProperty(string name)
    {
      return _values.ContainsKey(name);
    }

    public void Clear()
    {
      _values.Clear();
    }

    public void Load(string file)
    {
      _values.Clear();
      foreach (var element in XDocument.Load(file).Root.Elements("property"))
      {
        var value = element.Attribute("value");
        _values[(string)element.Attribute("name")] = value == null ? null : value.Value;
      }
    }

    public void Save(string file)
    {
      var root = new XElement("properties");
      foreach (var pair in _values)
      {
        var element = new XElement("property", new XAttribute("name", pair.Key));
        if (pair.Value != null)
        {
          element.Add(new XAttribute("value", pair.Value));
        }
        root.Add(element);
      }
      new XDocument(root).Save(file);
    }

    #region lists
    public List<T> LoadList<T>(Func<string, T> parse, string name)
    {
      var list = new List<T>();
      int count = this[name].AsInt;
      for (int i = 0; i < count; i++)
      {
        list.Add(parse(this[ItemName(name, i)].AsString));
      }
      return list;
    }

    public List<T> LoadEnumList<T>(string name) where T : struct
    {
      return LoadList(x => (T)Enum.Parse(typeof(T), x), name);
    }

    public void SaveList<T>(List<T> list, Func<T, string> format, string name)
    {
      RemoveItems(name);
      if (list == null)
      {
        return;
      }
      this[name].Set(list.Count);
      for (int i = 0; i < list.Count; i++)
      {
        this[ItemName(name, i)].Set(format(list[i]));
      }
    }

    public void SaveList<T>(List<T> list, string name)
    {
      SaveList(list, x => x == null ? null : x.ToString(), name);
    }
    #endregion

    #region images
    public List<Image> LoadImages(string name)
    {
      // An entry saved without an image stays null, so each image keeps its place in the list.
      return LoadList(x => x == null ? null : Image.FromStream(new MemoryStream(Convert.FromBase64String(x))), name);
    }

    public List<System.Windows.Media.Imaging.BitmapImage> LoadAsWpfImages(string name)
    {
      // A loop, not a lambda: the lambda's cached delegate would make every use of the bag load WPF.
      var images = new List<System.Windows.Media.Imaging.BitmapImage>();
      foreach (var image in LoadImages(name))
      {
        images.Add(image == null ? null : (System.Windows.Media.Imaging.BitmapImage)WpfUtils.ImageToBitmapSource(image));
      }
      return images;
    }

    /// <summary>
    /// Stores the image (none for null). With <paramref name="replace"/> the images stored before
    /// under this name are dropped first; without it a null image keeps them.
    /// </summary>
    public void SaveImage(Image image, string name, bool replace)
    {
      SaveImages(image == null ? new List<Image>() : new List<Image> { image }, name, replace);
    }

    public void SaveImages(List<Image> images, string name, bool replace)
    {
      if (!replace && (images == null || images.Count == 0))
      {
        return;
      }
      SaveList(images ?? new List<Image>(), x =>
      {
        if (x == null)
        {
          return null;
        }
        using (var stream = new MemoryStream())
        {
          new Bitmap(x).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
          return Convert.ToBase64String(stream.ToArray());
        }
      }, name);
    }
    #endregion

    private static string ItemName(string name, int index)
    {
      return name + "." + index.ToString(CultureInfo.InvariantCulture);
    }

    private void RemoveItems(string name)
    {
      int count = this[name].AsInt;
      _values.Remove(name);
      for (int i = 0; i < count; i++)
      {
        _values.Remove(ItemName(name, i));
      }
    }
  }
}
