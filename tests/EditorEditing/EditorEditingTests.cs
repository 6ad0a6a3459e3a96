/*
 * Edits slides through MainForm in the same ways a user does. Ribbon items are clicked through
 * BaseItem's non-public PerformClick. Mouse events come from invoking Control's protected OnMouse
 * methods at points taken from the editor's scaled item rectangles. Dialogs are answered through
 * EditorRun's Dialog hook, and FileDialogs fills in and closes Mono's file dialogs by reflection.
 * Most tests end with QuickSave and then load the file back with SlideStore to check what was
 * kept; tests that start from the example work on a plain file copy in the run's folder. Each step
 * pumps the message loop, so the editor's handlers have run before the next assert.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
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
  /// <summary>The editor's slide editing features, each through MainForm's commands as the ribbon, the mouse and the dialogs run them.</summary>
  public class EditorEditingTests
  {
    /// <summary>
    /// Public and non-public instance members, used to reach protected and private members by
    /// reflection.
    /// </summary>
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    private static void Click(BaseItem item)
    {
      typeof(BaseItem).GetMethod("PerformClick", Members).Invoke(item, null);
      Application.DoEvents();
    }

    /// <summary>A mouse event on a control (Down, Move, Up, DoubleClick) with the left button.</summary>
    private static void Mouse(Control control, string what, Point point, MouseButtons button = MouseButtons.Left)
    {
      // "Down" becomes OnMouseDown, and "DoubleClick" becomes OnMouseDoubleClick with a click
      // count of 2; every other event gets a click count of 1 and a wheel delta of 0.
      typeof(Control).GetMethod(what == "DoubleClick" ? "OnMouseDoubleClick" : "OnMouse" + what, Members)
        .Invoke(control, new object[] { new MouseEventArgs(button, what == "DoubleClick" ? 2 : 1, point.X, point.Y, 0) });
      Application.DoEvents();
    }

    private static Point Centre(SlideEditorControl editor, SlideItem item)
    {
      // The scaled rectangle is in view pixels, where mouse events land. Integer halves give the
      // centre: a rectangle at 10, 20 of size 101 by 50 gives (60, 45).
      var rect = editor.GetScaledItemRect(item);
      return new Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
    }

    /// <summary>Clicks an item on the slide, which selects it.</summary>
    private static void Select(SlideEditorControl editor, SlideItem item)
    {
      // Down and Up at the same point with no move in between, so the click selects the item
      // without dragging it.
      Mouse(editor, "Down", Centre(editor, item));
      Mouse(editor, "Up", Centre(editor, item));
    }

    /// <summary>A copy of the shipped example quiz (5 slides) in the run's folder.</summary>
    private static string CopyOfExample(string folder)
    {
      string file = Path.Combine(folder, "quiz.qx");
      // File.Copy fails if quiz.qx already exists; each EditorRun has a new folder, so this holds
      // one copy per run.
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Examples", "GeneralKnowledge.qx"), file);
      return file;
    }

    /// <summary>Picks a slide as a click on its thumbnail does once the strip's selection settles.</summary>
    private static void SelectSlide(EditorRun run, int index)
    {
      run.Form.ThumbNails.SelectThumbNail(index);
      // GotoSlide is private; the thumbnail strip and the editor are both moved so they agree on
      // the current slide.
      run.Call("GotoSlide", index, true);
    }

    /// <summary>Adds a slide with the layout of the Home tab's New slide gallery.</summary>
    private static void NewSlide(EditorRun run, Type layout)
    {
      // Each gallery button carries a formatter in Tag. The layout is matched by its exact type,
      // and Single throws unless exactly one button matches.
      Click(run.Get<GalleryContainer>("galleryContainerDesignTemplates").SubItems.Cast<ButtonItem>().Single(b => b.Tag.GetType() == layout));
    }

    [Fact]
    public void SlideFromALayoutWithItsQuestionAnswersCorrectAnswerPointsAndTimeIsSavedAndLoadsBackEqual()
    {
      using (var run = new EditorRun())
      {
        var editor = run.Form.Editor;
        // The new slide is inserted after the first one and becomes current.
        NewSlide(run, typeof(OneQuestionFourAnswersSlideFormatter));
        Assert.Equal(2, editor.SlideCount);
        Assert.Equal(1, editor.CurrentSlide);
        var slide = editor.Slide;

        // The question is typed in place (double click), the answers in the ribbon's text box.
        Select(editor, slide.Question);
        // The double click opens an in-place TextBox, which is the only TextBox inside the editor.
        Mouse(editor, "DoubleClick", Centre(editor, slide.Question));
        editor.Controls.OfType<TextBox>().Single().Text = "Which is the largest ocean?";
        var answers = new[] { "Atlantic", "Pacific", "Indian", "Arctic" };
        for (int i = 0; i < 4; i++)
        {
          Select(editor, slide.Answer(i));
          // The ribbon text box writes to whichever item is selected, so each answer is selected
          // first.
          run.Get<DevComponents.DotNetBar.Controls.TextBoxX>("textBoxTextItem").Text = answers[i];
        }
        Select(editor, slide.Answer(1));
        // Answers count from A, so Answer(1) is saved as "B".
        Click(run.Get<ButtonItem>("buttonItemContextMenuAnswerSetCorrect"));
        run.Get<IntegerInput>("integerInputPointsAtStart").Value = 40;
        run.Get<IntegerInput>("integerInputAnswerTime").Value = 15;

        string file = Path.Combine(run.Folder, "ocean.qx");
        // A new quiz has no file name, so QuickSave opens a save dialog, which Dialog answers with
        // this path.
        run.Dialog = form => FileDialogs.Choose(form, file);
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));

        using (var saved = SlideStore.Load(file))
        {
          // Slide 1 is the slide added above.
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

    [Fact]
    public void QuestionTypeCountdownJudgeModeAndEndOfRoundSettingsAreSaved()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        SelectSlide(run, 1);
        Click(run.Get<ButtonItem>("buttonItemQuestionTypeLastManStanding"));
        Click(run.Get<CheckBoxItem>("checkBoxItemCountdownManual"));
        Click(run.Get<CheckBoxItem>("checkBoxItemJudgeManual"));
        Assert.False(run.Get<Command>("_commandAnswerModeEveryoneAnswers").Enabled);

        SelectSlide(run, 4);
        // The end-of-round dialog holds one ComboBox and one NumericUpDown.
        run.Dialog = form =>
        {
          form.Controls.OfType<ComboBox>().Single().SelectedItem = Slide.EndOfRoundActionEnum.DisablePercentagePlayers;
          form.Controls.OfType<NumericUpDown>().Single().Value = 30;
          form.DialogResult = DialogResult.OK;
        };
        Click(run.Get<ButtonItem>("buttonItemQuestionTypeEndOfRound"));
        // An end-of-round slide is not a real question, so its points input is disabled.
        Assert.False(run.Form.Editor.Slide.IsRealQuestion);
        Assert.False(run.Get<IntegerInput>("integerInputPointsAtStart").Enabled);
        Assert.True(run.Get<Command>("_commandEndOfRoundSettings").Enabled);

        SelectSlide(run, 3);
        run.Dialog = form =>
        {
          form.Controls.OfType<ComboBox>().Single().SelectedItem = Slide.WagerTypeEnum.Points;
          form.DialogResult = DialogResult.OK;
        };
        Click(run.Get<ButtonItem>("buttonItemQuestionTypeWager"));
        Assert.True(run.Get<Command>("_commandWagerSettings").Enabled);

        // The opened copy already has a name, so QuickSave writes to it without a dialog.
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));

        using (var saved = SlideStore.Load(run.Form.Editor.FileName))
        {
          Assert.Equal(Slide.SlideType.Wager, saved[3].Type);
          Assert.Equal(Slide.WagerTypeEnum.Points, saved[3].WagerType);
          var question = (Question)saved[1];
          Assert.Equal(Slide.SlideType.LastManStanding, question.Type);
          Assert.Equal(Question.CountdownModeEnum.Manual, question.CountdownMode);
          Assert.False(question.IsAutoJudge);
          Assert.False(question.Voting);
          Assert.Equal(Slide.SlideType.EndOfRound, saved[4].Type);
          Assert.Equal(Slide.EndOfRoundActionEnum.DisablePercentagePlayers, saved[4].EndOfRoundAction);
          Assert.Equal(30, saved[4].PercentToDisable);
          // Slide 2 was never touched and stays Normal.
          Assert.Equal(Slide.SlideType.Normal, saved[2].Type);
        }
      }
    }

    [Fact]
    public void PictureAndSoundAreAddedThePictureMovedResizedAndGivenEffectsAndAllIsSaved()
    {
      using (var run = new EditorRun())
      {
        var editor = run.Form.Editor;
        NewSlide(run, typeof(OnePictureFourAnswersSlideFormatter));
        var picture = editor.Slide.Picture(0);
        string image = Path.Combine(run.Folder, "photo.png");
        // A single colour fills the image, so any changed pixel shows that an effect ran.
        using (var bitmap = new Bitmap(160, 120))
        {
          using (var g = Graphics.FromImage(bitmap))
            g.Clear(Color.FromArgb(40, 90, 200));
          bitmap.Save(image, ImageFormat.Png);
        }
        Select(editor, picture);
        // Selecting a picture brings up the Picture Tools tab.
        Assert.True(run.Get<RibbonTabItem>("ribbonTabItemPictureTools").Visible);
        run.Dialog = form => FileDialogs.Choose(form, image);
        Click(run.Get<ButtonItem>("buttonItemPictureSelectPicture"));
        Assert.Equal(160, picture.Image.Width);

        // Dragged by its middle 40 x 20 pixels of the view, then made bigger by its bottom right handle.
        float scale = (float)editor.ViewRect.Width / editor.SourceDeviceRect.Width;
        var before = picture.Rect;
        var from = Centre(editor, picture);
        Mouse(editor, "Down", from);
        Mouse(editor, "Move", new Point(from.X + 40, from.Y + 20));
        Mouse(editor, "Up", new Point(from.X + 40, from.Y + 20));
        // The move is rounded to whole units and the size must not change.
        Assert.Equal(new Point(before.Left + (int)Math.Round(40 / scale), before.Top + (int)Math.Round(20 / scale)), picture.Rect.Location);
        Assert.Equal(before.Size, picture.Rect.Size);
        var view = editor.GetScaledItemRect(picture);
        // The bottom-right corner of the view rectangle grabs the resize handle, so this drag
        // resizes instead of moving.
        Mouse(editor, "Down", new Point(view.Right, view.Bottom));
        Mouse(editor, "Move", new Point(view.Right + 30, view.Bottom + 30));
        Mouse(editor, "Up", new Point(view.Right + 30, view.Bottom + 30));
        Assert.Equal(new Size(before.Width + (int)Math.Round(30 / scale), before.Height + (int)Math.Round(30 / scale)), picture.Rect.Size);
        Assert.True(editor.Dirty);

        Click(run.Get<ButtonItem>("buttonItemStaticEffectSepia"));
        // (80, 60) is the centre of the 160 by 120 image.
        Color sepia = ((Bitmap)picture.Image).GetPixel(80, 60);
        Assert.NotEqual(Color.FromArgb(40, 90, 200).ToArgb(), sepia.ToArgb());
        Click(run.Get<ButtonItem>("buttonItemEffectBlur"));
        Assert.Equal(Picture.EffectsType.Blur, picture.Effect);

        string wav = Path.Combine(run.Folder, "ding.wav");
        // 8000 samples at 8000 per second last one second, which is what the Duration check
        // expects.
        File.WriteAllBytes(wav, Wav(8000));
        run.Dialog = form => FileDialogs.Choose(form, wav);
        Click(run.Get<ButtonItem>("buttonItemInsertAudio"));
        // The inserted sound becomes the selected item.
        Assert.Same(editor.Slide.Sound, editor.SelectedItem);

        // A shape file is a metafile; it is drawn on the slide and in its thumbnail.
        string wmf = Path.Combine(run.Folder, "shape.wmf");
        File.WriteAllBytes(wmf, Convert.FromBase64String(
          "183GmgAAAAAAAOgD6AOgBQAAAACxUgEACQAAAygAAAABAAcAAAAAAAUAAAALAgAAAAAFAAAADALoA+gDBwAAAPwCAAD/AAAAAAAEAAAALQEAAAcAAAAbBIQDhANkAGQAAwAAAAMA"));
        run.Dialog = form => FileDialogs.Choose(form, wmf);
        Click(run.Get<ButtonItem>("buttonItemInsertShape"));
        // The inserted shape becomes the selected item, and no message is shown.
        Assert.IsType<Shape>(editor.SelectedItem);
        Assert.Empty(run.Messages);

        // The rectangle is taken after the move and resize so it can be compared with the saved
        // one.
        var rect = picture.Rect;
        string file = Path.Combine(run.Folder, "media.qx");
        run.Dialog = form => FileDialogs.Choose(form, file);
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));
        using (var saved = SlideStore.Load(file))
        {
          var savedPicture = saved[1].Picture(0);
          Assert.Equal(rect, savedPicture.Rect);
          Assert.Equal(Picture.EffectsType.Blur, savedPicture.Effect);
          // The saved image holds the sepia pixel read before Blur was chosen, so Blur is kept as
          // the Effect value rather than in the stored pixels.
          Assert.Equal(sepia.ToArgb(), ((Bitmap)savedPicture.Image).GetPixel(80, 60).ToArgb());
          Assert.Equal(File.ReadAllBytes(wav), saved[1].Sound.SoundData);
          Assert.Equal(TimeSpan.FromSeconds(1), saved[1].Sound.Duration);
        }
      }
    }

    /// <summary>A WAV file of silence: 8 kHz, 8 bit, mono.</summary>
    private static byte[] Wav(int samples)
    {
      // Builds a RIFF WAVE file with a 16-byte PCM format chunk followed by a data chunk of 128s;
      // BinaryWriter writes little endian, which WAV requires.
      using (var stream = new MemoryStream())
      using (var writer = new BinaryWriter(stream))
      {
        writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
        // The RIFF size counts everything after these 8 bytes: 4 for "WAVE", 24 for the format
        // chunk and its header, 8 for the data header, plus the samples; 8000 samples give 8036.
        writer.Write(36 + samples);
        writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
        writer.Write(16);
        // Format 1 is PCM, followed by 1 channel.
        writer.Write((short)1);
        writer.Write((short)1);
        writer.Write(8000);
        // Byte rate is the sample rate times 1 channel times 1 byte, so 8000. Block align below is
        // 1, and there are 8 bits per sample.
        writer.Write(8000);
        writer.Write((short)1);
        writer.Write((short)8);
        writer.Write(System.Text.Encoding.ASCII.GetBytes("data"));
        writer.Write(samples);
        // In unsigned 8-bit PCM, 128 is the zero level, so every sample is silence.
        writer.Write(Enumerable.Repeat((byte)128, samples).ToArray());
        // Flushed so every buffered byte reaches the stream before ToArray copies it.
        writer.Flush();
        return stream.ToArray();
      }
    }

    [Fact]
    public void CategoryIsAddedInTheCategoriesViewAndAppliedToASlide()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        var editor = run.Form.Editor;
        Click(run.Get<ButtonItem>("buttonItemViewCategories"));
        // The categories view shows the master slides, so a slide added here becomes a Category
        // named through the dialog.
        Assert.True(editor.ShowMasters);
        run.Dialog = form =>
        {
          form.Controls.OfType<TextBox>().Single().Text = "Geography";
          form.DialogResult = DialogResult.OK;
        };
        NewSlide(run, typeof(SingleQuestionSlideFormatter));
        Assert.Equal("Geography", ((Category)editor.Slide).Name);
        // That view lists only the masters, so one thumbnail shows.
        Assert.Single(run.Form.ThumbNails.GetThumbnailCache());

        Click(run.Get<ButtonItem>("buttonItemViewQuizSlides"));
        // Back in the quiz view, the five example slides show again.
        Assert.Equal(5, editor.SlideCount);
        SelectSlide(run, 1);
        var apply = run.Get<ButtonItem>("buttonItemApplyCategory");
        apply.Expanded = true;
        Click(apply.SubItems.Cast<ButtonItem>().Single(b => b.Text == "Geography"));
        apply.Expanded = false;
        Click(run.Get<ButtonItem>("buttonItemQuickSave"));

        using (var saved = SlideStore.Load(editor.FileName))
        {
          Assert.Equal("Geography", ((Category)saved.Masters.Single()).Name);
          Assert.Equal("Geography", ((Question)saved[1]).Category);
          // After loading, the question refers to the saved master object itself, not a copy.
          Assert.Same(saved.Masters.Single(), ((Question)saved[1]).SelectedCategory);
          // Slide 2 keeps an empty category.
          Assert.Equal(string.Empty, ((Question)saved[2]).Category);
        }
      }
    }

    [Fact]
    public void FindSelectsTheNextItemHoldingTheTextOrSaysNothingIsFound()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        Click(run.Get<ButtonItem>("buttonFind"));
        // Find opens a modeless FindForm, which is found among the open forms and disposed when
        // the block ends.
        using (var findForm = Application.OpenForms.OfType<IQ.Dialogs.FindForm>().Single())
        {
          Action<string> findNext = text =>
          {
            findForm.Controls.OfType<TextBox>().Single().Text = text;
            findForm.Controls.OfType<Button>().Single(b => b.Text == "Find next").PerformClick();
          };

          // Matching ignores case: "canberra" finds the answer "Canberra" on slide 1 and selects
          // it in the editor and in the thumbnails.
          findNext("canberra");
          Assert.Equal(1, run.Form.Editor.CurrentSlide);
          Assert.Equal("Canberra", ((Answer)run.Form.Editor.SelectedItem).Text);
          Assert.Equal(1, run.Form.ThumbNails.SelectedIndexes.Single());

          findNext("zebra");
          // With no match, the status label says so and the selection stays where it was.
          Assert.Equal("Nothing found.", run.Get<LabelItem>("toolStripStatusLabel").Text);
          Assert.Equal("Canberra", ((Answer)run.Form.Editor.SelectedItem).Text);
        }
      }
    }

    [Fact]
    public void StyleChosenInTheDesignGalleryGoesToTheSelectedSlide()
    {
      using (var run = new EditorRun())
      {
        var editor = run.Form.Editor;
        var styles = run.Get<GalleryContainer>("galleryContainerStyles").SubItems.OfType<ButtonItem>().ToList();
        // The gallery lists the available styles in their order, each with its name in Tag and an
        // image.
        Assert.Equal(SlidePainterFactory.AvailableStyles.Select(style => style.Name), styles.Select(button => (string)button.Tag));
        Assert.All(styles, button => Assert.NotNull(button.Image));
        string before = editor[0].StyleName;
        NewSlide(run, typeof(SingleQuestionSlideFormatter));

        // The style goes to the selected slide, the new slide at index 1, and leaves slide 0
        // unchanged.
        Click(styles.Single(button => (string)button.Tag == "Green"));

        Assert.Equal("Green", editor[1].StyleName);
        Assert.Equal(before, editor[0].StyleName);
        Assert.NotEqual("Green", before);
      }
    }

    [Fact]
    public void SlideCopiedInTheThumbnailsIsPastedAfterTheSelectedSlide()
    {
      using (var run = new EditorRun())
      {
        var editor = run.Form.Editor;
        Select(editor, editor.Slide.Question);
        run.Get<DevComponents.DotNetBar.Controls.TextBoxX>("textBoxTextItem").Text = "Copied question";
        editor.Slide.CorrectAnswer = "D";
        NewSlide(run, typeof(SingleQuestionSlideFormatter));

        SelectSlide(run, 0);
        // Copy and Paste act on whole slides when the thumbnail strip has focus; the assert
        // confirms that focus arrived.
        run.Form.ThumbNails.Focus();
        Application.DoEvents();
        Assert.True(run.Form.ThumbNails.ContainsFocus);
        Click(run.Get<ButtonItem>("buttonCopy"));
        SelectSlide(run, 1);
        run.Form.ThumbNails.Focus();
        // The copy is pasted after the selected slide 1, so it lands at index 2 and becomes
        // current.
        Click(run.Get<ButtonItem>("buttonItemPaste"));

        Assert.Equal(3, editor.SlideCount);
        Assert.Equal(2, editor.CurrentSlide);
        // The pasted slide is a new object with the same question, correct answer and four
        // answers, and it belongs to the editor's store.
        Assert.NotSame(editor[0], editor[2]);
        Assert.Equal("Copied question", editor[2].Question.Text);
        Assert.Equal("D", editor[2].CorrectAnswer);
        Assert.Equal(4, editor[2].AnswerCount);
        Assert.Same(editor.Store, editor[2].SlideStore);
        Assert.Equal(3, run.Form.ThumbNails.GetThumbnailCache().Count);
      }
    }

    [Fact]
    public void ThumbnailsReorderSlidesByDraggingAndDeleteTheSelectedOneAfterAsking()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        var editor = run.Form.Editor;
        var thumbnails = run.Form.ThumbNails;
        var slides = Enumerable.Range(0, 5).Select(i => editor[i]).ToList();
        // ThumbRect is private and gives the rectangle of thumbnail i in the strip.
        Func<int, Rectangle> thumb = i => (Rectangle)typeof(ThumbNailControl).GetMethod("ThumbRect", Members).Invoke(thumbnails, new object[] { i });

        // Dropping slide 0 near the top of thumbnail 3 puts it before slide 3, giving the order 1,
        // 2, 0, 3, 4, with the moved slide current at index 2.
        Mouse(thumbnails, "Down", new Point(thumb(0).Left + 10, thumb(0).Top + 10));
        Mouse(thumbnails, "Up", new Point(thumb(3).Left + 10, thumb(3).Top + 2));
        Assert.Equal(new[] { slides[1], slides[2], slides[0], slides[3], slides[4] }, Enumerable.Range(0, 5).Select(i => editor[i]));
        Assert.Equal(2, editor.CurrentSlide);
        Assert.True(editor.Dirty);

        run.Answer = text => DialogResult.Yes;
        // This click selects index 3, which holds slide 3. Delete asks once, Yes removes the
        // slide, and index 3 then holds slide 4, which becomes current.
        Mouse(thumbnails, "Down", new Point(thumb(3).Left + 10, thumb(3).Top + 10));
        Mouse(thumbnails, "Up", new Point(thumb(3).Left + 10, thumb(3).Top + 10));
        // OnKeyDown is protected, so Delete is raised on the strip by reflection.
        typeof(Control).GetMethod("OnKeyDown", Members).Invoke(thumbnails, new object[] { new KeyEventArgs(Keys.Delete) });
        Assert.Single(run.Messages);
        Assert.Equal(new[] { slides[1], slides[2], slides[0], slides[4] }, Enumerable.Range(0, 4).Select(i => editor[i]));
        Assert.Equal(4, thumbnails.GetThumbnailCache().Count);
        Assert.Equal(3, editor.CurrentSlide);

        Click(run.Get<ButtonItem>("buttonItemQuickSave"));
        using (var saved = SlideStore.Load(editor.FileName))
        {
          Assert.Equal(new[] { 1, 2, 0, 4 }.Select(i => slides[i].Question.Text), saved.Slides.Select(s => s.Question.Text));
        }
      }
    }

    [Fact]
    public void TableEditInTheRowOfAnAudienceResponseSlideKeepsItsCorrectAnswer()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        var slide = run.Form.Editor[1];
        string correct = slide.CorrectAnswer;
        // The editor opens in the view last chosen; the type is set in the slide view.
        Click(run.Get<ButtonItem>("buttonItemQuickViewGraphical"));
        SelectSlide(run, 1);
        Click(run.Get<ButtonItem>("buttonItemQuestionTypeAudienceResponse"));
        Click(run.Get<ButtonItem>("buttonItemQuickViewTable"));
        // Row 2 is slide 1, because row r shows slide r - 1.
        Assert.Equal("-", run.Form.Grid.Grid[2, 9].Value);

        // Editing the question cell writes straight to the slide and leaves its correct answer
        // unchanged.
        run.Form.Grid.Grid[2, 1].Value = "Which city is the capital of Australia?";
        Assert.Equal("Which city is the capital of Australia?", slide.Question.Text);
        Assert.Equal(correct, slide.CorrectAnswer);
      }
    }

    [Fact]
    public void FirstFillColourFromTheRibbonColoursTheSelectedSlideAndMarksTheQuizChanged()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        SelectSlide(run, 1);
        var picker = run.Get<ColorPickerDropDown>("colorPickerDropDownFillColor1");
        picker.SelectedColor = Color.Orange;
        // Any dialog the picker opens is closed with OK, keeping the colour set above.
        run.Dialog = form => form.DialogResult = DialogResult.OK;
        Click(picker);
        Assert.Equal(Color.Orange.ToArgb(), run.Form.Editor[1].GradientFill.Color1.ToArgb());
        Assert.True(run.Form.Editor.Dirty);
      }
    }

    [Fact]
    public void SixthSlideOfAnUnactivatedEditorIsRefusedWithItsMessageAddedOrPasted()
    {
      using (var run = new EditorRun(CopyOfExample))
      {
        // The copy already holds five slides, so a sixth is refused with this message.
        NewSlide(run, typeof(OneQuestionFourAnswersSlideFormatter));
        Assert.Equal("This editor is not activated: a quiz can hold at most 5 slides.", run.Messages.Single());

        run.Form.ThumbNails.Focus();
        Click(run.Get<ButtonItem>("buttonCopy"));
        Click(run.Get<ButtonItem>("buttonItemPaste"));
        // Pasting is refused with the same message, and the slide and thumbnail counts stay at
        // five.
        Assert.Equal(new[] { run.Messages[0], run.Messages[0] }, run.Messages);
        Assert.Equal(5, run.Form.Editor.SlideCount);
        Assert.Equal(5, run.Form.ThumbNails.GetThumbnailCache().Count);
      }
    }
  }

  /// <summary>Answers Mono's open and save file dialogs: the file is chosen and the dialog closed with OK, as its button does.</summary>
  internal static class FileDialogs
  {
    private const BindingFlags Members = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static void Choose(Form form, string file)
    {
      // Mono's dialog form keeps its FileDialog in a non-public "owner" field; a form without that
      // field is left untouched.
      var dialog = form.GetType().GetField("owner", Members)?.GetValue(form) as FileDialog;
      if (dialog == null)
        return;
      // The chosen file is set directly in the dialog's file list, then the dialog's close cleanup
      // runs before DialogResult closes the modal form with OK.
      typeof(FileDialog).GetField("fileNames", Members).SetValue(dialog, new[] { file });
      typeof(FileDialog).GetMethod("CleanupOnClose", Members).Invoke(dialog, null);
      form.DialogResult = DialogResult.OK;
    }
  }
}
