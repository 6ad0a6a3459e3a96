/*
 * Lays out a quiz on A4 PDF pages in two optional passes. The first places slide pictures in a
 * grid chosen by the page option, optionally with a question's notes beside or below each. The
 * second writes the questions, answers and correct answers as wrapped text lines, paged by a fixed
 * line count. Export drives both passes and saves the document once at the end; Grid gives the
 * cells, DrawSlide renders each slide through a bitmap, and Wrap and Lines turn text into placed
 * lines. Progress steps once per slide in the picture pass only and is ended even when a step
 * throws.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace IQLib.PdfExport
{
  /// <summary>
  /// Writes the slides of a quiz to an A4 PDF: pictures of the slides in one of the page layouts,
  /// and/or the questions and answers as text.
  /// </summary>
  public static class PdfExporter
  {
    /// <summary>
    /// A4 in PDF points at 72 per inch; the margin is half an inch.
    /// </summary>
    private const float PageWidth = 595;
    private const float PageHeight = 842;
    private const float Margin = 36;
    private const float TextSize = 10;

    public static void Export(SlideStore store, string file, bool includeSlides, bool includeText, bool showCorrectAnswers, PageOption pageOption, IProgressNotify progress)
    {
      var document = new PdfDocument();
      var slides = store.Slides;
      progress.OnBegin("Export PDF", slides.Count);
      try
      {
        if (includeSlides)
        {
          int columns, rows;
          bool notes = pageOption == PageOption.OneSlidePerPageWithNotes || pageOption == PageOption.FourSlidesPerPageWithNotes;
          Grid(pageOption, out columns, out rows);
          // With FourSlidesPerPage the cells are (595 - 72) / 2 = 261.5 points wide and (842 - 72)
          // / 2 = 385 high.
          float cellWidth = (PageWidth - 2 * Margin) / columns;
          float cellHeight = (PageHeight - 2 * Margin) / rows;
          PdfPage page = null;
          for (int i = 0; i < slides.Count; i++)
          {
            // Slides fill each page row by row, and place 0 starts a new page; with four a page,
            // slide index 5 gets place 1, the top right cell of the second page.
            int place = i % (columns * rows);
            if (place == 0)
            {
              page = document.AddPage(PageWidth, PageHeight);
            }
            var cell = new RectangleF(Margin + (place % columns) * cellWidth, Margin + (place / columns) * cellHeight, cellWidth, cellHeight);
            // Leaves a 6-point gap on every side, so neighbouring slides end up 12 points apart.
            cell.Inflate(-6, -6);
            RectangleF slideArea = cell;
            RectangleF notesArea = RectangleF.Empty;
            // One row with notes happens only for OneSlidePerPageWithNotes, which puts the notes
            // under a slide area of 55% height; the one-column FourSlidesPerPageWithNotes puts
            // them right of a half-width slide.
            if (notes && rows == 1)
            {
              slideArea.Height = cell.Height * 0.55f;
              notesArea = RectangleF.FromLTRB(cell.Left, slideArea.Bottom + 12, cell.Right, cell.Bottom);
            }
            else if (notes)
            {
              slideArea.Width = cell.Width * 0.5f;
              notesArea = RectangleF.FromLTRB(slideArea.Right + 12, cell.Top, cell.Right, cell.Bottom);
            }
            DrawSlide(page, slides[i], slideArea, showCorrectAnswers);
            var question = slides[i] as Question;
            if (notes && question != null && !string.IsNullOrEmpty(question.Notes))
            {
              Lines(page, notesArea, Wrap(question.Notes, notesArea.Width));
            }
            progress.OnStep();
          }
        }
        if (includeText)
        {
          var lines = new List<string>();
          for (int i = 0; i < slides.Count; i++)
          {
            var slide = slides[i];
            lines.AddRange(Wrap((i + 1) + ". " + (slide.Question == null ? string.Empty : slide.Question.Text), PageWidth - 2 * Margin));
            for (int a = 0; a < slide.AnswerCount; a++)
            {
              if (!slide.isEmptyAnswer(a))
              {
                lines.AddRange(Wrap(slide.Answer(a).IndexAlpha + ". " + slide.Answer(a).Text, PageWidth - 2 * Margin));
              }
            }
            if (showCorrectAnswers && slide.CorrectAnswer.Length > 0)
            {
              lines.Add("Correct answer: " + slide.CorrectAnswer);
            }
            lines.Add(string.Empty);
          }
          // 770 / 15 gives 51 lines a page, matching the 1.5 line spacing that Lines uses.
          int perPage = (int)((PageHeight - 2 * Margin) / (TextSize * 1.5f));
          for (int start = 0; start < lines.Count; start += perPage)
          {
            Lines(document.AddPage(PageWidth, PageHeight), new RectangleF(Margin, Margin, PageWidth - 2 * Margin, PageHeight - 2 * Margin), lines.Skip(start).Take(perPage));
          }
        }
        document.Save(file);
      }
      finally
      {
        progress.OnEnd();
      }
    }

    private static void Grid(PageOption pageOption, out int columns, out int rows)
    {
      switch (pageOption)
      {
        case PageOption.TwoSlidesPerPage: columns = 1; rows = 2; break;
        case PageOption.FourSlidesPerPage: columns = 2; rows = 2; break;
        case PageOption.EightSlidesPerPage: columns = 2; rows = 4; break;
        case PageOption.FourSlidesPerPageWithNotes: columns = 1; rows = 4; break;
        // Covers OneSlidePerPage and OneSlidePerPageWithNotes, and any other option, as a single
        // cell.
        default: columns = 1; rows = 1; break;
      }
    }

    /// <summary>The slide as it looks in the show, fitted into the area at about 200 dots per inch.</summary>
    private static void DrawSlide(PdfPage page, Slide slide, RectangleF area, bool showCorrect)
    {
      var rect = slide.Rect;
      // One scale for both sides keeps the slide's proportions; the picture sits in the top left
      // of the area.
      float fit = Math.Min(area.Width / rect.Width, area.Height / rect.Height);
      var target = new RectangleF(area.Left, area.Top, rect.Width * fit, rect.Height * fit);
      // About three bitmap pixels per point, but never more than the design size: a 1024 x 768
      // slide in an eight-per-page cell gets fit 0.235 and a 722 x 541 bitmap.
      float pixels = Math.Min(1f, fit * 3);
      using (var bitmap = new Bitmap(Math.Max(1, (int)(rect.Width * pixels)), Math.Max(1, (int)(rect.Height * pixels))))
      {
        using (var g = Graphics.FromImage(bitmap))
        {
          g.Clear(Color.White);
          g.ScaleTransform(pixels, pixels);
          slide.Draw(g, false, showCorrect, i => true);
        }
        page.Image(bitmap, target);
      }
    }

    private static void Lines(PdfPage page, RectangleF area, IEnumerable<string> lines)
    {
      // The first line sits one text size below the top; lines that would start past the bottom
      // are dropped.
      float y = area.Top + TextSize;
      foreach (var line in lines)
      {
        if (y > area.Bottom)
        {
          break;
        }
        page.Text(area.Left, y, TextSize, line);
        y += TextSize * 1.5f;
      }
    }

    /// <summary>Breaks a text into lines that fit the width (Helvetica averages half its size a letter).</summary>
    private static IEnumerable<string> Wrap(string text, float width)
    {
      // At least 10 letters a line; the 523-point text width of a page allows 104.
      int letters = Math.Max(10, (int)(width / (TextSize * 0.5f)));
      foreach (var paragraph in (text ?? string.Empty).Replace("\r", "").Split('\n'))
      {
        string line = string.Empty;
        foreach (var word in paragraph.Split(' '))
        {
          // A word longer than the line limit stays whole, on a line of its own.
          if (line.Length > 0 && line.Length + 1 + word.Length > letters)
          {
            yield return line;
            line = string.Empty;
          }
          line = line.Length == 0 ? word : line + " " + word;
        }
        // An empty paragraph still yields an empty line, so blank lines in the text are kept.
        yield return line;
      }
    }
  }
}
