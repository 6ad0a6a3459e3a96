/*
 * Loads the plugins and acts as their host: each plugin receives this object in Init and reaches
 * the quiz form, buzzer hardware, teams, slides, settings storage and director commands through
 * it. Calls that name a plugin by Guid look it up in the loaded list and silently do nothing for
 * an unknown Id. Screen changes from the ScreenManager are translated to plugin screen types and
 * re-raised. While the quiz screen is shown, its answer, timeout, countdown and question events
 * are hooked and re-raised as plugin events, and leaving that screen unhooks them. Dispose
 * terminates running plugins and drops the screen manager subscription.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BuzzerHAL;
using Brume;

using IQLib;
using IQLib.Properties;
using IQLib.Plugin;

using TORVORIO.QX.Plugin;
using TORVORIO.QX.Plugin.Settings;

using torsaNix.Dialogs;
using torsaNix.Screens;

namespace torsaNix.Plugins
{
  /// <summary>
  /// Represents an object that governs the QuizXpess plugin framework
  /// </summary>
  class PluginManager : IPluginSink, IDisposable
  {
    #region Variables
    private bool _loaded;
    private bool _loading;

    private List<IPlugin> _plugins = new List<IPlugin>();

    private ScreenManager _screenManager;
    private QuizScreen _quizScreen;
    private QuizForm _quizForm;

    private PluginUtils _utils = new PluginUtils();
    private PluginKeypads _keypads = new PluginKeypads();
    private PluginSound _sound = new PluginSound();
    #endregion

    #region Constructor
    public PluginManager(ScreenManager screenManager, QuizForm quizForm)
    {
      _screenManager = screenManager;
      _quizForm = quizForm;

      // The screen subscription is made before loading, and plugins are loaded and auto-started
      // right here rather than on first use of Plugins.
      HookEvents();
      EnsureLoaded();
    }
    #endregion

    #region Properties
    public List<IPlugin> Plugins { get { EnsureLoaded(); return _plugins; } }
    /// <summary>
    /// Unlike Find and the Run or Configure calls, the indexer throws IndexOutOfRangeException for
    /// an unknown Id.
    /// </summary>
    public IPlugin this[Guid key] { get {
      var plugin = Find(key);
      if (plugin == null)
      {
        throw new IndexOutOfRangeException();
      }

      return plugin;
    } }
    #endregion

    #region Methods
    public void Run(Guid id)
    {
      var plugin = Find(id);
      if (plugin!= null)
      {
        // All buzzer keys are unlocked and the keypad wrapper is hooked to the current buzzer HAL
        // before Execute runs.
        torsaNix.QuizForm.Instance.IBuzzerHAL.UnlockAllKeys();
        _keypads.Hook(torsaNix.QuizForm.Instance.IBuzzerHAL);

        plugin.Execute();
      }
    }

    public void Configure(Guid id)
    {
      var plugin = Find(id);
      if (plugin != null)
      {
        plugin.Configure();
      }
    }

    public void Terminate(Guid id)
    {
      var plugin = Find(id);
      if (plugin != null)
      {
        plugin.Terminate();
      }
    }

    public void ResetSettings(Guid id)
    {
      var plugin = Find(id);
      if (plugin != null)
      {
        plugin.ResetSettings();
      }
    }

    public bool FindRunningExclusive(out IPlugin plugin)
    {
      // Returns the first plugin that is both running and exclusive; it reads _plugins directly
      // without triggering a load.
      plugin = (from p in _plugins where (p.Running && p.Capabilities.IsExclusive) select p).FirstOrDefault();
      return plugin != null;
    }
    #endregion

    #region private interface
    private void EnsureLoaded()
    {
      // _loading blocks re-entry while plugins run Init or Execute; if one reads Plugins then, it
      // gets the partly initialised list instead of a second load.
      if (!_loaded && !_loading)
      {
        try
        {
          _loading = true;
          _plugins = PluginLoader.LoadPlugins();
          foreach (var plugin in this._plugins)
          {
            plugin.Init(this);

            // An exception from an auto-started Execute is logged and the loop goes on with the
            // next plugin; an exception from Init is not caught here.
            if (plugin.ActivateOnLoad)
            {
              try
              {
                plugin.Execute();
              }
              catch (Exception ex)
              {
                BrumeLog.error(this, ex.ToString());
              }
            }
          }
          // _loaded is set only after the whole loop; if anything throws, the finally block still
          // clears _loading, so the next call loads again from scratch.
          _loaded = true;
        }
        finally
        {
          _loading = false;
        }
      }
    }

    private IPlugin Find(Guid id)
    {
      foreach (var plugin in _plugins)
      {
        if (plugin.Id == id)
        {
          return plugin;
        }
      }

      return null;
    }
    #endregion

    #region IPluginSink Members

    public Brume.Brume Engine
    {
      get { return torsaNix.QuizForm.Instance; }
    }

    public Form PresentationForm
    {
      get { return torsaNix.QuizForm.Instance; }
    }

    public Form DirectorForm
    {
      get { return torsaNix.QuizForm.Instance.DirectorForm; }
    }

    public BuzzerHAL.IBuzzerHAL BuzzerHAL
    {
      get { return torsaNix.QuizForm.Instance.IBuzzerHAL; }
    }

    public List<IPlayer> Players
    {
      get
      {
        // A fresh list is built on every read, so adding or removing items in it does not change
        // what GetAllTeams yields.
        var players = new List<IPlayer>();
        foreach (var p in torsaNix.Helpers.TeamTracker.Instance.GetAllTeams())
        {
          players.Add(p);
        }
        return players;
      }
    }

    public PropertyBag LoadProperties(IPlugin plugin)
    {
      // When the plugin has no stored file yet, an empty PropertyBag is returned instead of
      // failing.
      var properties = new PropertyBag();
      var storageFile = GetPluginDataFilename(plugin);
      if (System.IO.File.Exists(storageFile))
      {
        properties.Load(storageFile);
      }

      return properties;
    }

    public void SaveProperties(IPlugin plugin, PropertyBag properties)
    {
      var storageFile = GetPluginDataFilename(plugin);
      properties.Save(storageFile);
    }

    private static string GetPluginDataFilename(IPlugin plugin)
    {
      var folder = QXEnvironment.PluginDataFolder;
      if (!System.IO.Directory.Exists(folder))
      {
        System.IO.Directory.CreateDirectory(folder);
      }

      // One file per plugin, named by its Id as text with any braces removed, e.g.
      // 0f8fad5b-d9cb-469f-a165-70867728950e; the folder is created on demand so Save does not
      // target a missing directory.
      return System.IO.Path.Combine(folder, plugin.Id.ToString().Replace("{", string.Empty).Replace("}",string.Empty));
    }

    public IPluginUtils Utils
    {
      get { return _utils; }
    }

    public IKeypads Keypads
    {
      get { return _keypads; }
    }

    public ToolStripButton AddCommand(string name, Bitmap icon)
    {
      // Returns null when the director form is not a DirectorForm, so callers must handle a
      // missing button.
      var directorForm = torsaNix.QuizForm.Instance.DirectorForm as DirectorForm;
      if (directorForm != null)
      {
        return directorForm.AddCommand(name, icon);
      }

      return null;
    }

    public IPluginSound Sound
    {
      get { return _sound; }
    }
    #endregion

    #region Events
    public event DefaultEventHandler OnCorrectAnswer;

    public event DefaultEventHandler OnIncorrectAnswer;

    public event DefaultEventHandler OnTimeout;

    public event DefaultEventHandler OnStartCountdown;

    public event DefaultEventHandler OnEndCountdown;

    public event ScreenChangedEventHandler OnScreenChanged;

    public event SlideChangedEventHandler OnSlideChanged;
    #endregion

    #region event handling
    private void HookEvents()
    {
      _screenManager.OnScreenChanged += new ScreenManager.ScreenChangedHandler(_screenManager_OnScreenChanged);
    }

    private void UnhookEvents()
    {
      _screenManager.OnScreenChanged -= new ScreenManager.ScreenChangedHandler(_screenManager_OnScreenChanged);
    }

    #region IPluginSink Members
    public ScreenType CurrentScreen
    {
      get { return ToPluginScreenType(_screenManager.State); }
    }

    private void _screenManager_OnScreenChanged(ScreenManager.Screens screenType, IScreen newScreen)
    {
      // Entering the quiz screen caches it and hooks its events; any other screen unhooks a
      // previously cached quiz screen so its events stop being relayed once the quiz is left.
      if (screenType == ScreenManager.Screens.gsQuiz)
      {
        _quizScreen = newScreen as QuizScreen;
        HookQuizScreen();
      }
      else if(_quizScreen != null)
      {
        UnhookQuizScreen();
        _quizScreen = null;
      }

      // The null check skips the conversion and the call when no plugin has subscribed.
      if (OnScreenChanged != null)
      {
        var newScreenType = ToPluginScreenType(screenType);
        OnScreenChanged(newScreenType);
      }
    }

    private static ScreenType ToPluginScreenType(ScreenManager.Screens screenType)
    {
      // Screens not listed below map to Unknown; the setup and buzzer screens both map to
      // SetupScreen.
      var newScreenType = ScreenType.Unknown;
      switch (screenType)
      {
        case ScreenManager.Screens.gsWelcome:
        {
          newScreenType = ScreenType.IdleScreen;
          break;
        }

        case ScreenManager.Screens.gsCountDown:
        {
          newScreenType = ScreenType.CountDown;
          break;
        }

        case ScreenManager.Screens.gsQuiz:
        {
          newScreenType = ScreenType.QuizScreen;
          break;
        }

        case ScreenManager.Screens.gsEndScore:
        {
          newScreenType = ScreenType.EndScore;
          break;
        }

        case ScreenManager.Screens.gsSetup:
        case ScreenManager.Screens.qsBuzzer:
        {
          newScreenType = ScreenType.SetupScreen;
          break;
        }
      }

      return newScreenType;
    }

    void UnhookQuizScreen()
    {
      // Removal with new delegate instances works because delegates compare equal when they wrap
      // the same method on the same target.
      _quizScreen.OnCorrectAnswer -= new QuizScreen.DefaultEventHandler(_quizScreen_OnCorrectAnswer);
      _quizScreen.OnIncorrectAnswer -= new QuizScreen.DefaultEventHandler(_quizScreen_OnIncorrectAnswer);
      _quizScreen.OnTimeout -= new QuizScreen.DefaultEventHandler(_quizScreen_OnTimeout);
      _quizScreen.OnQuestionChanged -= new QuizScreen.QuestionChangedHandler(_quizScreen_OnQuestionChanged);
      _quizScreen.OnStartCountdown -= new QuizScreen.DefaultEventHandler(_quizScreen_OnStartCountdown);
      _quizScreen.OnEndCountdown -= new QuizScreen.DefaultEventHandler(_quizScreen_OnEndCountdown);
    }

    void HookQuizScreen()
    {
      _quizScreen.OnCorrectAnswer += new QuizScreen.DefaultEventHandler(_quizScreen_OnCorrectAnswer);
      _quizScreen.OnIncorrectAnswer += new QuizScreen.DefaultEventHandler(_quizScreen_OnIncorrectAnswer);
      _quizScreen.OnTimeout += new QuizScreen.DefaultEventHandler(_quizScreen_OnTimeout);
      _quizScreen.OnQuestionChanged += new QuizScreen.QuestionChangedHandler(_quizScreen_OnQuestionChanged);
      _quizScreen.OnStartCountdown += new QuizScreen.DefaultEventHandler(_quizScreen_OnStartCountdown);
      _quizScreen.OnEndCountdown += new QuizScreen.DefaultEventHandler(_quizScreen_OnEndCountdown);
    }
    #region Event handlers
    /// <summary>
    /// Each relay handler checks for subscribers first, since raising an event with none attached
    /// would throw NullReferenceException.
    /// </summary>
    void _quizScreen_OnEndCountdown()
    {
      if (OnEndCountdown != null)
      {
        OnEndCountdown();
      }
    }

    void _quizScreen_OnStartCountdown()
    {
      if (OnStartCountdown != null)
      {
        OnStartCountdown();
      }
    }

    void _quizScreen_OnTimeout()
    {
      if (OnTimeout != null)
      {
        OnTimeout();
      }
    }

    void _quizScreen_OnIncorrectAnswer()
    {
      if (OnIncorrectAnswer != null)
      {
        OnIncorrectAnswer();
      }
    }

    void _quizScreen_OnCorrectAnswer()
    {
      if (OnCorrectAnswer != null)
      {
        OnCorrectAnswer();
      }
    }

    void _quizScreen_OnQuestionChanged(Question currentQuestion, Question newQuestion)
    {
      if (OnSlideChanged != null)
      {
        // Both the outgoing and the incoming question are wrapped in new PluginSlide objects for
        // the plugin-facing event.
        OnSlideChanged(new PluginSlide(currentQuestion), new PluginSlide(newQuestion));
      }
    }
    #endregion
    #endregion
    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      // Only plugins still marked Running are terminated; the screen manager is unhooked
      // afterwards.
      foreach (var plugin in _plugins)
      {
        if (plugin.Running)
        {          
          plugin.Terminate();
        }
      }

      UnhookEvents();
    }

    public GameStateType GameState
    {
      get 
      {
        // Plugins may run only while the quiz screen is shown and its game is idle or timed out;
        // any other state, including no quiz screen at all, reports NoShowPlaying.
        if(_quizScreen != null && (_quizScreen.QuizGameState == QuizScreen.GameState.gsIdle || _quizScreen.QuizGameState == QuizScreen.GameState.gsTimeOut))
        {
          return GameStateType.CanRun;
        }

        return GameStateType.NoShowPlaying;
      }
    }

    public void Show(Control control)
    {
      // The plugin control takes the exact bounds of the engine's render control, is added to the
      // quiz form, and the render control is hidden so only the plugin control is seen.
      var engineControl = torsaNix.QuizForm.Instance.ControlToRender; 
      control.Left = engineControl.Left;
      control.Top = engineControl.Top;
      control.Width = engineControl.Width;
      control.Height = engineControl.Height;
      
      torsaNix.QuizForm.Instance.Controls.Add(control);
      torsaNix.QuizForm.Instance.ControlToRender.Visible = false;
      
      control.Visible = true;
    }

    public IEnumerable<IPluginSlide> Slides
    {
      get
      {
        // Only slides that are Question instances are wrapped; with no slide store loaded the
        // result is an empty list.
        var outSlides = new List<IPluginSlide>();
        if (torsaNix.QuizForm.SlideStore != null)
        {
          foreach (var slide in torsaNix.QuizForm.SlideStore.Slides)
          {
            if (slide is Question)
            {
              outSlides.Add(new PluginSlide(slide as Question));
            }
          }
        }

     
        return outSlides;
      }
    }

    public void GotoSlide(int slideNumber)
    {
      // Valid numbers run from 0 to SlideCount - 1, so with 10 slides the value 10 throws; a valid
      // number outside the quiz screen does nothing.
      if (slideNumber < 0)
      {
        throw new ArgumentException("Slidenumber cannot be negative");
      }

      if (slideNumber >= torsaNix.QuizForm.SlideCount)
      {
        throw new ArgumentException("Slide does not exist");
      }

      if (this._quizScreen != null)
      {
        _quizScreen.GotoSlide(slideNumber);
      }
    }

    public bool QXL(int s)
    {
      // Returns whatever the license validator's CanFirePlugin gives for s.
      return this._quizForm.LicenseValidator.CanFirePlugin(s);
    }

    public void Terminate(IPlugin plugin)
    {
      // After the plugin stops, the director form's previous command button state is restored and
      // the plugin buttons are refreshed.
      plugin.Terminate();
      var directorForm = torsaNix.QuizForm.Instance.DirectorForm as DirectorForm;
      if (directorForm != null)
      {
        directorForm.PopCommandButtonState();        
        directorForm.UpdatePluginCommandButtons();
      }      
    }

    #endregion
  }
}
