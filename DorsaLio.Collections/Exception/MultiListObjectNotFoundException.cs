/*
 * Thrown by MultiList's Find when no element matches the search value.
 */
using System;

namespace DorsaLio.Collections.Exception
{
    public class MultiListObjectNotFoundException: ApplicationException
    {
        public MultiListObjectNotFoundException() : base("Object not found in list.")
        {
        }
    }
}
