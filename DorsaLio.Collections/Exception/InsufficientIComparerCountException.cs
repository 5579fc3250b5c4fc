/*
 * Thrown by the MultiList constructor when the number of comparers differs from the enum's value
 * count, which the message reports.
 */
using System;
using System.Collections.Generic;

namespace DorsaLio.Collections.Exception
{
    public class InsufficientIComparerCountException: ApplicationException
    {
        public InsufficientIComparerCountException(int count) :
            base("There were not enough IComparer objects passed to the constructor of the MultiSort class. The constructor expected " + count + "IComparer objects")
        {
        }
    }
}
