// Stand-in for the Unity engine (UnityEngine.RangeInt), written for this project.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct RangeInt
    {
        public int start;
        public int length;

        public RangeInt(int start, int length) { this.start = start; this.length = length; }

        public int end => start + length;
    }
}
