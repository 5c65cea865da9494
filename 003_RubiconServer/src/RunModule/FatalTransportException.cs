/*
 * Exception type that carries no message or data beyond its type.
 */
using System;

namespace RunModule
{
    internal class FatalTransportException : Exception
    {
        public FatalTransportException()
        { }
    }
}
