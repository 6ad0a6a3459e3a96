using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using iQSetup;

namespace Quiz.Tests.Setup
{
  /// <summary>
  /// Quiz Setup as Program.Main starts it, on a fresh application data folder (XDG_CONFIG_HOME
  /// under Mono) holding the configuration that Quiz Show's first run makes, changed by the test
  /// and saved as the active one. The test answers the message boxes and dialogs.
  /// </summary>
  internal sealed class SetupRun : IDisposable
  {
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    private static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;
    private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly string _configHome = Path.Combine(Path.GetTempPath(), "quiz-setup-" + Guid.NewGuid().ToString("N"));
    private readonly Timer _watcher = new Timer { Interval = 20 };
    private readonly HashSet<Form> _answered = new HashSet<Form>();

    /// <summary>The texts of the message boxes shown, in order.</summary>
    public readonly List<string> Messages = new List<string>();

    /// <summary>Answers a message box or dialog; the default presses OK (Yes where there is no OK).</summary>
    public Func<Form, DialogResult> Answer = form => DialogResult.OK;

    public SetupForm Form;

    public SetupRun(Action prepare)
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
      iQSettings.Settings.Load(iQSettings.Settings.DefaultSettingsFile, AppPath);
      iQSettings.Settings.SettingsFile = iQSettings.Settings.GetActiveConfig();
      prepare();
      iQSettings.Settings.Save();
      _watcher.Tick += Watch;
      _watcher.Start();
      Form = Start();
    }

    /// <summary>Starts Quiz Setup (again), as a new run of the program.</summary>
    public SetupForm Start()
    {
      var form = new SetupForm();
      form.Show();
      Application.DoEvents();
      return form;
    }

    public string ActiveConfig { get { return iQSettings.Settings.GetActiveConfig(); } }

    private void Watch(object sender, EventArgs e)
    {
      foreach (Form form in Application.OpenForms.OfType<Form>().ToList())
      {
        if (form is SetupForm || !form.Visible || _answered.Contains(form))
          continue;
        FieldInfo text = form.GetType().GetField("msgbox_text", Members);
        if (text != null)
          Messages.Add((string)text.GetValue(form));
        // None leaves the form open and asks again on the next tick.
        DialogResult result = Answer(form);
        if (result != DialogResult.None)
        {
          _answered.Add(form);
          form.DialogResult = result;
        }
      }
    }

    public T Get<T>(string field)
    {
      return (T)typeof(SetupForm).GetField(field, Members).GetValue(Form);
    }

    /// <summary>Brings a tab page to the front, as a click on its tab does (its buttons work only then).</summary>
    public void ShowPage(string page)
    {
      Get<TabControl>("tabControl1").SelectedTab = Get<TabPage>(page);
      Application.DoEvents();
    }

    /// <summary>Raises a control's event (e.g. "OnValidated") as the control itself would.</summary>
    public static void Raise(Control control, string onEvent)
    {
      typeof(Control).GetMethod(onEvent, Members).Invoke(control, new object[] { EventArgs.Empty });
    }

    public void Dispose()
    {
      foreach (Form form in Application.OpenForms.OfType<Form>().ToList())
      {
        if (form is SetupForm)
        {
          ((SetupForm)form).Dirty = false;
          form.Close();
          form.Dispose();
        }
      }
      _watcher.Dispose();
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
      Directory.Delete(_configHome, true);
    }
  }
}
