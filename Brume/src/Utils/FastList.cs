/*
 * Keeps items in a growable array whose first InternalPointer slots form the list. Items are added
 * and removed only at the end. Pop and FastClear only move the count, so removed items stay in the
 * array until overwritten.
 */
using System;

namespace Brume.Utils
{
    public class FastList<T>
    {
        internal T[] Elements;
        internal int InternalPointer;

        #region Constructors

        public FastList()
        {
            this.Elements = new T[2];
        }

        public FastList(int ElementsCount)
        {
            // A capacity of 0 grows to the default of 2 on the first AddElement.
            this.Elements = new T[ElementsCount];
        }

        #endregion

        #region Methods

        public void AddElement(T Data)
        {
            // A full array doubles its capacity before the write, for example 2 → 4 → 8.
            if (Elements.Length <= InternalPointer)
            {
                this.Resize(Math.Max(Elements.Length * 2, 2));
            }
            Elements[InternalPointer] = Data;
            this.InternalPointer++;
        }
        public void FastClear()
        {
            this.InternalPointer = 0;
        }
        public System.Collections.IEnumerator GetEnumerator()
        {
            // This enumerates a copy of the first Count items.
            return this.GetElements.GetEnumerator();
        }
        public void Pop()
        {
            if (InternalPointer > 0)
            {
                InternalPointer--;
            }
        }
        public void Pop(int Count)
        {
            // This acts only if the count would not go below zero. With 3 items, Pop(3) empties the list.
            if (InternalPointer - Count >= 0)
            {
                this.InternalPointer -= Count;
            }
        }
        public void Resize(int NewSize)
        {
            // Copies only the first Count items. A NewSize below Count makes Array.Copy throw.
            T[] NewElements = new T[NewSize];
            Array.Copy(Elements, NewElements, InternalPointer);
            this.Elements = NewElements;
        }
        public void Set(int Index, T Value)
        {
            Elements[Index] = Value;
        }

        #endregion

        #region Public Accessors

        public int Count
        {
            get { return this.InternalPointer; }
        }
        public T[] GetElements
        {
            get
            {
                T[] ReturnedArray = new T[this.InternalPointer];
                Array.Copy(Elements, ReturnedArray, this.InternalPointer);
                return ReturnedArray;
            }
        }
        public T this[int Index]
        {
            // Like Set, the indexer checks only the array length, not Count. An index between
            // Count and the capacity returns a popped item or a default value.
            get
            {
                return this.Elements[Index];
            }
        }
        public int Pointer
        {
            // Index of the last item, for example 2 with three items and -1 when the list is
            // empty.
            get { return this.InternalPointer - 1; }
        }

        #endregion
    }
}
