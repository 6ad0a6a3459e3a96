using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using iQShell;

namespace Quiz.Tests.Shell
{
  /// <summary>
  /// iQShell's main form as Program.Main makes it, on a fresh application data folder (XDG_CONFIG_HOME
  /// under Mono) holding the shipped settings (keyboard buzzers 1-4) and, when given, the player fields.
  /// Each dialog or message box the shell opens is handed once to Answer. Quiz Show, which the shell
  /// starts as a program of its own, is played by pressing keys on its window.
  /// </summary>
  internal sealed class ShellRun : IDisposable
  {
    private const BindingFlags Members = BindingFlags.NonPublic | BindingFlags.Instance;
    private static readonly string AppPath = AppDomain.CurrentDomain.BaseDirectory;
    private readonly string _oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
    private readonly string _configHome = Path.Combine(Path.GetTempPath(), "iqshell-" + Guid.NewGuid().ToString("N"));
    private readonly System.Windows.Forms.Timer _watcher = new System.Windows.Forms.Timer { Interval = 50 };
    private readonly HashSet<Form> _answered = new HashSet<Form>();

    /// <summary>The texts of the message boxes shown, in order.</summary>
    public readonly List<string> Messages = new List<string>();

    /// <summary>Answers a dialog; None leaves it to the test's own clicks. Message boxes get Yes.</summary>
    public Func<Form, DialogResult> Answer = form => DialogResult.Yes;

    public Mainform Form;

    public ShellRun(params SoloField[] fields)
    {
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _configHome);
      Directory.CreateDirectory(Path.Combine(_configHome, "QuizXpress"));
      File.Copy(Path.Combine(AppPath, "quizshow.settings"), iQSettings.Settings.DefaultSettingsFile);
      if (fields.Length > 0)
        new SoloFields { _fields = fields.ToList() }.save();
      _watcher.Tick += Watch;
      _watcher.Start();
    }

    public string ResultFile { get { return Path.Combine(_configHome, "ValsaNo", "totalscore.csv"); } }

    public static string Quiz { get { return Path.Combine(AppPath, "Data", "Examples", "GeneralKnowledge.qx"); } }

    public Mainform Start(params string[] args)
    {
      Form = new Mainform(args);
      Form.Show();
      Application.DoEvents();
      return Form;
    }

    /// <summary>
    /// Answers from the message loop, not from the timer's tick, so that a dialog the answer opens
    /// in turn is answered too.
    /// </summary>
    private void Watch(object sender, EventArgs e)
    {
      foreach (Form form in Application.OpenForms.OfType<Form>().ToList())
      {
        if (form is Mainform || !form.Visible || !_answered.Add(form))
          continue;
        FieldInfo text = form.GetType().GetField("msgbox_text", Members);
        if (text != null)
          Messages.Add((string)text.GetValue(form));
        form.BeginInvoke((Action)delegate
        {
          DialogResult result = text != null ? DialogResult.Yes : Answer(form);
          if (result != DialogResult.None)
            form.DialogResult = result;
        });
      }
    }

    public T Get<T>(string field)
    {
      return (T)typeof(Mainform).GetField(field, Members).GetValue(Form);
    }

    public List<TextBox> Boxes { get { return Get<List<TextBox>>("_textboxes"); } }

    public static T Control<T>(Form form, string name) where T : Control
    {
      return (T)form.Controls.Find(name, true).Single();
    }

    /// <summary>A key on the shell's window: the keyboard buzzers read it (digits buzz).</summary>
    public void Key(Keys key)
    {
      typeof(Control).GetMethod("OnKeyDown", Members).Invoke(Form, new object[] { new KeyEventArgs(key) });
    }

    /// <summary>Ctrl held down in a field, as the shell previews it: the hidden buttons show.</summary>
    public void HoldCtrl()
    {
      var args = new object[] { Message.Create(Boxes[0].Handle, 0x100, (IntPtr)(int)Keys.ControlKey, IntPtr.Zero) };
      typeof(Mainform).GetMethod("ProcessKeyPreview", Members).Invoke(Form, args);
    }

    public string[] Results { get { return File.Exists(ResultFile) ? File.ReadAllLines(ResultFile) : new string[0]; } }

    /// <summary>Lets the shell run until the condition holds.</summary>
    public static void Until(Func<bool> condition, int seconds = 30)
    {
      DateTime end = DateTime.Now.AddSeconds(seconds);
      while (!condition())
      {
        if (DateTime.Now > end)
          throw new TimeoutException("still waiting after " + seconds + " s");
        Application.DoEvents();
        Thread.Sleep(20);
      }
    }

    /// <summary>
    /// Plays the Quiz Show the shell started until the shell has written the player's row: "1" on
    /// its window every three seconds buzzes in on the welcome screen, on the question (a
    /// first-to-answer multiple-choice slide, answered B with NumPad2 and NumLock) and closes the end
    /// scores. The pause lets the answer's verdict come first: a single user's press during it moves
    /// on at once. Returns the player of the score file Quiz Show wrote, read before the shell takes
    /// and deletes it.
    /// </summary>
    public XmlNode PlayQuizShow(int rows)
    {
      DateTime next = DateTime.Now;
      XmlNode player = null;
      Until(() =>
      {
        string scoreFile = Get<string>("scoreFile");
        if (File.Exists(scoreFile))
        {
          try
          {
            var solo = new XmlDocument();
            solo.Load(scoreFile);
            player = solo.SelectSingleNode("//player");
          }
          catch (Exception e) when (e is IOException || e is XmlException)
          {
            // still being written
          }
        }
        if (DateTime.Now >= next)
        {
          XKeys.Press("Quiz Show", "1");
          XKeys.Press("Quiz Show", "KP_2");
          next = DateTime.Now.AddSeconds(3);
        }
        return Results.Length == rows + 1;
      }, 180);
      return player;
    }

    public void Dispose()
    {
      if (Form != null && !Form.IsDisposed)
        Form.Close();
      _watcher.Dispose();
      Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", _oldConfigHome);
      try
      {
        Directory.Delete(_configHome, true);
      }
      catch (IOException)
      {
      }
    }
  }

  /// <summary>Presses a key on the top-level windows of a title through X events, as xdotool --window does.</summary>
  internal static class XKeys
  {
    [StructLayout(LayoutKind.Sequential, Size = 192)]
    private struct XKeyEvent
    {
      public int type;
      public IntPtr serial;
      public int send_event;
      public IntPtr display, window, root, subwindow, time;
      public int x, y, x_root, y_root;
      public uint state, keycode;
      public int same_screen;
    }

    [DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
    [DllImport("libX11")] private static extern int XCloseDisplay(IntPtr display);
    [DllImport("libX11")] private static extern IntPtr XDefaultRootWindow(IntPtr display);
    [DllImport("libX11")] private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
    [DllImport("libX11")] private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
    [DllImport("libX11")] private static extern int XFree(IntPtr data);
    [DllImport("libX11")] private static extern IntPtr XStringToKeysym(string name);
    [DllImport("libX11")] private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
    [DllImport("libX11")] private static extern int XSendEvent(IntPtr display, IntPtr window, bool propagate, IntPtr mask, ref XKeyEvent e);
    [DllImport("libX11")] private static extern int XFlush(IntPtr display);

    public static void Press(string title, string key)
    {
      IntPtr display = XOpenDisplay(IntPtr.Zero);
      try
      {
        IntPtr root = XDefaultRootWindow(display), parent, children;
        int count;
        XQueryTree(display, root, out root, out parent, out children, out count);
        for (int i = 0; i < count; i++)
        {
          IntPtr window = Marshal.ReadIntPtr(children, i * IntPtr.Size), name;
          if (XFetchName(display, window, out name) == 0)
            continue;
          bool match = Marshal.PtrToStringAnsi(name) == title;
          XFree(name);
          if (!match)
            continue;
          var e = new XKeyEvent { window = window, root = root, same_screen = 1, keycode = XKeysymToKeycode(display, XStringToKeysym(key)) };
          if (key.StartsWith("KP_"))
            e.state = 0x10; // Mod2, NumLock
          e.type = 2; // KeyPress
          XSendEvent(display, window, true, (IntPtr)1, ref e);
          e.type = 3; // KeyRelease
          XSendEvent(display, window, true, (IntPtr)2, ref e);
        }
        if (children != IntPtr.Zero)
          XFree(children);
        XFlush(display);
      }
      finally
      {
        XCloseDisplay(display);
      }
    }
  }
}
