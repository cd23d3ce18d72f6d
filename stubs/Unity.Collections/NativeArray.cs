// Stand-in for Unity.Collections NativeArray<T> and NativeSlice<T>: a managed array inside, disposal checked.
using System;

namespace Unity.Collections
{
    public enum Allocator
    {
        Temp = 2
    }

    public enum NativeArrayOptions
    {
        UninitializedMemory = 0,
        ClearMemory = 1
    }

    public struct NativeArray<T> : IDisposable where T : struct
    {
        internal T[] m_Array;

        public NativeArray(T[] array, Allocator allocator)
        {
            if (array == null)
            {
                throw new ArgumentNullException(nameof(array));
            }
            m_Array = (T[])array.Clone();
        }

        /// <summary>
        /// The allocator and options are ignored and the array always starts zeroed, while
        /// UninitializedMemory in Unity leaves the contents unset.
        /// </summary>
        public NativeArray(int length, Allocator allocator, NativeArrayOptions options = NativeArrayOptions.ClearMemory)
        {
            if (length < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(length));
            }
            m_Array = new T[length];
        }

        public int Length => m_Array?.Length ?? 0;

        public T this[int index]
        {
            get { return Checked()[index]; }
            set { Checked()[index] = value; }
        }

        public void Dispose()
        {
            Checked();
            m_Array = null;
        }

        private T[] Checked()
        {
            return m_Array ?? throw new ObjectDisposedException("The NativeArray has been deallocated or was never allocated.");
        }
    }

    public struct NativeSlice<T> where T : struct
    {
        private readonly T[] m_Array;
        private readonly int m_Length;

        public NativeSlice(NativeArray<T> array)
        {
            m_Array = array.m_Array ?? throw new ObjectDisposedException("The NativeArray has been deallocated or was never allocated.");
            m_Length = m_Array.Length;
        }

        public int Length => m_Length;

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= m_Length)
                {
                    throw new IndexOutOfRangeException("Index " + index + " is out of range of '" + m_Length + "' Length.");
                }
                return m_Array[index];
            }
        }
    }
}
