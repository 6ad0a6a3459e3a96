/*
 * Runs a voting round by queuing calls to a VotingManager on a TaskSequencer: show all, prepare,
 * show the answer, validate against the correct answer, then show score, addition and new score.
 * The optional leading Nop adds a pause before the first step. The fields are protected, so a
 * subclass can set them in its own Init.
 */
using Brume;
using torsaNix.Helpers;
using torsaNix.Meshes;

namespace torsaNix.SequencerTasks
{
	internal class VotingTask
	{
        protected VotingManager _votingManager; 
        /// <summary>
        /// Stays empty until Init stores the answer.
        /// </summary>
        protected string _correctAnswer = string.Empty;
		
        public void ExecuteShowAnswer(object userData)
		{
			_votingManager.ShowAnswer();
		}

		public void ExecuteValidate(object userData)
		{
			_votingManager.Validate(_correctAnswer);
		}

		public void ExecuteHide(object userData)
		{
			_votingManager.HideAll();
		}

		public void ExecuteShowAll(object userData)
		{
			_votingManager.ShowAll();
		}

		public void ExecutePrepare(object userData)
		{
			_votingManager.Prepare();
		}

		public void ExecuteShowScore(object userData)
		{
			_votingManager.ShowScore();
		}

		public void ExecuteShowAddition(object userData)
		{
			_votingManager.ShowAddition();
		}

		public void ExecuteShowNewScore(object userData)
		{
			_votingManager.ShowNewScore();
		}

		public void Nop(object userData)
		{
		}

		/// <summary>
		/// Defaults to queuing the leading pause.
		/// </summary>
		public virtual void Init(TaskSequencer sq, VotingManager vm, string correctAnswer)
		{
            Init(sq, vm, correctAnswer, true);
		}


        public virtual void Init(TaskSequencer sq, VotingManager vm, string correctAnswer, bool delay)
        {
            _votingManager = vm;
            _correctAnswer = correctAnswer;

            if (delay)
            {
				sq.Schedule(1500f, new Task.TaskUnitDelegate(Nop));
            }

			sq.Schedule(1000f, new Task.TaskUnitDelegate(ExecuteShowAll));
			sq.Schedule(300, new Task.TaskUnitDelegate(ExecutePrepare));
			sq.Schedule(2000, new Task.TaskUnitDelegate(ExecuteShowAnswer));
			// Validation uses the answer stored by Init, so Init must run before the sequencer
			// reaches this step.
			sq.Schedule(2000f, new Task.TaskUnitDelegate(ExecuteValidate));
			sq.Schedule(2000f, new Task.TaskUnitDelegate(ExecuteShowScore));
			sq.Schedule(2000f, new Task.TaskUnitDelegate(ExecuteShowAddition));
			sq.Schedule(100f, new Task.TaskUnitDelegate(ExecuteShowNewScore));
		}

			
	}
}
