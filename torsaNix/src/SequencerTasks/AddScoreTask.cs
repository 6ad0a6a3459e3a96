using System;
using Brume;
using torsaNix.Helpers;
using torsaNix.Meshes;

namespace torsaNix.SequencerTasks
{
    /// <summary>
    /// Schedules the steps that count a team's score on the message board from the old score to
    /// the old score plus the added points (negative for a penalty), with the score-increase
    /// sound looping while it counts.
    /// </summary>
    internal class AddScoreTask
    {
        private const int c_maxSteps = 20;
        private const float c_stepTime = 50f;
        private const float c_holdTime = 1000f;

        private ScorePanel _msgBoard;
        private int _oldScore;
        private int _addPoints;
        private int _steps;
        private int _step;
        private BrumeSoundBuffer _sound;

        public void Init(TaskSequencer sq, ScorePanel msgBoard, int oldScore, int addPoints)
        {
            _msgBoard = msgBoard;
            _oldScore = oldScore;
            _addPoints = addPoints;
            _steps = Math.Min(Math.Abs(addPoints), c_maxSteps);
            _step = 0;

            sq.Schedule(c_stepTime, new Task.TaskUnitDelegate(ExecuteShow));
            for (int i = 0; i < _steps; i++)
            {
                sq.Schedule(c_stepTime, new Task.TaskUnitDelegate(ExecuteCount));
            }
            sq.Schedule(c_holdTime, new Task.TaskUnitDelegate(ExecuteDone));
        }

        /// <summary>
        /// Same format as Team.ScoreAsString: "007", "-05".
        /// </summary>
        private static string Format(int score)
        {
            return score < 0 ? score.ToString("00") : score.ToString("000");
        }

        public void ExecuteShow(object userData)
        {
            _msgBoard.Score = Format(_oldScore);
            _msgBoard.Show();
            if (_steps > 0 && SoundManager.Instance != null)
            {
                _sound = SoundManager.Instance.ScoreIncrease();
            }
        }

        public void ExecuteCount(object userData)
        {
            _step++;
            _msgBoard.Score = Format(_oldScore + (int)((long)_addPoints * _step / _steps));
        }

        public void ExecuteDone(object userData)
        {
            _msgBoard.Score = Format(_oldScore + _addPoints);
            if (_sound != null)
            {
                _sound.Stop();
                _sound = null;
            }
        }
    }
}
