/*
 * Describes an inclusive run of positions in one MultiList sort order and enumerates them in
 * ascending order; a Start equal to MultiList's NotFound (-1) marks an empty range.
 */
using System.Collections.Generic;

namespace DorsaLio.Collections
{
    public class IndexRange: IEnumerable<int>
    {
        internal IndexRange(int start, int end)
        {
            _start = start;
            _end = end;
        }

        public int Start
        {
            get { return _start; }
        }

        public int End
        {
            get { return _end; }
        }

        public int Count
        {
            get
            {
                if (_start != MultiList<int>.NotFound)
                {
                    // End is inclusive, so Start 3 and End 5 give Count 3.
                    return _end - _start + 1;
                }
                else
                {
                    return 0;
                }
            }
        }

        #region IEnumerable Members

        public IEnumerator<int> GetEnumerator()
        {
            // Empty ranges are built with both bounds NotFound, so only Start is checked; without
            // this the loop would yield -1 once.
            if (_start == MultiList<int>.NotFound)
            {
                yield break;
            }

            for (int i = _start; i <= _end; i++)
            {
                yield return i;
            }
        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        private int _start;
        private int _end;
    }
}
