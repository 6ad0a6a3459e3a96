/*
 * Builds and animates one or two columns of score panels, one per visible team, in TeamTracker's
 * team order. The constructor lays out and colours the panels once; Show rebinds the current team
 * order onto the existing panels by index and starts a staggered reveal that MoveScene advances
 * each frame until every panel is shown. RemovePanel only marks a panel, and MoveScene removes it
 * after updating all panels. Dispose disposes and clears the panels.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Brume;
using torsaNix.Helpers;
using IQLib;

namespace torsaNix.Meshes
{
	internal class ScoreBoard : torsaNix.Screens.IScreenComponent
    {
        /// <summary>
        /// Caps the panel count when the caller passes numTeams 0.
        /// </summary>
        private const int MaxScorePanels = 22;
        private Brume.Brume				_engine;
		private TeamTracker				_teamTracker;
		private List<ScorePanel>		_panels = new List<ScorePanel>();
		private bool					_bShowing;
		private int						_nShowing;
		private float					_currTime;
		/// <summary>
		/// Time between revealing consecutive panels, in the same units as the fElapsedTime passed
		/// to MoveScene; exposed as PanelDelay.
		/// </summary>
		private float					_time = 65;
		private bool					_showButtons;
		private bool					_visible;
		private int						_nMaxShowing;
		private int						_buzzTeam;
		private bool					_twoColumns;

		private List<Team>	_currentDroppedTeams;
		private int			_nVisiblePanels;
		public event ShowCompleteHandler ShowComplete;

		/// <summary>
		/// Only one pending removal is held; a second RemovePanel before the next MoveScene
		/// replaces it.
		/// </summary>
		private ScorePanel				_panelToBeRemoved;

        public float PanelDelay
        {
            get { return _time; }
            set { _time = value; }
        }

        public int PanelYMargin
        {
            get { return 10; }
        }

        public int BuzzTeam
		{
			set 
			{
				_buzzTeam = value;
			}
		}
		public int Count
		{
			get
			{
				return _panels.Count;
			}
		}
		public bool Visible
		{
			get
			{
				return _visible;
			}
		}
		public ScorePanel this[int nPanel]
		{
			get
			{
				// Negative indexes are left to the List indexer.
				if(nPanel >= _panels.Count) throw new System.ArgumentException();
				return _panels[nPanel];
			}
		}

		public bool TwoColums
		{
			get
			{
				return _twoColumns;
			}
		}

		public List<Team> CurrentDroppedTeams
		{
			set 
			{
				_currentDroppedTeams = value;
			}
		}

		public ScoreBoard(bool twoColumns, int yOffset, int numTeams, int marginLeft, int marginY, bool forceDirection, bool showButtons)
		{
		
			_engine = QuizForm.Engine;

			_teamTracker = TeamTracker.Instance;

			_twoColumns = twoColumns;

		
			int height		= _engine.BrumeHeight;
			int width		= _engine.BrumeWidth;

			_showButtons = showButtons;

			bool hideExcluded = SkinManager.Instance.ScoreScreenSkin.HideExcluded;

			Team[] teams = null;

			if(TeamTracker.Instance.HasDemographics)
			{
				teams = TeamTracker.Instance.DemographicAsTeams;
			}
			else if(hideExcluded)
			{

				teams = _teamTracker.Sorted;	// only enabled teams
				_nMaxShowing = teams.Length;
			}
			else
			{
				teams = _teamTracker.SortedIncludingExcluded;
				_nMaxShowing = teams.Length;
			}

			// A non-zero numTeams is used as is, and the panel loop reads teams[i], so it must not
			// exceed the number of teams.
			if(numTeams == 0) _nVisiblePanels = System.Math.Min(teams.Length, ScoreBoard.MaxScorePanels);
			else _nVisiblePanels = numTeams;
		
			// More than 11 panels forces two columns regardless of the twoColumns argument.
			if(_nVisiblePanels > 11) _twoColumns = true;
			
			if(_showButtons) height -= 100;

			// With no panels nothing is laid out, _panels stays empty, and Show only logs.
			if(_nVisiblePanels == 0) return;//disable scoreboard for random tests

			int m = this.PanelYMargin;

			int y = yOffset + m;	// this is the height that the first should start at
			
			// Panel height is the screen share, capped at 100, minus the margin; e.g. 668 usable
			// pixels (768 less 100 for buttons), 8 panels, margin 10: min(100, 83) - 10 = 73.
			int h = System.Math.Min(100, height / _nVisiblePanels) - m;

			// Two columns divide by ceil(n/2) rows and subtract the margin inside the cap: 14
			// panels on 668 pixels give min(100, 668/7 - 10) = 85.
			if(_twoColumns)			h = System.Math.Min(100, height / ((_nVisiblePanels + 1) / 2) - m);

			int w = width - 2 * m - marginLeft;

			if(_twoColumns)			w = width / 2 - 2 * m;

			byte alpha = 255;

			float fontSize = h / 2;
			// For h 73, fontSize is 36 because of integer division, and scoreFontSize is 56.
			float scoreFontSize = (int)((float)h / 1.3f);

			System.Drawing.Font font = FontHelper.CreateGeneric(fontSize);
			System.Drawing.Font scoreFont = FontHelper.CreateDigital(scoreFontSize);
			
			bool select	= false;

			for(int i = 0; i< _nVisiblePanels; ++i)
			{
				int x = marginLeft + m;
				
				if(_twoColumns)
				{
					// The second column starts at index n/2: with 14 panels, indexes 7 to 13 go
					// right, and y resets to the top margin without yOffset.
					if(i >= _nVisiblePanels / 2)
					{
						if(!select) y = m;

						select = true;
					}
				}

				if(_twoColumns)		
				{
					if(select) x += width / 2;
				}
			
				ScorePanel sp = new ScorePanel(_engine, x, y, w, h, alpha);
				sp.Ranking = string.Format("{0}", i + 1);

				Color c = Color.Empty;
				Color sc = Color.Empty;
				Color gc = Color.Empty;
				bool overwrite = false;

				// The first three ranks take the skin's panel colours.
				switch(i)
				{
					case 0:  
						c = SkinManager.Instance.ScoreScreenSkin.Panel1Color;
						sc = Color.Black;
						gc = ColorHelper.Lighter(SkinManager.Instance.ScoreScreenSkin.Panel1Color, 30f);
						overwrite = true;
						break;
					case 1: 
						c = SkinManager.Instance.ScoreScreenSkin.Panel2Color;
						sc = Color.Black;
						gc = ColorHelper.Lighter(SkinManager.Instance.ScoreScreenSkin.Panel2Color, 30f);
						overwrite = true;
						break;
					case 2: 
						c = SkinManager.Instance.ScoreScreenSkin.Panel3Color;
						sc = Color.Black;
						gc = ColorHelper.Lighter(SkinManager.Instance.ScoreScreenSkin.Panel3Color, 30f);
						overwrite = true;
						break;
					default: 
						break;
				}

				Team t = teams[i];

				// Excluded or dropped teams turn red, overriding the rank colours.
				if(t.Excluded || (_currentDroppedTeams != null && _currentDroppedTeams.Contains(t)))
				{
					c = Color.Red;
					sc = Color.Black;
					gc = ColorHelper.Lighter(Color.Red, 30f);
					overwrite = true;
				}

				if(overwrite)
				{
					sp.BackColor = c;
					sp.FillColor = c;
					sp.GlowColor = gc;
					sp.InsetColor1 = Color.Transparent;
					sp.InsetColor2 = Color.Transparent;
					sp.ShineOpacity = SkinManager.Instance.ScoreScreenSkin.PanelShineOpacity;
				}
			


				_panels.Add(sp);
				sp.Font = font;
				sp.ScoreFont = scoreFont;
				sp.Text = t.Name;
				sp.Score = t.ScoreAsString;
				sp.Avatar = t.Avatar;

				// Only panels without a full recolour show the team colour in the inset.
				if(!overwrite)
				{
					sp.InsetColor1  = t.Color;
				}

				sp.Team = t;
			

				sp.Mesh.RenderStates.AmbientLight = Color.White;
				sp.Mesh.RenderStates.UseOwnAmbientLight = true;
				sp.Mesh.RenderStates.Lighted			= false;

				// Panels in the right column slide in right to left; forceDirection applies that
				// to every panel.
				if(select) 
				{					
					sp.ShowDir = GlassPanel.Direction.RightToLeft;
				}

				if(forceDirection)
				{
					sp.ShowDir = GlassPanel.Direction.RightToLeft;
				}
				
				y += h + m + marginY;
				
			}

        }


		public void MoveScene(float fElapsedTime)
		{
			if(_bShowing)
			{
				_currTime += fElapsedTime;

				// Each time _currTime reaches the delay the next panel is shown; after the last,
				// ShowComplete fires only when buttons are shown, and the reveal stops.
				if(_currTime >= _time)
				{
					_nShowing++;
					
					int numberOfvisibleTeams;

					if(_nVisiblePanels > 0)
					{
						numberOfvisibleTeams = _nVisiblePanels;
					}
					else
					{
						numberOfvisibleTeams = _nMaxShowing;
					}

					if(_nShowing < numberOfvisibleTeams)
					{
						_currTime = 0;
						_panels[_nShowing].Show();
					}
					else
					{
						if(_showButtons && ShowComplete != null)
						{
							ShowComplete();
						}
						
						_bShowing = false;
					}
				}
			}

			foreach(ScorePanel sp in _panels)
			{
				sp.MoveScene(fElapsedTime);
			}

			// Removed only after the loop so _panels is not changed while being enumerated.
			if(_panelToBeRemoved != null)
			{
				_panels.Remove(_panelToBeRemoved);

				--_nVisiblePanels;

				_panelToBeRemoved = null;
			}
		}

		public void RenderScene()
		{
			foreach(ScorePanel sp in _panels)
			{
				sp.RenderScene();
			}
		}

		public void Hide()
		{
			foreach(ScorePanel sp in _panels)
			{
				sp.Hide();
			}

			_visible = false;

		}

		public void Show()
		{

			// Panels keep their positions and teams are mapped onto them by sorted index, so a
			// team's panel can change between shows.
			Team[]	scoreDrivenTeams = null;
		
			if(TeamTracker.Instance.HasDemographics)
			{
				scoreDrivenTeams = TeamTracker.Instance.DemographicAsTeams;
			}
			else
			{
				bool hideExcluded = SkinManager.Instance.ScoreScreenSkin.HideExcluded;

				if(hideExcluded)
				{
					scoreDrivenTeams = _teamTracker.Sorted;
				
					// Remove the dropped teams
					List<Team> enabledTeams = new List<Team>(scoreDrivenTeams);
				
					// Dropped teams lose their panel here, so the remaining panels and teams line
					// up by index.
					if(_currentDroppedTeams != null)
					{
						foreach(Team t in _currentDroppedTeams)
						{
							enabledTeams.Remove(t);

							ScorePanel sp = _panels.Find(delegate (ScorePanel x) { return x.Team == t; });
							_panels.Remove(sp);

							--_nVisiblePanels;
						}
					}

					scoreDrivenTeams = enabledTeams.ToArray();

					_nMaxShowing = scoreDrivenTeams.Length;
				}
				else
				{
					scoreDrivenTeams = _teamTracker.SortedIncludingExcluded;
				}
			}

			for(int i = 0; i < _panels.Count; ++i)
			{
				ScorePanel sp = _panels[i];

				// Requires at least as many teams as panels.
				Team  st = scoreDrivenTeams[i];
				sp.Score = st.ScoreAsString;
				sp.Text  = st.Name;
				sp.Avatar = st.Avatar;
				sp.InsetColor1 = st.Color;
				
				if(st.Excluded || (_currentDroppedTeams != null && _currentDroppedTeams.Contains(st)))
				{
					
					 Color c = Color.Red;
					 Color sc = Color.Black;
					 Color gc = ColorHelper.Lighter(Color.Red, 30f);
					
					sp.BackColor = c;
					sp.FillColor = c;
					sp.GlowColor = gc;
					sp.InsetColor1 = Color.Transparent;
					sp.InsetColor2 = Color.Transparent;
					sp.ShineOpacity = SkinManager.Instance.ScoreScreenSkin.PanelShineOpacity;
				}
			
				sp.Team = st;
			}

			_currTime = 0;
			_bShowing = true;
			// Panel 0 is shown here; MoveScene reveals the rest one by one.
			_nShowing = 0;	// this determines which item is currently being revealed
			
			_visible = true;

			if(_panels.Count > 0)
			{
				_panels[0].Show();
			}
			else
			{
				BrumeLog.debug(this, "Panels collection empty in ScoreBoard.Show()");
			}
		}

		public delegate void ShowCompleteHandler();

		public void RemovePanel(ScorePanel panel)
		{
			// Panels not on this board are ignored.
			if(_panels.Contains(panel)) _panelToBeRemoved = panel;
		}
		

        #region IScreenComponent Members


        public void Dispose()
        {
            foreach (ScorePanel panel in _panels)
			{
				panel.Dispose();
				
			}
            _panels.Clear();
        }

        #endregion
    }
}
