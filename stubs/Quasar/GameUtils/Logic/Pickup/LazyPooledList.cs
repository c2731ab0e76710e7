// Stand-in for the engine's pooled entity list (Quasar.GameUtils.Logic.Pickup): live items, deferred removal and a per-list pool of reusable items.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Quasar.GameUtils.Logic.Pickup
{
    /// <summary>Makes the new items a LazyPooledList needs when its pool is empty.</summary>
    public interface ICreator<T>
    {
        T Create();
    }

    /// <summary>
    /// Enumerates the live items. Removal is deferred: RemoveLater may be called while enumerating,
    /// and RemovePending takes the items out, raises OnItemRemoved and keeps them for reuse.
    /// </summary>
    public class LazyPooledList<T> : IEnumerable<T> where T : class
    {
        readonly ICreator<T> creator;
        readonly List<T> live;
        readonly List<T> pending = new List<T>();
        readonly Stack<T> pool = new Stack<T>();

        public event Action<T> OnItemRemoved;

        /// <summary>size is the expected number of live items (items are made lazily, when needed).</summary>
        public LazyPooledList(ICreator<T> creator, int size)
        {
            this.creator = creator;
            live = new List<T>(size);
        }

        /// <summary>Adds a pooled item, or a new one from the creator, to the live items and returns it.</summary>
        public T FetchAndAdd()
        {
            T item = pool.Count > 0 ? pool.Pop() : creator.Create();
            live.Add(item);
            return item;
        }

        /// <summary>Marks a live item for removal at the next RemovePending (marking twice counts once).</summary>
        public void RemoveLater(T item)
        {
            if (!pending.Contains(item))
                pending.Add(item);
        }

        public void RemovePending()
        {
            if (pending.Count == 0)
                return;
            T[] removed = pending.ToArray();
            pending.Clear();
            foreach (T item in removed)
            {
                if (!live.Remove(item))
                    continue;
                if (OnItemRemoved != null)
                    OnItemRemoved(item);
                pool.Push(item);
            }
        }

        public IEnumerator<T> GetEnumerator() { return live.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
