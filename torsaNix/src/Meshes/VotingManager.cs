/*
 * Creates one VotePanel per enabled team, lays the panels out in a row across a fixed width, and
 * forwards reveal steps and per-frame movement to every panel. With more than 12 teams, panels
 * alternate between two heights, and Prepare moves the odd-indexed ones. Show and Shown find a
 * panel by its team and throw ArgumentException when no panel matches. Dispose disposes and clears
 * the panels.
 */
using System;
using System.Collections.Generic;

using Brume;
using torsaNix.Helpers;
using torsaNix.Screens;

namespace torsaNix.Meshes
{
	class VotingManager : IScreenComponent, IDisposable
	{
		public int Count
		{
			get
			{
				return _panels.Count;
			}
		}

		public int VisibleCount
		{
			get
			{
				int i = 0;
				foreach (VotePanel d in _panels)
				{
					if (d.Visible)
					{
						i++;
					}
				}
				return i;
			}
		}

		/// <summary>
		/// True once every panel is visible. It is also true when there are no panels.
		/// </summary>
		public bool Done
		{
			get
			{
				return this.VisibleCount == this.Count;
			}
		}

		List<VotePanel> _panels = new List<VotePanel>();

		const float cYPos = -1.85f;
		const float cHSpace = 3.8f;
		bool _bAlternate;

		public VotingManager(int pointsToLooseNoAnswer)
		{
			// nRow is the number of panels per row: all teams, or half of them (integer division)
			// when alternating.
			int nTeams = TeamTracker.Instance.EnabledTeams, nRow = nTeams;
			float fYPos = cYPos, fZPos = -0.05f, fWidth = cHSpace, fVSpace = 0.02f;
			//Extrapolate our max panel length from team count
			_bAlternate = (nTeams > 12);
			if (_bAlternate) nRow /= 2;
			// Example with 5 teams: spacing = 3.8/4 = 0.95 and start X = -1.9. fMaxPanelWidth =
			// 3.8 - 4*0.02 = 3.72, so size = min(0.5, 3.72/5 = 0.744) = 0.5, and fOffSet = 50.
			float fHSpace = fWidth / (nTeams - 1), fXPos = -(fWidth / 2);
			float fMaxPanelWidth = fWidth - ((nTeams - 1) * fVSpace), fNewSize = Math.Min(0.5f, fMaxPanelWidth / nRow);
			_panelSize = fNewSize;
			float fOffSet = fNewSize * 100;

			// One to three teams override that spread. One team is centred. Two and three teams
			// use a spacing of panel size plus 1; with size 0.5, two teams sit at -0.75 and 0.75.
			if (nTeams == 1)
				fXPos = 0;
			else if (nTeams == 2)
			{
				fXPos = -((fNewSize / 2) + 0.5f);
				fHSpace = fNewSize + 1;
			}
			else if (nTeams == 3)
			{
				fXPos = -(fNewSize + 1);
				fHSpace = fNewSize + 1;
			}

			Team[] teams = TeamTracker.Instance.GetEnabledTeams();
			for (int nTeam = 0; nTeam < nTeams; nTeam++)
			{
				float fYBaseOffset = fYPos, fZOffset = fZPos;
				// In alternating mode, odd-indexed panels start at Y -1.7 with a Z 0.01 larger
				// than the even ones.
				if (_bAlternate && nTeam % 2 != 0)
				{
					fYBaseOffset = -1.7f;
					fZOffset += 0.01f;
				}

				VotePanel newPanel = new VotePanel(QuizForm.Engine, teams[nTeam], fXPos, fYBaseOffset, fZOffset, fNewSize, fOffSet, pointsToLooseNoAnswer);
				_panels.Add(newPanel);
				fXPos += fHSpace;
			}
		}

		public void AddTeam()
		{

		}

		public bool Shown(Team team)
		{
			foreach (VotePanel d in _panels)
			{
				if (d.Team == team)
				{
					return d.Visible;
				}
			}
			throw new ArgumentException();
		}

		public void Show(Team team, string answer)
		{
			foreach (VotePanel d in _panels)
			{
				if (d.Team == team)
				{
					d.Answer = answer;
					d.Show();
					return;
				}
			}
			throw new ArgumentException();
		}

		float _panelSize;

		public void Prepare()
		{
			//Lower the second wave if necessary
			if (_bAlternate)
			{
				int nCounter = 0;
				foreach (VotePanel d in _panels)
				{
					if ((nCounter % 2) != 0)
					{//Move this panel down
						var vecPossition = d.Pos;
						// Odd panels move to cYPos plus 1.2 panel sizes. With 13 teams the size is
						// min(0.5, 3.56/6) = 0.5, giving Y = -1.25.
						vecPossition.Y = cYPos + (1.2f * _panelSize);
						d.Translate(vecPossition, 0, 1);
					}
					nCounter++;
				}

			}
		}

		public void Validate(string correctAnswer)
		{
			foreach (VotePanel d in _panels)
			{
				d.Validate(correctAnswer);
			}
		}

		public void ShowAnswer()
		{
			foreach (VotePanel d in _panels)
			{
				d.ShowAnswer();
			}
		}

		public void ShowScore()
		{
			foreach (VotePanel d in _panels)
			{
				d.ShowScore();
			}
		}

		public void ShowAddition()
		{
			foreach (VotePanel d in _panels)
			{
				d.ShowAddition();
			}
		}

		public void ShowNewScore()
		{
			foreach (VotePanel d in _panels)
			{
				d.ShowNewScore();
			}
		}

		public void Hide(int nPanel)
		{
			if (nPanel >= _panels.Count)
			{
				throw new ArgumentException();
			}
			_panels[nPanel].HideNormal(0f);
		}

		public void ShowAll()
		{
			foreach (VotePanel d in _panels)
			{
				d.Show();
			}
		}

		public bool HideAll()
		{
			// Returns false without animating when no panel is visible. Otherwise it picks one of
			// four exit effects at random, applies it to all panels, and returns true.
			bool anyVisible = false;
			foreach (VotePanel d in _panels)
			{
				if (d.Visible)
				{
					anyVisible = true;
					break;
				}
			}
			bool result;
			if (!anyVisible)
			{
				result = false;
			}
			else
			{
				Random random = new Random();
				int effect = random.Next(4);
				// Panels alternate spin direction by index. With an odd panel count, rotation is
				// zeroed for all of them.
				bool evenCount = this._panels.Count % 2 == 0;
				int index = 0;
				foreach (VotePanel d in _panels)
				{
					if (effect == 0)
					{
						var dropPos = d.Pos;
						float newTeamRotation = 3.14159274f;
						if (index % 2 != 0)
						{
							newTeamRotation = -newTeamRotation;
						}
						if (!evenCount)
						{
							newTeamRotation = 0f;
						}
						// Effect 0 sends every panel to X 0, Y -2.5.
						dropPos.Y = -2.5f;
						dropPos.X = 0f;
						d.Translate(dropPos, newTeamRotation, 0.5f);
					}
					if (effect == 1)
					{
						// Effect 1 pushes even-indexed panels to X -2.5 and odd ones to X 2.5,
						// keeping their Y.
						var sidePos = d.Pos;
						float newTeamRotation2 = 3.14159274f;
						if (index % 2 != 0)
						{
							sidePos.X = 2.5f;
							newTeamRotation2 = -newTeamRotation2;
						}
						else
						{
							sidePos.X = -2.5f;
						}
						if (!evenCount)
						{
							newTeamRotation2 = 0f;
						}
						d.Translate(sidePos, newTeamRotation2, 0.5f);
					}
					if (effect == 2)
					{
						d.HideNormal(0f);
					}
					// Effect 2 uses the normal hide, and effect 3 scales the panel to zero over
					// 0.35.
					if (effect == 3)
					{
						d.Scale(0f, 0.35f);
					}
					index++;
				}
				result = true;
			}
			return result;
		}


		public void Dispose()
		{
			foreach (VotePanel d in _panels)
			{
				d.Dispose();
			}
			_panels.Clear();
		}

		public void MoveScene(float fElapsedTime)
		{
			foreach (VotePanel d in _panels)
			{
				// An exception from one panel is logged, and the loop continues so the remaining
				// panels still update.
				try
				{
					d.MoveScene(fElapsedTime);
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

		#region IScreenComponent Members

		public void Hide()
		{
		}

		public void Show()
		{
		}
		#endregion
	}
}
