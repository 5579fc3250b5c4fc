using System;
using System.Collections.Generic;
using DorsaLio.Collections.Exception;

namespace DorsaLio.Collections
{
    /// <summary>
    /// List makes shallow copy of data
    /// </summary>
    /// <typeparam name="T">Must be a referenced type</typeparam>
    public class MultiList<T> : IEnumerable<T>
    {
        /// <summary>
        /// Reads by position in the active order, so the same index can give a different item after
        /// ActiveList changes.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return _list[_activeListIndex][index];
            }
        }

        /// <summary>
        /// List.Remove uses default equality, not the comparers, and removes only the first match
        /// from each list, so every list loses the same item.
        /// </summary>
        public void Remove(T obj)
        {
            int i = _list.Length;

            while (i-- > 0)
            {
                _list[i].Remove(obj);
            }
        }

        public void Clear()
        {
            for (int i = 0; i < _list.Length; i++)
            {
                _list[i].Clear();
            }
        }

        /// <summary>
        /// Every list holds the same items, so list 0 stands for all of them; setting the value
        /// resizes every list.
        /// </summary>
        public int Capacity
        {
            get
            {
                return _list[0].Capacity;
            }
            set
            {
                for (int i = 0; i < _list.Length; i++)
                {
                    _list[i].Capacity = value;
                }
            }
        }

        /// <summary>
        /// All lists hold the same items, so list 0's count is the count for every order.
        /// </summary>
        public int Count
        {
            get
            {
                return _list[0].Count;
            }
        }

        /// <summary>
        /// Write-only. It takes the enum value's integer as the list index, so an enum with values
        /// 0, 1, 2 maps to lists 0, 1, 2.
        /// </summary>
        public System.Enum ActiveList
        {
            set
            {
                _activeListIndex = ValidateEnumerator(value);
            }
        }

        private List<T>[] _list;
        private IComparer<T>[] _comparers;
        private Type _enumeratorType;
        private int _activeListIndex;
        /// <summary>
        /// Returned by the search methods and used in IndexRange to mark a miss.
        /// </summary>
        public static int NotFound = -1;

        /// <summary>
        /// Comparers are matched by position to enum values: comparers[0] sorts the list that value
        /// 0 selects, and so on.
        /// </summary>
        public MultiList(Type sortOrderEnumerator, params IComparer<T>[] comparers)
        {
            if (!sortOrderEnumerator.IsEnum)
            {
                throw new EnumeratorTypeExpectedException();
            }
            _enumeratorType = sortOrderEnumerator;

            // The list count comes from the number of enum values, not from their numeric values.
            int numEnumerations = Enum.GetValues(sortOrderEnumerator).Length;

            if (numEnumerations != comparers.Length)
            {
                throw new InsufficientIComparerCountException(numEnumerations);
            }

            // One list and one comparer per sort order, all empty at the start.
            _list = new List<T>[numEnumerations];
            _comparers = new IComparer<T>[numEnumerations];

            for (int i = 0; i < numEnumerations; i++)
            {
                _list[i] = new List<T>();
                _comparers[i] = comparers[i];
            }
        }

        /// <summary>
        /// Inserts the object into every list, keeping each list's sorting order
        /// </summary>
        public void Add(T obj)
        {
            // Each list gets its own sorted insert, so one item goes into every order and costs
            // one binary search per order.
            for (int i = 0; i < _list.Length; i++)
            {
                int backUpIndex;

                // On a match, the item goes after the last equal item, so equal items keep the
                // order they were added in.
                if (BSearch(_list[i], _comparers[i], obj, out backUpIndex))
                {
                    _list[i].Insert(
                        FindLastOf(_list[i], _comparers[i], backUpIndex) + 1, obj);
                }
                else
                {
                    // On a miss, backUpIndex is the insertion point; in [2, 4, 6], adding 5 gives
                    // index 2.
                    _list[i].Insert(backUpIndex, obj);
                }
            }
        }

        /// <summary>
        /// Gets the index for the first example in the list of all like object
        /// needed for sequential access to a specific
        /// group of like objects
        /// </summary>
        public int FindIndex(T obj)
        {
            return FindIndex(_activeListIndex, obj);
        }

        /// <summary>
        /// Gets the index for the first example in the list of all like object
        /// needed for sequential access to a specific
        /// group of like objects
        /// </summary>
        public int FindIndex(Enum e, T obj)
        {
            return FindIndex(ValidateEnumerator(e), obj);
        }

        /// <summary>
        /// Gets the index for the last example in the list of all like object
        /// needed for sequential access to a specific
        /// group of like objects
        /// </summary>
        public int FindLastIndex(T obj)
        {
            return FindLastIndex(_activeListIndex, obj);
        }

        /// <summary>
        /// Gets the index for the last example in the list of all like object
        /// needed for sequential access to a specific
        /// group of like objects
        /// </summary>
        public int FindLastIndex(Enum e, T obj)
        {
            return FindLastIndex(ValidateEnumerator(e), obj);
        }

        public int FindIndex<ComparisonType>(ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return FindIndex<ComparisonType>(_activeListIndex, mlc, ct);
        }

        public int FindIndex<ComparisonType>(Enum e, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return FindIndex<ComparisonType>(ValidateEnumerator(e), mlc, ct);
        }

        public int FindLastIndex<ComparisonType>(ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return FindLastIndex<ComparisonType>(_activeListIndex, mlc, ct);
        }

        public int FindLastIndex<ComparisonType>(Enum e, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return FindLastIndex<ComparisonType>(ValidateEnumerator(e), mlc, ct);
        }

        public T Find<ComparisonType>(ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return Find<ComparisonType>(_activeListIndex, mlc, ct);
        }

        public T Find<ComparisonType>(Enum e, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return Find<ComparisonType>(ValidateEnumerator(e), mlc, ct);
        }

        public bool TryFind<ComparisonType>(ITypeComparer<ComparisonType> mlc, ComparisonType ct, out T obj)
        {
            return TryFind<ComparisonType>(_activeListIndex, mlc, ct, out obj);
        }

        public bool TryFind<ComparisonType>(Enum e, ITypeComparer<ComparisonType> mlc, ComparisonType ct, out T obj)
        {
            return TryFind<ComparisonType>(ValidateEnumerator(e), mlc, ct, out obj);
        }
        /// <summary>
        /// For use with FindIndex. Provides the same object for all enumerations
        /// </summary>
        /// <param name="e">Enumeration type</param>
        /// <param name="index">item index</param>
        public T GetObject(Enum e, int index)
        {
            // The index comes from a search in the same order; an index from another order points
            // to a different item.
            return GetObject(ValidateEnumerator(e), index);
        }

        /// <summary>
        /// Finds the beginning and end index for a range
        /// of object found using the current Enum
        /// real uses are to remove an obj or work instances
        /// of a specific object currently. For instance given a list sorted by
        /// Product Code and Model, if the current Enum order is Product Code then
        /// you could iterator i for this.FindIndexes(IndexRange.Start to IndexRange.End)
        /// it is best if the sort classes used all derive their sorting orders from
        /// a base class
        /// </summary>
        /// <param name="obj">Object to search for</param>
        /// <returns>IndexBounds.Start == MultiList.NotFound if item not found</returns>
        public IndexRange FindIndexes(T obj)
        {
            return FindIndexes(_activeListIndex, obj);
        }

        /// <summary>
        /// Finds the beginning and end index for a range
        /// of object found using the given Enum
        /// real uses are to remove an obj or work instances
        /// of a specific object currently. For instance given a list sorted by
        /// Product Code and Model, if the current Enum order is Product Code then
        /// you could iterator i for this.FindIndexes(IndexRange.Start to IndexRange.End)
        /// it is best if the sort classes used all derive their sorting orders from
        /// a base class
        /// </summary>
        /// <param name="e">Enumeration order</param>
        /// <param name="obj">Object to search for</param>
        /// <returns>IndexBounds.Start == MultiList.NotFound if item not found</returns>
        public IndexRange FindIndexes(Enum e, T obj)
        {
            return FindIndexes(ValidateEnumerator(e), obj);
        }

        public IndexRange FindIndexes<ComparisonType>(ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return FindIndexes<ComparisonType>(_activeListIndex, mlc, ct);
        }

        public IndexRange FindIndexes<ComparisonType>(Enum e, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            return FindIndexes<ComparisonType>(ValidateEnumerator(e), mlc, ct);
        }

        /// <summary>
        /// Finds all like objects in the current sorting order,
        /// </summary>
        /// <param name="mlc">Comparer for the search value</param>
        /// <param name="ct">Value to search for</param>
        public T[] FindMultiple<ComparisonType>(ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            // Returns an empty array when nothing matches, because the range Count is then 0.
            return GetObjects(_activeListIndex,
                FindIndexes<ComparisonType>(_activeListIndex, mlc, ct));
        }

        /// <summary>
        /// Finds all like objects in the Enumaration sitation provided
        /// </summary>
        /// <param name="e">Enumeration type</param>
        /// <param name="obj">Object to search for</param>
        public T[] FindMultiple(Enum e, T obj)
        {
            int whichList = ValidateEnumerator(e);

            return GetObjects(whichList, FindIndexes(whichList, obj));
        }

        public T[] FindMultiple(T obj)
        {
            return GetObjects(_activeListIndex, FindIndexes(obj));
        }

        /// <summary>
        /// Finds all like objects in the Enumaration sitation provided
        /// </summary>
        /// <param name="e">Enumeration type</param>
        /// <param name="mlc">Comparer for the search value</param>
        /// <param name="ct">Value to search for</param>
        /// <returns>an empty array if no objects are found</returns>
        public T[] FindMultiple<ComparisonType>(Enum e, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            int whichList = ValidateEnumerator(e);

            return GetObjects(whichList,
                FindIndexes<ComparisonType>(whichList, mlc, ct));
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Enumerates the list live, so adding or removing items during a foreach makes List<T>
            // throw.
            foreach (T t in _list[_activeListIndex])
            {
                yield return t;
            }
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Private Members

        /// <summary>
        /// Binary search on a list kept sorted by c. On a hit, position is some equal item, not
        /// always the first. On a miss, position is low, the insertion point that keeps the order,
        /// from 0 to Count.
        /// </summary>
        private bool BSearch(List<T> list, IComparer<T> c, T lt, out int position)
        {
            position = 0;
            int low = 0;
            int high = list.Count - 1;

            int mid = 0;
            int compResult = 0;

            while (low <= high)
            {
                // Since indices are below Count, (low + high) / 2 stays in range.
                mid = (low + high) / 2;

                compResult = c.Compare(list[mid], lt);

                if (compResult < 0)
                {
                    low = mid + 1;
                }
                else if (compResult > 0)
                {
                    high = mid - 1;
                }
                else
                {
                    position = mid;
                    return true;
                }
            }

            position = low;
            return false;
        }

        /// <summary>
        /// Same search, but it compares items against a key. The key comparer must order items the
        /// same way as this list's comparer, or the search gives wrong results.
        /// </summary>
        private bool BSearch<ComparisonType>(List<T> list, ITypeComparer<ComparisonType> mlc, ComparisonType ct, out int position)
        {
            position = 0;
            int low = 0;
            int high = list.Count - 1;

            int mid = 0;
            int compResult = 0;

            while (low <= high)
            {
                mid = (low + high) / 2;

                compResult = mlc.Compare(list[mid], ct);

                if (compResult < 0)
                {
                    low = mid + 1;
                }
                else if (compResult > 0)
                {
                    high = mid - 1;
                }
                else
                {
                    position = mid;
                    return true;
                }
            }

            position = low;
            return false;
        }

        private int FindLastIndex(int whichList, T obj)
        {
            int index;

            if (BSearch(_list[whichList], _comparers[whichList], obj, out index))
            {
                return FindLastOf(_list[whichList], _comparers[whichList], index);
            }
            else
            {
                return MultiList<T>.NotFound;
            }
        }

        private int FindIndex(int whichList, T obj)
        {
            int index;

            if (BSearch(_list[whichList], _comparers[whichList], obj, out index))
            {
                return FindFirstOf(_list[whichList], _comparers[whichList], index);
            }
            else
            {
                return MultiList<T>.NotFound;
            }
        }

        /// <summary>
        /// Start and End are both NotFound on a miss, so Count is 0 and enumeration yields nothing.
        /// </summary>
        private IndexRange FindIndexes(int whichList, T obj)
        {
            int index;
            if (BSearch(_list[whichList], _comparers[whichList], obj, out index))
            {
                return new IndexRange(
                    FindFirstOf(_list[whichList], _comparers[whichList], index),
                    FindLastOf(_list[whichList], _comparers[whichList], index));
            }
            else
            {
                return new IndexRange(
                    MultiList<T>.NotFound,
                    MultiList<T>.NotFound);
            }
        }

        private int FindIndex<ComparisonType>(int whichList, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            int index;
            if (BSearch<ComparisonType>(_list[whichList], mlc, ct, out index))
            {
                return FindFirstOf<ComparisonType>(_list[whichList], mlc, ct, index);
            }
            else
            {
                return MultiList<T>.NotFound;
            }
        }

        private IndexRange FindIndexes<ComparisonType>(int whichList, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            int index;
            if (BSearch<ComparisonType>(_list[whichList], mlc, ct, out index))
            {
                return new IndexRange(
                    FindFirstOf<ComparisonType>(_list[whichList], mlc, ct, index),
                    FindLastOf<ComparisonType>(_list[whichList], mlc, ct, index));
            }
            else
            {
                return new IndexRange(
                    MultiList<T>.NotFound,
                    MultiList<T>.NotFound);
            }
        }

        private int FindLastIndex<ComparisonType>(int whichList, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            int index;
            if (BSearch<ComparisonType>(_list[whichList], mlc, ct, out index))
            {
                return FindLastOf<ComparisonType>(_list[whichList], mlc, ct, index);
            }
            else
            {
                return MultiList<T>.NotFound;
            }
        }
        private bool TryFind<ComparisonType>(int whichList, ITypeComparer<ComparisonType> mlc, ComparisonType ct, out T obj)
        {
            int index;
            if (BSearch<ComparisonType>(_list[whichList], mlc, ct, out index))
            {
                // BSearch may stop on any equal item, so step back to the first one so every call
                // gives the same result.
                index = FindFirstOf<ComparisonType>(_list[whichList], mlc, ct, index);
                obj = _list[whichList][index];
                return true;
            }
            else
            {
                // On a miss, obj is default(T), which is null for reference types.
                obj = default(T);
                return false;
            }
        }

        private T Find<ComparisonType>(int whichList, ITypeComparer<ComparisonType> mlc, ComparisonType ct)
        {
            T obj;
            if(TryFind<ComparisonType>(whichList, mlc, ct, out obj))
            {
                return obj;
            }
            else
            {
                // Find throws on a miss; use TryFind to avoid the exception.
                throw new MultiListObjectNotFoundException();
            }            
        }

        private T[] GetObjects(int whichList, IndexRange range)
        {
            T[] o;

            // Range.Count is 0 for a miss, which gives an empty array instead of a null result.
            if (range.Count > 0)
            {
                o = new T[range.Count];

                int i = 0;

                foreach (int index in range)
                {
                    o[i++] = GetObject(whichList, index);
                }
            }
            else
            {
                o = new T[0];
            }

            return o;
        }

        private T GetObject(int whichList, int index)
        {
            return _list[whichList][index];
        }

        /// <summary>
        /// Walks back while each item equals the one before it. This works because equal items are
        /// next to each other in a sorted list.
        /// </summary>
        private int FindFirstOf(List<T> list, IComparer<T> c, int index)
        {
            for (; index - 1 >= 0; index--)
            {
                if (c.Compare(list[index], list[index - 1]) != 0)
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Compares each item with the key, not with its neighbour, so the range is exactly the
        /// items that match the key.
        /// </summary>
        private int FindFirstOf<ComparisonType>(List<T> list, ITypeComparer<ComparisonType> mlc, ComparisonType ct, int index)
        {
            for (; index - 1 >= 0; index--)
            {
                if (mlc.Compare(list[index - 1], ct) != 0)
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Walks forward to the last of the run of items equal to list[index]. In [1, 3, 3, 3, 5]
        /// with index 2, it gives 3.
        /// </summary>
        private int FindLastOf(List<T> list, IComparer<T> c, int index)
        {
            for (; index + 1 < list.Count; index++)
            {
                if (c.Compare(list[index], list[index + 1]) != 0)
                {
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// Stops at the last item that still matches the key, or at the end of the list.
        /// </summary>
        private int FindLastOf<ComparisonType>(List<T> list, ITypeComparer<ComparisonType> mlc, ComparisonType ct, int index)
        {
            for (; index + 1 < list.Count; index++)
            {
                if (mlc.Compare(list[index + 1], ct) != 0)
                {
                    break;
                }
            }
            return index;
        }
        #endregion

        private int ValidateEnumerator(Enum e)
        {
            // Values from another enum type are rejected even when the number is the same.
            if (e.GetType() != this._enumeratorType)
            {
                throw new InvalidEnumeratorException();
            }

            // Turns the enum value into its integer, which is used directly as the list index.
            int whichList = Convert.ToInt32(e);

            // Catches values that are too large for the list array, such as flag values or enums
            // whose values are spaced apart.
            if (whichList >= this._list.Length)
            {
                throw new InvalidEnumeratorException();
            }

            return whichList;
        }
        /// <summary>
        /// Compares an item with a key of another type, such as a product code. It returns less
        /// than 0, 0 or greater than 0 in the same order as the list's comparer.
        /// </summary>
        public interface ITypeComparer<ComparisonType> : IComparer<T>
        {
            int Compare(T t, ComparisonType ct);
        }
    }
}
