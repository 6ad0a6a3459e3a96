/*
 * A WPF wheel-of-fortune control: at construction it fills the segment collection and the side
 * legend from the settings in a team, prize, points or demo layout, then hands the segments to the
 * pie control. Spin, called by a keypad Spin1 command or from outside, picks a target angle and
 * starts a storyboard; a per-frame handler maps the live rotation angle to a segment to play a
 * click, and in team draws a timer walks a highlight through the legend. When the spin ends, or a
 * keypad press stops it early, the segment at the final angle decides the message, the music and
 * any score change. The timers that Spin and ShowMessage use are created in the Loaded handler, so
 * the control must be loaded before a spin starts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CustomRoundedCornersPolygon;
using System.ComponentModel;
using TORVORIO.QX.Plugin;
using WheelOfFortune.Properties;
using WheelOfFortune.PieControls;

namespace WheelOfFortune
{
  /// <summary>
  /// Interaction logic for WheelOfFortuneControl.xaml
  /// </summary>
  public partial class WheelOfFortuneControl : UserControl, INotifyPropertyChanged
  {
    private const double FullCircleAngle = 360.0;

    private IPluginSink _sink;
    private Settings _settings;
    private IPlugin _plugin;
    /// <summary>
    /// Degrees per segment, set only by RandomAngle; UpdateWheel and SpinningWheel_Completed divide
    /// the wheel angle by it.
    /// </summary>
    private double _sectionDegrees;
    /// <summary>
    /// Last segment number seen by UpdateWheel, so the click plays only when the segment changes.
    /// </summary>
    private int _currentSection;
    /// <summary>
    /// Looked up on the first Spin and then reused; StopTheWheel pauses it and the Unloaded handler
    /// stops it.
    /// </summary>
    private Storyboard _storyBoard;
    /// <summary>
    /// Wheel segments in drawing order, handed to pie1.Data; the completion handler indexes it by
    /// segment number.
    /// </summary>
    ObservableCollection<PieControls.PieSegment> _segments = new ObservableCollection<PieSegment>();
    SoundPlayer _soundPlayer = new SoundPlayer(Properties.Resources.click);
    Random _random = new Random();
    /// <summary>
    /// Target angle returned by RotationAngle outside stop-the-wheel mode; Spin replaces the
    /// initial 5000 before any storyboard starts.
    /// </summary>
    int _rotationAngle = 5000;
    WheelConfig _config;
    /// <summary>
    /// Twelve colors cycled through by team and points segments; the demo prizes take the first
    /// six.
    /// </summary>
    Color[] _colormap =
      {       
        Color.FromRgb(231, 40, 40),
        Color.FromRgb(245, 133, 30),
        Color.FromRgb(234, 188, 8),
        Color.FromRgb(242, 236, 30),
        Color.FromRgb(171, 207, 54),
        Color.FromRgb(94, 168, 69),
        Color.FromRgb(26, 126, 62),
        Color.FromRgb( 25, 194, 243),
        Color.FromRgb(28, 106, 180),
        Color.FromRgb( 35, 63, 146),
        Color.FromRgb(133, 67, 154),
        Color.FromRgb( 167, 34, 141)
      };

    /// <summary>
    /// Picked by a prize's position in the configured prize list, not by its place on the wheel, so
    /// every copy of a prize shares one color.
    /// </summary>
    Color[] _prizeColormap =
      {       
        Color.FromRgb(231, 40, 40),
        Color.FromRgb(234, 188, 8),
        Color.FromRgb(171, 207, 54),
        Color.FromRgb(26, 126, 62),
        Color.FromRgb( 28, 106, 180),
        Color.FromRgb(133, 67, 154),
        Color.FromRgb(103, 0, 191),
        Color.FromRgb(0, 191, 167),
      };

    /// <summary>
    /// One-shot timer that hides the result message after the time ShowMessage gives it.
    /// </summary>
    private DispatcherTimer _messageTimer;
    /// <summary>
    /// In team draws it steps the legend highlight while the wheel turns; DoubleAnimation_Completed
    /// stops it.
    /// </summary>
    private DispatcherTimer _prizeTimer;
    /// <summary>
    /// Teams in prize and points draws, prizes in team draws; the LoadLegend methods replace the
    /// list instance rather than filling it.
    /// </summary>
    private List<LegendEntry> _legend = new List<LegendEntry>();
    private string _legendLabel = string.Empty;
    /// <summary>
    /// True from Spin until SpinningWheel_Completed; it blocks a second spin and gates keypad
    /// presses.
    /// </summary>
    private bool _spinning;
    private Storyboard _hatchAnimation;

    /// <summary>
    /// LoadWheel runs before InitializeComponent so the segments, the legend list and its caption
    /// already exist when the XAML bindings to this DataContext are created; pie1 exists only after
    /// InitializeComponent, so its image and data are set afterwards.
    /// </summary>
    internal WheelOfFortuneControl(IPlugin plugin, IPluginSink sink, Settings settings, WheelConfig config)
    {
      _sink = sink;
      _settings = settings;
      _plugin = plugin;
      _config = config;
      
      DataContext = this;
      LoadWheel();
      InitializeComponent();

      pie1.WheelImage = _settings.WpfWheelImage;
      LoadBackground();

      if (string.IsNullOrWhiteSpace(_settings.Title))
      {
        TextBlockTitle.Visibility = Visibility.Collapsed;
      }

      pie1.Data = _segments;
    }

    /// <summary>
    /// With no background image configured, the background set in XAML stays.
    /// </summary>
    private void LoadBackground()
    {
      BitmapImage background = _settings.WpfBackgroundImage;

      if (background != null)
      {
        Background = new ImageBrush { ImageSource = background };
      }
    }

    /// <summary>
    /// Replaces _legend with up to Globals.MaxSegments selected players, highest score first and
    /// ties by name: scores A 5, B 8, C 5 give B, A, C.
    /// </summary>
    private void LoadLegendWithTeamNames()
    {
      _legend.Clear();

      _legend = _config.SelectedPlayers
        .OrderByDescending(p => p.Score)
        .ThenBy(p => p.Name)
        .Take(Globals.MaxSegments)
        .Select(p => new LegendEntry { Name = p.Name })
        .ToList();

      LegendLabelText = Properties.Resources.LegendLabelTeams;
    }

    private int LoadLegendWithPrizes()
    {
      // The split drops empty pieces, so a name's index is its position among the non-empty names.
      string[] prizeNames = _settings.TeamPrizeNames.Split("|".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

      List<BitmapImage> images = _settings.WpfTeamImages;

      // Points-mode slots lose their image and their name becomes a win or lose text with the
      // value made positive: -3 formats LosePoints with 3.
      for (int i = 0; i < images.Count; i++)
      {
        if (_settings.WinModeSequence[i] == Settings.enumWinMode.Points)
        {
          images[i] = null;

          if (_settings.PointSequence[i] > 0)
          {
            prizeNames[i] = string.Format(Properties.Resources.WinPoints, _settings.PointSequence[i]);
          }
          else
          {
            prizeNames[i] = string.Format(Properties.Resources.LosePoints, _settings.PointSequence[i] * -1);
          }
        }
      }

      _legend.Clear();

      // Counts entries actually added and also indexes images, WinModeSequence and PointSequence,
      // so a whitespace-only name is skipped and the next name takes that slot's image, mode and
      // points.
      int legendEntryCount = 0;

      if (prizeNames.Length > 0)
      {
        foreach (string p in prizeNames)
        {
          if (!string.IsNullOrWhiteSpace(p))
          {
            BitmapImage image = null;

            if (legendEntryCount < images.Count)
            {
              image = images[legendEntryCount];
            }

            // Entries without an image collapse their picture; every entry gets the same
            // translucent black backing.
            _legend.Add(new LegendEntry { Name = p, IsVisible = image == null ? Visibility.Collapsed : Visibility.Visible, ImageSource = image, Background = new SolidColorBrush(Color.FromArgb(150, 0, 0, 0)), HasPoints = _settings.WinModeSequence[legendEntryCount] == Settings.enumWinMode.Points, Points = _settings.PointSequence[legendEntryCount]});
            legendEntryCount++;
          }
        }
      }
      else
      {
        // With no configured names the legend shows the demo prizes, pairing names and image URIs
        // by index, and the returned count stays 0.
        Uri[] demoImageUris = Globals.DemoImageUris;
        string[] demoPrizeNames = Globals.DemoPrizeNames;
        int i = 0;

        foreach (string p in demoPrizeNames)
        {
          _legend.Add(new LegendEntry
          {
            Name = p,
            IsVisible = Visibility.Visible,
            ImageSource = new BitmapImage(demoImageUris[i]),
            Background = new SolidColorBrush(Color.FromArgb(150, 0, 0, 0))
          });
          i++;
        }
      }

      LegendLabelText = Properties.Resources.LegendLabelPrize;

      return legendEntryCount;
    }

    /// <summary>
    /// Chooses the segment builder from the draw mode. Prize draws list the teams in the legend and
    /// fall back to the demo prizes when PrizeNames is null or empty; points draws build their own
    /// team legend; team draws may list prizes; any other mode gets the demo prizes with an empty
    /// legend.
    /// </summary>
    private void LoadWheel()
    {
      if (_settings.Mode == Settings.DrawMode.ModeDrawTeam)
      {
        LoadWheelWithTeams();
      }
      else if (_settings.Mode == Settings.DrawMode.ModeDrawPrize)
      {
        LoadLegendWithTeamNames();

        if (string.IsNullOrEmpty(_settings.PrizeNames))
        {
          LoadDemoPrizes();
        }
        else
        {
          LoadWheelWithPrizes();
        }
      }
      else if (_settings.Mode == Settings.DrawMode.ModeDrawPoints)
      {
        LoadWheelWithPoints();
      }
      else
      {
        LoadDemoPrizes();
      }
    }

    /// <summary>
    /// Builds one segment per value: PositivePointSegments multiples of PositivePoints,
    /// NegativePointSegments multiples of NegativePoints, then KapowPointSegments copies of
    /// KapowPoints. Positive 10 ×3, negative -5 ×2 and kapow -50 ×1 give 10, 20, 30, -5, -10, -50
    /// before AsRandom is applied. Tag holds the int the completion handler adds to the scores.
    /// </summary>
    private void LoadWheelWithPoints()
    {
      LoadLegendWithTeamNames();

      int colorEntry = 0;
      // sectors counts 1 to 10 along the segments; with FillUpWheel the color index restarts after
      // every tenth segment, so colors repeat every ten segments instead of every twelve.
      int sectors = 1;
      int noOfSectors = 10;

      int positivePoints = _settings.PositivePoints;
      int positivePointSegments = _settings.PositivePointSegments;
      int negativePoints = _settings.NegativePoints;
      int negativePointSegments = _settings.NegativePointSegments;
      int kapowPoints = _settings.KapowPoints;
      int kapowPointSegments = _settings.KapowPointSegments;

      IList<int> allPoints = new List<int>();

      for (int i = 1; i <= positivePointSegments; i++)
      {
        allPoints.Add(positivePoints * i);
      }

      for (int i = 1; i <= negativePointSegments; i++)
      {
        allPoints.Add(negativePoints * i);
      }

      for (int i = 1; i <= kapowPointSegments; i++)
      {
        allPoints.Add(kapowPoints);
      }

      allPoints.AsRandom();

      foreach (int points in allPoints)
      {
        Color ringColor = _colormap[colorEntry];

        // Any segment whose value equals KapowPoints is black, including a positive or negative
        // multiple that happens to match it.
        if (points == kapowPoints)
          ringColor = Colors.Black;

        _segments.Add(
          new PieSegment()
          {
            Color = ringColor,
            Value = 1,
            Tag = points,
            Name = string.Format("{0}", points),
            PrizeImage = null,
            FontFamily = _settings.WheelFont,
            HasPoints = true
          });

        colorEntry++;

        if (colorEntry == _colormap.Length)
          colorEntry = 0;

        if (_config.FillUpWheel && sectors == noOfSectors)
          colorEntry = 0;

        sectors++;

        if (sectors > 10)
          sectors = 1;
      }
    }

    /// <summary>
    /// Lays out prize segments so that copies of one prize are spread around the wheel. The split
    /// keeps empty pieces so each position stays aligned with PrizeRepeat, the image list,
    /// PointSequence and WinModeSequence.
    /// </summary>
    private void LoadWheelWithPrizes()
    {
      List<BitmapImage> prizeImages = _settings.WpfPrizeImages;
      string[] prizeNames = _settings.PrizeNames.Split("|".ToCharArray());
      List<PrizeEntry> prizeData = new List<PrizeEntry>();
      int i = 0;

      foreach (string name in prizeNames)
      {
        int repeat = _settings.PrizeRepeat[i];
        Color color = _prizeColormap[i];
        BitmapImage img = i < prizeImages.Count ? prizeImages[i] : null;

        prizeData.Add(
            new PrizeEntry
            {
              Image = img,
              Name = name,
              Color = color,
              Count = repeat,
              Points = _settings.PointSequence[i],
              WinMode = _settings.WinModeSequence[i]
            });
        i++;
      }

      // Prizes with the most copies are placed first, while most slots are still free; prizes with
      // a Count of 0 get no segment.
      prizeData = prizeData.OrderByDescending(p => p.Count).ToList();
      int sectorCount = prizeData.Sum(p => p.Count);
      PrizeEntry[] sorted = new PrizeEntry[sectorCount];

      foreach (PrizeEntry seg in prizeData.Where(p => p.Count > 0))
      {
        if (seg.Count == 1)
        {
          PlacePrizeAtDesiredSlot(sorted, 0, seg);
        }
        else
        {
          // Copies aim one gap apart from the first free slot and fall back to the first free slot
          // from 0 when none is free at or after the target. With A×3, B×2, C×1 in 6 slots: A
          // fills 0, 2, 4; B, gap 3, takes 1, aims at 4 and lands on 5; C takes 3, giving A B A C
          // A B.
          int gap = sectorCount / seg.Count;
          int next = 0;

          for (int j = 0; j < seg.Count; j++)
          {
            int placed = PlacePrizeAtDesiredSlot(sorted, next, seg);

            if (placed < 0)
            {
              placed = PlacePrizeAtDesiredSlot(sorted, 0, seg);
            }

            // Only the first placement sets the base; later targets step by gap from it, not from
            // where a copy actually landed.
            if (next == 0)
            {
              next = placed;
            }

            next += gap;
          }
        }
      }

      foreach (PrizeEntry seg in sorted)
      {
        System.Windows.Controls.Image image = null;
        string prize= seg.Name;
        object tag = null;

        // With an image, Prize mode shows the picture and keeps the name in Tag; any other mode
        // shows the points and keeps them in Tag as an int. Without an image, Points mode does the
        // same.
        if (seg.Image != null)
        {
          if( seg.WinMode == Settings.enumWinMode.Prize )
          { 
            image = new System.Windows.Controls.Image();
            image.Source = seg.Image;
            tag = seg.Name;
          }
          else
          {
            prize = seg.Points.ToString();
            tag = seg.Points;
          }
        }
        else if (seg.WinMode == Settings.enumWinMode.Points)
        {
          prize = seg.Points.ToString();
          tag = seg.Points;
        }

        // In Prize mode without an image Tag stays null, and the completion handler then shows
        // Name in its message.
        _segments.Add(
          new PieSegment()
          {
            Color = seg.Color,
            Value = 1,
            Name = prize,
            PrizeImage = image,
            FontFamily = _settings.WheelFont,
            Tag = tag,
            HasPoints = seg.WinMode == Settings.enumWinMode.Points
          });
      }
    }

    /// <summary>
    /// Linear scan from start for the first empty slot; returns its index, or -1 when every slot
    /// from start to the end is taken or start is past the end.
    /// </summary>
    private static int PlacePrizeAtDesiredSlot(PrizeEntry[] sorted, int start, PrizeEntry prize)
    {
      for (int i = start; i < sorted.Length; i++)
      {
        if (sorted[i] == null)
        {
          sorted[i] = prize;
          return i;
        }
      }

      return -1;
    }

    /// <summary>
    /// Builds one segment per player, tagged with the IPlayer so the completion handler can change
    /// that player's score.
    /// </summary>
    private void LoadWheelWithTeams()
    {
      if (_settings.DrawTeamShowPrizes)
      {
        LoadLegendWithPrizes();
      }

      int maxSegments = 1;
      int colorEntry = 0;
      List<TORVORIO.QX.Plugin.IPlayer> data = new List<TORVORIO.QX.Plugin.IPlayer>();

      // Fill-up repeats SelectedPlayers in order until NumberOfSlots segments exist, cutting the
      // last round short: 3 players and 8 slots give A B C A B C A B.
      if (_config.FillUpWheel)
      {
        int numberOfSlots = _config.NumberOfSlots;

        while (data.Count < numberOfSlots)
        {
          data.AddRange(_config.SelectedPlayers.Take(Math.Min(_config.SelectedPlayers.Count, numberOfSlots - data.Count)));
        }
      }
      else
      {
        data.AddRange(_config.SelectedPlayers);
      }

      // Keeps each player's first color so repeated segments of one player share it.
      Dictionary<TORVORIO.QX.Plugin.IPlayer, Color> cache = new Dictionary<TORVORIO.QX.Plugin.IPlayer, Color>();

      foreach (TORVORIO.QX.Plugin.IPlayer pl in data)
      {
        string name;

        if (_settings.TeamMode == Settings.TeamShowMode.ShowTeamKeypad)
        {
          // Keypad mode labels a segment with the keypad number, or a dash when the number is
          // negative.
          name = pl.Keypad >= 0 ? pl.Keypad.ToString() : "-";
        }
        else
        {
          name = pl.Name;
        }

        Color linearGradientBegin;

        if (!cache.TryGetValue(pl, out linearGradientBegin))
        {
          linearGradientBegin = _colormap[colorEntry];
          cache[pl] = linearGradientBegin;
        }

        _segments.Add(
          new PieSegment()
          {
            Color = linearGradientBegin,
            Name = name,
            Value = 1,
            PrizeImage = null,
            FontFamily = _settings.WheelFont,
            Tag = pl
          });

        maxSegments++;
        // The color index moves for every segment, repeats included, and by two when there are at
        // most six players, spreading few teams across the palette: 3 players take colors 0, 2 and
        // 4.
        colorEntry++;

        if (_config.SelectedPlayers.Count <= _colormap.Length / 2)
          colorEntry++;

        if (colorEntry >= _colormap.Length)
          colorEntry = 0;

        // maxSegments runs one ahead of the segments added, so the loop stops once
        // Globals.MaxSegments segments exist.
        if (maxSegments > Globals.MaxSegments)
          break;
      }
    }

    /// <summary>
    /// Six fixed demo segments in the first six colors, with names from resources and images packed
    /// in the assembly.
    /// </summary>
    private void LoadDemoPrizes()
    {
      _segments.Add(
        new PieSegment()
        {
          Color = _colormap[0],
          Value = 1,
          FontFamily = _settings.WheelFont,
          Name = Properties.Resources.PrizeName1,
          PrizeImage = new System.Windows.Controls.Image
          {
            Source = new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/prizes/beer.png"))
          }
        });

      _segments.Add(
        new PieSegment()
        {
          Color = _colormap[1],
          Value = 1,
          FontFamily = _settings.WheelFont,
          Name = Properties.Resources.PrizeName2,
          PrizeImage = new System.Windows.Controls.Image
          {
            Source = new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/prizes/coctail.png"))
          }
        });

      _segments.Add(
        new PieSegment()
        {
          Color = _colormap[2],
          Value = 1,
          FontFamily = _settings.WheelFont,
          Name = Properties.Resources.PrizeName3,
          PrizeImage = new System.Windows.Controls.Image
          {
            Source = new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/prizes/ticket.png"))
          }
        });

      _segments.Add(
        new PieSegment()
        {
          Color = _colormap[3],
          Value = 1,
          FontFamily = _settings.WheelFont,
          Name = Properties.Resources.PrizeName4,
          PrizeImage = new System.Windows.Controls.Image
          {
            Source = new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/prizes/money.png"))
          }
        });

      _segments.Add(
        new PieSegment()
        {
          Color = _colormap[4],
          Value = 1,
          FontFamily = _settings.WheelFont,
          Name = Properties.Resources.PrizeName5,
          PrizeImage = new System.Windows.Controls.Image
          {
            Source = new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/prizes/hamburger.png"))
          }
        });

      _segments.Add(
        new PieSegment()
        {
          Color = _colormap[5],
          Value = 1,
          FontFamily = _settings.WheelFont,
          Name = Properties.Resources.PrizeName6,
          PrizeImage = new System.Windows.Controls.Image
          {
            Source = new BitmapImage(new Uri("pack://application:,,,/WheelOfFortune;component/prizes/gift.png"))
          }
        });
    }

    #region Properties
    public int TeamWidth
    {
      get
      {
        return 40;
      }
    }

    public int TeamHeight
    {
      get
      {
        return 50;
      }
    }

    public string Title
    {
      get
      {
        return _settings.Title;
      }
    }

    /// <summary>
    /// Uses the configured font name when one is set, else Ravie.
    /// </summary>
    public FontFamily TitleFont
    {
      get
      {
        if (!string.IsNullOrEmpty(_settings.TitleFont))
        {
          return new FontFamily(_settings.TitleFont);
        }

        return new FontFamily("Ravie");
      }
    }

    /// <summary>
    /// Raises PropertyChanged so bindings pick up the caption set after construction.
    /// </summary>
    public string LegendLabelText
    {
      get
      {
        return _legendLabel;
      }

      set
      {
        _legendLabel = value;
        OnPropertyChanged("LegendLabelText");
      }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public Duration SpinDuration
    {
      get
      {
        return new Duration(TimeSpan.FromSeconds(_settings.SpinTimeInSeconds));
      }
    }

    protected void OnPropertyChanged(string name)
    {
      PropertyChangedEventHandler handler = PropertyChanged;

      if (handler != null)
      {
        handler(this, new PropertyChangedEventArgs(name));
      }
    }

    /// <summary>
    /// In stop-the-wheel mode outside team draws the stored value is ignored and the target is one
    /// turn past where the wheel last stopped, start angle truncated first: a start of 123.7 gives
    /// 483. Otherwise it returns what Spin stored from RandomAngle.
    /// </summary>
    public int RotationAngle
    {
      get
      {
        if (_settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.StopTheWheel && _settings.Mode != Settings.DrawMode.ModeDrawTeam)
        {
          return (int)_startAngle + 360;
        }
        else
        {
          return _rotationAngle;
        }
      }
      set
      {
        _rotationAngle = value;
        OnPropertyChanged("RotationAngle");
      }
    }

    public bool IsStopTheWheel
    {
      get
      {
        return _settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.StopTheWheel;
      }
    }

    double _startAngle;

    public double StartAngle
    {
      get
      {
        return _startAngle;
      }
      set
      {
        _startAngle = value;
        OnPropertyChanged("StartAngle");
      }
    }

    /// <summary>
    /// Each read draws a new step of 4 to SpinSpeed + 3 degrees back from RotationAngle: SpinSpeed
    /// 5 and a target of 5000 give 4992 to 4996, and SpinSpeed 0 gives exactly 4 back.
    /// </summary>
    public int ReverseAngle
    {
      get
      {
        int reverseSteps = 4 + _random.Next(_settings.SpinSpeed);
        return RotationAngle - reverseSteps;
      }
    }

    /// <summary>
    /// No change is raised for this list, which is why the constructor fills it before
    /// InitializeComponent.
    /// </summary>
    public List<LegendEntry> Teams
    {
      get
      {
        return _legend;
      }
    }

    /// <summary>
    /// Hidden only for team draws that do not show prizes.
    /// </summary>
    public bool IsLegendVisible
    {
      get
      {
        if (_settings.Mode == Settings.DrawMode.ModeDrawTeam && !_settings.DrawTeamShowPrizes)
        {
          return false;
        }

        return true;
      }
    }

    public bool Spinning
    {
      get
      {
        return _spinning;
      }
    }
#endregion

    /// <summary>
    /// Stopping the highlight timer freezes _legendHigh on the entry that SpinningWheel_Completed
    /// reads in team draws. Raising ReverseAngle first makes bindings read a fresh random amount
    /// before the reverse storyboard begins.
    /// </summary>
    private void DoubleAnimation_Completed(object sender, EventArgs e)
    {
      try
      {
        _prizeTimer.Stop();
        OnPropertyChanged("ReverseAngle");
        Storyboard reverseSpin = (Storyboard)TryFindResource("sbReverseWheel");
        reverseSpin.Begin(pie1, true);
        pie1.HighlightWinner();
      }
      catch (Exception ex)
      {
        _sink.Utils.LogException(ex, _plugin);
      }
    }

    /// <summary>
    /// Ignored while a spin runs. In stop-the-wheel mode outside team draws the buzzer is
    /// reconnected to the first selected player's keypad when more than one handset is present. The
    /// mode at the first call decides which storyboard is cached for every later spin.
    /// </summary>
    public void Spin()
    {
      if (_spinning)
        return;

      if (_settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.StopTheWheel && _settings.Mode != Settings.DrawMode.ModeDrawTeam)
      {
        if (_sink.BuzzerHAL.HandsetCount > 1)
        {
          _sink.BuzzerHAL.Disconnect();
          _sink.BuzzerHAL.Connect(_sink.Engine, _config.SelectedPlayers[0].Keypad.ToString(), 0);
        }
        
        if (_storyBoard == null)
        {
          _storyBoard = (Storyboard)TryFindResource("sbStopWheel");
        }
      }
      else if (_storyBoard == null)
      {
        _storyBoard = (Storyboard)TryFindResource("sbRotateWheel");
      }

      // RandomAngle also sets _sectionDegrees, which the frame and completion handlers divide by,
      // so it runs even when the stop-the-wheel getter ignores its value; the setter raises
      // PropertyChanged before Begin.
      RotationAngle = RandomAngle();

      // Begun as controllable so StopTheWheel can pause it and the Unloaded handler can stop it.
      _storyBoard.Begin(pie1, true);
      HideMessage();
      ClearLegendHighlight();

      if (_settings.Mode == Settings.DrawMode.ModeDrawTeam)
      {
        if (_legend.Count > 1)
        {
          // With several legend entries the highlight steps every 400 to 599 ms, chosen anew for
          // each spin.
          _prizeTimer.Interval = TimeSpan.FromMilliseconds(400 + _random.Next(200));
          _prizeTimer.Start();
        }
        else
        {
          // Only highlight the one and only legend entry
          _legendHigh = _legend.Count == 1 ? 0 : -1;
        }
      }

      _spinning = true;
    }

    /// <summary>
    /// Resetting the index to -1 makes the next timer tick start at entry 0.
    /// </summary>
    private void ClearLegendHighlight()
    {
      _legend.ForEach(l => l.Normal());
      _legendHigh = -1;
    }

    /// <summary>
    /// Target is a base of SpinSpeed × 360 × SpinTimeInSeconds / 10, rounded, plus 1 to 359
    /// degrees: SpinSpeed 5 over 10 seconds gives 1800, SpinSpeed 3 over 5 seconds gives 540, a
    /// turn and a half. The random part is redrawn while it lies 2 degrees or less past a multiple
    /// of the segment width: with 8 segments of 45, 46 is redrawn and 48 kept.
    /// </summary>
    private int RandomAngle()
    {
      int fullCircles = (int)Math.Round(_settings.SpinSpeed * FullCircleAngle * (_settings.SpinTimeInSeconds / 10f));
      int count = _segments.Count;
      int angle;

      do
      {
        angle = _random.Next(1, 360);
      }
      while (angle % (FullCircleAngle / count) <= 2);

      _sectionDegrees = FullCircleAngle / count;

      return fullCircles + angle;
    }

    double _lastAngle = 0;
    /// <summary>
    /// Runs every frame; returns early while the angle equals _lastAngle, otherwise numbers the
    /// segment at the current angle from count down to 1. With 8 segments of 45 degrees, 100 gives
    /// 8 - 2 = 6 and 370 gives 8 - 0 = 8. A change of segment plays the click and begins the hatch
    /// animation again.
    /// </summary>
    protected void UpdateWheel(object sender, EventArgs e)
    {
      double angle = (double)pie1.RenderTransform.GetValue(RotateTransform.AngleProperty);

      if (angle == _lastAngle)
        return;
      
      int section = _segments.Count - (((int)Math.Floor(angle / _sectionDegrees)) % _segments.Count);

      if (section != _currentSection)
      {
        _soundPlayer.Play();
        _hatchAnimation.Begin(Hatch);
      }

      _currentSection = section;
    }

    /// <summary>
    /// Hooks keypad and frame events, which the Unloaded handler unhooks, and creates both timers.
    /// The evaluation banner is hidden when _sink.QXL for this plugin's slot returns true. Failures
    /// go to ReportException, while the other handlers use LogException.
    /// </summary>
    private void UserControl_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        _sink.Keypads.OnCommand += Keypads_OnCommand;
        _sink.Keypads.OnReceive += Keypads_OnReceive;
        CompositionTargetEx.FrameUpdating += UpdateWheel;

        if (_sink.QXL(_plugin.Slot))
        {
          EvaluationMessage.Visibility = Visibility.Collapsed;
        }
        else
        {
          EvaluationMessageText.Text = Properties.Resources.EvaluationMode;
        }

        _messageTimer = new DispatcherTimer();
        _messageTimer.Tick += _messageTimer_Tick;
        _prizeTimer = new DispatcherTimer();
        _prizeTimer.Tick += _prizeTimer_Tick;
        _prizeTimer.Interval = TimeSpan.FromMilliseconds(500);
        MessagePanel.Visibility = Visibility.Collapsed;
        // An empty legend is Hidden, so it keeps its layout space.
        Legend.Visibility = _legend.Count == 0 ? Visibility.Hidden : Visibility.Visible;
        _hatchAnimation = (Storyboard)TryFindResource("sbHatch");
      }
      catch (Exception ex)
      {
        _sink.Utils.ReportException(ex, _plugin);
      }
    }

    /// <summary>
    /// Index of the highlighted legend entry, -1 for none; the team-draw result reads it.
    /// </summary>
    private int _legendHigh = -1;

    /// <summary>
    /// Moves the highlight to the next entry, wrapping: with 3 entries it goes -1, 0, 1, 2, 0.
    /// </summary>
    private void _prizeTimer_Tick(object sender, EventArgs e)
    {
      Dispatcher.BeginInvoke(new Action(() =>
      {
        try
        {
          if (_legendHigh >= 0)
            _legend[_legendHigh].Normal();

          _legendHigh++;

          if (_legendHigh >= _legend.Count)
          {
            _legendHigh = 0;
          }

          _legend[_legendHigh].Highlight();

        }
        catch (Exception ex)
        {
          _sink.Utils.LogException(ex, _plugin);
        }
      }));

    }

    /// <summary>
    /// Null checks cover a Loaded handler that failed before creating the timers; the storyboard is
    /// stopped only while a spin is running.
    /// </summary>
    private void UserControl_Unloaded(object sender, RoutedEventArgs e)
    {
      try
      {
        if( _prizeTimer != null )
        _prizeTimer.Stop();

        if (_messageTimer != null)
          _messageTimer.Stop();

        if (_spinning && _storyBoard!=null)
          _storyBoard.Stop();
        
        _sink.Keypads.OnCommand -= Keypads_OnCommand;
        _sink.Keypads.OnReceive -= Keypads_OnReceive;
        CompositionTargetEx.FrameUpdating -= UpdateWheel;
      }
      catch (Exception ex)
      {
        _sink.Utils.LogException(ex, _plugin);
      }
    }

    /// <summary>
    /// One-shot: the timer stops itself, then the fade-out is queued.
    /// </summary>
    private void _messageTimer_Tick(object sender, EventArgs e)
    {
      _messageTimer.Stop();
      Dispatcher.BeginInvoke(new Action(() =>
      {
        try
        {
          HideMessage();
        }
        catch (Exception ex)
        {
          _sink.Utils.LogException(ex, _plugin);
        }
      }));
    }

    /// <summary>
    /// Fades the panel from its current opacity to 0 over 200 ms and collapses it when that ends.
    /// Both result tracks stop even when no message is visible, so a new spin cuts off the previous
    /// result's music.
    /// </summary>
    private void HideMessage()
    {
      _messageTimer.Stop();

      if (MessagePanel.Visibility == Visibility.Visible)
      {
        DoubleAnimation animation = new DoubleAnimation();
        animation.From = MessagePanel.Opacity;
        animation.To = 0;
        animation.Duration = new Duration(TimeSpan.FromMilliseconds(200));
        animation.AutoReverse = false;
        animation.Completed += HideCompleted;
        MessagePanel.BeginAnimation(OpacityProperty, animation);
      }

      _sink.Sound.StopMusic("Magic Prize.mp3");
      _sink.Sound.StopMusic("Disappointing Prize.mp3");
    }

    private void HideCompleted(object sender, EventArgs e)
    {
      MessagePanel.Visibility = Visibility.Collapsed;
    }

    /// <summary>
    /// Fades the message in over 500 ms, three times when blink is set, plays the popup effect and
    /// arms the timer that hides it after timeInSecs; every call in this control passes 8 seconds
    /// and no blink.
    /// </summary>
    private void ShowMessage(string message, int timeInSecs, bool blink)
    {
      MessagePanel.Opacity = 0;
      MessageText.Text = message;
      MessagePanel.Visibility = Visibility.Visible;
      DoubleAnimation animation = new DoubleAnimation();
      animation.From = 0;
      animation.To = 1;
      animation.Duration = new Duration(TimeSpan.FromMilliseconds(500));

      if (blink)
        animation.RepeatBehavior = new RepeatBehavior(3);
      else
        animation.AutoReverse = false;

      MessagePanel.BeginAnimation(OpacityProperty, animation);
      AnimationHelper.Popup(MessagePanel, 500, 3);
      _messageTimer.Interval = TimeSpan.FromSeconds(timeInSecs);
      _messageTimer.Start();
    }

    /// <summary>
    /// Pausing keeps the wheel at its current angle, and the completion handler is called directly
    /// to score that position. It needs _storyBoard, which is set only once Spin has run.
    /// </summary>
    public void StopTheWheel()
    {
      _storyBoard.Pause(pie1);
      SpinningWheel_Completed(this, null);
    }

    /// <summary>
    /// Presses count only during a spin, only in stop-the-wheel mode outside team draws and only
    /// from the first selected player's keypad; the press is passed to the plugin before the wheel
    /// stops.
    /// </summary>
    private void Keypads_OnReceive(int nKeyPad, KeypadKey key)
    {
      if (!_spinning) return;

      Dispatcher.BeginInvoke(new Action(() =>
      {
        try
        {
          if (_settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.StopTheWheel && _settings.Mode != Settings.DrawMode.ModeDrawTeam && _config.SelectedPlayers[0].Keypad == nKeyPad)
          {
            _plugin.KeypadPressed(nKeyPad, key);
            StopTheWheel();
          }
        }
        catch (Exception ex)
        {
          _sink.Utils.LogException(ex, _plugin);
        }
      }));
    }

    /// <summary>
    /// Only Spin1 is acted on; any other command is ignored. The work is queued on the control's
    /// dispatcher.
    /// </summary>
    private void Keypads_OnCommand(Command command)
    {
      Dispatcher.BeginInvoke(new Action(() =>
      {
        try
        {
          switch (command)
          {
            case Command.Spin1:
              Spin();
              break;
          }
        }
        catch (Exception ex)
        {
          _sink.Utils.LogException(ex, _plugin);
        }
      }));
    }

    /// <summary>
    /// Resolves the result with the same numbering as UpdateWheel, so segment n is _segments[n -
    /// 1]. Clearing _spinning first lets Spin run again and makes keypad presses be ignored.
    /// StartAngle keeps the angle modulo 360 as the base of the next stop-the-wheel spin.
    /// </summary>
    private void SpinningWheel_Completed(object sender, EventArgs e)
    {
      try
      {
        _spinning = false;
        double angle = (double)pie1.RenderTransform.GetValue(RotateTransform.AngleProperty);
        int section = _segments.Count - (((int)Math.Floor(angle / _sectionDegrees)) % _segments.Count);
        StartAngle = angle % FullCircleAngle;
        PieSegment prize = _segments[section - 1];
        int points = 0;

        switch (_settings.Mode)
        {
          case Settings.DrawMode.ModeDrawPrize:
            // Points segments add their Tag value to every selected player; zero or more shows as
            // a win, and a loss shows the value made positive.
            if (prize.HasPoints )
            {
              points = (int)prize.Tag;

              if (points >= 0)
              {
                ShowMessage(string.Format(Properties.Resources.WinPoints, points), 8, false);
                _sink.Sound.PlayMusic("Magic Prize.mp3");
              }
              else
              {
                ShowMessage(string.Format(Properties.Resources.LosePoints, points * -1), 8, false);
                _sink.Sound.PlayMusic("Disappointing Prize.mp3");
              }

              foreach (IPlayer p in _config.SelectedPlayers)
              {
                p.Score += points;
              }
            }
            else
            {
              // The message uses the segment's Tag string when it is not empty, else its Name.
              ShowMessage(string.Format(Properties.Resources.DrawPrizeMessage, string.IsNullOrEmpty(prize.Tag as string) ? prize.Name : prize.Tag as string), 8, false);
              _sink.Sound.PlayMusic("Magic Prize.mp3");
            }

            break;

          case Settings.DrawMode.ModeDrawTeam:
            string odds=string.Empty;

            // With prizes shown, the prize is the legend entry left highlighted when the highlight
            // timer stopped, and the winner is the player tagged on the segment.
            if (_settings.DrawTeamShowPrizes)
            {
              if (_legend[_legendHigh].HasPoints)
              {
                if (_legend[_legendHigh].Points >= 0)
                {
                  _sink.Sound.PlayMusic("Magic Prize.mp3");

                  if (_settings.TeamMode == Settings.TeamShowMode.ShowTeamName)
                  {
                    ShowMessage(string.Format(Properties.Resources.DrawTeamMessage, prize.Name, _legend[_legendHigh].Points), 8, false);
                  }
                  else
                  {
                    ShowMessage(string.Format(Properties.Resources.DrawTeamMessageForKeypad, prize.Name, _legend[_legendHigh].Points), 8, false);
                  }
                }
                else
                {
                  _sink.Sound.PlayMusic("Disappointing Prize.mp3");

                  if (_settings.TeamMode == Settings.TeamShowMode.ShowTeamName)
                  {
                    ShowMessage(string.Format(Properties.Resources.DrawTeamMessageLose, prize.Name, _legend[_legendHigh].Points * -1), 8, false);
                  }
                  else
                  {
                    ShowMessage(string.Format(Properties.Resources.DrawTeamMessageForKeypadLose, prize.Name, _legend[_legendHigh].Points*-1), 8, false);
                  }
                }

                // Only the winning segment's player is scored here, while prize and points draws
                // score every selected player.
                IPlayer p = prize.Tag as IPlayer;
                p.Score += _legend[_legendHigh].Points;
              }
              else
              {
                _sink.Sound.PlayMusic("Magic Prize.mp3");

                // With no highlighted entry the odds text stays empty.
                if (_legendHigh >= 0)
                {
                  odds = _legend[_legendHigh].Name;
                }

                if (_settings.TeamMode == Settings.TeamShowMode.ShowTeamName)
                {
                  ShowMessage(string.Format(Properties.Resources.DrawTeamMessage, prize.Name, odds), 8, false);
                }
                else
                {
                  ShowMessage(string.Format(Properties.Resources.DrawTeamMessageForKeypad, prize.Name, odds), 8, false);
                }
              }
            }
            else
            {
              _sink.Sound.PlayMusic("Magic Prize.mp3"); 
              ShowMessage(prize.Name + " !", 8, false);
            }
            break;

          case Settings.DrawMode.ModeDrawPoints:
            points = (int)prize.Tag;

            // Here zero counts as a loss, while prize draws show zero as a win.
            if (points > 0)
            {
              _sink.Sound.PlayMusic("Magic Prize.mp3");
              ShowMessage(string.Format(Properties.Resources.WinPoints, points, points), 8, false);
            }
            else
            {
              _sink.Sound.PlayMusic("Disappointing Prize.mp3");
              ShowMessage(string.Format(Properties.Resources.LosePoints, points * -1), 8, false);
            }

            foreach (IPlayer p in _config.SelectedPlayers)
            {
              p.Score += points;
            }
            break;
        }
      }
      catch (Exception ex)
      {
        _sink.Utils.LogException(ex, _plugin);
      }
    }

    private void UserControl_KeyDown(object sender, KeyEventArgs e)
    {
    }
  }
}
