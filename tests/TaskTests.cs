/*
 * Tests the task library: Tasked.For runs each index once and does nothing on an empty range, Wait
 * rethrows a run's exception inside an AggregateException, and Start throws before the runtime is
 * initialised. The constructor initialises the runtime for every test, and later calls keep the
 * workers already running.
 */
using System;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using ParallelTasks;
using Xunit;

namespace Tests
{
    public class TaskTests
    {
        public TaskTests()
        {
            TaskRuntime.Initialize();
        }

        [Fact]
        public void ForRunsEachIndexOfTheRangeOnce()
        {
            int[] runs = new int[1000];
            Tasked.For(10, 1010, i => Interlocked.Increment(ref runs[i - 10]));
            Assert.All(runs, count => Assert.Equal(1, count));

            // An empty range returns before any task starts, so runs[0] keeps the 1 from the first
            // call.
            Tasked.For(5, 5, i => Interlocked.Increment(ref runs[0]));
            Assert.Equal(1, runs[0]);
        }

        [Fact]
        public void WaitThrowsWhatTheTaskThrew()
        {
            InvalidOperationException thrown = new InvalidOperationException();
            DelegateTask task = new DelegateTask(() => { throw thrown; });
            task.Start();
            ParallelTasks.AggregateException e = Assert.Throws<ParallelTasks.AggregateException>(() => task.Wait());
            Assert.Same(thrown, Assert.Single(e.Exceptions));
        }

        [Fact]
        public void StartBeforeInitializeThrows()
        {
            // A fresh copy of the library, whose runtime nothing has started.
            AssemblyLoadContext context = new AssemblyLoadContext("fresh", true);
            // A second load in its own context gets its own static fields, so the workers this
            // class's constructor started are not seen there.
            Assembly tasks = context.LoadFromAssemblyPath(typeof(Task).Assembly.Location);
            object task = Activator.CreateInstance(tasks.GetType("ParallelTasks.DelegateTask"), new Action(() => { }));
            // Reflection wraps the exception that Start throws in a TargetInvocationException.
            TargetInvocationException e = Assert.Throws<TargetInvocationException>(() => task.GetType().GetMethod("Start").Invoke(task, null));
            // The types are compared by name because the inner exception's type comes from the
            // other load context and is a different Type object.
            Assert.Equal(typeof(RuntimeNotInitializedException).FullName, e.InnerException.GetType().FullName);
            context.Unload();
        }
    }
}
