using System.Collections.Generic;
using torsaNix.Screens;

namespace torsaNix.Helpers
{
    /// <summary>
    /// One step of a TaskSequencer: its callback runs, then the sequencer waits the step's delay
    /// before the next one.
    /// </summary>
    class Task
    {
        public delegate void TaskUnitDelegate(object userData);

        internal TaskUnitDelegate callBack;
        internal object userData;
        internal float delay;
        /// <summary>
        /// Set on the marker that Execute appends; its userData goes to TasksDone.
        /// </summary>
        internal bool doneMarker;
    }

    /// <summary>
    /// Runs scheduled steps one after the other, in the order they were scheduled. Execute closes
    /// the steps scheduled so far with a marker carrying its userData; when the run reaches it,
    /// TasksDone is raised with that userData.
    /// </summary>
    class TaskSequencer : IScreenComponent
    {
        public delegate void TasksDoneHandler(object userData);
        public event TasksDoneHandler TasksDone;

        private readonly Queue<Task> _tasks = new Queue<Task>();
        private bool _running;
        private bool _paused;
        private float _wait;

        public void Schedule(float delayMs, Task.TaskUnitDelegate callBack)
        {
            Schedule(delayMs, callBack, null);
        }

        public void Schedule(float delayMs, Task.TaskUnitDelegate callBack, object userData)
        {
            Task task = new Task();
            task.callBack = callBack;
            task.userData = userData;
            task.delay = delayMs;
            _tasks.Enqueue(task);
        }

        public void Execute(object userData)
        {
            Task marker = new Task();
            marker.doneMarker = true;
            marker.userData = userData;
            _tasks.Enqueue(marker);
            _running = true;
        }

        public void Clear()
        {
            _tasks.Clear();
            _running = false;
            _paused = false;
            _wait = 0;
        }

        public void Pause()
        {
            _paused = true;
        }

        public void Continue()
        {
            _paused = false;
        }

        /// <summary>
        /// Runs every step whose turn has come in this frame; a step's delay counts down over the
        /// following frames.
        /// </summary>
        public void MoveScene(float fElapsedTime)
        {
            if (!_running || _paused)
            {
                return;
            }
            _wait -= fElapsedTime;
            while (_running && !_paused && _wait <= 0 && _tasks.Count > 0)
            {
                Task task = _tasks.Dequeue();
                if (task.doneMarker)
                {
                    if (_tasks.Count == 0)
                    {
                        _running = false;
                        _wait = 0;
                    }
                    if (TasksDone != null)
                    {
                        TasksDone(task.userData);
                    }
                    continue;
                }
                task.callBack(task.userData);
                _wait += task.delay;
            }
            if (_tasks.Count == 0 && _wait <= 0)
            {
                _running = false;
                _wait = 0;
            }
        }

        public void RenderScene()
        {
        }

        public void Hide()
        {
        }

        public void Show()
        {
        }
    }
}
