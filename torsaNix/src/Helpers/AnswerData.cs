/*
 * Holds one recorded answer for a question: the answer text, the points received, the score at
 * that moment and a time value. Team.SaveVote creates one per question, and Team.VoteAtQuestion
 * returns it.
 */
using System;

namespace torsaNix.Helpers
{
	[Serializable]
	public class AnswerData
	{
		private int _score;
		private long _time;
		private string _answer = string.Empty;

		public AnswerData(string answer, int points, int score, long time)
		{
			_answer = answer;
			ReceivedPoints = points;
			_score = score;
			_time = time;
		}

		public int ReceivedPoints { get; set; }

		public int Score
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

		public string Answer
		{
			get
			{
				return _answer;
			}
			set
			{
				_answer = value;
			}
		}

		public long Time
		{
			get
			{
				return _time;
			}
			set
			{
				_time = value;
			}
		}
	}
}
