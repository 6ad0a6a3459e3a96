using Brume;
using torsaNix.Helpers;
using torsaNix.Meshes;

namespace torsaNix.SequencerTasks
{
	internal class VotingTaskAudienceResponse : VotingTask
	{
		// in AR mode, we don't to delay as much as we want to load images as fast as possible
		public override void Init(TaskSequencer sq, VotingManager vm, string correctAnswer)
		{
			_votingManager = vm;
			_correctAnswer = correctAnswer;

			// Always keeps the leading no-op. Stops after showing the answer: no validation or
			// score steps are scheduled.
			sq.Schedule(1500, new Task.TaskUnitDelegate(Nop));
			sq.Schedule(1000f, new Task.TaskUnitDelegate(ExecuteShowAll));
			sq.Schedule(300, new Task.TaskUnitDelegate(ExecutePrepare));
			sq.Schedule(2000, new Task.TaskUnitDelegate(ExecuteShowAnswer));
		}
	}
}
