using System;
using System.Collections.Generic;
using System.Threading;

namespace ParallelTasks
{
    /// <summary>
    /// A piece of work run on the TaskRuntime's worker threads. A replicable task is run by every
    /// worker at once; each run is one of its children.
    /// </summary>
    public abstract class Task
    {
        private bool replicable;
        private int runsLeft;
        private List<Exception> exceptions;
        private object syncLock;

        protected Task() : this(false)
        {
        }

        protected Task(bool replicable)
        {
            this.replicable = replicable;
            exceptions = new List<Exception>();
            syncLock = new object();
        }

        protected abstract void PerformAction();

        /// <summary>
        /// Hands the task to the workers and returns at once. Throws RuntimeNotInitializedException
        /// before TaskRuntime.Initialize has run.
        /// </summary>
        public void Start()
        {
            int workers = TaskRuntime.WorkerCount;
            lock (syncLock)
                runsLeft += replicable ? workers : 1;
            TaskRuntime.Enqueue(this, replicable);
        }

        /// <summary>
        /// Blocks until every run has ended. Whatever the runs threw is thrown again, together, as
        /// an AggregateException.
        /// </summary>
        public void Wait()
        {
            lock (syncLock)
            {
                while (runsLeft > 0)
                    Monitor.Wait(syncLock);
                if (exceptions.Count > 0)
                    throw new AggregateException(exceptions.ToArray());
            }
        }

        internal void Run()
        {
            try
            {
                PerformAction();
            }
            catch (Exception e)
            {
                lock (syncLock)
                    exceptions.Add(e);
            }
            finally
            {
                lock (syncLock)
                {
                    if (--runsLeft == 0)
                        Monitor.PulseAll(syncLock);
                }
            }
        }
    }
}
