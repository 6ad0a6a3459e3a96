using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;
using WheelOfFortune.Properties;

namespace WheelOfFortune
{
  /// <summary>
  /// The wheel of fortune: Configure edits the settings; Execute picks the players and shows the
  /// wheel on the big screen, with Spin (and, when a team stops the wheel, Stop the wheel) in the
  /// director's tool bar.
  /// </summary>
  public class WheelOfFortunePlugin : IPlugin
  {
    private IPluginSink _sink;
    private PropertyBag _propertyBag;
    private Settings _settings;
    private WheelOfFortuneHostControl _host;
    private ToolStripButton _spinButton;
    private ToolStripButton _stopButton;
    private bool _running;
    /// <summary>True while a wheel runs that one team's keypad stops (never in a team draw).</summary>
    private bool _stopTheWheel;

    public void Init(IPluginSink sink)
    {
      _sink = sink;
    }

    /// <summary>
    /// Reloads from the stored properties every time, so changes Configure did not save are dropped.
    /// </summary>
    private void EnsureSettings()
    {
      _propertyBag = _sink.LoadProperties(this);
      _settings = Settings.FromBag(_propertyBag, _sink);
    }

    public Guid Id
    {
      get { return new Guid("91A49227-3A44-4770-8BCB-AC5ECDC3D1D0"); }
    }

    public string Name
    {
      get { return Resources.PluginName; }
    }

    public string Description
    {
      get { return Resources.Description; }
    }

    public bool Running
    {
      get { return _running; }
    }

    public bool ActivateOnLoad
    {
      get { return false; }
    }

    public bool CanConfigure
    {
      get { return true; }
    }

    public void Configure()
    {
      EnsureSettings();

      SettingsForm form = new SettingsForm(_settings, QXL, this, _sink);
      form.Owner = _sink.DirectorForm;
      if (form.ShowDialog() == DialogResult.OK)
      {
        _settings.ToBag(_propertyBag);
        _sink.SaveProperties(this, _propertyBag);
      }
    }

    public void ResetSettings()
    {
      _settings = null;
      _propertyBag = null;
    }

    public bool CanExecute
    {
      get
      {
        return _sink.CurrentScreen == ScreenType.Wheel && _sink.GameState == GameStateType.Stopped;
      }
    }

    public void Execute()
    {
      try
      {
        // Only one wheel at a time.
        if (_host != null)
          return;

        EnsureSettings();

        WheelConfig config = SelectPlayers();
        if (config == null || config.SelectedPlayers.Count == 0)
          return;

        WpfUtils.FixWpfError();
        _host = new WheelOfFortuneHostControl(this, _sink, _settings, config);

        _spinButton = _sink.AddCommand(Resources.Spin, Resources.SpinButton);
        _spinButton.Click += _spinButton_Click;
        _stopTheWheel = _settings.PlayerSelectionMode == Settings.enumPlayerSelectionMode.StopTheWheel
          && _settings.Mode != Settings.DrawMode.ModeDrawTeam;
        if (_stopTheWheel)
        {
          _stopButton = _sink.AddCommand(Resources.StopTheWheel, Resources.Stopbutton);
          _stopButton.Click += _stopButton_Click;
        }

        _sink.Show(_host);
        _sink.Keypads.StartPolling(true, true);
        _running = true;
      }
      catch (Exception ex)
      {
        _sink.Utils.ReportException(ex, this);
      }
    }

    /// <summary>
    /// The players of this spin, as the settings say: picked in a dialog (null when it is
    /// cancelled), the best TopX by score, or the one team at the ranking that stops the wheel.
    /// </summary>
    private WheelConfig SelectPlayers()
    {
      List<IPlayer> ranking = _sink.Players.OrderByDescending(p => p.Score).ThenBy(p => p.Name).ToList();

      switch (_settings.PlayerSelectionMode)
      {
        case Settings.enumPlayerSelectionMode.TopX:
          return new WheelConfig
          {
            SelectedPlayers = ranking.Take(_settings.TopX).ToList(),
            FillUpWheel = _settings.NumberOfSlots > 0,
            NumberOfSlots = _settings.NumberOfSlots
          };

        case Settings.enumPlayerSelectionMode.StopTheWheel:
          return new WheelConfig
          {
            SelectedPlayers = ranking.Skip(_settings.PlayerRankingThatStops - 1).Take(1).ToList()
          };

        default:
          SelectPlayerForm form = new SelectPlayerForm(_sink.Players, _settings, this, _sink);
          form.Owner = _sink.DirectorForm;
          if (form.ShowDialog() != DialogResult.OK)
            return null;
          return new WheelConfig
          {
            SelectedPlayers = form.SelectedPlayers,
            FillUpWheel = form.FillUpWheel,
            NumberOfSlots = form.NumberOfSlots
          };
      }
    }

    private void _spinButton_Click(object sender, EventArgs e)
    {
      try
      {
        _host.Spin();
      }
      catch (Exception ex)
      {
        _sink.Utils.ReportException(ex, this);
      }
    }

    private void _stopButton_Click(object sender, EventArgs e)
    {
      try
      {
        _host.StopTheWheel();
      }
      catch (Exception ex)
      {
        _sink.Utils.ReportException(ex, this);
      }
    }

    /// <summary>
    /// Removes the wheel and its commands and shows the engine's render control again. A wheel
    /// stopped by one team had narrowed the keypads to that team's: all keypads are connected again.
    /// </summary>
    public void Terminate()
    {
      if (_host != null)
      {
        _host.Visible = false;
        _sink.PresentationForm.Controls.Remove(_host);
        _host.Dispose();
        _host = null;

        _sink.Engine.ControlToRender.Visible = true;

        if (_stopTheWheel)
        {
          _sink.BuzzerHAL.Disconnect();
          _sink.BuzzerHAL.Connect(_sink.Engine, iQSettings.Settings.KeypadString, iQSettings.Settings.Channel);
        }
      }

      if (_spinButton != null)
      {
        _spinButton.Click -= _spinButton_Click;
        _spinButton.Dispose();
        _spinButton = null;
      }
      if (_stopButton != null)
      {
        _stopButton.Click -= _stopButton_Click;
        _stopButton.Dispose();
        _stopButton = null;
      }

      _sink.Sound.StopMusic("Magic Prize.mp3");
      _sink.Sound.StopMusic("Disappointing Prize.mp3");

      _running = false;
    }

    public System.Drawing.Image PluginIcon
    {
      get { return Resources.WheelOfFortuneIcon; }
    }

    public bool QXL
    {
      get { return _sink.QXL(Slot); }
    }

    public int Slot
    {
      get { return 100; }
    }

    public Capabilities Capabilities
    {
      get { return new Capabilities { IsExclusive = true }; }
    }

    public void KeypadPressed(int nKeyPad, KeypadKey key)
    {
    }
  }
}
