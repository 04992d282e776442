// Stand-in for the Unity engine (Unity.Collections.NativeSlice), written for this project.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Unity.Collections
{
    /// <summary>
    /// Slices here are contiguous runs of one shared buffer with no byte stride, unlike Unity's
    /// NativeSlice, which stores a stride and offers Stride, SliceWithStride and SliceConvert;
    /// those members do not exist in this stub.
    /// </summary>
    public struct NativeSlice<T> : IEnumerable<T>, IEquatable<NativeSlice<T>> where T : struct
    {
        internal NativeBuffer<T> m_Buffer;
        internal int m_Offset;
        internal int m_Length;

        public NativeSlice(NativeArray<T> array) : this(array, 0, array.Length) { }
        public NativeSlice(NativeArray<T> array, int start) : this(array, start, array.Length - start) { }

        public NativeSlice(NativeArray<T> array, int start, int length)
        {
            array.CheckRead();
            if (start < 0 || length < 0 || start + length > array.Length)
                throw new ArgumentException($"Slice [{start}, {start + length}) is out of range of an array of length {array.Length}");
            m_Buffer = array.m_Buffer;
            m_Offset = array.m_Offset + start;
            m_Length = length;
        }

        public NativeSlice(NativeSlice<T> slice, int start) : this(slice, start, slice.Length - start) { }

        public NativeSlice(NativeSlice<T> slice, int start, int length)
        {
            if (start < 0 || length < 0 || start + length > slice.Length)
                throw new ArgumentException($"Slice [{start}, {start + length}) is out of range of a slice of length {slice.Length}");
            m_Buffer = slice.m_Buffer;
            m_Offset = slice.m_Offset + start;
            m_Length = length;
        }

        public static implicit operator NativeSlice<T>(NativeArray<T> array) => new NativeSlice<T>(array);

        public int Length => m_Length;

        void CheckRead()
        {
            if (m_Buffer == null) throw new NullReferenceException("The NativeSlice has not been created");
            m_Buffer.CheckAlive();
        }

        public T this[int index]
        {
            get
            {
                CheckRead();
                if ((uint)index >= (uint)m_Length) throw new IndexOutOfRangeException($"Index {index} is out of range of '{m_Length}' Length.");
                return m_Buffer.data[m_Offset + index];
            }
            set
            {
                CheckRead();
                if ((uint)index >= (uint)m_Length) throw new IndexOutOfRangeException($"Index {index} is out of range of '{m_Length}' Length.");
                m_Buffer.data[m_Offset + index] = value;
            }
        }

        public NativeSlice<T> Slice(int start) => new NativeSlice<T>(this, start);
        public NativeSlice<T> Slice(int start, int length) => new NativeSlice<T>(this, start, length);

        public void CopyFrom(NativeSlice<T> slice)
        {
            CheckRead();
            slice.CheckRead();
            if (slice.m_Length != m_Length) throw new ArgumentException("Slices must have the same length");
            Array.Copy(slice.m_Buffer.data, slice.m_Offset, m_Buffer.data, m_Offset, m_Length);
        }

        public void CopyFrom(T[] array)
        {
            CheckRead();
            if (array.Length != m_Length) throw new ArgumentException("Array and slice must have the same length");
            Array.Copy(array, 0, m_Buffer.data, m_Offset, m_Length);
        }

        public void CopyTo(NativeArray<T> array) => new NativeSlice<T>(array).CopyFrom(this);

        public void CopyTo(T[] array)
        {
            CheckRead();
            if (array.Length != m_Length) throw new ArgumentException("Array and slice must have the same length");
            Array.Copy(m_Buffer.data, m_Offset, array, 0, m_Length);
        }

        public T[] ToArray()
        {
            var result = new T[m_Length];
            CopyTo(result);
            return result;
        }

        /// <summary>
        /// Unity returns a struct Enumerator here; this stub uses a C# iterator typed as
        /// IEnumerator&lt;T&gt;, so each foreach allocates.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            for (int i = 0; i < m_Length; i++) yield return this[i];
        }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public bool Equals(NativeSlice<T> other) => m_Buffer == other.m_Buffer && m_Offset == other.m_Offset && m_Length == other.m_Length;
        public override bool Equals(object obj) => obj is NativeSlice<T> other && Equals(other);
        public override int GetHashCode() => ((m_Buffer?.GetHashCode() ?? 0) * 397 ^ m_Offset) * 397 ^ m_Length;
        public static bool operator ==(NativeSlice<T> left, NativeSlice<T> right) => left.Equals(right);
        public static bool operator !=(NativeSlice<T> left, NativeSlice<T> right) => !left.Equals(right);
    }
}
