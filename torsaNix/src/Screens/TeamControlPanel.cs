using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Brume;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Text.RegularExpressions;
using IQLib;
using torsaNix.Helpers;

using System.Linq;
using torsaNix.Properties;
using Resources = torsaNix.Properties.Resources;

namespace torsaNix.Screens
{
	/// <summary>
	/// Operator panel drawn into a texture on a full-screen HUD square. Edits change only the
	/// TeamItemData copies in _teamData. Commit writes them to TeamTracker. Close passes true from
	/// the OK button and false from the cancel button.
	/// </summary>
	public class TeamControlPanel : System.IDisposable, IScreenComponent
	{
		#region Public constants/types

		// Sizing/Layout Constants
		private const int c_spacer_w = 5;
		private const int c_highlight_margin_h = 2;
		private const int c_highlight_margin_v = 2;

		// Public Events
		public delegate void DirtyEventHandler(object sender);
		public delegate void CloseEventHandler(object sender, bool commit);

		#endregion

		#region Public Events

		public event DirtyEventHandler Dirty;
		public event CloseEventHandler Close;

		#endregion

		#region Public Properties

		public int Width { get; set; }
		public int Height { get; set; }

		public bool UseTestData { get; set; }
		public bool UseDemographicGroupsTestData { get; set; }

		public ListTypeEnum ListType { get; set; }

		public System.Drawing.Font Font { get; set; }
		public System.Drawing.Font HeaderFont { get; set; }
		public System.Drawing.Color Color { get; set; }

		public System.Drawing.Color ItemFontColor { get; set; }

		public Font ScoreFontSmall { get; set; }
		public Font ScoreFont { get; set; }
		public Color ScoreFontColor { get; set; }
		public Color TimeFontColor { get; set; }
		public Font ScoreFontIncrement { get; set; }

		public Font TimeFont { get; set; }


		// Convenience, calculated properties
		public System.Drawing.Rectangle Box
		{
			get
			{
				return new System.Drawing.Rectangle(0, 0, Width, Height);
			}
		}

		public System.Drawing.Color FillColor1 { get; set; }
		public System.Drawing.Color FillColor2 { get; set; }

		public System.Drawing.Color HighlightItemColor { get; set; }
		public System.Drawing.Color ItemColor { get; set; }
		public System.Drawing.Color ItemColorDisabled { get; set; }

		public System.Drawing.Color HeaderColor { get; set; }
		public System.Drawing.Color HeaderFontColor { get; set; }

		public int SelectedIndex { get; set; }

		public bool Busy { get; set; }

		public int CurrentRound { get; set; }



		public TeamItemData SelectedTeam
		{
			get
			{
				int index = SelectedIndex;
				if (index >= 0)
				{
					// A negative index throws ArgumentException. An index past the end throws from
					// the list itself.
					return _teamData[index];
				}
				else
				{
					throw new ArgumentException();
				}
			}
		}

		public byte Transparancy { get; set; }
		#endregion

		#region Private Fields

		// Sizing/Layout Constants
		private int margin_w;
		private int index_w;
		private int teamname_w;
		private int teamanswer_w;
		private int teamtime_w;
		private int teamscore_w;
		private int _toolbar_h = 64;

		// Line heights/spacing (changed per list type)
		private static int c_line_h = 64;
		private static int c_header_line_h = 55;
		private static int c_spacer_h = 6;

		// paging/scrolling/fit...
		private int _scrollfit;
		private int _scrolloffset;
		private List<TeamItemData> _teamData;

		// Utility stuff
		private StringFormat _centerFormat = new StringFormat();
		private StringFormat _rightFormat = new StringFormat();

		// 3D Elements
		private BrumeSquareTextured _panel;
		private BrumeTexture _texture;

		// brume stuff
		private QuizForm _engine;

		// fades in / out
		private TransparancyController _alphaController;

		// rendering 
		private Image _background;
		private Image _pauseImage;

		private BitmapToolbarData _closeTool;
		private BitmapToolbarData _okTool;
		private BitmapToolbarData _scrollTool;
		private BitmapToolbarData _downTool;
		private BitmapToolbarData _upTool;
		private BitmapToolbarData _resetTool;
		private BitmapToolbar _toolbar = new BitmapToolbar();
		private Timer _autoscrollTimer;
		private bool _bAutoScrollPaused;

		// structure for dirty rect
		private bool _dirty = true;
		private Point _mouse = new Point();
		private bool _mouseHooked = false;

		#endregion

		#region Private Methods

		#region Constructor / Dispose
		public TeamControlPanel(QuizForm engine)
		{
			_engine = engine;
			// Set Width and Height based on Screen Resolution
			float boxRatio = (float) _engine.BrumeHeight / (float) _engine.BrumeWidth;
			// Picks the panel size from the render area's height/width ratio. 0.75 (4:3) gives
			// 1024x768, 0.625 (16:10) gives 1280x800, and 0.5625 (16:9) gives 1365x768. A ratio
			// below 0.55 also gives 1365x768.
			if (boxRatio >= 0.74f)
			{
				Width = 1024;
				Height = 768;
			}
			else if (boxRatio >= 0.62f)
			{
				Width = 1280;
				Height = 800;
			}
			else
			{
				Width = 1365;
				Height = 768;
			}
			UseTestData = false;
			this.Transparancy = 255;

			#region Fonts
			Font = FontHelper.CreateArial(36);
			HeaderFont  = FontHelper.CreateArialBold(36);
			ScoreFontIncrement = FontHelper.CreateDigital(25);
			ScoreFontSmall = FontHelper.CreateDigital(30);
			ScoreFont = FontHelper.CreateDigital(50);
			TimeFont = FontHelper.CreateDigital(45);
			#endregion

			// Initialize Properties
			CurrentRound = 1;
			SelectedIndex = 0;
			FillColor1 = SkinManager.Instance.ScoreControlScreenSkin.FillColor1;
			FillColor2 = SkinManager.Instance.ScoreControlScreenSkin.FillColor2;

			ItemFontColor = SkinManager.Instance.ScoreControlScreenSkin.ItemFontColor;

			ItemColor = SkinManager.Instance.ScoreControlScreenSkin.ItemColor;
			ItemColorDisabled = SkinManager.Instance.ScoreControlScreenSkin.ItemColorDisabled;
			HighlightItemColor = SkinManager.Instance.ScoreControlScreenSkin.HighlightItemColor;
			HeaderColor = SkinManager.Instance.ScoreControlScreenSkin.HeaderColor;
			HeaderFontColor = SkinManager.Instance.ScoreControlScreenSkin.HeaderFontColor;

			ScoreFontColor = SkinManager.Instance.ScoreControlScreenSkin.ScoreFontColor;
			TimeFontColor = SkinManager.Instance.ScoreControlScreenSkin.TimeFontColor;

			// load internal bitmaps
			_pauseImage = torsaNix.Properties.Resources.pause;

			// Configure the toolbar
			_toolbar.FillColor1 = SkinManager.Instance.ScoreControlScreenSkin.ToolbarFillColor1;
			_toolbar.FillColor2 = SkinManager.Instance.ScoreControlScreenSkin.ToolbarFillColor2;
			// Must be read before the toolbar buttons are built, because ToolbarImage sizes its
			// fallback image from _toolbar_h.
			_toolbar_h = SkinManager.Instance.ScoreControlScreenSkin.ToolbarHeight;

			// background color/image
			if (!SkinManager.IsDefault(SkinManager.Instance.ScoreControlScreenSkin.BackgroundImage))
			{
				try
				{
					string bg = SkinManager.FindResource(SkinManager.Instance.ScoreControlScreenSkin.BackgroundImage);
					_background = Image.FromFile(bg);
				}
				catch (Exception e)
				{
					BrumeLog.error(this, e.ToString());
					_background = IQLib.Resources.linkgone;
				}
			}

			// non-user editable things
			Busy = false;

			// configure the default list type
			ListType = ListTypeEnum.TeamsTotalScoresResponsePoints;


			// Utility helpers
			_centerFormat.LineAlignment = StringAlignment.Center;
			_centerFormat.Alignment = StringAlignment.Center;
			_rightFormat.LineAlignment = StringAlignment.Center;
			_rightFormat.Alignment = StringAlignment.Far;


			#region Toolbar Buttons
			// build the toolbar
			// pause button
			var pauseTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonPause, torsaNix.Properties.Resources.pause));
			pauseTool.Click += pauseTool_Click;

			var runTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonPlay, torsaNix.Properties.Resources.run));
			runTool.Click += runTool_Click;

			// spacer
			_toolbar.AddSpacer(20);

			// down button
			_downTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonMinus, torsaNix.Properties.Resources.minus));
			_downTool.Click += downTool_Click;

			// up button
			_upTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonPlus, torsaNix.Properties.Resources.plus));
			_upTool.Click += upTool_Click;

			// reset/zero button
			_resetTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonReset, torsaNix.Properties.Resources.reset));
			_resetTool.Click += resetTool_Click;

			// cancel button
			_closeTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonCancel, torsaNix.Properties.Resources.close),
				BitmapToolbarData.ToolAlign.AlignRight);
			_closeTool.Click += closeTool_Click;

			// finish button
			_okTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonOk, torsaNix.Properties.Resources.ok),
				BitmapToolbarData.ToolAlign.AlignRight);
			_okTool.Click += okTool_Click;

			// spacer
			_toolbar.AddSpacer(20);

			// scroll pause/play button
			_scrollTool = _toolbar.AddTool(ToolbarImage(SkinManager.Instance.ScoreControlScreenSkin.ButtonScroll, torsaNix.Properties.Resources.scroll),
				BitmapToolbarData.ToolAlign.AlignRight);
			_scrollTool.Click += scrollTool_Click;
			#endregion

			// AutoScroll Controls
			if (SkinManager.Instance.ScoreControlScreenSkin.AutoScrollInterval > 0 && SkinManager.Instance.ScoreControlScreenSkin.AutoScroll)
			{
				_autoscrollTimer = new Timer();
				// AutoScrollInterval is in seconds, and the timer takes milliseconds.
				_autoscrollTimer.Interval = SkinManager.Instance.ScoreControlScreenSkin.AutoScrollInterval * 1000;
				_autoscrollTimer.Tick += AutoscrollTimer_Tick;
				_autoscrollTimer.Start();
				_bAutoScrollPaused = false;
			}
			else
			{
				_bAutoScrollPaused = true;
			}

			_toolbar.Dirty += _toolbar_Dirty;


			// Finally, get the data
			_teamData = GetTeamData();

			// once we have the data, setup the 3d mesh
			InitMesh();
		}

		private void AutoscrollTimer_Tick(object sender, EventArgs e)
		{
			AutoScrollNow();
		}

		private void AutoScrollNow()
		{
			try
			{
				// The timer keeps ticking while paused, and the ticks are ignored.
				if (_bAutoScrollPaused)
				{
					return;
				}
				if (OnLastPage)
				{
					_scrolloffset = 0;
					SelectedIndex = 0;
					Invalidate();
				}
				else
				{
					PageDown();
				}
			}
			catch (Exception ex)
			{
				// Errors are logged rather than thrown out of the timer tick.
				BrumeLog.error(this, ex.ToString());
			}
		}

		private bool OnLastPage
		{
			get
			{
				// True whenever the whole remainder fits, including a list shorter than one page.
				// Auto-scroll then wraps to the top.
				return _scrolloffset >= _teamData.Count - _scrollfit;
			}
		}

	#endregion


	#region 3D Setup

	/// <summary>
	/// Hide the toolbar buttons during 3D transitions
	/// </summary>
	/// <param name="show"></param>
	public void ShowHideToolButtons(bool show)
	{
		foreach (BitmapToolbarData btn in _toolbar.Tools)
		{
			btn.Visible = show;
		}

		#region Force Close button
		// To 'prevent' folks from getting the GUI stuck (as we know there are no screens 
		// between this score modification screen and the game...
		_closeTool.Visible = true;
		#endregion
	}
	#endregion

	#region Toolbar Events
	private Bitmap ToolbarImage(string fromSkin, Bitmap resource)
	{
		if (SkinManager.IsDefault(fromSkin))
		{
			return resource;
		}
		else
		{
			try
			{
				Bitmap bmp = Image.FromFile(fromSkin) as Bitmap;
				return bmp;
			}
			catch (Exception e)
			{
				BrumeLog.error(this, e.ToString());
				// A skin image that fails to load is logged and replaced by a square placeholder
				// of toolbar height, so the button still appears.
				return new Bitmap(IQLib.Resources.linkgone, _toolbar_h, _toolbar_h);
			}
		}
	}

	private void scrollTool_Click(object sender)
	{
		// With no timer (auto-scroll off in the skin, or stopped by a score change) the button
		// starts one and pages at once; without an interval in the skin it only pages. With a timer
		// it toggles the pause flag.
		if (_autoscrollTimer == null)
		{
			if (SkinManager.Instance.ScoreControlScreenSkin.AutoScrollInterval <= 0)
			{
				AutoScrollNow();
				return;
			}
			_autoscrollTimer = new Timer();
			_autoscrollTimer.Interval = SkinManager.Instance.ScoreControlScreenSkin.AutoScrollInterval * 1000;
			_autoscrollTimer.Tick += AutoscrollTimer_Tick;
			_autoscrollTimer.Start();
			_bAutoScrollPaused = false;
			AutoScrollNow();
		}
		else
		{
			Pause();
			UpdateScrollToolImage();
		}

	}

	private void resetTool_Click(object sender)
	{
		// In the response-points view only this round's points are taken back out of the total.
		// Every other view zeroes both.
		if (ListType == ListTypeEnum.TeamsResponsePoints)
		{
			// reset points
			foreach (TeamItemData t in _teamData)
			{
				t.TotalScore -= t.Points;
				t.Points = 0;
			}
		}
		else
		{
			foreach (TeamItemData t in _teamData)
			{
				t.TotalScore = 0;
				t.Points = 0;
			}
		}
	}

	private void runTool_Click(object sender)
	{
		if (_teamData.Count == 0)
			return;
		TeamItemData active = this.SelectedTeam;
		active.Excluded = false;
		active.Color = ItemColor;
	}

	private void pauseTool_Click(object sender)
	{
		// Check no one else is PAUSED!
		int pausedCount = 0;

		foreach (TeamItemData t in _teamData)
		{
			if (t.Excluded)
				pausedCount++;
		}

		// keep at least one team on the field
		if (_teamData.Count - pausedCount > 1)
		{
			TeamItemData active = this.SelectedTeam;
			active.Excluded = true;
			active.Color = ItemColorDisabled;
		}
	}

	private void okTool_Click(object sender)
	{
		if (Close != null)
		{
			Close(this, true);
		}
	}

	private void closeTool_Click(object sender)
	{
		if (Close != null)
		{
			Close(this, false);
		}
	}

	private void upTool_Click(object sender)
	{
		if (_teamData.Count == 0)
			return;
		StopAutoScroll();
		IncScore();
	}

	private void downTool_Click(object sender)
	{
		if (_teamData.Count == 0)
			return;
		StopAutoScroll();
		DecScore();
	}

	private void StopAutoScroll()
	{
		if (_autoscrollTimer != null)
		{
			_autoscrollTimer.Stop();
			_autoscrollTimer.Dispose();
			_autoscrollTimer = null;
			_bAutoScrollPaused = true;
		}
		else
		{
			_bAutoScrollPaused = false;
		}
		UpdateScrollToolImage();
	}

	private void _toolbar_Dirty(object sender)
	{
		Invalidate();
	}

	private void RaiseDirty()
	{
		// communicate to the control that we have changed (needed for rendering
		// in non-windowed mode)
		if (Dirty != null)
		{
			Dirty(this);
		}
	}


	// point to draw our texture to
	private void InitMesh()
	{
		// Full screen HUD panel to display the controls on
		_panel = ScreenHelpers.CreateFullScreenHUD(_engine);

		// create a 3D texture for our panel
		_texture = new BrumeTexture(_engine, ObjectName.Unique("teamcontrol"), Width, Height, 1, BrumeTextureParams.DenyModification | BrumeTextureParams.NotLocked);

		// Set the panel to our texture
		_panel.RenderStates.Texture[0] = _texture;

		// Create the animations for fading in / fading out our list
		_alphaController = new TransparancyController(_panel);
		_alphaController.Time = 1000;
		_alphaController.FadeDone += new TransparancyController.FadeDoneEventHandler(_alphaController_FadeDone);

		// Hook the mouse events
		HookMouse();
	}

	/// <summary>
	/// Busy stays true from Show or Hide until the fade completes. After a fade-out the panel is
	/// parked at X=5000 until Show puts it back at 0.
	/// </summary>
	void _alphaController_FadeDone(object sender)
	{
		// Clear the busy flag once we've finished fading in/out
		Busy = false;

		// Remove as an active object when fade out
		if (_alphaController.FadeType == TransparancyController.FadeinOutType.fadeOut)
		{
			// Cached location...
			_panel.Pos.X = 5000;
		}
	}

	// Mouse down event for when the dialog is being displayed...
	void _engine_MouseDown(object sender, MouseEventArgs e)
	{
		Point mouse = new Point(_engine.WindowMouseX, _engine.WindowMouseY);

		// Scales window pixels to panel-texture pixels. Example: a 1920-wide render area and a
		// 1280-wide panel give 0.667, so a click at x=960 maps to 640.
		float wratio = (float)Width / (float)_engine.BrumeWidth;
		float hratio = (float)Height / (float)_engine.BrumeHeight;

		mouse.X = (int)System.Math.Round(mouse.X * wratio);
		mouse.Y = (int)System.Math.Round(mouse.Y * hratio);

		_mouse = mouse;

		#region Toolbar hit
		// The toolbar sees the click first, and a hit there never changes the selection.
		if (_toolbar.MouseDown(_mouse))
		{
			Invalidate();
			return;
		}
		#endregion

		#region Data Hit
		// Only rows drawn in the last render have a non-empty BoundingBox, because ResetBoxes
		// clears the rest. Rows scrolled out of view are never hit.
		foreach (TeamItemData t in _teamData)
		{
			if (t.BoundingBox.Contains(_mouse))
			{
				// Index is the 1-based position assigned after sorting, so Index - 1 is this
				// item's position in _teamData.
				this.SelectedIndex = t.Index - 1;
				Invalidate();
				break;
			}
		}
		#endregion

	}

	// Mouse wheel spins when the dialog is being displayed...
	void _engine_MouseWheel(object sender, MouseEventArgs e)
	{
		// A positive delta (wheel rolled away) moves the selection up one row.
		if (e.Delta > 0)
		{
			ScrollUp();
		}
		else
		{
			ScrollDown();
		}
		Invalidate();
	}

	#endregion

	#region Rendering
	public Bitmap Render()
	{
		// Prepare for rendering
		CalculateColumnWidths();
		ResetBoxes();

		Bitmap bmp = new Bitmap(Width, Height);
		using (Graphics g = Graphics.FromImage(bmp))
		{
			// A 10px black strip at the top. The gradient or background image covers the rest.
			g.FillRectangle(Brushes.Black, 0, 0, Width, 10);

			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.TextRenderingHint = TextRenderingHint.AntiAlias;

			if (_background == null)
			{
				// 90 degrees gives a top-to-bottom gradient from FillColor1 to FillColor2.
				using (Brush back = new LinearGradientBrush(Box, FillColor1, FillColor2, 90.0f))
				{
					g.FillRectangle(back, 0, 10, Width, this.Height - 10);
				}
			}
			else
			{
				g.DrawImage(this._background, 0, 0, Width, Height);
			}

			// Render the toolbar
			_toolbar.Render(g);

			// get the line after the bluebar and toolbar
			int y = c_spacer_h + _toolbar.Top + _toolbar.Height;

			// Render the header
			RenderHeader(g, y);

			#region Calculate Paging
			_scrollfit = 0;
			// Steps back by the difference between row height and header height, so the first row
			// step below lands one spacer under the header. With a 64px toolbar the header sits at
			// y=70 and the first row at 70+55+6=131.
			y -= c_line_h - c_header_line_h;

			bool selected = SkinManager.Instance.ScoreControlScreenSkin.ShowSelection;

			for (int i = _scrolloffset; i < _teamData.Count; i++)
			{
				TeamItemData item = _teamData[i];

				y += c_line_h + c_spacer_h;

				// A row is drawn only if the row and a trailing spacer fit. At Height 768 rows
				// land at 131, 201 … 691, so nine rows fit.
				if (y + c_line_h + c_spacer_h > this.Height)
				{
					break;
				}

				// indicate selected item...
				bool bSel = (i == this.SelectedIndex) ? selected : false;

				// Render the Team
				RenderItem(g, item, y, bSel);
				item.BoundingBox = new Rectangle(0, y, Width, c_line_h);
				// _scrollfit ends as the number of rows actually drawn from the current offset.
				// Paging and OnLastPage therefore use the fit of the last render, and it is 0
				// before the first Render.
				_scrollfit++;
			}
			#endregion
		}

		return bmp;
	}

	///<summary>
	///Reset Bounding Boxes
	///</summary>
	private void ResetBoxes()
	{
		foreach (TeamItemData i in _teamData)
		{
			i.BoundingBox = System.Drawing.Rectangle.Empty;
		}
	}

	///<summary>
	///Metrics
	///</summary>
	private void CalculateColumnWidths()
	{
		// grab a little more space...
		c_line_h = 64;
		// Reset on every render because the Teams50 case below shrinks these. Without it,
		// switching away from Teams50 would keep its 24px rows and small fonts. The line fields
		// are static, so all panels share them.
		c_header_line_h = 55;
		c_spacer_h = 6;
		Font = FontHelper.CreateArial(36);
		HeaderFont = FontHelper.CreateArialBold(36);
		ScoreFont = FontHelper.CreateDigital(50);

		// A 1% left margin before the first column: 10px at Width 1024.
		margin_w = (int)(Width * (1f / 100.0f));

		switch (ListType)
		{
			case ListTypeEnum.TeamsTotalScores:
			case ListTypeEnum.GroupTotalScores:
				const byte index_percentage = 10;
				const byte teamname_percentage = 69;
				const byte teamscore_percentage = 18;

				// Columns are percentages of Width plus a fixed 5px spacer each. At 1024: margin
				// 10, index 102, name 706, score 184. The score column ends at 10+102+5+706+5+184
				// = 1012.
				index_w = (int)((Width * index_percentage) / 100f);
				teamname_w = (int)((Width * teamname_percentage) / 100f);
				teamscore_w = (int)((Width * teamscore_percentage) / 100f);

				break;
			case ListTypeEnum.TeamsResponsePoints:
				const byte index_percentage_0 = 10;
				const byte teamname_percentage_0 = 43;
				const byte teamanswer_percentage = 8;
				const byte teamtime_percentage = 16;
				const byte teamscore_percentage_0 = 19;

				index_w = (int)((Width * index_percentage_0) / 100f);
				teamname_w = (int)((Width * teamname_percentage_0) / 100f);
				teamanswer_w = (int)((Width * teamanswer_percentage) / 100f);
				teamtime_w = (int)((Width * teamtime_percentage) / 100f);
				teamscore_w = (int)((Width * teamscore_percentage_0) / 100f);

				break;
			case ListTypeEnum.TeamsTotalScoresResponsePoints:
				const byte index_percentage_1 = 10;
				const byte teamname_percentage_1 = 46;
				const byte teamanswer_percentage_1 = 8;
				const byte teamtime_percentage_1 = 16;
				const byte teamscore_percentage_1 = 16;

				index_w = (int)((Width * index_percentage_1) / 100f);
				teamname_w = (int)((Width * teamname_percentage_1) / 100f);
				teamanswer_w = (int)((Width * teamanswer_percentage_1) / 100f);
				teamtime_w = (int)((Width * teamtime_percentage_1) / 100f);
				teamscore_w = (int)((Width * teamscore_percentage_1) / 100f);

				break;
			case ListTypeEnum.Teams50:
				c_line_h = 24;
				c_header_line_h = 30;
				c_spacer_h = 2;
				Font = FontHelper.CreateArial(15);
				HeaderFont = FontHelper.CreateArialBold(22);
				ScoreFont = FontHelper.CreateDigital(15);

				// Each Teams50 row holds two teams, so one set of columns takes 48% of Width and
				// is drawn twice.
				const byte index_percentage_2 = 8;
				const byte teamname_percentage_2 = 20;
				const byte teamscore_percentage_2 = 20;

				index_w = (int)((Width * index_percentage_2) / 100f);
				teamname_w = (int)((Width * teamname_percentage_2) / 100f);
				teamscore_w = (int)((Width * teamscore_percentage_2) / 100f);

				break;
		}

		// toolbar calculations
		_toolbar.Left = 0;
		_toolbar.Top = 0;
		_toolbar.Width = this.Width;
		_toolbar.Height = _toolbar_h;
	}

	// Renders the column headers for this tab (called different things based on if we display
	// questions correct/avg, item correct...)
	private void RenderHeader(Graphics g, int y)
	{
		// starting point is zero of course
		int x = margin_w;

		// Render the header columns
		switch (this.ListType)
		{
			case ListTypeEnum.TeamsResponsePoints:
				RenderHeaderLabel(g, "#", x, y, index_w);
				x += index_w + c_spacer_w;;
				RenderHeaderLabel(g, "Team", x, y, teamname_w);
				x += teamname_w + c_spacer_w;;
				RenderHeaderLabel(g, "?", x, y, teamanswer_w);
				x += teamanswer_w + c_spacer_w;;
				RenderHeaderLabel(g, Resources.ktimer, x, y, teamtime_w);
				x += teamtime_w + c_spacer_w;;
				RenderHeaderLabel(g, "Points", x, y, teamscore_w);
				break;
			case ListTypeEnum.TeamsTotalScores:
				RenderHeaderLabel(g, "#", x, y, index_w);
				x += index_w + c_spacer_w;;
				RenderHeaderLabel(g, "Team", x, y, teamname_w);
				x += teamname_w + c_spacer_w;;
				RenderHeaderLabel(g, "Score", x, y, teamscore_w);
				break;
			case ListTypeEnum.GroupTotalScores:
				RenderHeaderLabel(g, "#", x, y, index_w);
				x += index_w + c_spacer_w;;
				RenderHeaderLabel(g, "Group", x, y, teamname_w);
				x += teamname_w + c_spacer_w;;
				RenderHeaderLabel(g, "Score", x, y, teamscore_w);
				break;
			case ListTypeEnum.TeamsTotalScoresResponsePoints:
				RenderHeaderLabel(g, "#", x, y, index_w);
				x += index_w + c_spacer_w;;
				RenderHeaderLabel(g, "Team", x, y, teamname_w);
				x += teamname_w + c_spacer_w;;
				RenderHeaderLabel(g, "?", x, y, teamanswer_w);
				x += teamanswer_w + c_spacer_w;;
				RenderHeaderLabel(g, Resources.ktimer, x, y, teamtime_w);
				x += teamtime_w + c_spacer_w;;
				RenderHeaderLabel(g, "Score", x, y, teamscore_w);
				break;
			case ListTypeEnum.Teams50:
				RenderHeaderLabel(g, "#", x, y, index_w);
				x += index_w + c_spacer_w;;
				RenderHeaderLabel(g, "Team", x, y, teamname_w);
				x += teamname_w + c_spacer_w;;
				RenderHeaderLabel(g, "Score", x, y, teamscore_w);
				x += teamscore_w + c_spacer_w;;

				RenderHeaderLabel(g, "#", x, y, index_w);
				x += index_w + c_spacer_w;;
				RenderHeaderLabel(g, "Team", x, y, teamname_w);
				x += teamname_w + c_spacer_w;;
				RenderHeaderLabel(g, "Score", x, y, teamscore_w);
				break;
		}
	}

	// Renders a line item for this tab (changes every tab...)
	private void RenderItem(Graphics g, TeamItemData t, int y, bool selected)
	{
		Color fillcolor = t.Color;

		if (selected)
		{
			fillcolor = HighlightItemColor;
		}

		// Render the answer cells
		switch (this.ListType)
		{
			case ListTypeEnum.TeamsResponsePoints:
				RenderTeamsResponseItem(g, t, y, fillcolor);
				break;
			case ListTypeEnum.TeamsTotalScores:
			case ListTypeEnum.GroupTotalScores:
				RenderTeamsScoresItem(g, t, y, fillcolor);
				break;
			case ListTypeEnum.TeamsTotalScoresResponsePoints:
				RenderTeamsScoresResponseItem(g, t, y, fillcolor);
				break;
			case ListTypeEnum.Teams50:
				RenderTeams50(g, t, y, fillcolor);
				break;
		}
	}

	// Render time/response points screen
	private void RenderTeamsResponseItem(Graphics g, TeamItemData t, int y, Color fillcolor)
	{
		int x = margin_w;

		using (Brush fill = new SolidBrush(fillcolor))
		using (Brush fontBrush = new SolidBrush(ItemFontColor))
		using (Brush highFontBrush = new SolidBrush(TimeFontColor))
		{
			// Left justified spot
			RenderItemLabel(g, t.Index.ToString(), x, y, index_w, fill, fontBrush);

			x += index_w + c_spacer_w;;

			// Team Name
			this.RenderItemLabel(g, t.DisplayName, x, y, teamname_w, fill, fontBrush);
			if (t.Excluded && SkinManager.Instance.ScoreControlScreenSkin.ShowDisabledIcon)
				g.DrawImage(_pauseImage, x, y);

			x += teamname_w + c_spacer_w;;

			// Response (they answered A/B/C/D)
			RenderItemLabel(g, t.Answer, x, y, teamanswer_w, fill, fontBrush);

			// Time is in milliseconds and is shown as seconds with two decimals: 12340 shows
			// 12.34.
			x += teamanswer_w + c_spacer_w;;

			// Response Time
			RenderItemLabel(g, (t.Time / 1000f).ToString("0.00"), x, y, teamtime_w, fill, TimeFont, highFontBrush, _rightFormat);

			x += teamtime_w + c_spacer_w;;

			// Response Points
			Brush fillForeColor;
			string strpoints;
			this.GetPointsTextAndColor(t.Points, out strpoints, out fillForeColor);
			RenderItemLabel(g, strpoints, x, y, teamscore_w, fill, ScoreFont, fillForeColor, _rightFormat);
		}
	}

	// Render team/score screen
	private void RenderTeamsScoresItem(Graphics g, TeamItemData t, int y, Color fillcolor)
	{
		// Canvas bounding region is just this line, and the full width
		// Quiz module calls update/invalidate when it knows we need a redraw, so
		// it's ok to just redraw our center portion
		int x = margin_w;

		using (Brush fill = new SolidBrush(fillcolor))
		using (Brush fontBrush = new SolidBrush(ItemFontColor))
		using (Brush scoreFontBrush = new SolidBrush(ScoreFontColor))
		{
			// Left justified spot
			RenderItemLabel(g, t.Index.ToString(), x, y, index_w, fill, fontBrush);

			x += index_w + c_spacer_w;;

			// Team Name
			string text;
			if (this.ListType == ListTypeEnum.GroupTotalScores)
			{
				text = t.Name;
			}
			else
			{
				text = t.DisplayName;
			}
			this.RenderItemLabel(g, text, x, y, teamname_w, fill, fontBrush);
			if (t.Excluded && SkinManager.Instance.ScoreControlScreenSkin.ShowDisabledIcon)
				g.DrawImage(_pauseImage, x, y);

			// Totals are padded to three digits: 7 shows 007, and 1234 keeps all four.
			x += teamname_w + c_spacer_w;;

			// Running Total
			RenderItemLabel(g, t.TotalScore.ToString("000"), x, y, teamscore_w, fill, ScoreFont, scoreFontBrush, _rightFormat);
		}
	}

	// Render all of: Total Score, Response Points, Response Time
	private void RenderTeamsScoresResponseItem(Graphics g, TeamItemData t, int y, Color fillcolor)
	{
		int x = margin_w;

		using (Brush fill = new SolidBrush(fillcolor))
		using (Brush fontBrush = new SolidBrush(ItemFontColor))
		using (Brush highFontBrush = new SolidBrush(TimeFontColor))
		{
			// Left justified spot
			RenderItemLabel(g, t.Index.ToString(), x, y, index_w, fill, fontBrush);

			x += index_w + c_spacer_w;;
			// Team Name
			this.RenderItemLabel(g, t.DisplayName, x, y, teamname_w, fill, fontBrush);
			if (t.Excluded && SkinManager.Instance.ScoreControlScreenSkin.ShowDisabledIcon)
				g.DrawImage(_pauseImage, x, y);

			x += teamname_w + c_spacer_w;;
			// Response (they answered A/B/C/D)
			RenderItemLabel(g, t.Answer, x, y, teamanswer_w, fill, fontBrush);

			x += teamanswer_w + c_spacer_w;;
			// Response Time
			RenderItemLabel(g, (t.Time / 1000f).ToString("0.00"), x, y, teamtime_w, fill, TimeFont, highFontBrush, _rightFormat);

			x += teamtime_w + c_spacer_w;;
			// Response Points/Total Score
			RenderScoreLabel(g, t.Points, t.TotalScore, x, y, teamscore_w, fill);
		}
	}

	// Render two columns of 50 teams
	private void RenderTeams50(Graphics g, TeamItemData t, int y, Color fillcolor)
	{
		int x = margin_w;

		using (Brush fill = new SolidBrush(fillcolor))
		using (Brush fontBrush = new SolidBrush(ItemFontColor))
		using (Brush highFontBrush = new SolidBrush(TimeFontColor))
		{
			// Left justified spot
			RenderItemLabel(g, t.Index.ToString(), x, y, index_w, fill, fontBrush);

			x += index_w + c_spacer_w;;

			// Team Name
			this.RenderItemLabel(g, t.Name, x, y, teamname_w, fill, fontBrush);

			x += teamname_w + c_spacer_w;;
			// Running Total
			using (Brush scoreFontBrush = new SolidBrush(ScoreFontColor))
			{
				RenderItemLabel(g, t.TotalScore.ToString("000"), x, y, teamscore_w, fill, ScoreFont, scoreFontBrush, _rightFormat);
			}

			x += teamscore_w + c_spacer_w;

			// Seconds Team
			if ((t.Index + 25) <= _teamData.Count)
			{
				// Index is 1-based, so _teamData[t.Index + 24] is the team with Index t.Index +
				// 25. Team 1 shares its row with team 26, and team 25 with team 50. The check
				// above skips the right half when that team does not exist.
				var left = _teamData[t.Index+24];

				// for visual render
				RenderItemLabel(g, left.Index.ToString(), x, y, index_w, fill, fontBrush);

				x += index_w + c_spacer_w;;

				// Team Name
				RenderItemLabel(g, left.Name, x, y, teamname_w, fill, fontBrush);

				x += teamname_w + c_spacer_w;;
				// Running Total
				using (Brush scoreFontBrush = new SolidBrush(ScoreFontColor))
				{
					RenderItemLabel(g, left.TotalScore.ToString("000"), x, y, teamscore_w, fill, ScoreFont, scoreFontBrush, _rightFormat);
				}
			}
		}
	}

	#region Rendering Helpers
	// with margins and all
	private void RenderItemLabel(Graphics g, string lbl, int x, int y, int w, Brush fillColor, Brush fontColor)
	{
		this.RenderItemLabel(g, lbl, x, y, w, fillColor, Font, fontColor, _centerFormat);
	}

	private void RenderItemLabel(Graphics g, string lbl, int x, int y, int w, Brush fill, Font font, Brush fontColor, StringFormat format)
	{
		Rectangle border = new Rectangle(x, y, w, c_line_h);
		// The text is set 3px lower than the cell fill.
		Rectangle box = new Rectangle(x, y + 3, w, c_line_h);

		Rectangle fillbox = CalculateHighlightRect(x, y, w);

		GraphicsExtension.FillRoundedRectangle(g, fill, border, 3, RectangleEdgeFilter.All);
		g.DrawString(lbl, font, fontColor, box, format);

		// Translucent white drawn over the text, fading from alpha 60 to 15 across the top 60% of
		// the cell.
		using (Brush highlight = new LinearGradientBrush(fillbox, Color.FromArgb(60, 255, 255, 255), Color.FromArgb(15, 255, 255, 255), LinearGradientMode.Vertical))
		{
			GraphicsExtension.FillRoundedRectangle(g, highlight, fillbox, 5, RectangleEdgeFilter.All);
		}
	}

	// Draw points earned in last round AND the total score all in one big box
	private void RenderScoreLabel(Graphics g, int points, int totalscore, int x, int y, int w, Brush fill)
	{
		Rectangle border = new Rectangle(x, y, w, c_line_h);
		// Splits the cell in two: points in the top 32px and the total in the bottom 32px of a
		// 64px line.
		int centered_h = c_line_h / 2;

		// Add top text points (value in their fontcolor)
		Rectangle pointText = new Rectangle(x, y + 2, w, centered_h);

		// Add bottom text - black not use same brush...
		Rectangle scoreText = new Rectangle(x, y + centered_h, w, centered_h);

		// highlight for dramatics
		Rectangle fillbox = CalculateHighlightRect(x, y, w);

		GraphicsExtension.FillRoundedRectangle(g, fill, border, 3, RectangleEdgeFilter.All);

		Brush fillForeColor;
		string strpoints;
		this.GetPointsTextAndColor(points, out strpoints, out fillForeColor);

		g.DrawString(strpoints, this.ScoreFontIncrement, fillForeColor, pointText, _rightFormat);
		g.DrawString(totalscore.ToString("000"), this.ScoreFontSmall, Brushes.Black, scoreText, _rightFormat);

		using (Brush highlight = new LinearGradientBrush(fillbox, Color.FromArgb(60, 255, 255, 255), Color.FromArgb(15, 255, 255, 255), LinearGradientMode.Vertical))
		{
			GraphicsExtension.FillRoundedRectangle(g, highlight, fillbox, 5, RectangleEdgeFilter.All);
		}
	}

	private void GetPointsTextAndColor(int score, out string text, out Brush color)
	{
		if (score < 0)
		{
			// -5 becomes "-005", 7 becomes "+007", and 0 shows "---".
			text = score.ToString("000");
			color = Brushes.DarkRed;
		}
		else if (score > 0)
		{
			text = score.ToString("+000");
			color = Brushes.Gold;
		}
		else
		{
			text = "---";
			color = Brushes.Gray;
		}
	}

	// Calculate highlight rect
	private static Rectangle CalculateHighlightRect(int x, int y, int w)
	{
		// Inset 2px on each side. Height is 0.6 × 64 = 38, or 0.6 × 24 = 14 in Teams50.
		Rectangle fillbox = new Rectangle(x + c_highlight_margin_h, y + c_highlight_margin_v, w - c_highlight_margin_h * 2, (int)(0.6f * c_line_h));
		return fillbox;
	}


	private void RenderHeaderLabel(Graphics g, Bitmap icon, int x, int y, int w)
	{
		this.RenderHeaderLabel(g, null, icon, x, y, w);
	}

	private void RenderHeaderLabel(Graphics g, string lbl, int x, int y, int w)
	{
		this.RenderHeaderLabel(g, lbl, null, x, y, w);
	}

	private void RenderHeaderLabel(Graphics g, string lbl, Bitmap icon, int x, int y, int w)
	{
		Rectangle border = new Rectangle(x, y, w, c_header_line_h);
		Rectangle box = new Rectangle(x, y + 5, w, c_header_line_h);
		// The header highlight covers the header height minus 20: 35px of 55.
		Rectangle fillbox = new Rectangle(x + 2, y + 2, w - 4, c_header_line_h - 20);

		// Fill the entire header background
		using (Brush fill = new SolidBrush(this.HeaderColor))
		{
			GraphicsExtension.FillRoundedRectangle(g, fill, border, 5, RectangleEdgeFilter.TopLeft | RectangleEdgeFilter.TopRight);
		}

		if (!string.IsNullOrEmpty(lbl))
		{
			using (Brush fontBrush = new SolidBrush(this.HeaderFontColor))
			{
				g.DrawString(lbl, HeaderFont, fontBrush, box, _centerFormat);
			}
		}

		if (icon != null)
		{
			// Centres the icon in the column, and vertically in the header line below the 5px top
			// offset.
			int ix = x + (w - icon.Width) / 2;
			int iy = (5 + y) + ((c_header_line_h - icon.Height) / 2);
			g.DrawImage(icon, ix, iy);
		}

		using (Brush highlight = new LinearGradientBrush(fillbox, Color.FromArgb(150, 255, 255, 255), Color.FromArgb(30, 255, 255, 255), LinearGradientMode.Vertical))
		{
			GraphicsExtension.FillRoundedRectangle(g, highlight, fillbox, 5, RectangleEdgeFilter.TopLeft | RectangleEdgeFilter.TopRight);
		}
	}

	#endregion

	#region Data Helpers

	// Sort the data...Excluded team puts item at the bottom of the list
	private static int CompareByScore(TeamItemData x, TeamItemData y)
	{
		// Excluded items always sort below active ones. Among equals, the higher TotalScore comes
		// first.
		if (x.Excluded && !y.Excluded)
		{
			return 1;
		}

		if (!x.Excluded && y.Excluded)
		{
			return -1;
		}

		if (x.TotalScore == y.TotalScore)
		{
			// tie in score with no time used, check points/time
			// 04-133249 also compare TimeUsed - time it took team to answer
			if (x.TimeUsed == 0 && y.TimeUsed == 0)
			{
				return CompareByTime(x, y);
			}
			else if (x.TimeUsed == y.TimeUsed)
			{
				return 0;
			}
			else if (x.TimeUsed > y.TimeUsed)
			{
				return 1;
			}
			else
			{
				return -1;
			}
		}
		else if (x.TotalScore < y.TotalScore)
		{
			return 1;
		}

		return -1;
	}

	// Sort by points...
	private static int CompareByTime(TeamItemData x, TeamItemData y)
	{
		if (x.Excluded && !y.Excluded)
		{
			return 1;
		}

		if (!x.Excluded && y.Excluded)
		{
			return -1;
		}

		// Higher Points come first. On equal points, the shorter nonzero Time ranks higher.
		if (x.Points > y.Points)
		{
			return -1;
		}

		if (x.Points < y.Points)
		{
			return 1;
		}

		// tie in points, sort by time
		if (x.Time == y.Time)
		{
			// Compromise way of sorting...
			// when there is no vote and there is no delta (dummy teams - excluded)
			// then order by exclusion flag. Otherwise by name
			// 04-132452 change compare by name to compare by keypad id
			if (x.Time == 0 && y.Time == 0)
			{
				if (x.Excluded && !y.Excluded)
				{
					return 1;
				}
				else if (y.Excluded && !x.Excluded)
				{
					return -1;
				}
				else
				{
					if (x.KeypadId >= 0 && y.KeypadId >= 0)
					{
						// if we know the keypad, preserve keypad ordering which way make more sense for the user
						// since they can think of the keypad as the seat
						return x.KeypadId.CompareTo(y.KeypadId);
					}
					else
					{
						// if we don't know a keypad id, force alphabetical order
						return x.Name.CompareTo(y.Name);
					}
				}
			}

			return 0;
		}

		if ((x.Time > y.Time && y.Time > 0) || x.Time == 0)
		{
			return 1;
		}

		return -1;
	}

	///<summary>
	///Get sorted team data
	///</summary>
	///<returns>Sorted array of TeamItemData objects</returns>
	private List<TeamItemData> GetTeamData()
	{
		List<TeamItemData> data;

		if (UseTestData)
		{
			// use data defined for testing purposes
			data = TeamDataTest();
		}
		else
		{
			// build from real data
			data = new List<TeamItemData>();

			if (ListType == ListTypeEnum.GroupTotalScores)
			{
				string[] groups = TeamTracker.Instance.AllDemographicGroups;
				foreach (string group in groups)
				{
					data.Add(new TeamItemData()
					{
						Name = group,
						DemographicGroup = group,
						TotalScore = TeamTracker.Instance.DemographicGroupScore(group),
						Color = ItemColor,
						TimeUsed = TeamTracker.Instance.DemographicGroupTime(group),
						Excluded = TeamTracker.Instance.GroupIsExcluded(group)
					});
				}
			}
			else
			{
				Team[] teams = TeamTracker.Instance.GetAllTeams();

				foreach (Team t in teams)
				{
					// We don't initialize the scores until they connect
					if (t.Handset >= 0)
					{
						// Don't save team---stop saving teams that are out of the round
						if (!t.ExcludedByEndOfRound || t.ExcludedInRound == CurrentRound)
							data.Add(new TeamItemData()
						                           	{
						                           		Name = t.Name,
														DemographicGroup = t.DemographicGroup,
						                           		Answer = t.LastVote,
						                           		TotalScore = t.Score,
						                           		Time = t.TimeAtVote,
						                           		Color = (t.Disabled) ? ItemColorDisabled : ItemColor,
						                           		Team = t,
						                           		Excluded = t.Excluded,
						                           		Points = t.ReceivedPoints,
						                           		TimeUsed = t.TimeUsed,
						                           		KeypadId = t.Handset
						                           	});
					}
				}
			}
		}

		switch (ListType)
		{
			// TeamsResponsePoints ranks by this round's points and then time. All other views rank
			// by total score.
			case ListTypeEnum.TeamsResponsePoints:
				data.Sort(CompareByTime);
				break;
			case ListTypeEnum.TeamsTotalScores:
			case ListTypeEnum.TeamsTotalScoresResponsePoints:
			case ListTypeEnum.GroupTotalScores:
				data.Sort(CompareByScore);
				break;
			case ListTypeEnum.Teams50:
				data.Sort(CompareByScore);
				break;
		}

		// get sequence (a read) and set the index (a write, uses it)
		int x = 1;
		foreach (TeamItemData d in data)
		{
			// Index is written only after the sort, giving 1..Count in display order. Mouse
			// hit-testing and the Teams50 pairing rely on Index == position + 1.
			d.Index = x++;
		}

		return data;
	}

	// Checks _teamData for whether some team is in some demographic group
	private bool HasDemographicGroups()
	{
		if (_teamData == null) return false;

		foreach (TeamItemData d in _teamData)
		{
			if (d.InDemographicGroup)
			{
				return true;
			}
		}

		return false;
	}

	// Test data - 100 Teams
	private List<TeamItemData> TeamDataTest()
	{
		List<TeamItemData> data = new List<TeamItemData>();

		Random r = new Random();

		string[] demographicGroups = new string[] { "Demographic Group 1", "Group 2", "Group 3" };

		// Test data...
		for (int i = 1; i <= 100; ++i)
		{
			string group = string.Empty;

			if (this.UseDemographicGroupsTestData)
			{
				group = demographicGroups[r.Next(demographicGroups.Length)];
			}

			// Points range from -2 to 7, Time from 0 to 99999 ms, TotalScore from 0 to 999. No
			// Team is set, so Commit ignores test items.
			data.Add(new TeamItemData
			{
				Index = i,
				Name = "Team" + i.ToString(),
				DemographicGroup = group,
				Answer = "A",
				Time = r.Next(0, 100000),
				TotalScore = r.Next(0, 1000),
				Points = -2 + r.Next(0, 10),
				Color = ItemColor
			}
);
		}

		// sort by score
		switch (ListType)
		{
			case ListTypeEnum.TeamsResponsePoints:
				data.Sort(CompareByTime);
				break;
			case ListTypeEnum.TeamsTotalScores:
			case ListTypeEnum.TeamsTotalScoresResponsePoints:
			case ListTypeEnum.GroupTotalScores:
				data.Sort(CompareByScore);
				break;
		}

		return data;
	}
	#endregion

	#endregion

	#endregion

	#region Public Methods
	// marks the panel for a redraw on the next scene update
	private void Invalidate()
	{
		_dirty = true;
	}

	public void PageDown()
	{
		if (_scrolloffset + _scrollfit < _teamData.Count)
		{
			int relativeToWorkingSetPosition = SelectedIndex - _scrolloffset;
			// The last visible row becomes the first row of the next page, capped so the final
			// page stays full. Example: 30 teams, 9 fit, offset 0 and selection 2 give offset 8
			// and selection 10. From offset 16 the cap gives 21, not 24.
			_scrolloffset = Math.Min(_scrolloffset + _scrollfit - 1, _teamData.Count - _scrollfit);
			// Keeps the selection on the same screen row it had before paging.
			SelectedIndex = _scrolloffset + relativeToWorkingSetPosition;
		}
		else
		{
			// The rest of the list is already visible, so only the selection moves, to the last
			// team.
			SelectedIndex = _teamData.Count - 1;
		}

		RestartScrollTimer();
		Invalidate();
	}

	private void RestartScrollTimer()
	{
		if (_autoscrollTimer != null && _autoscrollTimer.Enabled)
		{
			_autoscrollTimer.Stop();
			// Stop then Start restarts the countdown, so a manual move gets a full interval before
			// the next automatic page.
			_autoscrollTimer.Start();
		}
	}

	public void PageUp()
	{
		if (_scrolloffset == 0)
		{
			SelectedIndex = 0;
		}
		else
		{
			int relativeToWorkingSetPosition = SelectedIndex - _scrolloffset;
			// Mirror of PageDown: the first visible row becomes the last row of the previous page,
			// floored at 0. With 9 fitting, offset 8 goes to 0.
			_scrolloffset = Math.Max(0, _scrolloffset - _scrollfit + 1);
			SelectedIndex = _scrolloffset + relativeToWorkingSetPosition;
		}

		RestartScrollTimer();
		Invalidate();
	}

	public void ScrollDown()
	{
		this.SelectedIndex = Math.Min(_teamData.Count - 1, this.SelectedIndex + 1);
		if (this.SelectedIndex > _scrolloffset + _scrollfit - 1)
		{
			// Scrolls one row only once the selection passes the last visible row. It never
			// scrolls past the offset that shows the final team at the bottom.
			_scrolloffset = Math.Min(_scrolloffset + 1, _teamData.Count - _scrollfit);
		}

		RestartScrollTimer();
		Invalidate();
	}

	public void ScrollUp()
	{
		this.SelectedIndex = Math.Max(0, this.SelectedIndex - 1);
		if (this.SelectedIndex < _scrolloffset)
		{
			_scrolloffset = Math.Max(0, _scrolloffset - 1);
		}

		RestartScrollTimer();
		Invalidate();
	}

	public void Home()
	{
		_scrolloffset = 0;
		this.SelectedIndex = 0;
		Invalidate();
	}

	/// <summary>
	/// Shows the final page full and selects the last team. With an empty list the selection
	/// becomes -1.
	/// </summary>
	public void End()
	{
		_scrolloffset = _teamData.Count - _scrollfit;
		this.SelectedIndex = _teamData.Count - 1;
		Invalidate();
	}

	public void Update()
	{
		// actually render the form as a bitmap
		using (Bitmap bmp = Render())
		{
			// Upload the bitmap to our texture
			using (Graphics g = _texture.GetGraphics())
			{
				g.DrawImageUnscaled(bmp, 0, 0);
				// ReleaseGraphics runs inside the using, before the Graphics is disposed.
				_texture.ReleaseGraphics();
			}
		}
	}

	/// <summary>
	/// Allows some number of points to be given to the selected team.
	/// </summary>
	/// <param name="increment"></param>
	public void IncScore(int increment)
	{
		TeamItemData active = this.SelectedTeam;
		// Points and TotalScore move together, so the total stays the earlier score plus this
		// round's points. The increment may be negative.
		active.Points += increment;
		active.TotalScore += increment;
		Invalidate();
	}

	/// <summary>
	/// Overload
	/// </summary>
	public void IncScore()
	{
		StopAutoScroll();

		IncScore(1);
	}

	/// <summary>
	/// Allows some number of points to be subtracted from the selected team
	/// </summary>
	/// <param name="decrement"></param>
	public void DecScore(int decrement)
	{
		StopAutoScroll();

		TeamItemData active = this.SelectedTeam;
		active.Points -= decrement;
		active.TotalScore -= decrement;
		Invalidate();
	}

	/// <summary>
	/// Overload
	/// </summary>
	public void DecScore()
	{
		StopAutoScroll();

		DecScore(1);
	}

	// apples back all of the new scores to the officially tracked scores
	public void Commit()
	{
		// Groups get only their exclusion written back; the score and reset buttons are hidden for
		// groups in Show.
		if (ListType == ListTypeEnum.GroupTotalScores)
		{
			// each item represents a group
			foreach (TeamItemData item in _teamData)
			{
				if (item.Excluded)
				{
					TeamTracker.Instance.ExcludeDemographicGroup(item.DemographicGroup);
				}
				else
				{
					TeamTracker.Instance.IncludeDemographicGroup(item.DemographicGroup);
				}
			}
		}
		else
		{
			// each item represents a team
			foreach (TeamItemData item in _teamData)
			{
				// Items without a Team, such as test data, are skipped.
				if (item.Team != null)
				{
					// Force the score...Ranking already...
					item.Team.ForceScore(item.TotalScore);

					// ReceivedPoints keeps the edited round points alongside the forced total.
					item.Team.ReceivedPoints = item.Points;

					item.Team.Excluded = item.Excluded;
				}
			}
		}
	}
	#region Interface Members

	#region IDisposable Members

	public void Dispose()
	{
		// Unhooked first, so no mouse event reaches the panel while it is torn down.
		UnhookMouse();

		if (this.Font != null)
		{
			Font.Dispose();
			this.Font = null;
		}

		if (this.HeaderFont != null)
		{
			HeaderFont.Dispose();
			HeaderFont = null;
		}

		if (this.ScoreFontSmall != null)
		{
			ScoreFontSmall.Dispose();
			ScoreFontSmall = null;
		}


		if (this.TimeFont != null)
		{
			TimeFont.Dispose();
			TimeFont = null;
		}

		if (_toolbar != null)
		{
			_toolbar.Dispose();
			_toolbar = null;
		}

		// Removes the panel, then drops the texture from the engine's table before disposing it.
		_engine.DestroyObject(_panel);

		// dispose the bitmap
		_engine.Textures.Remove(_texture.Name);
		_texture.Dispose();
	}

	private void HookMouse()
	{
		// When the engine draws into another control, clicks arrive on that control. The wheel is
		// always taken from the engine. UnhookMouse must mirror this choice.
		if (_engine.ControlToRender != _engine)
		{
			_engine.ControlToRender.MouseDown += _engine_MouseDown;
		}
		else
		{
			_engine.MouseDown += _engine_MouseDown;
		}
		_engine.MouseWheel += _engine_MouseWheel;

		_mouseHooked = true;
	}

	private void UnhookMouse()
	{
		// _mouseHooked makes a second unhook do nothing.
		if (this._mouseHooked)
		{
			if (_engine.ControlToRender != _engine)
			{
				_engine.ControlToRender.MouseDown -= _engine_MouseDown;
			}
			else
			{
				_engine.MouseDown -= _engine_MouseDown;
			}
			_engine.MouseWheel -= _engine_MouseWheel;

			_mouseHooked = false;
		}
	}

	#endregion

	#region IScreenComponent Members

	public void MoveScene(float fElapsedTime)
	{
		// Fade in / Fade out
		_alphaController.MoveScene(fElapsedTime);

		// Invalidate only sets the flag. The bitmap is rebuilt and uploaded here, at most once per
		// scene update.
		if (_dirty)
		{
			Update();
			_dirty = false;
		}
	}

	public void RenderScene()
	{
	}

	/// <summary>
	/// Ignored while a fade is still running. The panel is moved out of view only when the 200 ms
	/// fade-out ends.
	/// </summary>
	public void Hide()
	{
		// watch out
		if (!_alphaController.Done())
		{
			return;
		}

		// removed any wierd mouse hooks
		if (_autoscrollTimer != null)
		{
			// Stopped, not disposed, so Show can restart the same timer.
			_autoscrollTimer.Stop();
		}

		UnhookMouse();

		// restore the mouse cursor
		QuizForm.Engine.HideCursor();

		// add our fade out...
		_alphaController.FadeType = TransparancyController.FadeinOutType.fadeOut;
		_alphaController.Transparancy = 0;
		_alphaController.Time = 200;
		_alphaController.Reset();
		_alphaController.Start();
		Busy = true;
	}

	public void Show()
	{
		// watch out
		if (!_alphaController.Done())
		{
			return;
		}

		// Unhooking first keeps a Show after the constructor's hook, or a second Show, from
		// attaching the handlers twice.
		UnhookMouse();
		HookMouse();

		// Data is re-read on every Show, so changes to ListType, CurrentRound or UseTestData made
		// after construction take effect here.
		_teamData = GetTeamData();

		// set these in case we've selected a team that has disappeared
		this.SelectedIndex = 0;
		_scrolloffset = 0;

		_bAutoScrollPaused = false;

		if (_autoscrollTimer != null)
		{
			_autoscrollTimer.Start();
		}
		UpdateScrollToolImage();

		this._downTool.Visible = this.ListType != ListTypeEnum.GroupTotalScores;
		this._upTool.Visible = this.ListType != ListTypeEnum.GroupTotalScores;
		this._resetTool.Visible = this.ListType != ListTypeEnum.GroupTotalScores;

		// Renders once before the fade starts, so the first visible frame shows the fresh data.
		Update();

		// show the mouse cursor
		QuizForm.Engine.ShowCursor();

		#region 2D fly/fade in
		// Scales the panel from 80% to full size over 0.3 s while the 400 ms fade-in runs.
		BrumeAnimation flyin = new BrumeAnimation();
		flyin.Name = Guid.NewGuid().ToString();
		flyin.TotalTime = 0.3f;
		flyin.AnimatedElements = new Brume.BrumeAnimatedElement[1];
		flyin.AnimatedElements[0].Name = _panel.Name;
		flyin.AnimatedElements[0].ScaleKeys = new Brume.BrumeScaleKey[2];
		flyin.AnimatedElements[0].ScaleKeys[0].Time = 0;
		flyin.AnimatedElements[0].ScaleKeys[0].Scale = new BrumeVector(0.8f, 0.8f, 1.0f);
		flyin.AnimatedElements[0].ScaleKeys[1].Time = flyin.TotalTime;
		flyin.AnimatedElements[0].ScaleKeys[1].Scale = new BrumeVector(1.0f, 1.0f, 1.0f);
		_panel.Animation = flyin;
		_panel.AnimationStates.PlayMode = BrumeAnimationParams.Forward;

		// Set the panel directly in the view volume
		_panel.Pos.X = 0;
		#endregion

		_alphaController.FadeType = TransparancyController.FadeinOutType.fadeIn;
		_alphaController.Time = 400;
		_alphaController.Transparancy = 255;
		_alphaController.Start();
		Busy = true;
	}

	#endregion

	#endregion

	#region Private helpers

	internal void Pause()
	{
		// Toggles rather than sets. Resuming advances a page at once instead of waiting a full
		// interval.
		_bAutoScrollPaused = !_bAutoScrollPaused;
		UpdateScrollToolImage();
		Invalidate();
		if (!_bAutoScrollPaused)
		{
			AutoscrollTimer_Tick(null, null);
		}
	}

	private void UpdateScrollToolImage()
	{
		if (_scrollTool == null)
			return;

		if (_bAutoScrollPaused)
		{
			_scrollTool.Picture = torsaNix.Properties.Resources.scrollstart;
		}
		else
		{
			_scrollTool.Picture = torsaNix.Properties.Resources.scroll;
		}
		Invalidate();
	}
	#endregion

	public enum ListTypeEnum
	{
		Unknown,
		TeamsTotalScores,
		TeamsResponsePoints,
		TeamsTotalScoresResponsePoints,
		Teams50,
		GroupTotalScores
	}
	#endregion
}
}
