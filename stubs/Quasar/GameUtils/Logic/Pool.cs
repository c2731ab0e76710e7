// Stand-in for the engine's object pool (Quasar.GameUtils.Logic.Pool<T>): one shared pool per type, up to a capacity.
using System.Collections.Generic;

namespace Quasar.GameUtils.Logic
{
    public static class Pool<T> where T : class, new()
    {
        static readonly Stack<T> items = new Stack<T>();
        static int capacity = int.MaxValue;

        /// <summary>At most this many items are kept; inserts beyond it are dropped.</summary>
        public static void SetCapacity(int count) { capacity = count; }

        /// <summary>A pooled item if there is one, else a new one.</summary>
        public static T Fetch() { return items.Count > 0 ? items.Pop() : new T(); }

        public static void Insert(T item)
        {
            if (item != null && items.Count < capacity)
                items.Push(item);
        }
    }
}
