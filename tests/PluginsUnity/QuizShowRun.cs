using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using AxUnityWebPlayerAXLib;
using BuzzerHAL;
using BuzzerHAL.Hardware;
using TORVORIO.QX.Plugin;
using torsaNix;

namespace Quiz.Tests.PluginsUnity
{
  /// <summary>
  /// Quiz Show as Program.Main starts it (windowed, silent, director shown, keypads of the hardware
  /// stand-in), on a fresh application data folder. The test's script runs inside the show's own
  /// message loop; message boxes and dialogs are answered as they come and their texts kept.
  /// </summary>
  internal sealed class QuizShowRun : IDisposable
  {
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    private static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;
    private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly string _configHome = Path.Combine(Path.GetTempPath(), "quiz-show-" + Guid.NewGuid().ToString("N"));
    private readonly HashSet<Form> _answered = new HashSet<Form>();

    /// <summary>The texts of the message boxes and the types of the other dialogs shown, in order.</summary>
    public readonly List<string> Shown = new List<string>();

    /// <summary>Dialogs that were shown from another thread than the show's.</summary>
    public readonly List<string> ShownOffThread = new List<string>();

    /// <summary>Handles a dialog (true) or leaves it to the default, which presses OK or Cancel.</summary>
    public Func<Form, bool> Answer = form => false;

    public QuizShowRun()
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
      iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppPath);
      iQSettings.Settings.ShowDirector = true;
      iQSettings.Settings.BuzzerSystem = Device.RTPG12;
      iQSettings.Settings.KeypadString = "1-4";
      iQSettings.Settings.Save();
      torsaNix.Helpers.TeamTracker.Dispose();
    }

    public QuizForm Form { get { return QuizForm.Instance; } }

    public HardwareDevice Keypads { get { return (HardwareDevice)Form.IBuzzerHAL; } }

    public List<IPlayer> Players { get { return Sink.Players; } }

    private object Manager { get { return typeof(QuizForm).GetProperty("PluginManager", Members).GetValue(Form); } }

    public IPluginSink Sink { get { return (IPluginSink)Manager; } }

    public IPlugin Plugin(string id)
    {
      return ((List<IPlugin>)Manager.GetType().GetProperty("Plugins").GetValue(Manager)).Single(p => p.Id == new Guid(id));
    }

    /// <summary>What the director's Configure and Run buttons call.</summary>
    public void Configure(IPlugin plugin) { Manager.GetType().GetMethod("Configure").Invoke(Manager, new object[] { plugin.Id }); }

    public void Run(IPlugin plugin) { Manager.GetType().GetMethod("Run").Invoke(Manager, new object[] { plugin.Id }); }

    /// <summary>The player stand-in of the plug-in on the big screen.</summary>
    public AxUnityWebPlayer Unity { get { return Descendants(Form).OfType<AxUnityWebPlayer>().FirstOrDefault(); } }

    /// <summary>A command a plug-in added to the director's tool bar (after the director's own, e.g. its Next).</summary>
    public ToolStripItem Command(string text)
    {
      return Field<ToolStrip>(Form.DirectorForm, "toolStripGeneralCommandItems").Items.Cast<ToolStripItem>().LastOrDefault(i => i.Text == text);
    }

    public List<string> Sent(string method)
    {
      return Unity.SentMessages.Where(m => m[1] == method).Select(m => m[2]).ToList();
    }

    /// <summary>
    /// Starts Quiz Show with the example quiz, sets the players' keypads 1.. as the sign-on does,
    /// runs the script in the show's message loop and closes the show after it.
    /// </summary>
    public void Play(Func<Task> script)
    {
      Exception failure = null;
      var start = new Timer { Interval = 200 };
      var watch = new Timer { Interval = 50 };
      DateTime deadline = DateTime.Now.AddSeconds(90);
      DateTime? closed = null;
      watch.Tick += delegate
      {
        Watch();
        // Mono's loop now and then goes on after the show's form has closed (its quit message went to
        // the closed window): the loop's context loses that form and is told to quit again
        if (closed.HasValue && Form.IsDisposed && DateTime.Now > closed.Value.AddSeconds(2))
        {
          closed = null;
          Type thread = typeof(Application).GetNestedType("MWFThread", BindingFlags.NonPublic);
          object current = thread.GetProperty("Current", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(null);
          ((ApplicationContext)thread.GetProperty("Context", Members).GetValue(current)).MainForm = null;
          Application.ExitThread();
        }
        if (DateTime.Now < deadline)
          return;
        // a run that hangs ends here: its dialogs are cancelled and the show is closed
        deadline = DateTime.MaxValue;
        failure = failure ?? new TimeoutException("the run did not end within 90 s");
        foreach (Form form in Application.OpenForms.OfType<Form>().Where(f => !(f is QuizForm)).ToList())
          form.DialogResult = DialogResult.Cancel;
        Form.Close();
        closed = DateTime.Now;
      };
      start.Tick += async delegate
      {
        // the show's own loop runs (its first screen is up): a script started earlier, in a dialog of
        // the start-up, would close the show before its loop begins
        if (Form == null || !Form.Visible || Quiz.Tests.QuizShow.ShowRun.Screens.CurrentScreen == null)
          return;
        start.Dispose();
        try
        {
          var teams = torsaNix.Helpers.TeamTracker.Instance.GetAllTeams();
          for (int i = 0; i < teams.Length; i++)
            teams[i].Handset = i + 1;
          await script();
        }
        catch (Exception ex)
        {
          failure = ex;
        }
        Form.Close();
        closed = DateTime.Now;
      };
      string quiz = Path.Combine(AppPath, "Data", "Examples", "GeneralKnowledge.qx");
      typeof(QuizForm).Assembly.GetType("torsaNix.Helpers.CommandLineOptions").GetMethod("Parse").Invoke(null, new object[] { new[] { quiz, "-windowed", "-silent", "-nosnapshot" } });
      watch.Start();
      start.Start();
      new QuizForm().Start();
      watch.Dispose();
      if (failure != null)
        throw new Exception(failure.Message + " (dialogs: " + string.Join(" | ", Shown) + ")", failure);
    }

    /// <summary>Waits, letting the show run, until the condition holds.</summary>
    public static async Task Until(Func<bool> condition, int seconds = 10)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        if (DateTime.Now > end)
          throw new TimeoutException("still waiting after " + seconds + " s");
        await Task.Delay(50);
      }
    }

    public static T Field<T>(object owner, string name)
    {
      return (T)owner.GetType().GetField(name, Members).GetValue(owner);
    }

    /// <summary>Answers the dialog on top (a dialog under a message box waits until the box is closed).</summary>
    private void Watch()
    {
      Form form = Application.OpenForms.OfType<Form>().LastOrDefault(f => f.Visible && !(f is QuizForm) && f != Form.DirectorForm);
      if (form == null || _answered.Contains(form))
        return;
      FieldInfo text = form.GetType().GetField("msgbox_text", Members);
      Shown.Add(text != null ? (string)text.GetValue(form) : form.GetType().Name);
      if (form.InvokeRequired)
        ShownOffThread.Add(form.GetType().Name);
      _answered.Add(form);
      if (!Answer(form))
        form.DialogResult = form.CancelButton != null && text == null ? DialogResult.Cancel : DialogResult.OK;
    }

    private static IEnumerable<Control> Descendants(Control control)
    {
      foreach (Control child in control.Controls)
      {
        yield return child;
        foreach (Control grandChild in Descendants(child))
          yield return grandChild;
      }
    }

    public void Dispose()
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
      Directory.Delete(_configHome, true);
    }
  }
}
