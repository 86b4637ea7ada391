/*
 * Exception with a fixed message that carries the exceptions thrown by a task's children in its
 * Exceptions array; it is serializable.
 */
using System;
using System.Runtime.Serialization;

namespace ParallelTasks
{
    [Serializable]
    public class AggregateException : Exception
    {
        private Exception[] exceptions;
        public Exception[] Exceptions
        {
            get
            {
                return exceptions;
            }
        }

        /// <summary>
        /// The given array is stored as it is, without a null check.
        /// </summary>
        public AggregateException(Exception[] exceptions) : base("Exception(s) were thrown by children of this Task.")
        {
            this.exceptions = exceptions;
        }

        protected AggregateException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
