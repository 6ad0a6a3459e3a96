using System.ComponentModel;
using System.Windows.Media;

namespace WheelOfFortune.PieControls
{
  /// <summary>
  /// One slice of the wheel. Every change is announced, so the PieControl showing it draws again.
  /// </summary>
  public class PieSegment : INotifyPropertyChanged
  {
    private Color _color;
    private double _value;
    private string _name;
    private object _tag;
    private System.Windows.Controls.Image _prizeImage;
    private string _fontFamily;
    private bool _hasPoints;

    public event PropertyChangedEventHandler PropertyChanged;

    public Color Color
    {
      get { return _color; }
      set { _color = value; OnPropertyChanged("Color"); }
    }

    /// <summary>The slice's share of the wheel, against the total of all slices.</summary>
    public double Value
    {
      get { return _value; }
      set { _value = value; OnPropertyChanged("Value"); }
    }

    public string Name
    {
      get { return _name; }
      set { _name = value; OnPropertyChanged("Name"); }
    }

    /// <summary>What the slice stands for: a player, its points or the prize's name.</summary>
    public object Tag
    {
      get { return _tag; }
      set { _tag = value; OnPropertyChanged("Tag"); }
    }

    /// <summary>The prize picture drawn on the slice instead of its name; null for none.</summary>
    public System.Windows.Controls.Image PrizeImage
    {
      get { return _prizeImage; }
      set { _prizeImage = value; OnPropertyChanged("PrizeImage"); }
    }

    public string FontFamily
    {
      get { return _fontFamily; }
      set { _fontFamily = value; OnPropertyChanged("FontFamily"); }
    }

    public bool HasPoints
    {
      get { return _hasPoints; }
      set { _hasPoints = value; OnPropertyChanged("HasPoints"); }
    }

    /// <summary>The slice's fill: its colour running to a darker shade of it.</summary>
    public Brush GradientBrush
    {
      get
      {
        Color dark = Color.FromArgb(_color.A, (byte)(_color.R / 2), (byte)(_color.G / 2), (byte)(_color.B / 2));
        return new LinearGradientBrush(_color, dark, 90);
      }
    }

    private void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;
      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }
  }
}
