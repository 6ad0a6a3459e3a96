/*
 * Saves a SlideStore as one XML document and loads it back, finding the values to keep by
 * reflection over public read/write properties. Write builds the whole tree before anything
 * touches disk. Read restores the metadata, then the stored blobs under their original ids, then
 * masters, slides and thumbnails in that order. Slides and items are re-created from their element
 * names through ModelType and then filled by ReadObject. Format and Parse turn values into
 * invariant-culture text and back, so each type they handle must read back in the same form it was
 * written.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace IQLib
{
  /// <summary>
  /// The .qx file: one XML document. &lt;Quiz&gt; holds &lt;MetaData&gt;, &lt;Masters&gt; and &lt;Slides&gt;
  /// (one element per slide, named after its class, with &lt;Items&gt;), &lt;Thumbnails&gt; and
  /// &lt;Storage&gt; (the media bytes as base64 &lt;Blob id&gt;, referred to by the items' BlobId).
  /// Every public read/write property of a slide, item or the metadata is kept: plain values as
  /// attributes, images as base64 PNG elements, fills and fonts as elements/attributes.
  /// </summary>
  internal static class QxFile
  {
    /// <summary>
    /// This version is written to the root element; Read does not look at it.
    /// </summary>
    private const string FormatVersion = "1";

    public static void Write(SlideStore store, string fileName)
    {
      var root = new XElement("Quiz", new XAttribute("Version", FormatVersion),
        new XAttribute("SourceDeviceRect", Format(store.SourceDeviceRect)));
      root.Add(WriteObject("MetaData", store.MetaData));
      root.Add(new XElement("Masters", store.Masters.Select(WriteSlide)));
      root.Add(new XElement("Slides", store.Slides.Select(WriteSlide)));
      // Thumbnails are keyed by slide number and stored re-encoded as PNG.
      root.Add(new XElement("Thumbnails", store.Thumbnails.Select(pair =>
        new XElement("Thumbnail", new XAttribute("Slide", pair.Key), ImageToBase64(pair.Value)))));
      root.Add(new XElement("Storage", store.Storage.Ids.Select(id =>
        new XElement("Blob", new XAttribute("Id", id), Convert.ToBase64String(store.Storage.Get(id))))));
      // The document is saved in full to a side file first, so a failure while saving leaves an
      // existing file untouched.
      var temp = fileName + ".tmp";
      new XDocument(root).Save(temp);
      if (File.Exists(fileName))
      {
        File.Delete(fileName);
      }
      File.Move(temp, fileName);
    }

    public static SlideStore Read(string fileName)
    {
      var root = XDocument.Load(fileName).Root;
      if (root == null || root.Name != "Quiz")
      {
        throw new InvalidDataException(fileName + " is not a quiz file.");
      }
      var store = new SlideStore { FileName = fileName };
      var rect = (string)root.Attribute("SourceDeviceRect");
      if (rect != null)
      {
        // This is read before the slides because ReadSlide passes it to each slide's constructor;
        // a slide's own Rect attribute then overrides it.
        store.SourceDeviceRect = (Rectangle)Parse(typeof(Rectangle), rect);
      }
      ReadObject(root.Element("MetaData"), store.MetaData);
      foreach (var blob in Children(root, "Storage"))
      {
        // Put keeps each blob's id, so the BlobId values read later on items still match their
        // bytes.
        store.Storage.Put((string)blob.Attribute("Id"), Convert.FromBase64String(blob.Value));
      }
      store.Masters.AddRange(Children(root, "Masters").Select(e => ReadSlide(e, store)));
      store.Slides.AddRange(Children(root, "Slides").Select(e => ReadSlide(e, store)));
      foreach (var thumbnail in Children(root, "Thumbnails"))
      {
        store.Thumbnails[(int)thumbnail.Attribute("Slide")] = Base64ToImage(thumbnail.Value);
      }
      return store;
    }

    private static IEnumerable<XElement> Children(XElement root, string name)
    {
      var element = root.Element(name);
      // A missing section reads as empty rather than failing.
      return element == null ? Enumerable.Empty<XElement>() : element.Elements();
    }

    #region slides and items
    private static XElement WriteSlide(Slide slide)
    {
      // The element is named after the runtime class, such as "Question" or "Category", which
      // ModelType maps back on reading.
      var element = WriteObject(slide.GetType().Name, slide);
      element.Add(new XElement("Items", slide.Items.Select(item => WriteObject(item.GetType().Name, item))));
      return element;
    }

    private static Slide ReadSlide(XElement element, SlideStore store)
    {
      var type = ModelType(element.Name.LocalName, typeof(Slide));
      // Every slide class must have a (SlideStore, Rectangle) constructor for this call.
      var slide = (Slide)Activator.CreateInstance(type, store, store.SourceDeviceRect);
      ReadObject(element, slide);
      foreach (var itemElement in Children(element, "Items"))
      {
        var itemType = ModelType(itemElement.Name.LocalName, typeof(SlideItem));
        // NonPublic lets internal constructors such as Picture(Slide) be used, each given the
        // owning slide.
        var item = (SlideItem)Activator.CreateInstance(itemType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
          null, new object[] { slide }, CultureInfo.InvariantCulture);
        // The item is already in its slide's list when ReadObject runs its setters.
        slide.Items.Add(item);
        ReadObject(itemElement, item);
      }
      return slide;
    }

    private static Type ModelType(string name, Type baseType)
    {
      var type = typeof(QxFile).Assembly.GetType("IQLib." + name);
      // Only non-abstract classes of this assembly in the IQLib namespace that derive from the
      // expected base are accepted.
      if (type == null || !baseType.IsAssignableFrom(type) || type.IsAbstract)
      {
        throw new InvalidDataException("Unknown element in quiz file: " + name);
      }
      return type;
    }
    #endregion

    #region properties
    private static IEnumerable<PropertyInfo> Kept(Type type)
    {
      // Kept properties have a public getter and setter, no index, no QxIgnore (inherited ones
      // count) and a type IsKeptType allows; list properties such as Items are left out.
      return type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
        .Where(p => p.CanRead && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0
          && !p.IsDefined(typeof(QxIgnoreAttribute), true) && IsKeptType(p.PropertyType));
    }

    private static bool IsKeptType(Type type)
    {
      return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(Color) || type == typeof(Rectangle)
        || type == typeof(Font) || type == typeof(TimeSpan) || type == typeof(DateTime) || type == typeof(Version)
        || typeof(Image).IsAssignableFrom(type) || type == typeof(GradientFill);
    }

    private static XElement WriteObject(string name, object value)
    {
      var element = new XElement(name);
      foreach (var property in Kept(value.GetType()))
      {
        var propertyValue = property.GetValue(value, null);
        if (propertyValue == null)
        {
          // A null value is not written, so reading leaves whatever the constructor set.
          continue;
        }
        if (propertyValue is Image)
        {
          element.Add(new XElement(property.Name, ImageToBase64((Image)propertyValue)));
        }
        else if (propertyValue is GradientFill)
        {
          // A GradientFill becomes a child element holding its own kept properties, written by the
          // same method.
          element.Add(WriteObject(property.Name, propertyValue));
        }
        else
        {
          element.Add(new XAttribute(property.Name, Format(propertyValue)));
        }
      }
      return element;
    }

    private static void ReadObject(XElement element, object target)
    {
      if (element == null)
      {
        return;
      }
      foreach (var property in Kept(target.GetType()))
      {
        var attribute = element.Attribute(property.Name);
        var child = element.Element(property.Name);
        if (attribute != null)
        {
          // An attribute is tried first; child elements are used only for images and fills.
          property.SetValue(target, Parse(property.PropertyType, attribute.Value), null);
        }
        else if (child != null && typeof(Image).IsAssignableFrom(property.PropertyType))
        {
          property.SetValue(target, Base64ToImage(child.Value), null);
        }
        else if (child != null && property.PropertyType == typeof(GradientFill))
        {
          var fill = new GradientFill();
          ReadObject(child, fill);
          property.SetValue(target, fill, null);
        }
      }
    }

    private static string Format(object value)
    {
      var culture = CultureInfo.InvariantCulture;
      if (value is Color)
      {
        // A colour is written as "#AARRGGBB", so opaque red is "#FFFF0000".
        return "#" + ((Color)value).ToArgb().ToString("X8", culture);
      }
      if (value is Rectangle)
      {
        var r = (Rectangle)value;
        return string.Join(",", r.X, r.Y, r.Width, r.Height);
      }
      if (value is Font)
      {
        return new FontConverter().ConvertToInvariantString(value);
      }
      if (value is TimeSpan)
      {
        // The "c" format gives the constant form, for example "00:00:30" for thirty seconds.
        return ((TimeSpan)value).ToString("c", culture);
      }
      if (value is DateTime)
      {
        // The "o" round-trip form keeps the DateTimeKind, which Parse restores with RoundtripKind.
        return ((DateTime)value).ToString("o", culture);
      }
      if (value is float)
      {
        // "R" writes floats and doubles so that they parse back to the same value.
        return ((float)value).ToString("R", culture);
      }
      if (value is double)
      {
        return ((double)value).ToString("R", culture);
      }
      // Every other value, such as numbers, bools and Version, falls through to invariant
      // Convert.ToString.
      return Convert.ToString(value, culture);
    }

    private static object Parse(Type type, string text)
    {
      var culture = CultureInfo.InvariantCulture;
      if (type == typeof(string))
      {
        return text;
      }
      if (type.IsEnum)
      {
        // Alias names such as "Question" or "Spotlight" parse to their shared values.
        return Enum.Parse(type, text);
      }
      if (type == typeof(Color))
      {
        return Color.FromArgb(int.Parse(text.TrimStart('#'), NumberStyles.HexNumber, culture));
      }
      if (type == typeof(Rectangle))
      {
        // Exactly four comma-separated integers are expected, in the order Format writes them.
        var parts = text.Split(',').Select(p => int.Parse(p, culture)).ToArray();
        return new Rectangle(parts[0], parts[1], parts[2], parts[3]);
      }
      if (type == typeof(Font))
      {
        return new FontConverter().ConvertFromInvariantString(text);
      }
      if (type == typeof(TimeSpan))
      {
        return TimeSpan.ParseExact(text, "c", culture);
      }
      if (type == typeof(DateTime))
      {
        return DateTime.Parse(text, culture, DateTimeStyles.RoundtripKind);
      }
      if (type == typeof(Version))
      {
        return Version.Parse(text);
      }
      // Everything else is converted from invariant text by ChangeType.
      return Convert.ChangeType(text, type, culture);
    }

    private static string ImageToBase64(Image image)
    {
      using (var stream = new MemoryStream())
      {
        // Images are always re-encoded as PNG from a Bitmap copy, whatever their source format.
        new Bitmap(image).Save(stream, ImageFormat.Png);
        return Convert.ToBase64String(stream.ToArray());
      }
    }

    private static Image Base64ToImage(string text)
    {
      // The stream is left open because the Bitmap reads from it for the image's lifetime.
      return new Bitmap(new MemoryStream(Convert.FromBase64String(text)));
    }
    #endregion
  }
}
