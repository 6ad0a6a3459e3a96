/*
 * Declares the host services a plug-in is handed at Init (engine, presentation and director forms,
 * buzzers, players, per-plug-in settings storage, tool bar commands, sound and slides), together
 * with the delegates for the events the host raises about answers, countdowns, screens and slides.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TORVORIO.QX.Plugin.Settings;

namespace TORVORIO.QX.Plugin
{
  public delegate void DefaultEventHandler();
  public delegate void ScreenChangedEventHandler(ScreenType newScreen);
  public delegate void SlideChangedEventHandler(IPluginSlide currentSlide, IPluginSlide newSlide);

  /// <summary>The host side of the plug-in API (Quiz Show's PluginManager).</summary>
  public interface IPluginSink
  {
    Brume.Brume Engine { get; }
    Form PresentationForm { get; }
    Form DirectorForm { get; }
    BuzzerHAL.IBuzzerHAL BuzzerHAL { get; }
    List<IPlayer> Players { get; }
    /// <summary>
    /// The wheel plug-in loads a fresh bag before each Configure and Execute. It hands the bag back
    /// through SaveProperties only after its settings dialog returns OK.
    /// </summary>
    PropertyBag LoadProperties(IPlugin plugin);
    void SaveProperties(IPlugin plugin, PropertyBag properties);
    IPluginUtils Utils { get; }
    IKeypads Keypads { get; }
    ToolStripButton AddCommand(string name, Bitmap icon);
    IPluginSound Sound { get; }
    ScreenType CurrentScreen { get; }
    GameStateType GameState { get; }
    void Show(Control control);
    bool QXL(int slot);
    void Terminate(IPlugin plugin);
    IEnumerable<IPluginSlide> Slides { get; }
    void GotoSlide(int slideNumber);

    event DefaultEventHandler OnCorrectAnswer;
    event DefaultEventHandler OnIncorrectAnswer;
    event DefaultEventHandler OnTimeout;
    event DefaultEventHandler OnStartCountdown;
    event DefaultEventHandler OnEndCountdown;
    event ScreenChangedEventHandler OnScreenChanged;
    event SlideChangedEventHandler OnSlideChanged;
  }
}
