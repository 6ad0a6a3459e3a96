/*
 * Draws a ZedGraph bar chart of vote counts off screen and copies it into a texture shown on a
 * flat Brume panel in the scene. Each Reset overload takes either one count per answer or counts
 * grouped by name. It rebuilds the graph, sets the Y-axis ceiling and starts a timer that grows
 * the bars from zero to full height in steps. Each timer tick rescales the bar values and sets a
 * dirty flag. MoveScene, called each frame, redraws the texture only when that flag is set. Show
 * and Hide move the panel through ScreenHelpers.DisappearAnimate, and Dispose releases the timer,
 * panel, texture and graph control.
 */
using Brume;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Timers;
using torsaNix.Helpers;
using torsaNix.Screens;
using ZedGraph;

namespace torsaNix.Meshes
{
  class ChartMesh: IScreenComponent, IDisposable
  {
    public GraphPane Pane
    {
      get
      {
        return _zed.GraphPane;
      }      
    }

    /// <summary>
    /// Only the length of this 32-entry array is read, in CreateGraph, to wrap the color index back
    /// to zero; bar colors come from IQLib.ColorHelper.
    /// </summary>
    private Color[] _colorSchema = new Color[]{Color.FromArgb(51,102,255),
                 Color.FromArgb(102,51,255),
                 Color.FromArgb(204,51,255),
                 Color.FromArgb(255,51,204),
                 Color.FromArgb(51,204,255),
                 Color.FromArgb(0,61,245),
                 Color.FromArgb(0,46,184),
                 Color.FromArgb(255,51,102),
                 Color.FromArgb(51,255,204),
                 Color.FromArgb(184,138,0),
                 Color.FromArgb(245,184,0),
                 Color.FromArgb(255,102,51),
                 Color.FromArgb(51,255,102),
                 Color.FromArgb(102,255,51),
                 Color.FromArgb(204,255,51),
                 Color.FromArgb(255,204,51),
                 Color.FromArgb(179,89,0),
                 Color.FromArgb(179,179,0),
                 Color.FromArgb(89,179,0),
                 Color.FromArgb(0,179,0),
                 Color.FromArgb(179,0,0),
                 Color.FromArgb(240,120,0),
                 Color.FromArgb(255,150,46),
                 Color.FromArgb(0,179,89),
                 Color.FromArgb(179,0,89),
                 Color.FromArgb(46,150,255),
                 Color.FromArgb(0,120,240),
                 Color.FromArgb(0,179,179),
                 Color.FromArgb(179,0,179),
                 Color.FromArgb(89,0,179),
                 Color.FromArgb(0,0,179),
                 Color.FromArgb(0,89,179)};
    #region IScreenComponent Members
    /// <summary>
    /// Starts true so the first Show call is not skipped by its early return.
    /// </summary>
    private bool _hidden = true;

    private Brume.BrumeSquareTextured _panel;
    private Brume.BrumeTexture _texture;

    private ZedGraphControl _zed;
    private System.Timers.Timer _timer = new System.Timers.Timer();
    /// <summary>
    /// Placeholder size, replaced in the constructor by the engine's render size; it sets the
    /// texture, the graph control and the off-screen bitmap alike.
    /// </summary>
    private int _w = 1024;
    private int _h = 768;

    private torsaNix.QuizForm _engine;

    public ChartMesh(torsaNix.QuizForm engine)
    {
      _engine = engine;
      _panel = new BrumeSquareTextured(engine, Guid.NewGuid().ToString(), 10, 10);

      _w = _engine.BrumeWidth;
      _h = _engine.BrumeHeight;

      _panel.HasGlobalSize = false;
      _panel.Pos.X = 0.0f;
      _panel.Pos.Z = -0.2f;
      _panel.Pos.Y = -3.2f;
      _panel.XSize = 4.2f;
      // Keeps the panel's aspect equal to the render size: at 1024x768 the ratio is 1.333, so
      // YSize is 4.2 / 1.333 = 3.15.
      _panel.YSize = _panel.XSize / ((float)_w / (float)_h);

      _panel.RenderStates.Lighted = false;
      _panel.ForcedVisibility = true;

      _panel.RenderStates.UseOwnAmbientLight = true;
      _panel.RenderStates.AmbientLight = Color.White;
      _panel.RenderStates.AlphaBlending = BrumeRenderParams.BrumeSrcAlpha | BrumeRenderParams.BrumeInverseSrcAlpha;

      // The texture matches the render size so the chart bitmap is copied pixel for pixel without
      // scaling.
      _texture = new BrumeTexture(_engine, ObjectName.Unique("chart"), _w, _h, 1, BrumeTextureParams.BrumeARGB4444);
      _panel.RenderStates.Texture[0] = _texture;

      engine.InitObject(_panel);


      // With a 60 ms interval and a 0.05 step per tick, bars reach full height after 20 ticks,
      // about 1.2 s; Elapsed is raised on a thread-pool thread, not the frame loop.
      _timer.Interval = 60;
      _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);

    }

    private void RotateX(float angle, BrumeObject o)
    {
      BrumeMatrix rotation = BrumeMatrix.Identity;
      rotation *= BrumeMatrix.RotationX(BrumeAngle.ToRadian(angle));
      BrumeMatrix orgMatrix = o.GetLocalMatrix();
      rotation = orgMatrix * rotation;
      rotation.M41 = orgMatrix.M41;
      rotation.M42 = orgMatrix.M42;
      rotation.M43 = orgMatrix.M43;
      o.SetLocalMatrix(rotation);
    }

    /// <summary>
    /// Fields are set before CreateGroupGraph because it reads _groupValues to build the bars;
    /// clearing _values makes UpdateValues take the grouped branch.
    /// </summary>
    public void Reset(Dictionary<string, Dictionary<string, int>> values, string correctAnswer)
    {
      _groupValues = values;
      _values = null;
      CreateGroupGraph(correctAnswer);

      int max = 0;
      foreach(var dict in values.Values)
      {
        foreach(var v in dict.Values)
        {
          max = Math.Max(max, v);
        }
      }
      // The ceiling is the largest count but at least 4. AxisChange then picks a major step, and
      // one extra step is added for headroom: a maximum of 7 with a step of 2 ends at 9.
      Pane.YAxis.Scale.Max = Math.Max(max, 4);
      _zed.AxisChange();
      Pane.YAxis.Scale.Max = Pane.YAxis.Scale.Max + Pane.YAxis.Scale.MajorStep;

      // Sets every bar to zero height so the timer animation starts from nothing.
      UpdateValues(0);

      _percent = 0f;
      _timer.Start();
    }

    /// <summary>
    /// Same flow as the grouped overload, but with one bar per key; CreateGraph reads _values, so
    /// it is assigned first.
    /// </summary>
    public void Reset(Dictionary<string, int> values, string correctAnswer)
    {
      _values = values;
      _groupValues = null;
      CreateGraph(correctAnswer);

      int max = 0;
      foreach(int v in values.Values) max = Math.Max(max, v);
      Pane.YAxis.Scale.Max = Math.Max(max, 4);
      _zed.AxisChange();
      Pane.YAxis.Scale.Max = Pane.YAxis.Scale.Max + Pane.YAxis.Scale.MajorStep;

      UpdateValues(0);

      _percent = 0f;
      _timer.Start();
    }

    /// <summary>
    /// Scales each stored count by percent and writes it into the matching bar point; a count of 10
    /// at 0.35 gives a height of 3.5.
    /// </summary>
    private void UpdateValues(float percent)
    {
      if (_values != null)
      {
        // Each single bar holds one point, found through the key used when it was created.
        foreach (KeyValuePair<string, int> p in _values)
        {
          ((BarItem)_bars[p.Key]).Points[0].Y = p.Value * percent;
        }
      }
      else if (_groupValues != null)
      {
        foreach(KeyValuePair<string, Dictionary<string, int>> grp in _groupValues)
        {
          string grpName = grp.Key;
          int ct = 0;
          // Points are matched by enumeration position, which lines up because CreateGroupGraph
          // filled each bar's data from the same inner dictionary in the same order.
          foreach(KeyValuePair<string, int> kvp in grp.Value)
          {
            ((BarItem)_bars[grpName]).Points[ct].Y = kvp.Value * percent;
            ct++;
          }
        }
      }

      // Drawing is deferred to MoveScene; this only marks the texture as stale.
      _dirty = true;
    }

    private bool _dirty = false;

    private float _percent = 0f;

    void _timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // The percentage is clamped at exactly 1 and the timer stops, so the last update shows the
      // true counts.
      _percent += 0.05f;
      if (_percent >= 1f)
      {
        _percent = 1f;
        _timer.Stop();
      }
      UpdateValues(_percent);
    }

    /// <summary>
    /// Renders the control into a bitmap and copies it onto the texture surface; ReleaseGraphics
    /// has to follow GetGraphics before the texture is used again.
    /// </summary>
    public void Update()
    {
      if (_zed != null)
      {
        using (System.Drawing.Graphics g = _texture.GetGraphics())
        {
          // Value labels with no decimals are added only once the bars are at full height, so they
          // show the final counts.
          if (_percent >= 1f) ZedGraph.BarItem.CreateBarLabels(this.Pane, false, "F0");
          using (Bitmap b = new Bitmap(_w, _h))
          {
            _zed.IsAntiAlias = true;
            _zed.AxisChange();
            _zed.DrawToBitmap(b, new System.Drawing.Rectangle(0, 0, _w, _h));
            g.DrawImageUnscaled(b, 0, 0);

            _texture.ReleaseGraphics();
          }
        }
      }
    }


    public string[] Answers {get;set;}

    /// <summary>
    /// Answers must be set beforehand. Each answer is placed at startPos plus i times Offset as a
    /// pane fraction, so with 0.04 and 0.12 the third answer sits at 0.28. The correct answer is
    /// matched on the raw text before line breaks become spaces.
    /// </summary>
    public void CreateAnswers(GraphPane pane, double startPos, double Offset, string correctAnswer)
    {
      double curPos = startPos;
      for (int i = 0; i < Answers.Length; i++)
      {
        string txt = Answers[i];
        bool isCorrect = (txt == correctAnswer);
        txt = txt.Replace("\r\n", " ");
        txt = txt.Replace("\n", " ");
        txt = txt.Replace("\r", " ");
        CreateAnswer(pane, txt, curPos, 1, isCorrect);
        curPos += Offset;
      }
    }

    /// <summary>
    /// Text over 50 characters is cut to 50 plus "...", then drawn rotated 90 degrees, anchored
    /// bottom-left at the given pane-fraction point.
    /// </summary>
    public void CreateAnswer(GraphPane pane, string txt, double x, double y, bool isCorrectAnswer)
    {
      if (txt.Length > 50)
      {
        txt = txt.Substring(0, 50) + "...";
      }
      TextObj answer = new TextObj(txt, x, y);

      answer.Location.CoordinateFrame = CoordType.PaneFraction;
      answer.Location.AlignH = AlignH.Left;
      answer.Location.AlignV = AlignV.Bottom;

      answer.FontSpec.Angle = 90;
      
      // if using other than on show results end of question actions- or doing an override of this- then show the correct answer in green.
      if (iQSettings.Settings.OverrideEndofQuestionActions == false || (iQSettings.Settings.OverrideEndofQuestionActions == true && iQSettings.Settings.EndOfQuestionHasShowAnswer == false))
      {
        if (isCorrectAnswer)
        {
          answer.FontSpec.FontColor = Color.Green;
          answer.FontSpec.IsBold = true;
        }
      }
      pane.GraphObjList.Add(answer);
    }

    /// <summary>
    /// Builds a new control and pane with one BarItem per group, holding one value per inner entry.
    /// A group gets the IQLib button color at its index, or WhiteSmoke once that scheme runs out.
    /// </summary>
    public void CreateGroupGraph(string correctAnswer)
    {
      _zed = new ZedGraphControl();
      _zed.Width = _w;
      _zed.Height = _h;

      GraphPane myPane = this.Pane;

      // Set the Titles
      myPane.Border.Width = 2;
      myPane.Border.Color = Color.Peru;
      myPane.Fill = new ZedGraph.Fill(Color.Gold,
          Color.Wheat, 90f);

      myPane.Chart.Fill = new ZedGraph.Fill(Color.White,
          Color.SteelBlue);

      myPane.Legend.IsVisible = true;
      myPane.Title.Text = Title;
      myPane.Title.FontSpec.FontColor = Color.Black;
      myPane.Title.FontSpec.IsBold = true;
      myPane.XAxis.Title.Text = IQLib.Resources.Answer;
      myPane.YAxis.Title.Text = IQLib.Resources.NumberOfVotes;
      myPane.YAxis.Scale.Max = 1;

      // Draw the Bar Chart

      myPane.BarSettings.MinClusterGap = 2.25F;

      myPane.YAxis.Scale.Format = "F0";


      // Fixed text-axis labels by position, so the k-th entry of every group falls under the k-th
      // label.
      string[] labels = new string[] { "A", "B", "C", "D", "E", "F", "G", "-" };

      _bars = new Dictionary<string, BarItem>();
      int i  = 0;
      foreach (KeyValuePair<string, Dictionary<string, int>> grp in _groupValues)
      {
        string grpName = grp.Key;
        Dictionary<string, int> sub = grp.Value;
        double[] data = new double[sub.Count];
        int ct = 0;
        foreach (KeyValuePair<string, int> p in sub)
        {
          data[ct] = p.Value;
          ct++;
        }

        Color c;
        if (i < IQLib.ColorHelper.GetQxButtonColorScheme().Length)
        {
          c = IQLib.ColorHelper.GetQxButtonColorScheme()[i];
        }
        else
        {
          c = Color.WhiteSmoke;
        }
        // X values are null, so positions come from the text axis rather than from the data.
        var bar = myPane.AddBar(grpName,
          (double[])null,
          data,
          c);
        bar.Bar.Fill = new ZedGraph.Fill(c,
          IQLib.ColorHelper.Lighter(c, 30f),
          c);
        _bars[grpName] = bar;
        i++;
      }

      CreateAnswers(myPane, 0.026, 0.125, correctAnswer);

      myPane.XAxis.MajorTic.IsBetweenLabels = true;
      myPane.XAxis.Scale.TextLabels = labels;
      myPane.XAxis.Type = AxisType.Text;
      _zed.AxisChange();
    }


    /// <summary>
    /// Builds a new control and pane with one bar per answer key, each a single point at
    /// consecutive X positions, and a legend entry showing the key's share of all votes.
    /// </summary>
    public void CreateGraph(string correctAnswer)
    {
      _zed = new ZedGraphControl();
      _zed.Width = _w;
      _zed.Height = _h;

      GraphPane myPane = this.Pane;

      // Set the Titles
      myPane.Border.Width = 2;
      myPane.Border.Color = Color.Peru;
      myPane.Fill = new ZedGraph.Fill(Color.Gold,
          Color.Wheat, 90f);

      myPane.Chart.Fill = new ZedGraph.Fill(Color.White,
          Color.SteelBlue);

      myPane.Legend.IsVisible = true;
      myPane.Title.Text = Title;
      myPane.Title.FontSpec.StringAlignment = System.Drawing.StringAlignment.Near;
      myPane.Title.FontSpec.FontColor = Color.Black;
      myPane.Title.FontSpec.IsBold = true;

      // Determine size of font for question text.
      using (System.Drawing.Graphics g = _zed.CreateGraphics())
      {
        System.Drawing.SizeF s = myPane.Title.FontSpec.BoundingBox(g, myPane.Title.Text, 1);
        // Shrinks the title by 10% per pass until it fits within 58% of the render width or the
        // size reaches 5. At 1024 wide the limit is 593.92 px, and a 20-point title steps to 18,
        // then 16.2, and so on.
        while(s.Width > _w * 0.58 && myPane.Title.FontSpec.Size > 5)
        {
          myPane.Title.FontSpec.Size = myPane.Title.FontSpec.Size * 0.9f;
          s = myPane.Title.FontSpec.BoundingBox(g, myPane.Title.Text, 1);
        }
      }

      myPane.XAxis.Title.Text = "";
      myPane.YAxis.Title.Text = "";
      myPane.YAxis.Scale.Max = 1;

      // Draw the Bar Chart

      myPane.BarSettings.MinBarGap = 0.5f;

      myPane.YAxis.Scale.Format = "F0";


      string[] labels = new string[] { IQLib.Resources.Answer };
      PointPairList list;
      _bars = new Dictionary<string, BarItem>();
      BarItem bar;
      int ik = 0;
      int pos = 0;
      int allValues = 0;
      foreach (KeyValuePair<string, int> p in _values)
      {
        allValues += p.Value;
      }
      Color col;
      string thislabel;
      foreach (KeyValuePair<string, int> p in _values)
      {
        if (ik < IQLib.ColorHelper.GetQxButtonColorScheme().Length)
        {
          col = IQLib.ColorHelper.GetQxButtonColorScheme()[ik];
        }
        else
        {
          col = Color.WhiteSmoke;
        }
        // Three of 12 votes gives "A 25%"; a zero total shows 0% instead of dividing by zero.
        thislabel = string.Format("{0} {1}%", p.Key, allValues == 0 ? 0 : Math.Round((float)p.Value / (float)allValues * 100f, 0));
        list = new PointPairList();
        list.Add(pos, p.Value);
        bar = myPane.AddBar(
          thislabel,
          list,
          col);
        bar.Bar.Fill = new ZedGraph.Fill(
          col,
          IQLib.ColorHelper.Lighter(col, 30f),
          col);
        _bars[p.Key] = bar;
        ik++;
        pos++;
        // Wraps the index after 32 bars, so colors are looked up again from the start of the IQLib
        // scheme.
        if (ik == _colorSchema.Length)
        {
          ik = 0;
        }
      }

      myPane.Legend.IsHStack = true;
      myPane.XAxis.MajorTic.IsBetweenLabels = true;
      myPane.XAxis.Scale.TextLabels = labels;
      myPane.XAxis.Type = AxisType.Text;

      // Key labels above the chart are drawn only when there are exactly six bars.
      CreateLabels();
      CreateAnswers(myPane, 0.04, 0.12, correctAnswer);
     

      _zed.AxisChange();
    }

    private void CreateGroupLabels()
    {
      if (_groupValues == null) return;

      int step = _bars.Count / 6;
      if (_bars.Count % 6 != 0) return;

      int ct = 0;
      foreach (KeyValuePair<string, BarItem> p in _bars)
      {
        if (ct % step != 0)
        {
          ct++;
          continue;
        }

        string txt = p.Key;
        if (_groupValues != null)
        {
          txt = txt.Substring(0, 1);
        }

        PointPair pp = ((BarItem)p.Value).Points[0];

        TextObj point = new TextObj(txt, (0.125 + (ct / step) * 0.15), 1.05,
          CoordType.PaneFraction, AlignH.Center, AlignV.Bottom);
        point.ZOrder = ZOrder.A_InFront;
        point.FontSpec.Border.IsVisible = false;
        point.FontSpec.Fill.IsVisible = false;
        point.FontSpec.IsBold = true;
        point.FontSpec.Size = 17f;
        point.FontSpec.FontColor = Color.Black;
        Pane.GraphObjList.Add(point);

        ct++;
      }
    }
    private void CreateLabels()
    {

      // The six keys are spaced across the top at pane fractions 0.1, 0.26, 0.42, 0.58, 0.74 and
      // 0.9, just above the pane at Y 1.05.
      if (_bars.Count == 6)
      {
        int ct = 0;
        foreach (KeyValuePair<string, BarItem> p in _bars)
        {
          PointPair pp = ((BarItem)p.Value).Points[0];

          TextObj point = new TextObj(p.Key, 0.1 + ct * 0.16, 1.05,
            CoordType.PaneFraction, AlignH.Center, AlignV.Bottom);
          point.ZOrder = ZOrder.A_InFront;
          point.FontSpec.Border.IsVisible = false;
          point.FontSpec.Fill.IsVisible = false;
          point.FontSpec.IsBold = true;
          point.FontSpec.Size = 17f;
          point.FontSpec.FontColor = Color.Black;
          Pane.GraphObjList.Add(point);

          ct++;
        }
      }
    }

    #endregion

    #region IScreenComponent Members


    public bool Visible
    {
      get
      {
        return !_hidden;
      }
    }

    /// <summary>
    /// The flag is cleared before drawing, so a timer tick that lands during Update sets it again
    /// and causes one more redraw. Errors are logged instead of thrown, so the frame loop keeps
    /// running.
    /// </summary>
    public void MoveScene(float fElapsedTime)
    {
      if (_dirty)
      {
        _dirty = false;
        try
        {
          this.Update();
        }
        catch (Exception ex)
        {
          BrumeLog.error(this, ex.ToString());
        }
      }
    }

    public void RenderScene()
    {
    }

    /// <summary>
    /// Keyed by answer key or by group name; replaced on every CreateGraph or CreateGroupGraph.
    /// </summary>
    private Dictionary<string, BarItem> _bars;
    
    /// <summary>
    /// After either Reset, exactly one of these two is non-null, which selects the branch in
    /// UpdateValues.
    /// </summary>
    private Dictionary<string, int> _values;
    private Dictionary<string, Dictionary<string, int>> _groupValues;

    public string Title { get; set; }
    /// <summary>
    /// The timer is stopped even when the chart is already hidden. The panel is then placed at Y 0
    /// and animated by -3.2, back to its starting height.
    /// </summary>
    public void Hide()
    {
      _timer.Stop();
      if (_hidden) return;
      _panel.Pos.Y = 0.0f;
      torsaNix.Helpers.ScreenHelpers.DisappearAnimate(_panel, 0f, -3.2f, 0.5);
      _hidden = true;
    }

    /// <summary>
    /// Starts from the hidden height of -3.2 and animates by +3.2 to Y 0; a second call while
    /// visible does nothing.
    /// </summary>
    public void Show()
    {
      if (!_hidden)
        return;

      _panel.Pos.Y = -3.2f;
      ScreenHelpers.DisappearAnimate(_panel, 0f, 3.2f, 0.5);
      _hidden = false;
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// The timer is stopped first so no tick touches the bars during teardown. The texture is
    /// removed from the engine's registry by name before it is disposed.
    /// </summary>
    public void Dispose()
    {
      _timer.Stop();
      _engine.DestroyObject(_panel);
      _engine.Textures.Remove(_texture.Name);
      _texture.Dispose();
      if (_zed != null) _zed.Dispose();
    }

    #endregion
  }
}
