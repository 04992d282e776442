using System.Collections.Generic;
using UnityEngine;

namespace Playables.SystemFramework
{
    /// <summary>
    /// The enabled instances of one type. Between PrepareDo and FinishDo the list stays as it was,
    /// so objects enabled or disabled while a system walks it are added or removed at the last
    /// FinishDo; Dos may nest.
    /// </summary>
    public class InstanceList<T> where T : Component
    {
        public readonly FastList<T> objects = new FastList<T>(16);

        private readonly List<(T obj, bool add)> pending = new List<(T obj, bool add)>();
        private int doDepth;

        public void PrepareDo()
        {
            doDepth++;
        }

        public void FinishDo()
        {
            if (--doDepth > 0)
            {
                return;
            }

            doDepth = 0;
            for (int i = 0; i < pending.Count; i++)
            {
                Apply(pending[i].obj, pending[i].add);
            }
            pending.Clear();
        }

        public void Add(T obj)
        {
            if (doDepth > 0) pending.Add((obj, true));
            else Apply(obj, true);
        }

        public void Remove(T obj)
        {
            if (doDepth > 0) pending.Add((obj, false));
            else Apply(obj, false);
        }

        private void Apply(T obj, bool add)
        {
            if (add) objects.Add(obj);
            else objects.Remove(obj);
        }
    }
}
