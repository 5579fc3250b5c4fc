/*
 * Exception with a fixed message, thrown by the MultiList constructor when its sort-order argument
 * is not an enum type.
 */
using System;

namespace DorsaLio.Collections.Exception
{
    public class EnumeratorTypeExpectedException: ApplicationException
    {
        public EnumeratorTypeExpectedException()
            : base("The constructor argument 'typeOfEnum' must be an enumerator type which defines the sort orders to be apply to the MultiSort class object")
        {
        }
    }
}
