/*
 * Thrown when an enum argument has the wrong type or exceeds MultiList's list count.
 */
using System;

namespace DorsaLio.Collections.Exception
{
    public class InvalidEnumeratorException: ApplicationException
    {
        public InvalidEnumeratorException()
            :
            base("Invalid enumerator.")
        {
        }
    }
}
