using System.Drawing;
using System.Windows.Forms;

namespace IQLib.Forms
{
  /// <summary>A small OK/Cancel dialog asking one text.</summary>
  public abstract class TextInputDialog : Form
  {
    protected readonly TextBox Input = new TextBox();

    protected TextInputDialog(string title, string prompt, bool multiline)
    {
      Text = title;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(360, multiline ? 170 : 100);
      var label = new Label { Text = prompt, Location = new Point(12, 10), Size = new Size(336, 18) };
      Input.Multiline = multiline;
      Input.SetBounds(12, 32, 336, multiline ? 92 : 20);
      var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(192, ClientSize.Height - 34) };
      var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(273, ClientSize.Height - 34) };
      if (!multiline)
      {
        AcceptButton = ok;
      }
      CancelButton = cancel;
      Controls.AddRange(new Control[] { label, Input, ok, cancel });
    }
  }

  /// <summary>Asks the name of a new category.</summary>
  public class DlgCategoryName : TextInputDialog
  {
    public TextBox categoryName;

    public DlgCategoryName()
      : base("Category", "Name of the category:", false)
    {
      categoryName = Input;
    }
  }

  /// <summary>Asks the text a speech item speaks.</summary>
  public class SpeechTextForm : TextInputDialog
  {
    public SpeechTextForm()
      : base("Speech", "Text to speak:", true)
    {
    }

    public string TextToSpeek
    {
      get { return Input.Text; }
    }
  }

  /// <summary>Asks the text of a new text shape.</summary>
  public class TextShapeForm : TextInputDialog
  {
    public TextShapeForm()
      : base("Text", "Text:", true)
    {
    }

    public string ShapeText
    {
      get { return Input.Text; }
    }
  }

  /// <summary>Asks a yes/no question with two buttons of its own words: the first answers Yes, the second No.</summary>
  public abstract class YesNoDialog : Form
  {
    protected YesNoDialog(string title, string question, string yes, string no)
    {
      Text = title;
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = MinimizeBox = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(380, 100);
      var label = new Label { Text = question, Location = new Point(12, 12), Size = new Size(356, 44) };
      var yesButton = new Button { Text = yes, DialogResult = DialogResult.Yes, Location = new Point(212, 66) };
      var noButton = new Button { Text = no, DialogResult = DialogResult.No, Location = new Point(293, 66) };
      AcceptButton = yesButton;
      CancelButton = noButton;
      Controls.AddRange(new Control[] { label, yesButton, noButton });
    }
  }

  /// <summary>Asks whether a big sound file is linked (Yes) or embedded in the quiz (No).</summary>
  public class LinkSoundDialog : YesNoDialog
  {
    public LinkSoundDialog()
      : base("Sound", "This sound file is large. Link to the file instead of embedding it in the quiz?", "Link", "Embed")
    {
    }
  }
}
