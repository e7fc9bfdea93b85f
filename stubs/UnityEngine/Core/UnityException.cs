// Stand-in for the engine's UnityException (UnityEngine): exception thrown by engine calls.
using System;

namespace UnityEngine
{
    /// <summary>Exception thrown by engine functions.</summary>
    public class UnityException : Exception
    {
        public UnityException()
        {
        }

        public UnityException(string message) : base(message)
        {
        }

        public UnityException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
