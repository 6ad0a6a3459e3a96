/*
 * Draws a quiz status strip into a 1065×160 texture on a textured square in the 3D engine. The
 * strip holds a countdown clock with a pie, a question counter, points and vote counts,
 * vote-result bars, per-team buzz times and a grid of the latest buzzed team names. Property
 * setters and actions only change state and set _dirty. MoveScene then redraws the whole texture
 * through Update, under a lock, once per dirty frame. The countdown combines a one-second
 * System.Timers.Timer, which decrements CurrentTimeSec, with a Stopwatch that measures time into
 * the current second, so remaining time and interpolated points are accurate below one second.
 * Show and Hide slide the panel between two positions, and ShowAndStart sets a flag so the
 * countdown starts only when the slide-in animation ends.
 */
using System;
using System.Collections.Generic;
using Brume;
using System.Drawing;
using System.Timers;
using System.Threading;
using System.Collections;
using System.Drawing.Text;
using System.Diagnostics;
using torsaNix.Helpers;
using iQSettings;
using System.Drawing.Drawing2D;

namespace torsaNix.Meshes
{
	/// <summary>
	/// Dispose releases GDI+ objects made by the constructor; call it once the panel is no longer
	/// rendered.
	/// </summary>
	class InfoPanel : Screens.IScreenComponent, IDisposable
	{
		public delegate void TimeoutHandler();
		public delegate void StartTimerHandler();

		/// <summary>
		/// Raised from _timer_Elapsed when CurrentTimeSec reaches zero; with no SynchronizingObject
		/// set, System.Timers.Timer raises Elapsed on a thread-pool thread, so handlers run there
		/// and not on the render thread.
		/// </summary>
		public event TimeoutHandler Timeout;
		/// <summary>
		/// Raised by Start and ShowAndContinue, including when MaxTime is zero and no countdown
		/// actually runs.
		/// </summary>
		public event StartTimerHandler StartTimer;

		/// <summary>
		/// Every layout rectangle built in the constructor is in pixels of this texture, so
		/// changing the size means moving those rectangles too.
		/// </summary>
		const int cTextureWidth = 1065;
		const int cTextureHeight = 160;

		/// <summary>
		/// Serves both as the width of the coin image box and as the extra half-width the points
		/// box gets when the points reach four or more digits.
		/// </summary>
		const int votesCorrection = 50;

		/// <summary>
		/// Width and height of each buzz-time box; boxes are placed 125 px apart, so a width above
		/// 125 makes them overlap.
		/// </summary>
		const int cTimeInfoX = 100;
		const int cTimeInfoY = 70;

		int _maxQuestions;
		/// <summary>
		/// Gets/sets max number of questions
		/// </summary>
		public int MaxQuestions
		{
			get { return this._maxQuestions; }
			set
			{
				this._maxQuestions = value;
				// Every setter that changes drawn content sets _dirty; the texture is only
				// repainted on the next MoveScene, not here.
				this._dirty = true;
			}
		}

		/// <summary>
		/// Sets image texturing shader that determines how the texture on the image as a whole is adjusted
		/// </summary>
		public Brume.BrumeShader Shader
		{
			set
			{
				// The value is not stored, so it only takes effect through the panel's render
				// states.
				if (this._panel != null)
				{
					this._panel.RenderStates.Shader = value;
				}
			}
		}

		/// <summary>
		/// True if test question
		/// </summary>
		public bool IsTestQuestion
		{
			get; set;
		}

		/// <summary>
		/// If set only show audience response data
		/// </summary>
		public bool IsAudienceResponse
		{
			get; set;
		}

		/// <summary>
		/// Determines whether hides or shows texture
		/// </summary>
		public bool Visible
		{
			get; set;
		}

		int _currentQuestion;
		/// <summary>
		/// Gets/set current question
		/// </summary>
		public int CurrentQuestion
		{
			get { return this._currentQuestion; }
			set
			{
				this._currentQuestion = value;
				_dirty = true;
			}
		}

		/// <summary>
		/// Gets thether timer is counting down
		/// </summary>
		public bool TimerRunning
		{
			// Reflects only the one-second timer; after Pause or Stop, or once the countdown hits
			// zero, this is false even though CurrentTimeSec may be above zero.
			get { return this._timer.Enabled; }
		}

		int _pointsAtStart;
		/// <summary>
		/// Gets/sets points available at the start of the countdown
		/// </summary>
		public int PointsAtStart
		{
			get { return this._pointsAtStart; }
			set
			{
				this._pointsAtStart = value;
				// Also resets the displayed points, so the panel shows the starting value until
				// the first timer tick recomputes it through ExactPoints.
				_currPoints = value;
				_dirty = true;
			}
		}

		/// <summary>
		/// Gets/sets points available at the end of the countdown
		/// </summary>
		public int PointsAtEnd
		{
			get { return this._pointsAtEnd; }
			// Does not mark the panel dirty; the new end value only shows after the next tick
			// recomputes _currPoints.
			set { this._pointsAtEnd = value;}
		}

		int _penaltyPointsAtStart;
		/// <summary>
		/// Gets/sets penalty points deducted at start of countdown
		/// </summary>
		public int PenaltyPointsAtStart
		{
			get { return this._penaltyPointsAtStart; }
			set { this._penaltyPointsAtStart = value;}
		}

		int _penaltyPointsAtEnd;
		/// <summary>
		/// Gets/sets penalty points deducted at end of countdown
		/// </summary>
		public int PenaltyPointsAtEnd
		{
			get { return this._penaltyPointsAtEnd; }
			set{ this._penaltyPointsAtEnd = value;}
		}

		/// <summary>
		/// Gets number of points exactly at current countdown time
		/// </summary>
		public int ExactPoints
		{
			get
			{
				// Interpolation is skipped when there is no countdown length (it would divide by
				// zero) or when the value does not change over time.
				if(MaxTime > 0 && PointsAtEnd != PointsAtStart)
				{
					return InterPolate(PointsAtStart,PointsAtEnd,MaxTime * 1000,this.RemainingTimeMs);
				}
				else
				{
					return PointsAtStart;
				}
			}
		}

		/// <summary>
		/// Gets the number of penalty points exactly at current countdown time
		/// </summary>
		public int ExactPenaltyPoints
		{
			get
			{
				// Same scheme as ExactPoints, applied to the penalty range.
				if(MaxTime > 0 && PenaltyPointsAtEnd != PenaltyPointsAtStart)
				{
					return InterPolate(PenaltyPointsAtStart,PenaltyPointsAtEnd,MaxTime * 1000,this.RemainingTimeMs);
				}
				else
				{
					return PenaltyPointsAtStart;
				}
			}
		}

		/// <summary>
		/// Maps remaining time linearly onto the inclusive range between the two values, so the
		/// start value shows at full time and the end value at zero. Decreasing example: start 100,
		/// end 10, max 30000 ms, remaining 15000 gives 91 steps × 0.5 = 45.5, ceiling 46, result 10
		/// + 46 − 1 = 55. At remaining 0 the raw value is 9, which the clamp lifts to 10.
		/// Increasing example: start 10, end 100, remaining 15000 gives 100 − 46 + 1 = 55. At
		/// remaining 0 the raw value is 101, which is clamped to 100.
		/// </summary>
		int InterPolate(int pointsAtStart, int pointsAtEnd, int maxTimeMs, long remainingTimeMs)
		{
			if(pointsAtStart > pointsAtEnd )
			{
				//points are counting down
				int _points = (pointsAtStart - pointsAtEnd) + 1;
				float rtime = ((float)remainingTimeMs / (float)maxTimeMs);
				float pointsRemaining = rtime * _points;
				// The ceiling keeps the start value showing for the first part of the countdown
				// instead of dropping one step immediately.
				int points = pointsAtEnd + (int)Math.Ceiling(pointsRemaining) - 1;

				return Math.Max(points, pointsAtEnd);
			}
			else
			{
				int _points = pointsAtEnd - pointsAtStart + 1;
				float rtime = ((float)remainingTimeMs / (float)maxTimeMs);
				float pointsRemaining = rtime * _points;
				int points = pointsAtEnd - (int)Math.Ceiling(pointsRemaining) + 1;

				// Clamped because at zero remaining time the formula overshoots the end value by
				// one.
				return Math.Min(points, pointsAtEnd);
			}
		}

		int _votes;
		/// <summary>
		/// Gets/sets number of votes
		/// </summary>
		public int Votes
		{
			get { return this._votes; }
			set
			{
				this._votes = value;
				_dirty = true;
			}
		}

		/// <summary>
		/// Each of these display flags defaults to drawing its element, except ShowPoints and
		/// ShowStats, which start false.
		/// </summary>
		bool _showVotes = true;
		/// <summary>
		/// Show votes/number of users or not
		/// </summary>
		public bool ShowVotes
		{
			get { return this._showVotes; }
			set
			{
				this._showVotes = value;
				_dirty = true;
			}
		}

		bool _drawClock = true;
		/// <summary>
		/// Draw clock or not
		/// </summary>
		public bool DrawClock
		{
			get { return this._drawClock; }
			set
			{
				this._drawClock = value;
				_dirty = true;
			}
		}

		bool _drawPie = true;
		/// <summary>
		/// Draw pie (time ellapsed) or not
		/// </summary>
		public bool DrawPie
		{
			get { return this._drawPie; }
			set
			{
				this._drawPie = value;
				_dirty = true;
			}
		}

		bool _showPoints;
		/// <summary>
		/// Show of hide points in the time panel
		/// </summary>
		public bool ShowPoints
		{
			get { return this._showPoints; }
			set
			{
				this._showPoints = value;
				_dirty = true;
			}
		}

		bool _showStats;
		/// <summary>
		/// Show or hide statistics,
		/// </summary>
		public bool ShowStats
		{
			get { return this._showStats; }
			set
			{
				this._showStats = value;
				_dirty = true;
			}
		}

		bool _showQuestionCounter = true;
		/// <summary>
		/// Draw or don't draw question counter
		/// </summary>
		public bool DrawQuestionCounter {
			get { return this._showQuestionCounter;}
			set {
				this._showQuestionCounter = value;
				_dirty = true;
			}
		}

		/// <summary>
		/// Increases countdown time in VIPS
		/// </summary>
		public void IncTime()
		{
            // Bounded to MaxTime. Stopwatch.Reset also stops the stopwatch, so during a countdown
            // RemainingTimeMs stays on whole seconds until the next tick calls Restart.
            if (this.CurrentTimeSec < this.MaxTime)
            {
                this.CurrentTimeSec++;
                _stopwatch.Reset();
                this._dirty = true;
            }
		}

        /// <summary>
		/// Decrements countdown time in VIPS
		/// </summary>
		public void DecTime()
		{
            // Also called by every timer tick; the lower bound stops the value from going below
            // zero.
            if (this.CurrentTimeSec > 0)
            {
                this.CurrentTimeSec--;
                _stopwatch.Reset();
                this._dirty = true;
            }
		}


		/// <summary>
		/// Gets the remaining time in milliseconds
		/// </summary>
		public long RemainingTimeMs
		{
			// The stopwatch is restarted on each tick, so it holds only the time into the current
			// second. Example: CurrentTimeSec 12 with 400 ms elapsed gives 11600. The result is
			// clamped at 0.
			get { return Math.Max(0,this.CurrentTimeSec * 1000 - this._stopwatch.ElapsedMilliseconds); }
		}

		/// <summary>
		/// Gets elapsed time in milliseconds
		/// </summary>
		public long ElapsedTimeMs
		{
			// Example: MaxTime 30 and 11600 ms remaining gives 18400 ms elapsed.
			get { return this.MaxTime * 1000 - this.RemainingTimeMs; }
		}

		int _curTime = 30;
		/// <summary>
		/// Gets/sets the current time left of the timer
		/// </summary>
		public int CurrentTimeSec
		{
			get { return this._curTime; }
			// Does not set _dirty; IncTime, DecTime and the MaxTime setter do that themselves.
			set { this._curTime = value; }
		}

		int _maxTime = 30;
		/// <summary>
		/// Gets/sets length in seconds of timer 
		/// </summary>
		public int MaxTime
		{
			get { return this._maxTime; }
			set
			{
				this._maxTime = value;
				// Setting the length also refills the countdown, so assign MaxTime before Start to
				// begin from full time.
				this.CurrentTimeSec = this._maxTime;
				_dirty = true;
			}
		}

		/// <summary>
		/// Gets/sets transparancy of infopanel
		/// </summary>
		public byte Transparancy
		{
			get { return this._transparancy; }
			set
			{
				this._transparancy = value;
				if (this._transparentMaterial != null)
				{
					// Transparency lives in the material, not in the texture, so no redraw is
					// needed for it to take effect.
					this._transparentMaterial.SetGlobalTransparency(this._transparancy);
				}
			}
		}

		/// <summary>
		/// Removes the buzz time of a team from in memory collection
		/// </summary>
		public void RemoveBuzzTime(int nTeam)
		{
			// Removing an absent team is a no-op and does not trigger a redraw.
			if (_buzzTimePerTeam.ContainsKey(nTeam))
			{
				_buzzTimePerTeam.Remove(nTeam);
				_dirty = true;
			}
		}

		/// <summary>
		/// Adds the buzz time of a team to in memory collection
		/// </summary>
		public void AddBuzzTime(int nTeam, long passedTime)
		{
			// Only the first buzz per team is kept; later buzzes from the same team are ignored.
			// The value is read as milliseconds by DrawTimeInfo.
			if (!_buzzTimePerTeam.ContainsKey(nTeam))
			{
				_buzzTimePerTeam.Add(nTeam, passedTime);
				_dirty = true;
			}
		}

		/// <summary>
		/// Adds a team to list of buzzed teams
		/// </summary>
		public void AddBuzzed(string teamName)
		{
			// Duplicates are allowed and the queue is not bounded here; Update trims it to the
			// newest eight when it draws the buzz panel.
			_buzzedTeams.Enqueue(teamName);
			_dirty = true;
			
		}

		/// <summary>
		/// Ticks every second (interval set in the constructor) and drives _timer_Elapsed.
		/// </summary>
		System.Timers.Timer _timer = new System.Timers.Timer();
		Stopwatch _stopwatch = new Stopwatch();

		/// <summary>
		/// Keyed by team index as used with TeamTracker.Instance; value is buzz time in
		/// milliseconds.
		/// </summary>
		Dictionary<int, long> _buzzTimePerTeam = new Dictionary<int, long>();
		/// <summary>
		/// Holds team names oldest first; the buzz panel draws them newest first.
		/// </summary>
		Queue _buzzedTeams = new Queue();

		int _votesRight, _votesWrong, _votesNoVote;

		/// <summary>
		/// Shows the statistics of a vote
		/// </summary>
		public void ShowVoteStats(int votesRight, int votesWrong, int votesNoVote)
		{
			this._votesRight = votesRight;
			this._votesWrong = votesWrong;
			this._votesNoVote = votesNoVote;
			_dirty = true;

			// Writes the field directly; _dirty is already set above, so the stats show on the
			// next frame.
			this._showStats = true;
		}

		public InfoPanel(Brume.Brume engine, byte transparancy)
		{
			this._engine = engine;
			this._transparancy = transparancy;

			// panel geobject aanmaken
			this._panel = new BrumeSquareTextured(engine, Guid.NewGuid().ToString(), 10, 10);
			this._panel.Mesh.VbDynamic = true;

			this._panel.HasGlobalSize = false;

			// An engine width of exactly 1296 gets a narrower panel; any other width uses 4.4.
			if (this._engine.Width == 1296)
				this._panel.XSize = 4.13f;
			else
				this._panel.XSize = 4.4f;
			this._panel.YSize = 0.7f;

			// The hidden position is higher and further back in z than the shown one; the panel
			// starts hidden and Show and Hide animate between the two.
			this._shown = new BrumeVector(0f, 1.4f, -0.01f);
			this._hidden = new BrumeVector(0f, 1.7f, -0.8f);

			this._panel.Pos = this._hidden;
			this.Visible = false;

			// material op unlit zetten
			this._panel.RenderStates.Lighted = false;
			this._panel.ForcedVisibility = true;

			// display eigen ambiente wardes en hoogste
			this._panel.RenderStates.UseOwnAmbientLight = true;
			this._panel.RenderStates.AmbientLight = System.Drawing.Color.White;

			// texture voor panel aanmaken
			this._texture = new BrumeTexture(engine, ObjectName.Unique("infopanel"), cTextureWidth, cTextureHeight, 1, BrumeTextureParams.Filter_Bilinear | BrumeTextureParams.MipFilter_Bilinear);

			// texture zetten bij de shape
			this._panel.RenderStates.Texture[0] = this._texture;

			// alpha blending aan zetten (100% van alpha texture gebruiken)
			this._panel.RenderStates.AlphaBlending = BrumeRenderParams.AlphaBlending_Add;

			// mask texture toevoegen
			this._panel.RenderStates.Texture[1] = engine.GetTexture("mask.dds");
			// Texture stage 1 modulates the drawn strip with the mask texture, so the mask shapes
			// what part of the strip is visible.
			this._panel.RenderStates.TextureStates[1].ColorArg2 = BrumeTextureParams.stageselect1;
			this._panel.RenderStates.TextureStates[1].ColorOperation = BrumeTextureParams.D3DTOP_MODULATE;

			this._transparentMaterial = new BrumeMaterial(engine, Guid.NewGuid().ToString());
			// The same material is updated later by the Transparancy setter.
			this._transparentMaterial.SetGlobalTransparency(this._transparancy);
			this._panel.RenderStates.material = _transparentMaterial;

			// een event aanmaken zodat we in het geval van animatie stoppen
			this._panel.AnimationEnd += new BrumeObject.BrumeAnimationHandler(_panel_AnimationEnd);

			// The digital fonts here are per instance and are disposed in Dispose.
			this._digitFont		  = torsaNix.Helpers.FontHelper.CreateDigital(70f);
			this._clockFont       = torsaNix.Helpers.FontHelper.CreateDigital(40f);
			// _questionFont is static like the three fonts below, but it is replaced on every
			// construction, while those are only created when still null.
			_questionFont    = torsaNix.Helpers.FontHelper.CreateDigital(14f);
			this._voteFont        = torsaNix.Helpers.FontHelper.CreateArialBold(10f);



			// Layout for the points box (coin image plus number) and, below, the votes box;
			// RecalcLayout shifts and widens copies of these per frame.
			this._rectCoins = new Rectangle(855, 40, votesCorrection, 63);
			this._rectPointsToWin = new Rectangle(920, 30, 130, 80);

			this._rectVotesImage = new Rectangle(630, 35, 70, 70);
			this._rectVotes		 = new Rectangle(705, 30, 130, 80);

			this._rectVoteResultsImg = new Rectangle(155, 35, 100, 100);
			this._rectVoteResults	 = new Rectangle(230, 30, 380, 80);

			this._rectClockTimer      = new Rectangle(8, 37, 150, 100);
			this._rectArc			  = new Rectangle(33, 36, 100, 100);
			this._pointClock          = new Point(19, 20);
			this._arcBrush            = new LinearGradientBrush(this._rectArc, SkinManager.Instance.InfoPanelSkin.ClockColor2, SkinManager.Instance.InfoPanelSkin.ClockColor1, LinearGradientMode.Horizontal);

			int imgWidth = 20;
			int offState = 23;
			// Icons for right, wrong and no vote are stacked 23 px apart inside the vote-results
			// area. With its top at 30 they sit at 35, 58 and 81.
			this._rectImgRight =  new Rectangle(this._rectVoteResults.Left + 10, this._rectVoteResults.Top + 5, imgWidth, imgWidth);
			this._rectImgWrong =  new Rectangle(this._rectVoteResults.Left + 10, this._rectImgRight.Top + offState, imgWidth, imgWidth);
			this._rectImgNoVote = new Rectangle(this._rectVoteResults.Left + 10, this._rectImgWrong.Top + offState, imgWidth - 2, imgWidth - 2);

			int rectHeight = 13;
			int rectWidth = this._rectVoteResults.Width - 75;
			int rectVOffset = 2;
			int rectImgOffset = 8;
			// Bars start 8 px right of the icons and are centred on them, plus 2 px. Example:
			// right icon top 35 and height 20 give a bar Y of 2 + 35 + (20 − 13) / 2 = 40, at X
			// 268 and 305 px wide.
			this._rectRight =    new Rectangle(this._rectImgRight.Right + rectImgOffset, rectVOffset + this._rectImgRight.Top  + (this._rectImgRight.Height - rectHeight)/2,  rectWidth, rectHeight);
			this._rectWrong =    new Rectangle(this._rectImgRight.Right + rectImgOffset,  rectVOffset + this._rectImgWrong.Top  + (this._rectImgWrong.Height - rectHeight)/2,  rectWidth,rectHeight);
			this._rectNoVote =   new Rectangle(this._rectImgRight.Right + rectImgOffset, rectVOffset + this._rectImgNoVote.Top + (this._rectImgNoVote.Height - rectHeight)/2, rectWidth,rectHeight);

			this._brushRight = new LinearGradientBrush(this._rectRight, Color.Green, IQLib.ColorHelper.Darker(Color.Green,60f), LinearGradientMode.Vertical);
			this._brushWrong = new LinearGradientBrush(this._rectWrong, Color.OrangeRed, IQLib.ColorHelper.Darker(Color.OrangeRed,60f), LinearGradientMode.Vertical);
			this._brushNoVote = new LinearGradientBrush(this._rectNoVote, Color.FromArgb(38, 91, 146), IQLib.ColorHelper.Darker(Color.FromArgb(38, 91, 146), 60f), LinearGradientMode.Vertical);

			this._penRight = new Pen(IQLib.ColorHelper.Lighter(Color.Green,20f));
			this._penWrong = new Pen(IQLib.ColorHelper.Lighter(Color.OrangeRed,20f));
			this._penNoVote = new Pen(IQLib.ColorHelper.Lighter(Color.FromArgb(38, 91, 146),20f));


			this._brushVotePanel = new LinearGradientBrush(this._rectVoteResults, SkinManager.Instance.InfoPanelSkin.StatsPanelColor1, SkinManager.Instance.InfoPanelSkin.StatsPanelColor2, LinearGradientMode.Horizontal);

			this._timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
			// Each Elapsed event takes exactly one second off CurrentTimeSec.
			this._timer.Interval = 1000;

			if (_scoreFont == null)
				_scoreFont = torsaNix.Helpers.FontHelper.CreateDigital(16.0f);

			if (_nameFont == null)
				_nameFont = torsaNix.Helpers.FontHelper.CreateArial(15.0f);

			if (_nameFontSmall == null)
				_nameFontSmall = torsaNix.Helpers.FontHelper.CreateArial(12.0f);

			this._rectTimeInfo = new Rectangle(230, 35, cTimeInfoX, cTimeInfoY);
			this._scoreRect = new Rectangle(230, 35, cTimeInfoX, 35);
			this._scoreRect.Inflate(-4, -10);
			this._rectScoreText = this._scoreRect;
			this._rectScoreText.Inflate(-10, -10);

			// load from quiz skins
			switch (SkinManager.Instance.InfoPanelSkin.Clock)
			{
				case Helpers.InfoPanelSkin.ClockEnum.Default:
					this._clockPlate = torsaNix.Properties.Resources.clock;
					break;
				case Helpers.InfoPanelSkin.ClockEnum.MrBright:
					this._clockPlate = torsaNix.Properties.Resources.ixravoclock;
					break;
				case Helpers.InfoPanelSkin.ClockEnum.QuizXpress:
					this._clockPlate = torsaNix.Properties.Resources.quizxpressclock;
					break;
				// A custom clock plate file that cannot be loaded falls back to a built-in plate
				// and logs the reason.
				case Helpers.InfoPanelSkin.ClockEnum.File:
					try
					{
						this._clockPlate = System.Drawing.Image.FromFile(torsaNix.Helpers.SkinManager.FindResource(SkinManager.Instance.InfoPanelSkin.ClockFile)) as Bitmap;
					}
					catch (Exception ex)
					{
						this._clockPlate = torsaNix.Properties.Resources.quizxpressclock;
						Brume.BrumeLog.error(this,string.Format("Cannot load skin file {0}, reason {1}",
							SkinManager.Instance.InfoPanelSkin.ClockFile,
							ex.Message));
					}
					break;
			}

			this._clockHighlight = torsaNix.Properties.Resources.clockhl;


			// Registered only after all render states, textures and the material are set on the
			// square.
			engine.InitObject(this._panel);
		}


		/// <summary>
		/// Fires for every animation end, including Hide; only the slide-in started by ShowAndStart
		/// starts the countdown, and the flag is cleared so later animations do not start it again.
		/// </summary>
		void _panel_AnimationEnd(BrumeObject sender)
		{
			if (_starting)
			{
				Start();
				_starting = false;
			}
		}

		void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (this.CurrentTimeSec > 0)
			{
				// DecTime resets the stopwatch before ExactPoints reads it, so the displayed
				// points are computed on a whole-second boundary.
				this.DecTime();
				_dirty = true;

				_currPoints = ExactPoints;

				// Restart zeroes and runs the stopwatch again, giving RemainingTimeMs sub-second
				// precision within the new second.
				_stopwatch.Restart();
			}

			// Checked separately so that the tick which brings the time from 1 to 0 also stops
			// everything and raises Timeout in the same call.
			if (this.CurrentTimeSec == 0)
			{
				_stopwatch.Stop();
				this._timer.Stop();

				if (this.Timeout != null)
					this.Timeout();

				// After timeout the clock digits turn grey until Start or ShowAndStartOrWait sets
				// the countdown colour again.
				_colorClockText = _colorClockTextIdle;
			}

		}
		/// <summary>
		/// Starts the countdown or timer    
		/// </summary>
		public void Start()
		{
			_colorClockText = _colorClockTextCountdown;

			this.DrawPie = true;
			// With MaxTime zero, neither the timer nor the stopwatch runs, but the pie flag and
			// the StartTimer event still apply.
			if (this.MaxTime > 0)
			{
				this._timer.Start();

				// Reset followed by Start counts the first second from now. CurrentTimeSec is not
				// refilled, so a stopped countdown resumes from its current value.
				_stopwatch.Reset();
				_stopwatch.Start();
			}

			if (StartTimer != null)
				StartTimer();
		}

		public void ShowAndContinue()
		{
			// Resumes the timer and stopwatch from where they stopped, without the slide-in
			// animation, and clears buzz data and stats for the new round.
			this.Continue();
			_buzzTimePerTeam.Clear();
			_buzzedTeams.Clear();
			_showStats = false;
			_dirty = true;
			if (StartTimer != null)
				StartTimer();
		}

		/// <summary>
		/// Shows and then starts panel
		/// </summary>
		public void ShowAndStart()
		{
			ShowAndStartOrWait(true);
		}

		public void ShowAndWait()
		{
			ShowAndStartOrWait(false);
		}

		/// <summary>
		/// With start false the panel slides in with the pie hidden, and nothing counts down until
		/// Start or Continue is called.
		/// </summary>
		private void ShowAndStartOrWait(bool start)
		{
			_colorClockText = _colorClockTextCountdown;
			_starting = start;
			DrawPie = start;
			_showStats = false;
			this.Show();
			_dirty = true;


			_buzzTimePerTeam.Clear();
			_buzzedTeams.Clear();

		}

		bool _starting;

		/// <summary>
		/// Stops the panel
		/// </summary>
		public void Stop()
		{
			// Unlike Pause, the pie flag is left as it was.
			this._timer.Stop();
			_stopwatch.Stop();

		}

		/// <summary>
		/// Pause the panel
		/// </summary>
		public void Pause()
		{

			this._timer.Stop();
			_stopwatch.Stop();
			// Hiding the pie marks the panel dirty through the DrawPie setter, so the frozen state
			// is redrawn.
			this.DrawPie = false;
			

		}

		public void Continue()
		{
			this._timer.Start();
			// Stopwatch.Start resumes without zeroing, so the sub-second part carries on from the
			// pause.
			_stopwatch.Start();
			this.DrawPie = true;
		}

		/// <summary>
		/// Resets all collected data
		/// </summary>
		public void Reset()
		{
			// Only buzz data is cleared; timer, points and vote stats are left untouched.
			_buzzTimePerTeam.Clear();
			_buzzedTeams.Clear();
		}

		/// <summary>
		/// The rect is a struct copy, so the height and position changes below do not affect the
		/// caller's rectangle.
		/// </summary>
		void DrawTimeInfo(KeyValuePair<int, long> kvp, Rectangle rect, Graphics g)
		{
			TeamTracker tracker = TeamTracker.Instance;
			Team team = TeamTracker.Instance[kvp.Key];
			using (LinearGradientBrush background = new LinearGradientBrush(rect, Color.FromArgb(70, 70, 70), Color.FromArgb(0, 0, 0), LinearGradientMode.Vertical))
			{
				IQLib.DrawHelper.DrawRoundRect(g, Pens.Silver, background, rect.Left, rect.Top, rect.Width, rect.Height, 5.0f);

				// The top half shows the team's demographic group when it has one, otherwise its
				// name.
				rect.Height /= 2;
				string name;
				if (team.DemographicGroup.Length > 0)
				{
					name = team.DemographicGroup;
				}
				else
				{
					name = team.Name;
				}
				IQLib.DrawHelper.DrawText(g, rect, name, _nameFont, 0, true, Color.Black, Color.White, 255);
			}
			TimeSpan ts = TimeSpan.FromMilliseconds(kvp.Value);
			// Only the seconds component is shown. Example: 2345 ms gives "02:345"; 61 s would
			// show as "01".
			string str = string.Format("{0:00}:{1:000}", ts.Seconds, ts.Milliseconds);
			// With the 70 px box height halved to 35, the time text moves down 17 + 20 = 37 px.
			rect.Y += rect.Height / 2 + 20;
			IQLib.DrawHelper.DrawText(g, rect, str, _scoreFont, 0, false, Color.Black, Color.Gold, 200);
		}

		/// <summary>
		/// These offsets and scales are recomputed by RecalcLayout on each redraw and applied to
		/// copies of the base rectangles in Update.
		/// </summary>
		Size _votesScale = new Size(0, 0);
		Size _pointsScale = new Size(0, 0);
		Point _votesOffset = new Point(0, 0);
		Point _votesImageOffset = new Point(0, 0);

		Point _pointsImageOffset = new Point(0, 0);
		Point _pointsOffset = new Point(0, 0);
		Color _colorClockText = Color.Black;
		/// <summary>
		/// The countdown colour is used while running and the idle colour after timeout.
		/// </summary>
		Color _colorClockTextCountdown = Color.Black;
		Color _colorClockTextIdle = Color.DarkGray;

		// data team draaien tot 8 teams, "-" tot 8 teams gevuld.

		/// <summary>
		/// Draws who buzzed the first based upon a queue 
		/// </summary>
		void DrawBuzzedTeam(string teamName, Rectangle rect, Graphics g, Color c)
		{
			using (LinearGradientBrush background = new LinearGradientBrush(rect, Color.FromArgb(70, 70, 70), Color.FromArgb(0, 0, 0), LinearGradientMode.Vertical))
			{
				IQLib.DrawHelper.DrawText(g, rect, teamName, _nameFontSmall, 0, true, Color.Black, c, 255);
			}
		}

		/// <summary>
		/// Widens and shifts the points and votes boxes as their numbers gain digits. Inflate grows
		/// each side by the width, so a scale of 25 adds 50 px in total. The values keep their
		/// previous state when the matching flag is off.
		/// </summary>
		private void RecalcLayout()
		{
			if (this.ShowPoints)
			{
				// Bands: below 100 uses the base layout; 100–999 shifts the box 25 px left and the
				// coin 50 px left; 1000 and up doubles both.
				if (this._currPoints < 100) {
					_pointsOffset.X = 0;
					_pointsScale.Width = 0;
					_pointsImageOffset.X = 0;
				}
				else if (this._currPoints < 1000) {
					_pointsOffset.X = -25;
					_pointsScale.Width = 25;
					_pointsImageOffset.X = -50;
				}
				else {
					_pointsOffset.X = -50;
					_pointsScale.Width = votesCorrection;
					_pointsImageOffset.X = -100;
				}
			}


			if (this.ShowVotes)
			{
				if (_votes > 99)
				{
					_votesScale.Width = 25;
					_votesOffset.X = -25;
					_votesImageOffset.X = -50;
				}
				else
				{
					_votesScale.Width = 0;
					_votesOffset.X = 0;
					_votesImageOffset.X = 0;
				}

				// The votes box moves left together with the coin image so the two do not overlap.
				// When points are hidden it moves 200 px right into the freed space. Example: 150
				// votes and 1200 points give a votes offset of −25 − 100 = −125.
				if (ShowPoints)
				{
					_votesOffset.X += _pointsImageOffset.X;
					_votesImageOffset.X += _pointsImageOffset.X;
				}
				else
				{
					_votesOffset.X += 200;
					_votesImageOffset.X += 200;
				}
			}
		}

		/// <summary>
		/// Updates texture and renders all the items
		/// No need to call this method externally
		/// </summary>
		public void Update()
		{
			// Repaints the entire texture in a fixed back-to-front order. It is called from
			// MoveScene, which holds the lock and clears _dirty afterwards.
			Graphics gc = null;
			this.RecalcLayout();

			try
			{
				// texture bitmap pakken zodat we daarin kunnen renderen
				gc = this._texture.GetGraphics();

				//High quality rendering
				gc.SmoothingMode = SmoothingMode.HighQuality;
				gc.PixelOffsetMode = PixelOffsetMode.HighQuality;
				gc.InterpolationMode = InterpolationMode.HighQualityBicubic;
				gc.TextRenderingHint = TextRenderingHint.AntiAlias;

				// render alles hier


				// hele texture zwart maken
				gc.FillRectangle(Brushes.Black, new Rectangle(0, 0, cTextureWidth, cTextureHeight));


				string skinSpec = SkinManager.Instance.InfoPanelSkin.BackgroundImage.ToLower();
				// A custom background is loaded once and cached. If loading fails the cache stays
				// null, so the load is retried and the placeholder drawn on every redraw.
				if (skinSpec == "default" || String.IsNullOrEmpty(skinSpec))
				{
					gc.DrawImage(torsaNix.Properties.Resources.strip, 0, 0, cTextureWidth, cTextureHeight);
				}
				else
				{
					try
					{
						if (_stripImage == null)
						{
							_stripImage = Image.FromFile(torsaNix.Helpers.SkinManager.FindResource(skinSpec), true);
						}
						gc.DrawImage(_stripImage, 0, 0, cTextureWidth, cTextureHeight);
					}
					catch (Exception)
					{
						gc.DrawImage(torsaNix.Properties.Resources.linkgone, 0, 0, cTextureWidth, cTextureHeight);
					}
				}



				// Vote stats also need the skin to allow them, and they are never drawn in
				// audience-response mode.
				if (_showStats && !this.IsAudienceResponse && SkinManager.Instance.InfoPanelSkin.ShowStatistics)
				{
					DrawVoteResults(gc);
				}

				// For users
				if (ShowVotes)
				{
					EnsureUsersImage();

					Rectangle rect = _rectVotes;
					rect.Inflate(_votesScale);
					rect.Offset(this._votesOffset);

					Rectangle rectImg = _rectVotesImage;
					rectImg.Offset(this._votesImageOffset);
					// The "00" format pads single digits, so 7 votes show as "07".
					DrawNumber(gc, _votes.ToString("00"), rect, _usersImage, rectImg);
				}

				if (ShowPoints && !IsAudienceResponse)
				{
					EnsurePointsImage();

					Rectangle rect = _rectPointsToWin;
					rect.Offset(this._pointsOffset);
					rect.Inflate(_pointsScale);

					Rectangle rectImg = _rectCoins;
					rectImg.Offset(this._pointsImageOffset);
					DrawNumber(gc, _currPoints.ToString("00"), rect, _pointsImage, rectImg);
				}

				#region Time panel

				// Clock
				if (DrawClock)
				{
					gc.DrawImage(torsaNix.Properties.Resources.glare, 5, 27);
					gc.DrawImage(_clockPlate, _pointClock.X, _pointClock.Y, _clockPlate.Width, _clockPlate.Height);

					// offset is the elapsed angle in degrees. GDI+ measures angles clockwise from
					// 3 o'clock, so −90 starts at 12 o'clock and the sweep covers the remaining
					// time. Example: 15 of 30 seconds gives offset 180, start 90, sweep 180, which
					// is the left half. At full time the sweep is 360, a full disc.
					float offset = 360f - ((float)CurrentTimeSec / (float)MaxTime) * 360;
					if (DrawPie)
						gc.FillPie(_arcBrush, _rectArc, offset - 90, 360 - offset);
					// countdown clocck
					IQLib.DrawHelper.DrawText(gc, _rectClockTimer, CurrentTimeSec.ToString("00"), _clockFont, 0, false, Color.Black, _colorClockText, 255);
				}
				// No clock displayed image e.g. Buzzee
				else
				{
					EnsureNoClockImage();

					if (_noClockImage != null)
					{
						int offsetTop = this._pointClock.Y + 10;
						gc.DrawImage(_noClockImage, _pointClock.X, offsetTop);
						gc.DrawImage(torsaNix.Properties.Resources.glare, 5, 27);
					}
				}

				// Show question counter
				if (DrawQuestionCounter)
				{
					Rectangle rectClock = this._rectClockTimer;
					// The counter sits 26 px below the clock digits; test questions show "TEST"
					// instead of current/max.
					rectClock.Offset(0, 26);
					IQLib.DrawHelper.DrawText(gc, rectClock,
						IsTestQuestion ? "TEST" : String.Format("{0}/{1}", CurrentQuestion, MaxQuestions),
						 _questionFont, 0, false, Color.Black, Color.Black, 255);
				}


				// wraps the highlight and glare around the clock. 
				if (DrawClock)
				{

					// Drawn after the digits and counter so the highlight overlays them.
					gc.DrawImage(_clockHighlight, _pointClock.X, _pointClock.Y, _clockHighlight.Width, _clockHighlight.Height);
				}

				// Show team buzz times
				if (_buzzTimePerTeam.Count > 0 && !IsAudienceResponse)
				{
					int draw = 0;
					TeamTracker tracker = TeamTracker.Instance;
					Rectangle rectTime = _rectTimeInfo;

					foreach (KeyValuePair<int, long> timeInfo in _buzzTimePerTeam)
					{
						// At most five boxes are drawn, 125 px apart, in the dictionary's
						// enumeration order.
						if (draw > 4)
							break;

						DrawTimeInfo(timeInfo, rectTime, gc);
						rectTime.X += 125;
						draw++;
					}
				}
				#endregion


				#region Buzzing team panel

				// The buzzed-team grid shares the stats area, so it is only drawn while stats are
				// hidden and the skin enables it.
				if (_buzzedTeams.Count > 0 && !IsAudienceResponse && !_showStats && SkinManager.Instance.InfoPanelSkin.ShowVotingTeamNames)
				{
					// render buzz panel
					Rectangle rectTeam = this._rectVoteResults;
					rectTeam.Offset(_votesImageOffset);
					

					using (LinearGradientBrush background = new LinearGradientBrush(rectTeam, SkinManager.Instance.InfoPanelSkin.StatsPanelColor1, SkinManager.Instance.InfoPanelSkin.StatsPanelColor2, LinearGradientMode.Horizontal))
					{
						IQLib.DrawHelper.DrawRoundRect(gc, Pens.LightSteelBlue, background, rectTeam.X, rectTeam.Y, rectTeam.Width, rectTeam.Height, 5.0f);
					}

					// Keeps only the newest eight names, since the grid has two rows of four
					// cells.
					while (_buzzedTeams.Count > 8)
						_buzzedTeams.Dequeue();

					int x = rectTeam.X + 5;
					int y = rectTeam.Y + 5;
					int w = rectTeam.Width / 4;
					int h = rectTeam.Height / 2;
					Color c = Color.Yellow;
					object[] array = _buzzedTeams.ToArray();
						
					// Walks the array from its end, so the newest buzz is drawn first and is the
					// only one in yellow.
					for (int i = array.Length; i > 0; i--) {

						string name = array[i-1] as string;
						
						// if grouped: show the demographic group
						if (iQSettings.Settings.GroupedKeypadsVotingMode == iQSettings.Settings.GroupedKeypadsVotingModeType.full)
						{
							TeamTracker tracker = TeamTracker.Instance;
							Team[] teams = tracker.GetAllTeams();
							Team t = Array.Find<Team>(teams, s => s.Name.Equals(name));
							if (t.DemographicGroup.Length > 0)
							{
								name = t.DemographicGroup;
							}
						}
						DrawBuzzedTeam(name, new Rectangle(x, y, w, h), gc, c);
						
						c = Color.White;
						x += w;
						// With a 380 px wide area, cells are 95 px. After four cells x is X + 385,
						// which exceeds the right edge and wraps to the second row; after three it
						// is X + 290 and does not.
						if (x > rectTeam.X + rectTeam.Width)
						{
							x = rectTeam.X + 5;
							y = rectTeam.Y + h;
						}
					}

					// fill team panel with - if neccesarry

					// 2 lines, 4 columns tot 8
					for (int i = 1; i <= 8 - _buzzedTeams.Count; i++)
					{
						DrawBuzzedTeam("-", new Rectangle(x, y, w, h), gc, Color.White);
						x += w;
						if (x > rectTeam.X + rectTeam.Width)
						{
							x = rectTeam.X + 5;
							y = rectTeam.Y + h;
						}
					}
					

				}
				#endregion
				
			} finally
			{
				// Graphics are released back to the texture even when drawing throws, so the
				// texture stays usable for the next redraw.
				if (gc != null)
				{
					this._texture.ReleaseGraphics();
					gc.Dispose();
				}
			}
		}

		/// <summary>
		/// The cached image passed in is returned as is; the caller must store the result for
		/// caching to work. "none" returns null so nothing is drawn, and a load failure is logged
		/// and returns the placeholder image.
		/// </summary>
		private Image EnsureImage(Image image, string skinSpec, Image defaultImage)
		{
			Image img = image;
			if (img == null)
			{
				if (SkinManager.IsDefault(skinSpec))
				{
					img = defaultImage;
				}
				else if (skinSpec.ToLower() == "none")
				{
					img = null;
				}
				else
				{
					try
					{
						img = Image.FromFile(torsaNix.Helpers.SkinManager.FindResource(skinSpec), true);
					}
					catch
					{
						BrumeLog.error(this, string.Format("Failed to load image {0}", skinSpec));
						img = torsaNix.Properties.Resources.linkgone;
					}
				}
			}
			return img;
		}

		/// <summary>
		/// Same rules as EnsureImage but caches into _usersImage. With "none" it stays null and the
		/// spec is re-evaluated on each call, and DrawNumber then skips the image.
		/// </summary>
		private void EnsureUsersImage()
		{
			if (_usersImage == null)
			{
				string skinSpec = SkinManager.Instance.InfoPanelSkin.UsersImage.ToLower();
				if (SkinManager.IsDefault(skinSpec))
				{
					_usersImage = torsaNix.Properties.Resources.users;
				}
				else
					if (skinSpec == "none")
					{
						_usersImage = null;
					}
					else
						try
						{
							_usersImage = Image.FromFile(torsaNix.Helpers.SkinManager.FindResource(skinSpec), true);
						}
						catch
						{
							BrumeLog.error(this, string.Format("Failed to load image {0}", skinSpec));
							_usersImage = torsaNix.Properties.Resources.linkgone;
						}
			}
		}

		/// <summary>
		/// Same rules as EnsureUsersImage, caching into _pointsImage with the coins image as
		/// default.
		/// </summary>
		private void EnsurePointsImage()
		{
			if (_pointsImage == null)
			{
				string skinSpec = SkinManager.Instance.InfoPanelSkin.PointsImage.ToLower();
				if (SkinManager.IsDefault(skinSpec))
				{
					_pointsImage = torsaNix.Properties.Resources.coins;
				}
				else
					if (skinSpec == "none")
					{
						_pointsImage = null;
					}
					else
						try
						{
							_pointsImage = Image.FromFile(torsaNix.Helpers.SkinManager.FindResource(skinSpec), true);
						}
						catch
						{
							BrumeLog.error(this, string.Format("Failed to load image {0}", skinSpec));
							_pointsImage = torsaNix.Properties.Resources.linkgone;
						}
			}
		}

		/// <summary>
		/// Same rules, for the image shown in place of the clock; a null result makes Update skip
		/// both this image and the glare.
		/// </summary>
		void EnsureNoClockImage()
		{
			if (_noClockImage == null)
			{
				string skinSpec = SkinManager.Instance.InfoPanelSkin.NoClockImage.ToLower();
				if (SkinManager.IsDefault(skinSpec))
				{
					_noClockImage = torsaNix.Properties.Resources.buzzee;
				}
				else
					if (skinSpec == "none")
					{
						_noClockImage = null;
					}
					else
						try
						{
							_noClockImage = (Bitmap)Image.FromFile(torsaNix.Helpers.SkinManager.FindResource(skinSpec), true);
						}
						catch
						{
							BrumeLog.error(this, string.Format("Failed to load image {0}", skinSpec));
							_noClockImage = torsaNix.Properties.Resources.linkgone;
						}
			}
		}

		/// <summary>
		/// Shared by all instances and not released in Dispose.
		/// </summary>
		static Font _scoreFont, _nameFont, _nameFontSmall, _questionFont;

		Image _stripImage;
		Image _pointsImage;
		Image _usersImage;
		Image _statsImage;

		Bitmap _clockPlate;
		Bitmap _clockHighlight;
		Bitmap _noClockImage;
		int _pointsAtEnd;

		/// <summary>
		/// Draws the number stuf in the infopanel
		/// </summary>
		/// <param name="gc" type="System.Drawing.Graphics">
		///    <para>
		///    Graphics to draw on
		///    </para>
		/// </param>
		void DrawNumber(Graphics gc, string text, Rectangle rectText, Image image, Rectangle rectImage)
		{
			if (image != null)
			{
				gc.DrawImage(image, rectImage);
			}

			using (LinearGradientBrush background = new LinearGradientBrush(rectText, Color.Black, Color.FromArgb(30, 30, 0), LinearGradientMode.Vertical))
			{
				IQLib.DrawHelper.DrawRoundRect(gc, Pens.LightSteelBlue, background, rectText.X, rectText.Y, rectText.Width, rectText.Height, 5.0f);
			}

			// The number is drawn 5 px below the box's vertical centre.
			rectText.Offset(0, 5);
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.FormatFlags = StringFormatFlags.FitBlackBox;
				sf.LineAlignment = StringAlignment.Center;

				// These quality settings persist on the Graphics, so everything Update draws after
				// this uses bilinear interpolation and grid-fit text.
				gc.SmoothingMode = SmoothingMode.HighQuality;
				gc.InterpolationMode = InterpolationMode.HighQualityBilinear;
				gc.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;
				int border = 3;

				// glow behind the counter
				using (Brush bGrafW = new SolidBrush(Color.FromArgb(7, Color.Goldenrod)))
				{
					// The text is drawn 49 times (offsets −3 to 3 on both axes) with an alpha-7
					// brush, and the overlapping copies build up into a soft halo.
					for (int x = -border; x <= border; x++)
					{
						for (int y = -border; y <= border; y++)
						{
							Rectangle tmpRect = rectText;
							tmpRect.Offset(x, y);
							gc.DrawString(text,
								this._digitFont,
								bGrafW,
								new Rectangle(
								tmpRect.Left,
								tmpRect.Top,
								tmpRect.Width,
								tmpRect.Height),
								sf
								);
						}
					}
				}


				// actual number to show
				using (SolidBrush fb = new
					SolidBrush(Helpers.SkinManager.Instance.InfoPanelSkin.NumberColor))
				{


					gc.DrawString(
						text,
						this._digitFont,
						fb,
						new Rectangle(
						rectText.Left,
						rectText.Top,
						rectText.Width,
						rectText.Height),
						sf
						);
				}
			}
		}

		void DrawVoteResults(Graphics gc)
		{
			_statsImage = EnsureImage(_statsImage, SkinManager.Instance.InfoPanelSkin.StatisticsImage, torsaNix.Properties.Resources.barchart);

			// When the votes box is shifted left, the stats panel and its bars are shortened by
			// the same amount so they do not run under it.
			int additionalOffset = -_votesImageOffset.X;
			IQLib.DrawHelper.DrawRoundRect(gc, Pens.LightSteelBlue, _brushVotePanel, this._rectVoteResults.X, this._rectVoteResults.Y, this._rectVoteResults.Width - additionalOffset, this._rectVoteResults.Height, 5.0f);

			if (_statsImage != null)
			{
				gc.DrawImage(_statsImage, this._rectVoteResultsImg.Left, this._rectVoteResultsImg.Top);
			}

			gc.DrawImage(torsaNix.Properties.Resources.infopanelstat_correct, _rectImgRight);
			gc.DrawImage(torsaNix.Properties.Resources.infopanelstat_wrong, _rectImgWrong);
			gc.DrawImage(torsaNix.Properties.Resources.infopanelstat_noanswer, _rectImgNoVote);

			int votesTotal = _votesRight + _votesWrong + _votesNoVote;
			// With no votes at all, votesMax is also 0, so maxFactor stays 1 and every bar gets
			// zero width.
			if (votesTotal == 0)
				votesTotal = 1; // prevent a division by zero exception

			int votesMax = Math.Max(Math.Max(_votesRight, _votesWrong), this._votesNoVote);
			float maxFactor = 1.0f;
			if (votesMax > 0)
			{
				// Multiplying count/total by total/max reduces to count/max, so the largest count
				// fills the full bar width.
				maxFactor = (float)votesTotal / (float)votesMax;
			}

			Rectangle rRight = _rectRight;
			// Example: 6 right, 3 wrong, 1 no vote over a 305 px bar give widths of about 305, 152
			// and 50.
			rRight.Width = (int)((((float)_votesRight / (float)votesTotal)) * (rRight.Width - additionalOffset) * maxFactor);
			Rectangle rWrong = _rectWrong;
			rWrong.Width = (int)((((float)_votesWrong / (float)votesTotal)) * (rWrong.Width - additionalOffset) * maxFactor);
			Rectangle rNovote = _rectNoVote;
			rNovote.Width = (int)((((float)_votesNoVote / (float)votesTotal)) * (rNovote.Width - additionalOffset) * maxFactor);

			gc.FillRectangle(_brushRight, rRight);
			gc.DrawRectangle(_penRight, rRight);
			// Each count is written 5 px to the right of its bar's end.
			gc.DrawString(_votesRight.ToString(), _voteFont, Brushes.Gold, rRight.Right + 5, rRight.Top - 2);

			gc.FillRectangle(_brushWrong, rWrong);
			gc.DrawRectangle(_penWrong, rWrong);
			gc.DrawString(_votesWrong.ToString(), _voteFont, Brushes.Gold, rWrong.Right + 5, rWrong.Top - 2);

			gc.FillRectangle(_brushNoVote, rNovote);
			gc.DrawRectangle(_penNoVote, rNovote);
			gc.DrawString(_votesNoVote.ToString(), _voteFont, Brushes.Gold, rNovote.Right + 5, rNovote.Top - 2);
		}


		static InfoPanel()
		{
		}

		/// <summary>
		/// Builds a two-key translation from the object's current position to toPos over time
		/// seconds, played once. The parameter is the square object, not the texture field of the
		/// same name.
		/// </summary>
		public void Animate(BrumeSquareTextured _texture, BrumeVector toPos, double time)
		{
			// animatie maken
			BrumeAnimation anim = new BrumeAnimation();

			// naam voor de animatie zodat we hem terug kunnen vinden
			anim.Name = "move strip";

			// totaltime van de animatie
			anim.TotalTime = time;

			// animatie array aanmaken voor 1 element
			anim.AnimatedElements = new BrumeAnimatedElement[1];

			// element is het texture object
			anim.AnimatedElements[0].Name = _texture.Name;

			// array met twee translation keys aanmaken
			anim.AnimatedElements[0].TranslationKeys = new BrumeTranslationKey[2];

			// eerste translation key
			// de huidige positie van de texture
			anim.AnimatedElements[0].TranslationKeys[0].Time = 0;
			anim.AnimatedElements[0].TranslationKeys[0].Translation = _texture.Pos;

			// tweede translation key
			// rechter hoek (door te geven positie)
			anim.AnimatedElements[0].TranslationKeys[1].Time = anim.TotalTime;
			anim.AnimatedElements[0].TranslationKeys[1].Translation = toPos;

			// animatie aanpassen
			_texture.Animation = anim;
			_texture.AnimationStates.PlayMode = BrumeAnimationParams.PlayMode_Once;
		}

		/// <summary>
		/// RenderScene is here only for IScreenComponent
		/// </summary>
		public void RenderScene()
		{

		}

		public void Show()
		{
			// Both Show and Hide animate over 0.15 s; the AnimationEnd handler reacts to either.
			Animate(this._panel, this._shown, 0.15f);
			this.Visible = true;
		}

		public void Hide()
		{
			Animate(this._panel, this._hidden, 0.15f);
			this.Visible = false;
		}

		public void HideImmediately()
		{
			// Delegates to Hide, so it also animates over 0.15 s.
			Hide();
		}

		public void MoveScene(float fElapsedTime)
		{
			try
			{
				// The lock serialises redraws. Setters and the timer thread set _dirty without it,
				// so a change arriving during Update may be cleared along with the finished
				// redraw.
				lock (this)
				{
					// changedata nog niet gezet maar er is wel verandering hier
					if (this._dirty == true)
					{
						this.Update();
						// Cleared only after Update succeeds; if Update throws, the flag stays set
						// and the redraw is retried next frame.
						this._dirty = false;
					}
				}
			}
			catch (Exception exc)
			{
				BrumeLog.error(this, exc.ToString());
			}
		}

		public void Dispose()
		{
			this._brushNoVote.Dispose();
			this._brushRight.Dispose();
			this._brushWrong.Dispose();
			this._clockFont.Dispose();
			this._arcBrush.Dispose();
			this._digitFont.Dispose();
			this._voteFont.Dispose();
		}

		private BrumeSquareTextured _panel;
		private BrumeTexture _texture;
		private Font _digitFont;
		private Font _clockFont;
		private Font _voteFont;
		private BrumeMaterial _transparentMaterial;

		private Brume.Brume _engine;

		private Point _pointClock;

		private LinearGradientBrush _arcBrush;

		private BrumeVector _shown;
		private BrumeVector _hidden;

		/// <summary>
		/// Starts true so the first MoveScene paints the texture.
		/// </summary>
		private bool _dirty = true;


		Rectangle _rectPointsToWin,
			_rectClockTimer,
			_rectCoins,
			_rectVotesImage,
			_rectVotes,
			_rectArc,
			_rectVoteResults,
			_rectVoteResultsImg,
			_rectImgRight,
			_rectImgWrong,
			_rectImgNoVote,
			_rectRight,
			_rectWrong,
			_rectNoVote;

		LinearGradientBrush _brushRight,
			_brushWrong,
			_brushNoVote,
			_brushVotePanel;

		Pen _penRight,
			_penWrong,
			_penNoVote;

		byte _transparancy = 255;

		Rectangle _rectTimeInfo;
		Rectangle _scoreRect;
		Rectangle _rectScoreText;

		/// <summary>
		/// The points value actually drawn; it changes only on PointsAtStart and on timer ticks,
		/// not continuously like ExactPoints.
		/// </summary>
		int _currPoints;

	}
}
