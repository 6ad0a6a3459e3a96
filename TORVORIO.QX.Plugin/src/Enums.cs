namespace TORVORIO.QX.Plugin
{
  /// <summary>Quiz-master remote commands passed on to plug-ins.</summary>
  public enum Command
  {
    StartQuestion,
    StopQuestion,
    NextActivity,
    PreviousActivity,
    ShowQuestionDisplay,
    NextQuestion,
    PreviousQuestion,
    DisplayScores,
    StartBong,
    StopBong,
    NextRound,
    StartFunnyStuff,
    StopFunnyStuff,
    Spin1
  }

  /// <summary>
  /// The screen Quiz Show shows. Details, Director, Bonus and Wheel are the names plug-ins test for
  /// the quiz screen, the one screen a plug-in may run on.
  /// </summary>
  public enum ScreenType
  {
    Unknown,
    IdleScreen,
    CountDown,
    QuizScreen,
    EndScore,
    SetupScreen,
    Details = QuizScreen,
    Director = QuizScreen,
    Bonus = QuizScreen,
    Wheel = QuizScreen
  }

  /// <summary>
  /// Whether a plug-in may run now. PreGame, Idle and Stopped are the names plug-ins test for CanRun
  /// (the quiz screen is idle or timed out).
  /// </summary>
  public enum GameStateType
  {
    CanRun,
    NoShowPlaying,
    PreGame = CanRun,
    Idle = CanRun,
    Stopped = CanRun
  }

  public enum PluginSlideType
  {
    Unknown,
    TrueFalse,
    QuadTyping,
    Tips,
    Impact,
    ABCD,
    Vote,
    Opinion,
    PointHead
  }
}

// Namespaces that host files import while using nothing from them.
namespace QXPlugin
{
  internal static class NamespaceMarker { }
}

namespace IQPlugins
{
  internal static class NamespaceMarker { }
}
