/*
 * Loads one audio file into the Brume sound system under a fixed music name and fades its volume
 * in or out over time. FadeIn and FadeOut only set up a fade. MoveScene, called each frame with
 * the elapsed time, moves the volume along a straight ramp and pauses the music when a fade-out
 * finishes. If no file is given, or loading fails, the loaded flag stays false. Every later call
 * then does nothing, except that Dispose still resets the fade state.
 */
using System;
using Brume;
using System.IO;
using torsaNix.Screens;


namespace torsaNix.Helpers
{
  class BackgroundMusicPlayer: IScreenComponent, IDisposable
  {
    private enum FadeState
    {
      FadeStateIdle,
      FadeStateFadingIn,
      FadeStateFadingOut,
    };

    private int _minVolume = Brume.BrumeSound.GetMinVolume();
    private int _maxVolume = Brume.BrumeSound.GetMaxVolume();
    /// <summary>
    /// Width of the volume scale, used as the full span of both ramps whichever bound is larger.
    /// </summary>
    private int _volumeRange = Math.Abs(Brume.BrumeSound.GetMaxVolume() - Brume.BrumeSound.GetMinVolume());

    private float _curTime = 0;
    private const string cMusicName = "background";

    private bool _loaded = false;

    private FadeState _fadeState = FadeState.FadeStateIdle;
    public BackgroundMusicPlayer(string file)
    {
      if (string.IsNullOrEmpty(file)) return;

      // Only rooted paths are checked for existence, so a relative name goes straight to the
      // loader and any failure lands in the catch below.
      if (Path.IsPathRooted(file) && !File.Exists(file))
      {
        BrumeLog.info(this, string.Format("Background music '{0}' does not exist", file));
        return;
      }

      FadeTimeMs = 3500;

      try
      {
        // The file's folder is added to the music search path only for this load, because
        // LoadMusic receives just the file name.
        if (!String.IsNullOrEmpty(Path.GetDirectoryName(file)))
          BrumeFileManager.AddDirForMusics(Path.GetDirectoryName(file));
        BrumeSound.LoadMusic(cMusicName, Path.GetFileName(file), false, BrumeSoundParams.BrumeSound3D | BrumeSoundParams.BrumeSoundLoop);
        if (!String.IsNullOrEmpty(Path.GetDirectoryName(file)))
          BrumeFileManager.RemoveDirForMusics(Path.GetDirectoryName(file));

        _loaded = true;
      }
      catch (Exception e)
      {
        BrumeLog.error(this, e.ToString());
      }
    }

    public float FadeTimeMs
    {
      get;
      set;
    }

    public void FadeIn()
    {
      if (!_loaded) return;

      if (_fadeState == FadeState.FadeStateFadingIn)
        return;

      // FadeIn restarts the ramp from minimum volume even when a fade-out is half done; calling it
      // again during a fade-in does nothing.
      _curTime = 0;
      _fadeState = FadeState.FadeStateFadingIn;
      BrumeSound.SetMusicVolume(cMusicName, _minVolume);
      BrumeSound.PlayMusic(cMusicName);
    }

    public void FadeOut()
    {
      if (!_loaded) return;

      if (_fadeState == FadeState.FadeStateFadingOut)
        return;

      _curTime = 0;
      _fadeState = FadeState.FadeStateFadingOut;
    }
    #region IScreenComponent Members

    public void MoveScene(float fElapsedTime)
    {
      if (!_loaded) return;

      float perc = 0f;
      switch (_fadeState)
      {
        case FadeState.FadeStateFadingIn:
          _curTime += fElapsedTime;
          // The fraction is clamped to 1 so the last frame cannot overshoot. With FadeTimeMs 3500
          // and 1750 accumulated, perc is 0.5 and the volume is the minimum plus half the range.
          perc = Math.Min(1, _curTime / FadeTimeMs);
          BrumeSound.SetMusicVolume(cMusicName, (int)(_minVolume + perc * _volumeRange));
          if (_curTime >= FadeTimeMs)
          {
            _fadeState = FadeState.FadeStateIdle;
          }
          break;
        case FadeState.FadeStateFadingOut:
          _curTime += fElapsedTime;
          perc = Math.Min(1, _curTime / FadeTimeMs);
          // A fade-out always starts from maximum volume, not from the current one, and the music
          // is paused only once the full fade time has passed.
          BrumeSound.SetMusicVolume(cMusicName, (int)(_maxVolume - perc * _volumeRange));
          if (_curTime >= FadeTimeMs)
          {
            _fadeState = FadeState.FadeStateIdle;
            BrumeSound.PauseMusic(cMusicName);
          }
          break;
        default:
          break;
      }
    }

    public void RenderScene()
    {

    }

    public void Hide()
    {

    }

    public void Show()
    {

    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      _fadeState = FadeState.FadeStateIdle;
      if (_loaded)
      {
        BrumeSound.StopMusic(cMusicName);
        BrumeSound.UnloadMusic(cMusicName);
      }
    }

    #endregion
  }
}
