/*
 * Drives the end-of-round sequence by queuing its own methods on a TaskSequencer. When more than
 * one team is enabled, Init shows the scoreboard and, for a single loser with an action set,
 * blinks the bottom panel and then runs the action, where EliminateBottomTeam removes the bottom
 * team; otherwise the bottom panel just blinks red. InitForConfirm eliminates a chosen panel and
 * then slides the panels below it in its column up. Elimination excludes the team, hides its panel
 * and plays a sound, and the panel leaves the board once its hide completes.
 */
using System;
using Brume;
using torsaNix.Helpers;
using IQLib;
using IQLib.ConfigurationData;
using static IQLib.Slide;

namespace torsaNix.SequencerTasks
{
    class EndOfRoundTask
    {
        const String c_participantDownWaveName = "participant_down";

        EndOfRoundActionEnum _action;
        torsaNix.Meshes.ScoreBoard _scoreBoard;
        torsaNix.Meshes.ScorePanel _scorePanel;

        public void ShowScore(object userData)
        {
            _scoreBoard.Show();
        }

        public void BlinkOff(object userData)
        {
            // The last panel on the board is taken as the losing one.
            Meshes.ScorePanel losingPanel = _scoreBoard[_scoreBoard.Count - 1];
            losingPanel.StopBlink();
        }

        public void BlinkOn(object userData)
        {
            Meshes.ScorePanel losingPanel = _scoreBoard[_scoreBoard.Count - 1];
            losingPanel.StartBlink();
        }

        public void Nop(object userData)
        {
        }

        /// <summary>
        /// One step equals the first panel's height plus the vertical margin.
        /// </summary>
        public void ExecuteCompact(object userData)
        {
            // compact panel below members of the same column

            float scrollHeight = _scoreBoard[0].Mesh.YSize + _scoreBoard.PanelYMargin;

            bool scrollAfter = false;
            float panelX = 0f;

            for (int i = 0; i < _scoreBoard.Count; ++i)
            {
                torsaNix.Meshes.ScorePanel panelAtIndex = _scoreBoard[i];

                // Panels are matched to the eliminated one by list order and by X, so only later
                // panels in the same column move.
                if (panelAtIndex == _scorePanel)
                {
                    scrollAfter = true;
                    panelX = panelAtIndex.X;
                }
                else if (scrollAfter && panelAtIndex.X == panelX)
                {
                    Helpers.ScreenHelpers.DisappearAnimate(panelAtIndex.Mesh, 0f, (int)scrollHeight, 1d);
                }
            }
        }

        public void ExecuteConfirm(object userData)
        {
            ExcludeTeam(_scorePanel.Team);
            HidePanel(_scorePanel);
            PlaySadSound();
        }

        static private void PlaySadSound()
        {
            // Any failure while playing is swallowed so the sequence continues without sound.
            try
            {
                SoundManager.Instance.RewindWav(c_participantDownWaveName);
                SoundManager.Instance.PlayWav(c_participantDownWaveName, BrumeSoundParams.Single);
            }
            catch (Exception)
            {
            }
        }

        public void ExecuteAction(object userData)
        {
            switch (_action)
            {
				case EndOfRoundActionEnum.EliminateBottomTeam:
					// Eliminates nothing when one or no team is left enabled.
					if(TeamTracker.Instance.EnabledTeams > 1)
					{
						Meshes.ScorePanel losingPanel = _scoreBoard[_scoreBoard.Count - 1];

						HidePanel(losingPanel);

						Team[] sortedTeams = torsaNix.Helpers.TeamTracker.Instance.Sorted;

						// Relies on the board's last panel and TeamTracker's last sorted team
						// being the same team.
						Team losingTeam = sortedTeams[sortedTeams.Length - 1];

						ExcludeTeam(losingTeam);
						PlaySadSound();
					}
					break;
            }
        }

        static private void ExcludeTeam(Team team)
        {
            team.Disabled = true;
            team.Excluded = true;
            team.ExcludedByEndOfRound = true;
        }

        private void HidePanel(Meshes.ScorePanel panel)
        {
            panel.HideDir = Meshes.GlassPanel.Direction.TopDown;
            panel.Time = 1900;
            panel.Hide();
            // The handler passes the panel to RemovePanel, which takes effect on the scoreboard's
            // next MoveScene.
            panel.HideComplete += new torsaNix.Meshes.GlassPanel.HideCompleteHandler(panel_HideComplete);
        }

        void panel_HideComplete(torsaNix.Meshes.GlassPanel panel)
        {
            _scoreBoard.RemovePanel(panel as torsaNix.Meshes.ScorePanel);
        }

        public void InitForConfirm(TaskSequencer sq, torsaNix.Meshes.ScorePanel panel, torsaNix.Meshes.ScoreBoard scoreBoard)
        {
            _scorePanel = panel;
            _scoreBoard = scoreBoard;

            _scorePanel.StopBlink();
            
            LoadSounds();

            // Confirm is queued before compact, so the panel is already hiding when the others
            // move.
            sq.Schedule(500, new Task.TaskUnitDelegate(ExecuteConfirm));
            sq.Schedule(1500, new Task.TaskUnitDelegate(ExecuteCompact));
        }

        public void Init(TaskSequencer sq, EndOfRoundActionEnum action, torsaNix.Meshes.ScoreBoard scoreBoard)
        {
			
			// Cleared first so no steps from an earlier sequence run with this one.
			sq.Clear();

			
            _action = action;
            _scoreBoard = scoreBoard;

            LoadSounds();

            sq.Schedule(2000, new Task.TaskUnitDelegate(Nop));
            sq.Schedule(1, new Task.TaskUnitDelegate(ShowScore));

            if (TeamTracker.Instance.EnabledTeams > 1)
            {
				// With several losers or no action, the bottom panel blinks red and nothing is
				// eliminated here.
				if(!TeamTracker.Instance.HasMultipleLosers && _action != EndOfRoundActionEnum.None)
				{
					sq.Schedule(3000, new Task.TaskUnitDelegate(BlinkOn));
					sq.Schedule(1, new Task.TaskUnitDelegate(BlinkOff));
					sq.Schedule(2000, new Task.TaskUnitDelegate(ExecuteAction));
				}
				else
				{
					torsaNix.Meshes.ScorePanel losingPanel = _scoreBoard[_scoreBoard.Count - 1];
					losingPanel.BlinkColor = System.Drawing.Color.Red;

					losingPanel.StartBlink();
				}
            }
        }

        static private void LoadSounds()
        {
            SoundManager.Instance.LoadWav(c_participantDownWaveName, "participant_down.wav");
        }
    }
}
