/*
 * Signals failures while reading load case input. It offers the standard exception constructors
 * plus the serialization constructor that goes with the Serializable attribute.
 */
using System;
using System.Runtime.Serialization;

namespace Melvavo.pritaro.LoadCases
{
    [Serializable]
    public class LoadCasesException : Exception
    {

        public LoadCasesException() : base()
        { }

        public LoadCasesException(string message) : base(message)
        { }

        public LoadCasesException(string message, Exception inner) : base(message, inner)
        { }
        protected LoadCasesException(SerializationInfo info, StreamingContext context) : base(info, context)
        { }
    }
}
