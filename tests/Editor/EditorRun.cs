using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using IQ;

namespace Quiz.Tests.Editor
{
  /// <summary>
  /// The editor as Program.Main starts it (optionally with a quiz file), on a fresh application data
  /// folder (XDG_CONFIG_HOME under Mono). The test answers the message boxes; their texts are kept in order.
  /// </summary>
  internal sealed class EditorRun : IDisposable
  {
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
    private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly Timer _watcher = new Timer { Interval = 20 };
    private readonly HashSet<Form> _answered = new HashSet<Form>();

    /// <summary>A folder of the run, removed afterwards; quizzes of the test go here.</summary>
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "quiz-editor-" + Guid.NewGuid().ToString("N"));

    public readonly List<string> Messages = new List<string>();

    /// <summary>Answers a message box; the default presses OK.</summary>
    public Func<string, DialogResult> Answer = text => DialogResult.OK;

    /// <summary>Fills in and closes any other window that shows (a dialog); null leaves them open.</summary>
    public Action<Form> Dialog;

    public MainForm Form;

    /// <summary>Starts the editor with the quiz <paramref name="quizFile"/> makes in the run's folder (null: none).</summary>
    public EditorRun(Func<string, string> quizFile = null)
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Folder, "config")).FullName);
      _watcher.Tick += Watch;
      _watcher.Start();
      Form = new MainForm(quizFile == null ? null : quizFile(Folder));
      Form.Show();
      Application.DoEvents();
    }

    private void Watch(object sender, EventArgs e)
    {
      foreach (Form form in Application.OpenForms.OfType<Form>().ToList())
      {
        FieldInfo text = form.GetType().GetField("msgbox_text", Members);
        if (!form.Visible || form == Form || _answered.Contains(form))
          continue;
        if (text == null)
        {
          if (Dialog != null)
          {
            _answered.Add(form);
            Dialog(form);
          }
          continue;
        }
        _answered.Add(form);
        Messages.Add((string)text.GetValue(form));
        form.DialogResult = Answer(Messages.Last());
      }
    }

    public T Get<T>(string field)
    {
      return (T)typeof(MainForm).GetField(field, Members).GetValue(Form);
    }

    public object Call(string method, params object[] arguments)
    {
      return typeof(MainForm).GetMethods(Members).Single(m => m.Name == method && m.GetParameters().Length == arguments.Length).Invoke(Form, arguments);
    }

    public void Dispose()
    {
      if (!Form.IsDisposed)
      {
        Form.Editor.Dirty = false;
        Form.Close();
        Form.Dispose();
      }
      _watcher.Dispose();
      // Windows the run left undisposed (dialogs) are finalized now, while the display is still there:
      // Mono's finalizer of a double-buffered control fails once the X display is gone.
      GC.Collect();
      GC.WaitForPendingFinalizers();
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
      Directory.Delete(Folder, true);
    }
  }
}
