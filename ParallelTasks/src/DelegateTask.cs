/*
 * Wraps a parameter-less Action as a Task; PerformAction, overridden from Task, runs the delegate,
 * and the replicable flag goes straight to the base constructor.
 */
using System;

namespace ParallelTasks
{
    /// <summary>
    /// Parameter-less delegate task.
    /// </summary>
    public class DelegateTask : Task
    {
        private Action action;
        public Action Action
        {
            get
            {
                return action;
            }
        }

        /// <summary>
        /// Defaults to a task that is not replicable.
        /// </summary>
        public DelegateTask(Action action) : this(action, false)
        {
        }

        public DelegateTask(Action action, bool replicable) : base(replicable)
        {
            // A null action is rejected here, so PerformAction can invoke it without a check.
            if (action == null)
                throw new ArgumentNullException("action");
            this.action = action;
        }

        protected override void PerformAction()
        {
            action.Invoke();
        }
    }
}
