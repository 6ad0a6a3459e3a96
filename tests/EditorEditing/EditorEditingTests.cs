using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using IQLib;
using Quiz.Tests.Editor;
using Xunit;

namespace Quiz.Tests.EditorEditing
{
  /// <summary>The editor's slide editing jobs, each through MainForm's commands as the ribbon, the mouse and the dialogs run them.</summary>
  public class EditorEditingTests
  {
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    private static void Click(BaseItem item)
    {
      typeof(BaseItem).GetMethod("PerformClick", Members).Invoke(item, null);
      Application.DoEvents();
    }

    /// <summary>A mouse event on a control (Down, Move, Up, DoubleClick) with the left button.</summary>
    private static void Mouse(Control control, string what, Point point, MouseButtons button = MouseButtons.Left)
    {
      typeof(Control).GetMethod(what == "DoubleClick" ? "OnMouseDoubleClick" : "OnMouse" + what, Members)
        .Invoke(control, new object[] { new MouseEventArgs(button, what == "DoubleClick" ? 2 : 1, point.X, point.Y, 0) });
      Application.DoEvents();
    }

    private static Point Centre(SlideEditorControl editor, SlideItem item)
    {
      var rect = editor.GetScaledItemRect(item);
      return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
    }

    /// <summary>Clicks an item on the slide, which selects it.</summary>
    private static void Select(SlideEditorControl editor, SlideItem item)
    {
      Mouse(editor, "Down", Centre(editor, item));
      Mouse(editor, "Up", Centre(editor, item));
    }

    /// <summary>Adds a slide with the layout of the Home tab's New slide gallery.</summary>
    private static void NewSlide(EditorRun run, Type layout)
    {
      Click(run.Get<GalleryContainer>("galleryContainerDesignTemplates").SubItems.Cast<ButtonItem>().Single(b => b.Tag.GetType() == layout));
    }

    [Fact]
    public void SlideFromALayoutWithItsQuestionAnswersCorrectAnswerPointsAndTimeIsSavedAndLoadsBackEqual()
    {
      using (var run = new EditorRun())
      {
        var editor = run.Form.Editor;
        NewSlide(run, typeof(OneQuestionFourAnswersSlideFormatter));
        Assert.Equal(2, editor.SlideCount);
        Assert.Equal(1, editor.CurrentSlide);
        var slide = editor.Slide;

        // The question is typed in place (double click), the answers in the ribbon's text box.
        Select(editor, slide.Question);
        Mouse(editor, "DoubleClick", Centre(editor, slide.Question));
        editor.Controls.OfType<TextBox>().Single().Text = "Which is the largest ocean?";
        var answers = new[] { "Atlantic", "Pacific", "Indian", "Arctic" };
        for (int i = 0; i < 4; i++)
        {
          Select(editor, slide.Answer(i));
          run.Get<DevComponents.DotNetBar.Controls.TextBoxX>("textBoxTextItem").Text = answers[i];
        }
        Select(editor, slide.Answer(1));
        Click(run.Get<ButtonItem>("buttonItemContextMenuAnswerSetCorrect"));
        run.Get<IntegerInput>("integerInputPointsAtStart").Value = 40;
        run.Get<IntegerInput>("integerInputAnswerTime").Value = 15;

        string file = Path.Combine(run.Folder, "ocean.qx");
        run.Dialog = form => FileDialogs.Choose(form, file);
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));

        using (var saved = SlideStore.Load(file))
        {
          var question = saved[1];
          Assert.Equal("Which is the largest ocean?", question.Question.Text);
          Assert.Equal(answers, Enumerable.Range(0, 4).Select(i => question.Answer(i).Text));
          Assert.Equal("B", question.CorrectAnswer);
          Assert.Equal(40, question.Points);
          Assert.Equal(15, question.AnswerTime);
        }
        Assert.False(editor.Dirty);
      }
    }
  }

  /// <summary>Answers Mono's open and save file dialogs as the user does: types a file name and presses the button.</summary>
  internal static class FileDialogs
  {
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static void Choose(Form form, string file)
    {
      var dialog = form.GetType().GetField("owner", Members)?.GetValue(form) as FileDialog;
      if (dialog == null)
        return;
      ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Members).GetValue(dialog)).Text = file;
      typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Members).Invoke(dialog, new object[] { null, EventArgs.Empty });
    }
  }
}
