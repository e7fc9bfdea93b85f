// Stand-in for the engine's assertion library (UnityEngine.Assertions): failed assertions throw AssertionException.
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
    /// <summary>Thrown by a failed assertion.</summary>
    public class AssertionException : Exception
    {
        public AssertionException(string message, string userMessage) : base(userMessage == null ? message : message + "\n" + userMessage)
        {
        }
    }

    /// <summary>Assertions that throw <see cref="AssertionException"/> when they fail.</summary>
    public static class Assert
    {
        /// <summary>
        /// In this stub, every call to these methods always runs. Unity marks its Assert methods
        /// Conditional on UNITY_ASSERTIONS, so builds without that symbol drop those calls
        /// entirely.
        /// </summary>
        public static void IsTrue(bool condition, string message = null)
        {
            if (!condition)
            {
                throw new AssertionException("Value was False", message);
            }
        }

        public static void IsFalse(bool condition, string message = null)
        {
            if (condition)
            {
                throw new AssertionException("Value was True", message);
            }
        }

        public static void IsNull(object value, string message = null)
        {
            if (!IsNullLike(value))
            {
                throw new AssertionException("Value was not Null", message);
            }
        }

        public static void IsNotNull(object value, string message = null)
        {
            if (IsNullLike(value))
            {
                throw new AssertionException("Value was Null", message);
            }
        }

        public static void AreEqual<T>(T expected, T actual, string message = null)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
            {
                throw new AssertionException("Values are not equal.\nExpected: " + expected + " == " + actual, message);
            }
        }

        private static bool IsNullLike(object value)
        {
            return value == null || (value is Object engineObject && engineObject == null);
        }
    }
}
