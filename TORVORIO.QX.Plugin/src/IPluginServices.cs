/*
 * Declares the host services a plug-in works through: drawing and logging helpers, named music
 * tracks, read-only question data, the players and the keypads. Everything here is an interface or
 * delegate, so the host supplies the implementations. IKeypads reports presses with the same
 * keypad number and key pair that IPlugin.KeypadPressed takes.
 */
using System;
using System.Drawing;

namespace TORVORIO.QX.Plugin
{
  /// <summary>Drawing, colour, logging and file-filter helpers of the host.</summary>
  public interface IPluginUtils
  {
    Color[] ColorScheme { get; }
    void DrawText(Graphics gp, Rectangle rect, string text, Font font, Color shadowColor, Color textColor, int textAlpha, StringAlignment alignment);
    void FillRoundRect(Graphics gp, Brush brush, float radius, Rectangle rect);
    Color DarkerColor(Color baseColor, float percentage);
    Color LighterColor(Color baseColor, float percentage);
    Version Version { get; }
    void LogException(Exception exc, IPlugin plugin);
    void ReportException(Exception exc, IPlugin plugin);
    void LogMessage(string message, IPlugin plugin);
    string ImageFileFilter { get; }
    string SoundFileFilter { get; }
    string Mp3FileFilter { get; }
    string VideoFileFilter { get; }
  }

  /// <summary>Named music tracks played by the host's sound engine.</summary>
  public interface IPluginSound
  {
    /// <summary>
    /// The other sound methods name a track by the string given here, so a track is loaded under a
    /// name before it is played, stopped, given a volume or unloaded.
    /// </summary>
    void LoadMusic(string musicName, string fileName, bool loop);
    void PlayMusic(string musicName);
    void StopMusic(string musicName);
    void UnloadMusic(string musicName);
    void SetMusicVolume(string music, int volume);
  }

  /// <summary>A read-only view of a quiz question.</summary>
  public interface IPluginSlide
  {
    int SlideNumber { get; }
    string Question { get; }
    PluginSlideType SlideType { get; }
    string[] Answers { get; }
    string CorrectAnswer { get; }
    string Notes { get; }
    bool HasVideo { get; }
    bool HasAudio { get; }
    int AnswerTime { get; }
    int PointsAtStart { get; }
    int PointsAtEnd { get; }
    int PaneltyPointsAtStart { get; }
    int PaneltyPointsAtEnd { get; }
  }

  /// <summary>A team or player of the running quiz.</summary>
  public interface IPlayer
  {
    string Name { get; }
    int Keypad { get; }
    /// <summary>
    /// Score and LastVote are the only player members a plug-in can set.
    /// </summary>
    int Score { get; set; }
    string LastVote { get; set; }
    float TimeUsed { get; }
    string Group { get; }
  }

  public delegate void ReceiveEventHandler(int nKeyPad, KeypadKey key);
  public delegate void CommandEventHandler(Command command);

  /// <summary>The keypads (buzzers) as a plug-in sees them.</summary>
  public interface IKeypads
  {
    event ReceiveEventHandler OnReceive;
    event CommandEventHandler OnCommand;
    bool Connected { get; }
    int KeypadCount { get; }
    void StartPolling(bool isMultipleChoice, bool everyoneAnswers);
  }
}
