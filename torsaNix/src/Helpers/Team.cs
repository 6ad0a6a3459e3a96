/*
 * Represents a team or keypad player: its identity, score, timing, exclusion state, latest vote
 * and wager settings, plus a history of answers keyed by question number. The Score and TimeUsed
 * setters read the current quiz slide and drop writes while it is a WAGER question, so ForceScore
 * and ForceTimeUsed write the fields directly. When the team has no wager of its own and the
 * grouped voting mode is WAGER, the wager falls back to its demographic group. SaveVote snapshots
 * LastVote, ReceivedPoints, Score and TimeAtVote, so those should be set before calling it.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

using TORVORIO.QX.Plugin;
using iQSettings;

namespace torsaNix.Helpers
{
	[Serializable]
	[DebuggerDisplay("Name={Name}, Keypad={Handset}, Group={DemographicGroup}")]
	public class Team : IPlayer
	{
		Dictionary<int, AnswerData> _answers = new Dictionary<int, AnswerData>();

		/// <summary>
		/// Handset starts at -1. ScoreComparer falls back to name order unless both handsets are
		/// non-negative.
		/// </summary>
		int _handset = -1, _score = 0;

		private string _name = "";
		private int _excludedInRound = -1;
		float _timeUsed = 0;
		bool _disabled = false, _excluded = false, _excludedByEndOfRound;
		private System.Guid _id = System.Guid.NewGuid();

		string _lastVote = string.Empty;
		int _pointsAtVote = -1, _penaltyPointsAtVote = -1;
		long _timeAtVote;
		string _group = string.Empty;
		bool _wagerIsPercentage = true;
		long _wagerPercentage = -1;
		Bitmap _avatar = null;
		Color _color;

		public Team(string name)
		{
			Name = name;
		}



		public int Handset
		{
			get
			{
				return _handset;
			}
			set
			{
				_handset = value;
			}
		}

		public int Score
		{
			get
			{
				return _score;
			}
			set
			{
				// With no current slide (an index below zero), the write always happens. Otherwise
				// the current slide is read as a question, and the write is dropped while it is a
				// WAGER slide.
				if (QuizForm.CurrentSlide >= 0)
				{
					IQLib.SlideStore slides = QuizForm.SlideStore;
					IQLib.Question question = slides[QuizForm.CurrentSlide] as IQLib.Question;
					if (question.Type != IQLib.Slide.SlideType.WAGER)
					{
						_score = value;
					}
				}
				else
				{
					_score = value;
				}
			}
		}

		/// <summary>
		/// The IPlayer view of Score skips the wager check and writes the field unconditionally,
		/// like ForceScore.
		/// </summary>
		int IPlayer.Score
		{
			get
			{
				return _score;
			}
			set
			{
				_score = value;
			}
		}

		public void ForceScore(int score)
		{
			_score = score;
		}

		public string ScoreAsString
		{
			get
			{
				// For example, -5 gives "-05", 7 gives "007", and 1234 keeps all four digits.
				if (_score < 0)
				{
					return _score.ToString("00");
				}
				else
				{
					return _score.ToString("000");
				}
			}
		}

		public float TimeUsed
		{
			get
			{
				return _timeUsed;
			}
			set
			{
				// Writes are dropped while the current slide is a WAGER question. ForceTimeUsed
				// sets the field regardless.
				var slides = QuizForm.SlideStore;
				var question = slides[QuizForm.CurrentSlide] as IQLib.Question;
				if (question.Type != IQLib.Slide.SlideType.WAGER)
				{
					_timeUsed = value;
				}
			}
		}

		public void ForceTimeUsed(float timeUsed)
		{
			_timeUsed = timeUsed;
		}

		public bool Disabled
		{
			get
			{
				return _disabled;
			}
			set
			{
				_disabled = value;
				// Excluded teams stay disabled: setting Disabled to false on an excluded team
				// still leaves it true.
				if (this.Excluded)
				{
					_disabled = true;
				}
			}
		}

		public string Name
		{
			get
			{
				return _name;
			}
			set
			{
				_name = value;
			}
		}

		public bool Excluded
		{
			get
			{
				return _excluded;
			}
			set
			{
				_excluded = value;
				// Excluding a team also disables it through the Disabled setter. Clearing Excluded
				// does not re-enable it.
				if (Excluded)
					Disabled = true;
			}
		}

		public bool ExcludedByEndOfRound
		{
			get
			{
				return _excludedByEndOfRound;
			}
			set
			{
				_excludedByEndOfRound = value;
			}
		}

		public int ExcludedInRound
		{
			get
			{
				return _excludedInRound;
			}
			set
			{
				_excludedInRound = value;
			}
		}



		/// <summary>
		/// Gets or sets the team avatar.
		/// </summary>
		/// <value>The team avatar.</value>
		public Bitmap Avatar
		{
			get
			{
				return _avatar;
			}
			set
			{
				_avatar = value;
			}
		}

		/// <summary>
		/// Gets or sets the name of the avatar.
		/// </summary>
		/// <value>The name of the avatar.</value>
		public string AvatarName { get; set; }

		/// <summary>
		/// Gets or sets the color.
		/// </summary>
		/// <value>The color.</value>
		public Color Color
		{
			get
			{
				return _color;
			}
			set
			{
				_color = value;
			}
		}

		public System.Guid Id
		{
			get
			{
				return this._id;
			}
		}

		public string LastVote
		{
			get
			{
				return _lastVote;
			}
			set
			{
				_lastVote = value;
			}
		}

		public bool HasVote
		{
			get
			{
				return !string.IsNullOrEmpty(LastVote);
			}
		}

		public int PointsAtVote
		{
			get
			{
				return _pointsAtVote;
			}
			set
			{
				_pointsAtVote = value;
			}
		}

		public int PenaltyPointsAtVote
		{
			get
			{
				return _penaltyPointsAtVote;
			}
			set
			{
				_penaltyPointsAtVote = value;
			}
		}

		public int ReceivedPoints { get; set; }

		public long TimeAtVote
		{
			get
			{
				return _timeAtVote;
			}
			set
			{
				_timeAtVote = value;
			}
		}

		public string DemographicGroup
		{
			get
			{
				return _group;
			}
			set
			{
				_group = value;
			}
		}

		public bool InDemographicGroup
		{
			get
			{
				return !string.IsNullOrEmpty(DemographicGroup);
			}
		}

		public bool WagerIsPercentage
		{
			get
			{
				return _wagerIsPercentage;
			}
			set
			{
				_wagerIsPercentage = value;
			}
		}

		public long WagerPercentage
		{
			get
			{
				// The lookup order is: the team's own wager if set (>= 0); else -1 when the team
				// is not in a group or the grouped voting mode is not WAGER; else the group's
				// wager from TeamTracker.
				if (_wagerPercentage >= 0) return _wagerPercentage;
				if (!InDemographicGroup) return -1;
				if (iQSettings.Settings.GroupedKeypadsVotingMode != iQSettings.Settings.GroupedKeypadsVotingModeType.WAGER) return -1;
				return TeamTracker.Instance.FindGroupWager(DemographicGroup);
			}
			set
			{
				_wagerPercentage = value;
			}
		}

		public long LocalWagerPercentage
		{
			// Only the team's own wager, without the group fallback, so it is -1 until one is set.
			get { return _wagerPercentage; }
		}

		public bool HasWager
		{
			get
			{
				return WagerPercentage >= 0;
			}
		}

		public int CalculateWagerScore()
		{
			//Work out if this player has access to the group score or not
			int calculationScore = Score;
			// In WAGER grouped mode, a team in a group wagers against the group score returned by
			// TeamTracker instead of its own Score.
			if (iQSettings.Settings.GroupedKeypadsVotingMode == iQSettings.Settings.GroupedKeypadsVotingModeType.WAGER)
                if (InDemographicGroup) calculationScore = TeamTracker.Instance.DemographicGroupScore(DemographicGroup);
			
			// For example, score 80 and WagerPercentage 25 give round(80 * 0.25) = 20. Math.Abs
			// turns a result from a negative score into a positive stake. A fixed wager is
			// returned as is, cast to int.
			if (WagerIsPercentage)
				return (int)Math.Abs(Math.Round(calculationScore * (WagerPercentage / 100f)));
			else
				return (int)WagerPercentage;
		}

		#region Votes
		public void SaveVote(int nQuestion)
		{
			// Overwrites any earlier entry for the same question number.
			_answers[nQuestion] = new AnswerData(LastVote, this.ReceivedPoints, Score, TimeAtVote);
		}

		public bool HasVoteAtQuestion(int nQuestion)
		{
			return _answers.ContainsKey(nQuestion);
		}

		public AnswerData VoteAtQuestion(int nQuestion)
		{
			if (_answers.ContainsKey(nQuestion))
			{
				return _answers[nQuestion];
			}
			else
			{
				// Questions with no saved vote get a placeholder with answer "-" and zeros rather
				// than null.
				return new AnswerData("-", 0, 0, 0);
			}
		}
		#endregion

		#region IPlayer Members
		public string Group
		{
			get
			{
				return this.DemographicGroup;
			}
		}

		public int Keypad
		{
			get
			{
				return this.Handset;
			}
		}

		#endregion
	}
}
