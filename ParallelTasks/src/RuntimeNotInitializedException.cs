/*
 * Serializable exception whose fixed message tells callers to run TaskRuntime.Initialize() before
 * using the task runtime.
 */
using System;
using System.Runtime.Serialization;

namespace ParallelTasks
{
	[Serializable]
	public class RuntimeNotInitializedException : Exception
	{
		public RuntimeNotInitializedException() : base("TaskRuntime has not been initialized. Please first call TaskRuntime.Initialize()")
		{
		}

		protected RuntimeNotInitializedException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}
	}
}
