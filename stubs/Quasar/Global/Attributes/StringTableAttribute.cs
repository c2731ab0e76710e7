// Stand-in for the engine's string-table attribute (Quasar.Global.Attributes): names the table and key of a field's display text.
using System;

namespace Quasar.Global.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class StringTableAttribute : Attribute
    {
        public string Table { get; }
        public string Key { get; }

        public StringTableAttribute(string table, string key)
        {
            Table = table;
            Key = key;
        }
    }
}
