// Stand-in for the engine's content managers' lookups: one blank placeholder per name, never a
// missing-asset error.
using System;
using System.Collections.Generic;

namespace Quasar
{
    public class AssetCache<T> where T : class
    {
        readonly Func<string, T> create;
        readonly Dictionary<string, T> items = new Dictionary<string, T>();

        public AssetCache(Func<string, T> create) { this.create = create; }

        public T this[string name]
        {
            get
            {
                T item;
                if (!items.TryGetValue(name, out item)) items[name] = item = create(name);
                return item;
            }
        }
    }
}
