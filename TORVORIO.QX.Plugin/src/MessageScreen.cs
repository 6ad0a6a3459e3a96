using System.Drawing;
using System.Windows.Forms;

namespace TORVORIO.QX.Plugin
{
  /// <summary>
  /// A full-size panel a plug-in shows over its background while it loads or between rounds: a
  /// message drawn with the host's text style, or an image in the middle.
  /// </summary>
  public class MessageScreen : UserControl
  {
    private IPluginSink _sink;
    private string _message;
    private Image _image;

    public MessageScreen()
    {
      DoubleBuffered = true;
    }

    public void SetMessage(IPluginSink sink, string message)
    {
      _sink = sink;
      _message = message;
      Invalidate();
    }

    public void SetImage(Image image)
    {
      _image = image;
      Invalidate();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      if (_image != null)
      {
        float scale = System.Math.Min(1f, System.Math.Min((float)Width / _image.Width, (float)Height / _image.Height));
        int w = (int)(_image.Width * scale), h = (int)(_image.Height * scale);
        e.Graphics.DrawImage(_image, (Width - w) / 2, (Height - h) / 2, w, h);
      }
      else if (!string.IsNullOrEmpty(_message) && _sink != null)
      {
        using (var font = new Font(FontFamily.GenericSansSerif, System.Math.Max(8, Height / 12), FontStyle.Bold, GraphicsUnit.Pixel))
        {
          _sink.Utils.DrawText(e.Graphics, ClientRectangle, _message, font, Color.Black, Color.White, 255, StringAlignment.Center);
        }
      }
    }
  }
}
