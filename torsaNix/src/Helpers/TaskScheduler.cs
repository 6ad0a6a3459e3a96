/*
 * Runs delayed callbacks from the frame loop. Schedule queues a callback with a countdown and an
 * id, and each MoveScene call subtracts the elapsed time from every pending task. It then invokes,
 * with their user data, those whose countdown has gone below zero. Scheduling first cancels any
 * task with the same id, so ids stay unique, and the overload without an id uses 0 each time, so
 * each such call replaces the last. Adds and removals take _syncRoot.
 */
using System.Collections.Generic;
using Brume;
using torsaNix.Screens;
using System.Windows.Forms;

namespace torsaNix.Helpers
{
    /// <summary>
    /// One pending callback with its remaining time; done marks it for removal after it has run.
    /// </summary>
    internal class TaskData
    {
        internal TaskScheduler.TaskDelegate callBack;
        internal object userData;
        internal int id;
        internal float time;
        internal bool done;
    }

    internal class TaskScheduler : IScreenComponent
    {
        List<TaskData> _tasks = new List<TaskData>();

        object _syncRoot = new object();

        internal delegate void TaskDelegate( object userData);

        internal void Schedule(float time,TaskDelegate callBack)
        {
            Schedule(0, time, null, callBack);
        }
        
        internal void Schedule(int taskId, float time, TaskDelegate callBack)
        {
            Schedule(taskId, time, null, callBack);
        }

        internal void Schedule(int taskId, float time, object userData, TaskDelegate callBack)
        {
            Cancel(taskId);
            TaskData td = new TaskData();
            td.callBack = callBack;
            td.id = taskId;
            td.time = time;
            td.userData = userData;
            lock (_syncRoot)
            {
                _tasks.Add(td);
            }
        }

        internal void Cancel(int taskId)
        {
            TaskData taskData = null;
            // Only the first match is removed, which is enough because Schedule keeps one task per
            // id.
            foreach (TaskData td in _tasks)
            {
                if (td.id == taskId )
                {
                    taskData = td;
                    break;
                }
            }
            if (taskData != null)
            {
                lock (_syncRoot)
                {
                    _tasks.Remove(taskData);
                }
            }
        }

        internal void Clear()
        {
            lock (_syncRoot)
            {
                _tasks.Clear();
            }
        }

        public void MoveScene(float fElapsedTime)
        {
            if (_tasks.Count == 0)
            {
                return;
            }
            foreach (TaskData td in _tasks)
            {
                td.time -= fElapsedTime;
            }
            bool foundTask = false;
            foreach (TaskData td in _tasks)
            {
                // The test is strictly below zero. A task scheduled with time 0 fires on the first
                // MoveScene with positive elapsed time, and one scheduled with 100 fires once the
                // accumulated elapsed time exceeds 100.
                if ( td.time < 0 )
                {
                    try
                    {
                        td.callBack(td.userData);
                        // If the callback throws, done and foundTask stay unset, so the task keeps
                        // its negative time and is invoked again on the next frame.
                        td.done = true;
                        foundTask = true;
                    }
                    catch
                    {
                    }
                }
            }
            if (foundTask)
            {
                // Finished tasks are collected first and removed afterwards, because a List cannot
                // be changed while a foreach walks it.
                List<TaskData> removalList = new List<TaskData>();
                foreach (TaskData td in _tasks)
                {
                    if (td.done)
                    {
                        removalList.Add(td);
                    }
                }
                foreach (TaskData td in removalList)
                {
                    lock (_syncRoot)
                    {
                        _tasks.Remove(td);
                    }
                }
            }
        }
        /// <summary>
        /// The scheduler draws nothing and has no visible state, so these members do nothing.
        /// </summary>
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
