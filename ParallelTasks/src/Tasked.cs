using System;
using System.Threading;

namespace ParallelTasks
{
    public static class Tasked
    {
        /// <summary>
        /// Runs body once for each index from fromInclusive up to toExclusive, spread over the
        /// workers, and returns when all have run.
        /// </summary>
        public static void For(int fromInclusive, int toExclusive, Action<int> body)
        {
            if (fromInclusive >= toExclusive) return;
            // Every run of the one replicable task takes the next index until none is left. A long
            // keeps the last increments past int.MaxValue from wrapping round.
            long next = fromInclusive - 1L;
            DelegateTask task = new DelegateTask(() =>
            {
                long i;
                while ((i = Interlocked.Increment(ref next)) < toExclusive)
                    body((int)i);
            }, true);
            task.Start();
            task.Wait();
        }
    }
}
