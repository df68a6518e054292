/*
 * Adds no members to Exception; the three constructors only pass message and inner exception to
 * the base, so a handler can tell this case apart only by its type.
 */
using System;

namespace PrileTro.Helpers
{
    /// <summary>
    /// Thrown to stop the import.
    /// </summary>
    public class AssemblyImportStopException : Exception
    {
        public AssemblyImportStopException()
        {
        }

        public AssemblyImportStopException(string message) : base(message)
        {
        }

        public AssemblyImportStopException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
