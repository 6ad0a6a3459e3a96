using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using IQLib;
using torsaNix;
using torsaNix.Helpers;
using torsaNix.Screens;
using Task = System.Threading.Tasks.Task;

namespace Quiz.Tests.QuizShow
{
  /// <summary>
  /// Quiz Show as Program.Main starts it, with the shipped settings (keyboard buzzers 1-4, three
  /// named teams) on a fresh application data folder. A script runs in the show's message loop and
  /// presses keys on the form; message boxes are answered and their texts kept.
  /// </summary>
  internal sealed class ShowRun : IDisposable
  {
    public static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;
    public readonly string ConfigHome = Path.Combine(Path.GetTempPath(), "quiz-show-run-" + Guid.NewGuid().ToString("N"));
    private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly HashSet<Form> _answered = new HashSet<Form>();

    /// <summary>Texts of the message boxes shown, in order.</summary>
    public readonly List<string> Shown = new List<string>();

    /// <summary>The log lines (standard error) of the programs started by Start.</summary>
    public readonly List<string> Log = new List<string>();

    /// <summary>The answer given to a message box.</summary>
    public DialogResult Answer = DialogResult.OK;

    private class KeyForm : QuizForm
    {
      public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); OnKeyUp(new KeyEventArgs(key)); }
    }

    public ShowRun()
    {
      Directory.CreateDirectory(ConfigHome);
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", ConfigHome);
      ResetProcessState();
    }

    /// <summary>
    /// The options, the snapshot and the engine's animations are process-wide, as in a program run
    /// once per process; each run here starts from their first state.
    /// </summary>
    private static void ResetProcessState()
    {
      ((System.Collections.IList)typeof(global::Brume.BrumeAnimationManager).GetField("objects", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
      typeof(CommandLineOptions).TypeInitializer.Invoke(null, null);
      typeof(SnapShot).TypeInitializer.Invoke(null, null);
      typeof(SnapShot).GetField("_snapShotfile", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
      TeamTracker.Dispose();
      QuizForm.CurrentSlide = -1;
    }

    public static string ShippedSettings { get { return "-settingsfile=" + Path.Combine(AppPath, "quizshow.settings"); } }

    /// <summary>The shipped settings with the changes made, as a -settingsfile option.</summary>
    public string Settings(Action change)
    {
      iQSettings.Settings.Load(Path.Combine(AppPath, "quizshow.settings"), AppPath);
      iQSettings.Settings.SettingsFile = Path.Combine(ConfigHome, "test.settings");
      change();
      iQSettings.Settings.Save();
      return "-settingsfile=" + iQSettings.Settings.SettingsFile;
    }

    public static QuizForm Form { get { return QuizForm.Instance; } }

    public static ScreenManager Screens
    {
      get { return (ScreenManager)typeof(QuizForm).GetField("_screenManager", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form); }
    }

    public static QuizScreen Quiz { get { return Screens.CurrentScreen as QuizScreen; } }

    public static bool InQuizState(QuizScreen.GameState state)
    {
      return Quiz != null && Quiz.QuizGameState == state;
    }

    public static Team Team(int handset)
    {
      return TeamTracker.Instance.TeamFromHandset(handset);
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    public static void Key(Keys key)
    {
      ((KeyForm)Form).Key(key);
    }

    /// <summary>
    /// Starts the show with the quiz and options, runs the script once the form is up and closes
    /// the show after it. Returns when the show has closed.
    /// </summary>
    public void Play(string quiz, Func<Task> script, params string[] options)
    {
      Exception failure = null;
      var start = new Timer { Interval = 100 };
      var watch = new Timer { Interval = 50 };
      watch.Tick += delegate { Watch(); };
      start.Tick += async delegate
      {
        if (Form == null || !Form.Visible || Screens.CurrentScreen == null)
          return;
        start.Dispose();
        try
        {
          await script();
        }
        catch (Exception ex)
        {
          failure = ex;
        }
        if (!Form.IsDisposed)
          Form.Close();
      };
      CommandLineOptions.Parse(new[] { quiz, "-windowed", ShippedSettings }.Concat(options).ToArray());
      watch.Start();
      start.Start();
      new KeyForm().Start();
      watch.Dispose();
      start.Dispose();
      if (failure != null)
        throw new Exception(failure.Message, failure);
    }

    /// <summary>Waits, letting the show run, until the condition holds.</summary>
    public static async Task Until(Func<bool> condition, int seconds = 30)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        if (DateTime.Now > end)
          throw new TimeoutException(string.Format("still waiting after {0} s on {1}, quiz state {2}", seconds, Screens.State, Quiz == null ? "-" : Quiz.QuizGameState.ToString()));
        await Task.Delay(50);
      }
    }

    private void Watch()
    {
      foreach (Form form in Application.OpenForms.OfType<Form>().ToList())
      {
        FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
        if (text == null || !form.Visible || _answered.Contains(form))
          continue;
        _answered.Add(form);
        Shown.Add((string)text.GetValue(form));
        form.DialogResult = Answer;
      }
    }

    /// <summary>Runs Quiz Show.exe as a program of its own on this application data folder.</summary>
    public Process Start(string arguments)
    {
      var info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppPath, "Quiz Show.exe") + "\" " + arguments)
      {
        UseShellExecute = false,
        RedirectStandardError = true,
        WorkingDirectory = AppPath
      };
      info.EnvironmentVariables["XDG_CONFIG_HOME"] = ConfigHome;
      var process = Process.Start(info);
      process.ErrorDataReceived += (sender, e) => { lock (Log) Log.Add(e.Data); };
      process.BeginErrorReadLine();
      return process;
    }

    /// <summary>Saves the quiz in the run's folder.</summary>
    public string Write(SlideStore store)
    {
      string file = Path.Combine(ConfigHome, "Test quiz.qx");
      store.Save(file);
      store.Dispose();
      return file;
    }

    public static Question NewQuestion(SlideStore store, string text, int seconds, params string[] answers)
    {
      var question = new Question(store, store.SourceDeviceRect);
      question.addItem(new QuestionText(question) { Text = text });
      foreach (var answer in answers)
        question.addItem(new Answer(question) { Text = answer });
      question.IsMultipleChoice = answers.Length > 0;
      question.Voting = answers.Length > 0;
      question.AnswerTime = seconds;
      question.Points = 10;
      question.PointsLow = 10;
      question.PointsToLoose = 5;
      question.PointsToLooseLow = 5;
      return question;
    }

    public void Dispose()
    {
      ResetProcessState();
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
      try
      {
        Directory.Delete(ConfigHome, true);
      }
      catch (IOException)
      {
      }
    }
  }
}
