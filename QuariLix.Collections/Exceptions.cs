/*
 * Declares three exception types that add no state or behavior of their own; each constructor
 * forwards a message and an optional inner exception straight to the Exception base.
 */
using System;

namespace QuariLix.Collections
{
    public class NoValuesProvidedException : Exception
    {
        /// <summary>
        /// When innerException is omitted it defaults to null, so InnerException stays unset.
        /// </summary>
        public NoValuesProvidedException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    public class AllValuesAleadyDrawnException : Exception
    {
        public AllValuesAleadyDrawnException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }

    public class SelectedIndexNotSetException : Exception
    {
        public SelectedIndexNotSetException(string message, Exception innerException = null)
            : base(message, innerException)
        {
        }
    }
}
