using System;
using System.Collections.Concurrent;
using System.Threading;

namespace ParallelTasks
{
    /// <summary>
    /// The worker threads, one per processor, that run started tasks.
    /// </summary>
    public static class TaskRuntime
    {
        // Each worker takes from its own queue first, where the runs of replicable tasks go, then
        // from the queue that all of them share.
        private static BlockingCollection<Task>[] workerQueues;
        private static BlockingCollection<Task> sharedQueue;
        private static object syncLock = new object();

        internal static int WorkerCount
        {
            get
            {
                if (workerQueues == null)
                    throw new RuntimeNotInitializedException();
                return workerQueues.Length;
            }
        }

        /// <summary>
        /// Starts the workers as background threads, so that they never keep a game from exiting.
        /// A later call keeps the workers already running.
        /// </summary>
        public static void Initialize()
        {
            lock (syncLock)
            {
                if (workerQueues != null) return;
                sharedQueue = new BlockingCollection<Task>();
                BlockingCollection<Task>[] queues = new BlockingCollection<Task>[Environment.ProcessorCount];
                for (int i = 0; i < queues.Length; i++)
                {
                    BlockingCollection<Task>[] sources = { queues[i] = new BlockingCollection<Task>(), sharedQueue };
                    Thread worker = new Thread(() => Work(sources));
                    worker.IsBackground = true;
                    worker.Start();
                }
                workerQueues = queues;
            }
        }

        internal static void Enqueue(Task task, bool replicable)
        {
            if (!replicable)
                sharedQueue.Add(task);
            else
                for (int i = 0; i < workerQueues.Length; i++)
                    workerQueues[i].Add(task);
        }

        private static void Work(BlockingCollection<Task>[] sources)
        {
            Task task;
            while (true)
            {
                BlockingCollection<Task>.TakeFromAny(sources, out task);
                task.Run();
            }
        }
    }
}
