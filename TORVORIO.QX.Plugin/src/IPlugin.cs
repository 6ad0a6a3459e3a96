using System;
using System.Drawing;

namespace TORVORIO.QX.Plugin
{
  /// <summary>
  /// A plug-in hosted by Quiz Show. The host creates every implementation found in its Plugins folder,
  /// calls Init with itself and runs it from the director window.
  /// </summary>
  public interface IPlugin
  {
    void Init(IPluginSink sink);
    Guid Id { get; }
    string Name { get; }
    string Description { get; }
    bool Running { get; }
    bool ActivateOnLoad { get; }
    bool CanConfigure { get; }
    void Configure();
    void ResetSettings();
    bool CanExecute { get; }
    void Execute();
    void Terminate();
    Image PluginIcon { get; }
    bool QXL { get; }
    int Slot { get; }
    Capabilities Capabilities { get; }
    void KeypadPressed(int nKeyPad, KeypadKey key);
  }

  /// <summary>What a plug-in asks of the host while it runs.</summary>
  public class Capabilities
  {
    /// <summary>An exclusive plug-in takes over the big screen; the host runs no other one beside it.</summary>
    public bool IsExclusive { get; set; }
  }
}
