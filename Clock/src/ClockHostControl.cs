/*
 * Shows the WPF ClockControl inside a Windows Forms user control, so the plugin can display it
 * through the sink. The constructor only stores the plugin, sink and settings. The Load handler
 * then docks an ElementHost to fill the control and sets a new ClockControl, built from those
 * stored objects, as its child.
 */
using System;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;
using IQLib;

namespace Clock
{
    public partial class ClockHostControl : UserControl
    {
        private System.Windows.Forms.Integration.ElementHost _ctrlHost;
        private ClockControl _wpfControl;
        private IPluginSink _sink;
        private Settings _settings;
        private IPlugin _plugin;

        internal ClockHostControl(IPlugin plugin, IPluginSink sink, Settings settings)
        {
            _sink = sink;
            _settings = settings;
            _plugin = plugin;

            //This call is required by the Windows.Forms Designer.
            InitializeComponent();

        }

        private void CardGamesHostControl_Load(object sender, EventArgs e)
        {

        }

        internal void Next()
        {
        }

        private void ClockHostControl_Load(object sender, EventArgs e)
        {
            _ctrlHost = new System.Windows.Forms.Integration.ElementHost();
            _ctrlHost.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(_ctrlHost);

            // InitializeComponent is called on the WPF control before it is placed into the host.
            _wpfControl = new ClockControl(_plugin, _sink, _settings);
            _wpfControl.InitializeComponent();
            _ctrlHost.Child = _wpfControl;
        }
    }
}
