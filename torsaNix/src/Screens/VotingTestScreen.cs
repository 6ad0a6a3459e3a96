/*
 * Keyboard-driven test screen for the voting display. The constructor sets white ambient light,
 * creates a four-slot VotingManager and a TaskSequencer, adds both as screen components and
 * registers for key events. S rebuilds the manager and shows every slot, H hides them, and A
 * starts a one-second timer that alternates between the two. Enter queues a VotingTask and runs
 * the sequencer from index 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Brume;
using torsaNix.Controls;
using torsaNix.Helpers;
using torsaNix.Meshes;
using torsaNix.SequencerTasks;

namespace torsaNix.Screens
{
  class VotingTestScreen :IScreen,IKeyboardListener
  {
    QuizForm _engine;
    VotingManager _voteManager;
    TaskSequencer _taskSeq;
    System.Windows.Forms.Timer _timer;
    public VotingTestScreen()
    {
      _engine = QuizForm.Engine;

      _engine.GlobalAmbientLight = Color.White;

      _voteManager = new VotingManager(4);
      AddScreenComponent(_voteManager);
      CreateTaskSequencer();

      QuizForm.Engine.RegisterListener(this);
    }

    private void CreateTaskSequencer()
    {
      _taskSeq = new TaskSequencer();
      _taskSeq.TasksDone += new TaskSequencer.TasksDoneHandler(_taskSeq_TasksDone);
      AddScreenComponent(_taskSeq);
    }

    /// <summary>
    /// Empty, so sequencer completion triggers nothing on this screen.
    /// </summary>
    void _taskSeq_TasksDone(object userData)
    {
    }

    public void Commit()
    {
      VotingTask voting = new VotingTask();
      // The task receives the sequencer and manager here, before Execute(0) starts the run.
      voting.Init(_taskSeq, _voteManager, "a");
      _taskSeq.Execute(0);
    }

    public void OnKeyDown(KeyEventArgs e)
    {
      switch (e.KeyCode)
      {
        case Keys.S:
          Show();
          break;
        case Keys.H:
          Hide();
          break;
        case Keys.A:
          // Each press creates and starts another timer, and all timers toggle the shared _show
          // flag.
          _timer = new System.Windows.Forms.Timer();
          _timer.Tick += new EventHandler(_timer_Tick);
          _timer.Interval = 1000;
          _timer.Start();
          break;
        case Keys.Enter:
          Commit();
          break;
      }
    }

    private void Hide()
    {
      _voteManager.HideAll();
    }
    private void Show()
    {
      // The old manager is removed from the components and disposed before its replacement is
      // added.
      RemoveScreenComponent(_voteManager);
      _voteManager.Dispose();
      _voteManager = null;

      _voteManager = new VotingManager(4);
      AddScreenComponent(_voteManager);
      for (int i = 0; i < _voteManager.Count; i++)
      {
        // Indexes TeamTracker.Instance by slot, so it needs at least Count entries.
        _voteManager.Show(TeamTracker.Instance[i], "a");
      }


    }
    /// <summary>
    /// Starts true, so the first timer tick shows.
    /// </summary>
    private bool _show = true;

    private void _timer_Tick(object sender, EventArgs e)
    {
      if (_show)
      {
        Show();
        _show = false;
      }
      else
      {
        Hide();
        _show = true;
      }
    }
  }
}
