using System;
using System.Collections.Generic;
using System.Linq;

using IQLib;
using torsaNix.Screens;

namespace torsaNix.Helpers
{
	class BuzzerEmulator : IDisposable
	{
		public delegate void BuzzEventHandler(int nHandset, BuzzerHAL.ButtonStates state);
		private BuzzEventHandler _buzzHandler;
		public event BuzzEventHandler OnBuzz
		{
			add { _buzzHandler = (BuzzEventHandler)Delegate.Combine(_buzzHandler, value); }
			remove { _buzzHandler = (BuzzEventHandler)Delegate.Remove(_buzzHandler, value); }
		}

		public delegate void OnKeyDownEventHandler(System.Windows.Forms.Keys key);
		private OnKeyDownEventHandler _keyDownHandler;
		public event OnKeyDownEventHandler OnKeyDown
		{
			add { _keyDownHandler = (OnKeyDownEventHandler)Delegate.Combine(_keyDownHandler, value); }
			remove { _keyDownHandler = (OnKeyDownEventHandler)Delegate.Remove(_keyDownHandler, value); }
		}

		private System.Timers.Timer _timer;

		private bool _isMultipleChoice;
		/// <summary>
		/// Gets or sets whether the current round is multiple choice.
		/// Setting this property will change the way button pushes are interpreted.
		/// </summary>
		public bool IsMultipleChoice
		{
			get { return _isMultipleChoice; }
			set { _isMultipleChoice = value; }
		}

		/// <summary>
		/// Gets or sets whether the autojudge system is on.
		/// </summary>
		public bool IsAutoJudge { get; set; }

		/// <summary>
		/// Gets or sets the current question, if any.
		/// </summary>
		public Question CurrentQuestion { get; set; }

		/// <summary>
		/// Gets the parent QuizScreen that owns this buzzer emulator.
		/// </summary>
		private QuizScreen QuizScreen { get; set; }

		/// <summary>
		/// Gets the QuizForm that owns this buzzer emualtor that will
		/// receive emulated input events.
		/// </summary>
		private QuizForm Engine { get; set; }

		/// <summary>
		/// Gets the number of keypads connected to the system.
		/// </summary>
		private int NumKeypads { get; set; }



		private QuizScreen.GameState _state = QuizScreen.GameState.gsIdle;


		/// <summary>
		/// Initializes a buzzer emulator instance so you can
		/// run a full quiz show without any hardware keypads.
		/// </summary>
		/// <param name="screen">The QuizScreen that owns this buzzer emulator.</param>
		/// <param name="engine">Access to the emulated IBuzzerHAL service.</param>
		public BuzzerEmulator(QuizScreen screen, QuizForm engine)
		{
			this.QuizScreen = screen;
			this.Engine = engine;
			this.NumKeypads = engine.IBuzzerHAL.HandsetCount;
			this.CurrentQuestion = null;
			this.IsAutoJudge = true;


			_timer = new System.Timers.Timer();
			// One-shot timer. Each elapsed step either re-arms it through a Wait method or stops
			// it, so the emulator halts unless a state change or Buzz arms it again.
			_timer.AutoReset = false;
			_timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);
		}


		private void Answer()
		{
			// Presses Y or N only when answers are judged by hand. Otherwise nothing is pressed,
			// and the caller still stops the timer.
			if (!IsMultipleChoice || IsAutoJudge == false)
			{
				if (_keyDownHandler != null)
				{
					// A new Random is seeded from the clock, so calls made close together can give
					// the same value.
					Random rnd = new Random();
					switch (rnd.Next(2))
					{
						case 0:
							_keyDownHandler(System.Windows.Forms.Keys.Y);
							break;
						case 1:
							_keyDownHandler(System.Windows.Forms.Keys.N);
							break;
					}
				}
			}
		}

		private void Buzz()
		{
			if (_buzzHandler != null)
			{
				Random rnd = new Random();

				// search for a player that has not yet voted
				Team[] teams = TeamTracker.Instance.Sorted;
				List<Team> tm = new List<Team>();
				foreach (Team t in teams)
				{
					if (!t.HasVote)
						tm.Add(t);
				}

				teams = tm.ToArray();
				// Returns without re-arming the timer, so buzzing stops until the next state
				// change.
				if (teams.Length == 0)
					return;

				Team team = teams[rnd.Next(teams.Length)];

				int nHandset = team.Handset;
				BuzzerHAL.ButtonStates state = new BuzzerHAL.ButtonStates();
				if (_isMultipleChoice)
				{
					int nMax = CurrentQuestion.AnswerCount;
					if (nMax == 0)
					{
						// fall back to the picture count when there are no text answers
						nMax = CurrentQuestion.PictureCount;
					}

					// Gives 0..nMax, where 0 is Red and 1..nMax pick the answer letters. For
					// example, 4 answers give Red or A–D.
					switch (rnd.Next(nMax + 1))
					{
						case 0:	state.Red = true;break;
						case 1:	state.A = true;break;
						case 2:	state.B = true;break;
						case 3:	state.C = true;break;
						case 4:	state.D = true;break;
						case 5:	state.E = true;break;
						case 6:	state.F = true;break;
						case 7:	state.G = true;break;
					}
				}
				else
					state.Red = true;
				_lastButton = state;

				_buzzHandler(nHandset, state);
			}

			// CurrentQuestion must be set whenever the countdown or collect-votes state is active.
			if (CurrentQuestion.AnswerTime > 0)
			{
				if (NumKeypads > 0)
				{
					// Caps each wait at the answer time divided by the keypad count. For example,
					// 20 s and 4 keypads give waits of at most 5000 ms.
					float mult = (CurrentQuestion.AnswerTime * 1000) / NumKeypads;
					WaitRandomMax(mult);
				}
				else
					WaitRandomMax(1 * 1000);
			}
			else
				WaitRandom(1);
		}

		private BuzzerHAL.ButtonStates _lastButton;
		/// <summary>
		/// Runs on a thread-pool thread, since no SynchronizingObject is set, so handlers are
		/// raised off the UI thread.
		/// </summary>
		private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			switch (_state)
			{
				case QuizScreen.GameState.gsCountDown:
					Buzz();
					break;
				case QuizScreen.GameState.gsCollectVotes:
					// Once every team has voted, press Space and stop; until then, buzz another
					// team.
					if (TeamTracker.Instance.VotesComplete && _keyDownHandler != null)
					{
						_keyDownHandler(System.Windows.Forms.Keys.Space);
						Stop();
					}
					else
						Buzz();
					break;

				case QuizScreen.GameState.gsWaitForAnswer:
					Answer();
					Stop();
					break;
				case QuizScreen.GameState.gsIdle:
				case QuizScreen.GameState.gsTimeOut:
					if (_keyDownHandler != null)
						_keyDownHandler(System.Windows.Forms.Keys.Space);
					Stop();
					break;

				case QuizScreen.GameState.gsEndOfRound:
					if (_keyDownHandler != null)
						_keyDownHandler(System.Windows.Forms.Keys.Space);
					Stop();
					break;

				case QuizScreen.GameState.gsWaitForCountdown:
					if (_keyDownHandler != null)
						_keyDownHandler(System.Windows.Forms.Keys.Space);
					Stop();
					break;
			}

		}

		public void ChangeState(QuizScreen.GameState newState)
		{
			// Store the state before arming the timer, because the elapsed handler reads it.
			_state = newState;
			switch (newState)
			{
				case QuizScreen.GameState.gsCountDown:
				case QuizScreen.GameState.gsCollectVotes:
					WaitRandom(3);
					break;
				case QuizScreen.GameState.gsWaitForAnswer:
					WaitRandom(3);
					break;
				case QuizScreen.GameState.gsIdle:
					WaitExact(3);
					break;
				case QuizScreen.GameState.gsTimeOut:
					WaitExact(3);
					break;
				case QuizScreen.GameState.gsEndOfRound:
					WaitExact(5);
					break;
				case QuizScreen.GameState.gsWaitForCountdown:
					WaitRandom(5);
					break;
			}
		}

		public void WaitExact(long s)
		{
			_timer.Stop();
			_timer.Interval = s * 1000;
			_timer.Start();
		}

		public void WaitRandom(float multiplier)
		{
			Random rnd = new Random();
			_timer.Stop();
			// Upper bound is exclusive: 3 gives 200–2999 ms. multiplier * 1000 must be at least
			// 200, or Next throws.
			_timer.Interval = rnd.Next(200, (int)(multiplier * 1000));
			_timer.Start();
		}

		public void WaitRandomMax(float maxWaitTime)
		{
			Random rnd = new Random();
			_timer.Stop();
			// Math.Min keeps the lower bound from exceeding the upper: 5000 gives 10–4999 ms.
			_timer.Interval = rnd.Next(Math.Min(10, (int)maxWaitTime), (int)maxWaitTime);
			_timer.Start();
		}

		public void WaitRandom()
		{
			Random rnd = new Random();
			_timer.Stop();
			_timer.Interval = rnd.NextDouble() * 1000;
			_timer.Start();
		}

		public void Stop()
		{
			_timer.Stop();
		}

		public void Dispose()
		{
			_timer.Stop();
			_timer.Dispose();
			GC.SuppressFinalize(this);
		}
	}
}
