/*
 * Wraps an IQLib question in the read-only IPluginSlide form passed to plugins. The constructor
 * copies the slide number, question text, correct answer, notes, point values, answer time and
 * answer texts. The properties then return those copies. The question type is mapped case by case
 * onto PluginSlideType, and any type not listed becomes Unknown.
 */
using System;
using Brume;
using System.Windows.Forms;
using TORVORIO.QX.Plugin;

namespace torsaNix.Plugins
{
  class PluginSlide: IPluginSlide
  {  
    #region IPluginSlide Members
    private int _number;
    private PluginSlideType _slideType;
    private string _question = string.Empty;
    private string _correctAnswer = String.Empty;
    /// <summary>
    /// Nothing in this class assigns these two fields, so HasVideo and HasAudio return false.
    /// </summary>
    private bool _hasVideo = false;
    private bool _hasAudio = false;
    private string _notes = string.Empty;

    private int _answerTime;

    /// <summary>
    /// The start and end pairs come from Points/PointsLow and PointsToLoose/PointsToLooseLow, so
    /// each End value is the question's Low value.
    /// </summary>
    private int _pointsStart;
    private int _pointsEnd;
    private int _pointsPaneltyStart;
    private int _pointsPaneltyEnd;

    private string[] _answers;

    public PluginSlide(IQLib.Question realQuestion)
    {
      _number = realQuestion.SlideNumber;
      _question = realQuestion.Question.Text;
      _correctAnswer = realQuestion.CorrectAnswer;
      _notes = realQuestion.Notes;

      _pointsStart = realQuestion.Points;
      _pointsEnd = realQuestion.PointsLow;
      _pointsPaneltyStart = realQuestion.PointsToLoose;
      _pointsPaneltyEnd = realQuestion.PointsToLooseLow;
      _answerTime = realQuestion.AnswerTime;

      // The array has exactly AnswerCount entries in the question's order; a count of zero gives
      // an empty array, not null.
      _answers = new string[realQuestion.AnswerCount];
      for (int i = 0; i < realQuestion.AnswerCount; i++)
      {
        _answers[i] = realQuestion.Answer(i).Text;
      }

      switch(realQuestion.Type)
      {
        case IQLib.Slide.SlideType.TrueFalse:
          _slideType = PluginSlideType.TrueFalse;
          break;
        case IQLib.Slide.SlideType.QuadTyping:
          _slideType = PluginSlideType.QuadTyping;
          break;
        // The source type Tip maps to the plural PluginSlideType.Tips; every other listed case
        // keeps its name.
        case IQLib.Slide.SlideType.Tip:
          _slideType = PluginSlideType.Tips;
          break;
        case IQLib.Slide.SlideType.Impact:
          _slideType = PluginSlideType.Impact;
          break;
        case IQLib.Slide.SlideType.ABCD:
          _slideType = PluginSlideType.ABCD;
          break;
        case IQLib.Slide.SlideType.Vote:
          _slideType = PluginSlideType.Vote;
          break;
        case IQLib.Slide.SlideType.Opinion:
          _slideType = PluginSlideType.Opinion;
          break;
        case IQLib.Slide.SlideType.PointHead:
          _slideType = PluginSlideType.PointHead;
          break;
        default:
          _slideType = PluginSlideType.Unknown;
          break;
      }
    }

    public int SlideNumber
    {
      get { return _number; }
    }

    public string Question
    {
      get { return _question; }
    }

    public PluginSlideType SlideType
    {
      get { return _slideType; }
    }

    /// <summary>
    /// Returns the internal array itself, so a caller that changes its elements changes what this
    /// slide reports.
    /// </summary>
    public string[] Answers
    {
      get { return _answers; }
    }

    public string CorrectAnswer
    {
      get { return _correctAnswer; }
    }

    public string Notes
    {
      get { 
        return _notes; 
      }
    }

    public bool HasVideo
    {
      get { return _hasVideo; }
    }

    public bool HasAudio
    {
      get { return _hasAudio; }
    }

    public int AnswerTime
    {
      get { return _answerTime; }
    }
    public int PointsAtStart
    {
      get { return _pointsStart; }
    }

    public int PointsAtEnd
    {
      get { return _pointsEnd; }      
    }

    public int PaneltyPointsAtStart
    {
      get { return _pointsPaneltyStart; }
    }

    public int PaneltyPointsAtEnd
    {
      get { return _pointsPaneltyEnd; }
    }
    #endregion
  }
}
