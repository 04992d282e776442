// Stand-in for the Unity engine (native container memory), written for this project.
// The "native" memory is a managed array held by a class, so copies of a container share it.
using System;

namespace Unity.Collections
{
    internal sealed class NativeBuffer<T>
    {
        internal T[] data;
        internal bool disposed;

        internal NativeBuffer(int capacity) { data = new T[capacity]; }

        internal void CheckAlive()
        {
            if (disposed) throw new ObjectDisposedException(typeof(T).Name, "The native container has been deallocated, it is not allowed to access it");
        }
    }
}
