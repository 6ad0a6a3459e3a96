using System;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;

namespace WheelOfFortune
{
  /// <summary>
  /// The WinForms control the host shows on the big screen; it holds the WPF wheel in an
  /// ElementHost, built when this control first loads.
  /// </summary>
  public partial class WheelOfFortuneHostControl : UserControl
  {
    private System.Windows.Forms.Integration.ElementHost _ctrlHost;
    private WheelOfFortuneControl _wpfControl;
    private IPluginSink _sink;
    private Settings _settings;
    private IPlugin _plugin;
    private WheelConfig _config;

    internal WheelOfFortuneHostControl(IPlugin plugin, IPluginSink sink, Settings settings, WheelConfig config)
    {
      _sink = sink;
      _settings = settings;
      _plugin = plugin;
      _config = config;

      InitializeComponent();
    }

    internal void Spin()
    {
      if (_wpfControl != null)
      {
        _wpfControl.Spin();
      }
    }

    /// <summary>Stops a spinning wheel where it is, as the stopping team's keypad does.</summary>
    internal void StopTheWheel()
    {
      if (_wpfControl != null && _wpfControl.Spinning)
      {
        _wpfControl.StopTheWheel();
      }
    }

    private void WheelOfFortuneHostControl_Load(object sender, EventArgs e)
    {
      _ctrlHost = new System.Windows.Forms.Integration.ElementHost();
      _ctrlHost.Dock = DockStyle.Fill;
      this.Controls.Add(_ctrlHost);

      _wpfControl = new WheelOfFortuneControl(_plugin, _sink, _settings, _config);
      _ctrlHost.Child = _wpfControl;
    }
  }
}
