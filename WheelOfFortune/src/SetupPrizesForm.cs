/*
 * Edits one of two prize lists in a fixed grid of rows and writes the result back into the shared
 * Settings object. The constructor builds every row's controls first and only then fills them from
 * the settings, so the arrays exist before LoadPrizes indexes them. On OK, only the rows in use
 * are kept and checked, then written into the settings in grid order without gaps. Each row's
 * browse and remove buttons act on that row's picture box alone, while the last browsed folder is
 * shared by all rows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using WheelOfFortune.Properties;

namespace WheelOfFortune
{
  /// <summary>
  /// Sets up the prizes on the wheel (WheelPrize) or the prizes a drawn team wins (TeamPrize): up to
  /// Globals.MaxPrizes rows of a name, a picture, what is won (the prize or points), the points and,
  /// on the wheel, how many slices the prize takes. OK stores them in the settings; the evaluation
  /// copy wins prizes only.
  /// </summary>
  public class SetupPrizesForm : Form
  {
    /// <summary>
    /// Selects which settings lists are read and written, and whether the slice column is shown and
    /// checked.
    /// </summary>
    public enum PrizeMode
    {
      WheelPrize,
      TeamPrize
    }

    private Settings _settings;
    private bool _qxl;
    private PrizeMode _mode;
    private IPlugin _plugin;
    private IPluginSink _sink;
    private string _browseFolder;

    /// <summary>
    /// These are parallel arrays with one element per row, each Globals.MaxPrizes long.
    /// </summary>
    private TextBox[] _names;
    private PictureBox[] _pictures;
    private ComboBox[] _winModes;
    private NumericUpDown[] _points;
    private NumericUpDown[] _repeats;
    private Button buttonOK;
    private Button buttonCancel;

    internal SetupPrizesForm(Settings settings, bool qxl, PrizeMode mode, IPlugin plugin, IPluginSink sink)
    {
      _settings = settings;
      _qxl = qxl;
      _mode = mode;
      _plugin = plugin;
      _sink = sink;
      InitializeComponent();
      LoadPrizes();
    }

    /// <summary>
    /// Rows sit 40 pixels apart from y = 40, under a 48-pixel header and above a 44-pixel button
    /// strip, so 5 rows would give a client height of 292. Win mode and points stay disabled unless
    /// the QXL check passed.
    /// </summary>
    private void InitializeComponent()
    {
      int rows = Globals.MaxPrizes;
      _names = new TextBox[rows];
      _pictures = new PictureBox[rows];
      _winModes = new ComboBox[rows];
      _points = new NumericUpDown[rows];
      _repeats = new NumericUpDown[rows];

      Text = _mode == PrizeMode.WheelPrize ? "Prizes on the wheel" : "Prizes for the drawn team";
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterParent;
      ClientSize = new Size(546, 48 + rows * 40 + 44);

      AddLabel("Prize", 10);
      AddLabel("Picture", 200);
      AddLabel("Wins", 300);
      AddLabel("Points", 396);
      if (_mode == PrizeMode.WheelPrize)
        AddLabel("Segments", 472);

      for (int i = 0; i < rows; i++)
      {
        int y = 40 + i * 40;
        PictureBox picture = new PictureBox { Location = new Point(200, y - 6), Size = new Size(32, 32), BorderStyle = BorderStyle.FixedSingle, SizeMode = PictureBoxSizeMode.Zoom };
        Button browse = new Button { Location = new Point(236, y - 4), Size = new Size(28, 28), Image = Resources.folder_open_picture };
        Button remove = new Button { Location = new Point(266, y - 4), Size = new Size(28, 28), Image = Resources.delete };
        browse.Click += delegate { BrowseForImage(picture); };
        remove.Click += delegate { picture.Image = null; };

        _names[i] = new TextBox { Location = new Point(10, y), Size = new Size(180, 20) };
        _pictures[i] = picture;
        _winModes[i] = new ComboBox { Location = new Point(300, y), Size = new Size(90, 21), DropDownStyle = ComboBoxStyle.DropDownList, Enabled = _qxl };
        // Index = Settings.enumWinMode (Prize 0, Points 1).
        _winModes[i].Items.AddRange(new object[] { "Prize", "Points" });
        _points[i] = new NumericUpDown { Location = new Point(396, y), Size = new Size(70, 20), Minimum = -999999, Maximum = 999999, Enabled = _qxl };
        _repeats[i] = new NumericUpDown { Location = new Point(472, y), Size = new Size(60, 20), Minimum = 1, Maximum = Globals.MaxSegments, Visible = _mode == PrizeMode.WheelPrize };
        Controls.AddRange(new Control[] { _names[i], picture, browse, remove, _winModes[i], _points[i], _repeats[i] });
      }

      buttonOK = new Button { Text = "OK", Location = new Point(366, ClientSize.Height - 36), Size = new Size(80, 26) };
      buttonCancel = new Button { Text = "Cancel", Location = new Point(452, ClientSize.Height - 36), Size = new Size(80, 26), DialogResult = DialogResult.Cancel };
      buttonOK.Click += buttonOK_Click;
      Controls.Add(buttonOK);
      Controls.Add(buttonCancel);
      AcceptButton = buttonOK;
      CancelButton = buttonCancel;
    }

    private void AddLabel(string text, int x)
    {
      Controls.Add(new Label { Text = text, Location = new Point(x, 12), AutoSize = true });
    }

    private void LoadPrizes()
    {
      string names = _mode == PrizeMode.WheelPrize ? _settings.PrizeNames : _settings.TeamPrizeNames;
      List<Image> images = _mode == PrizeMode.WheelPrize ? _settings.PrizeImages : _settings.TeamImages;
      string[] prizes = string.IsNullOrEmpty(names) ? new string[0] : names.Split('|');

      for (int i = 0; i < _names.Length; i++)
      {
        _names[i].Text = i < prizes.Length ? prizes[i] : string.Empty;
        _pictures[i].Image = i < images.Count ? images[i] : null;
        _winModes[i].SelectedIndex = i < _settings.WinModeSequence.Count ? (int)_settings.WinModeSequence[i] : 0;
        _points[i].Value = i < _settings.PointSequence.Count ? _settings.PointSequence[i] : 0;
        // A stored slice count below 1 is raised to 1, the box's Minimum, because a lower value
        // cannot be assigned to it.
        _repeats[i].Value = i < _settings.PrizeRepeat.Count ? Math.Max(1, _settings.PrizeRepeat[i]) : 1;
      }
    }

    private bool IsPoints(int row)
    {
      return _winModes[row].SelectedIndex == (int)Settings.enumWinMode.Points;
    }

    /// <summary>
    /// Checks the prizes and stores them; a prize without a name, fewer than two prizes, team
    /// prizes that are all alike or more slices than the wheel has keep the dialog open.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)
    {
      try
      {
        // A row is in use when it has a name, a picture or is set to points, so a bare points row
        // counts too.
        List<int> rows = Enumerable.Range(0, _names.Length)
          .Where(i => !string.IsNullOrWhiteSpace(_names[i].Text) || _pictures[i].Image != null || IsPoints(i)).ToList();

        List<int> unnamed = rows.Where(i => !IsPoints(i) && string.IsNullOrWhiteSpace(_names[i].Text)).ToList();
        if (unnamed.Count > 0)
        {
          // The row is reported 1-based: the row at index 2 shows as 3.
          Warn(string.Format(Resources.NoTextForPrize, unnamed[0] + 1));
          return;
        }
        if (rows.Count < 2)
        {
          Warn(Resources.TooFewPrizes);
          return;
        }

        // A points prize is named by its points unless it has a name of its own.
        Func<int, string> nameOf = i => string.IsNullOrWhiteSpace(_names[i].Text) ? _points[i].Value.ToString() : _names[i].Text.Trim();

        // Rows are compared by their stored names, so two unnamed rows worth 100 points both read
        // "100" and count as one prize.
        if (_mode == PrizeMode.TeamPrize && rows.Select(nameOf).Distinct().Count() < 2)
        {
          Warn(Resources.TooFewDistinctPrizes);
          return;
        }
        if (_mode == PrizeMode.WheelPrize)
        {
          if (rows.Sum(i => (int)_repeats[i].Value) > Globals.MaxSegments)
          {
            Warn(Resources.TooManyPrizes);
            return;
          }
          // Too many picture slices only warn: OK goes on, while Cancel keeps the dialog open.
          if (rows.Where(i => _pictures[i].Image != null && !IsPoints(i)).Sum(i => (int)_repeats[i].Value) > Globals.MaxPrizePics
            && MessageBox.Show(Resources.TooManyPrizesWithImages, Resources.PluginName, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
          {
            return;
          }
        }

        // A points prize shows its points, never its picture, but the wheel needs one in its place.
        List<Image> images = rows.Select(i => _pictures[i].Image ?? (IsPoints(i) ? new Bitmap(1, 1) : null)).ToList();
        string names = string.Join("|", rows.Select(nameOf));

        // The sequences keep one entry for each of the Globals.MaxPrizes rows.
        IEnumerable<int> padding = Enumerable.Repeat(-1, _names.Length - rows.Count);
        // Unused rows are dropped, so the sixth grid row may become entry 1. With 3 used rows out
        // of 8, the padding adds 5 Prize and 0-point entries here, and 5 one-slice entries below
        // for the wheel.
        _settings.WinModeSequence = rows.Select(i => (Settings.enumWinMode)_winModes[i].SelectedIndex)
          .Concat(padding.Select(i => Settings.enumWinMode.Prize)).ToList();
        _settings.PointSequence = rows.Select(i => (int)_points[i].Value).Concat(padding.Select(i => 0)).ToList();

        // Slice counts are stored only for the wheel; saving the team list leaves PrizeRepeat as
        // it was.
        if (_mode == PrizeMode.WheelPrize)
        {
          _settings.PrizeNames = names;
          _settings.PrizeImages = images;
          _settings.PrizeRepeat = rows.Select(i => (int)_repeats[i].Value).Concat(padding.Select(i => 1)).ToList();
        }
        else
        {
          _settings.TeamPrizeNames = names;
          _settings.TeamImages = images;
        }

        DialogResult = DialogResult.OK;
        Close();
      }
      catch (Exception ex)
      {
        // On a failure the dialog stays open and the error is reported through the host.
        _sink.Utils.ReportException(ex, _plugin);
      }
    }

    private void Warn(string message)
    {
      MessageBox.Show(message, Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
    }

    /// <summary>
    /// The dialog starts in My Pictures, or in the folder of the last picture picked here.
    /// </summary>
    private void BrowseForImage(PictureBox pictureBox)
    {
      try
      {
        OpenFileDialog selectImageDialog = new OpenFileDialog();
        selectImageDialog.Filter = _sink.Utils.ImageFileFilter;
        selectImageDialog.InitialDirectory = _browseFolder ?? Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
        if (selectImageDialog.ShowDialog() == DialogResult.OK)
        {
          // The folder is remembered only after the picture loads. A file that fails to load is
          // reported and changes nothing.
          pictureBox.Image = Image.FromFile(selectImageDialog.FileName);
          _browseFolder = System.IO.Path.GetDirectoryName(selectImageDialog.FileName);
        }
      }
      catch (Exception ex)
      {
        _sink.Utils.ReportException(ex, _plugin);
      }
    }
  }
}
