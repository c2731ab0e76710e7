// Stand-in for the engine's string-table attribute (Quasar.Global.Attributes): marks a field's display text; nothing reads it.
using System;

namespace Quasar.Global.Attributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public class StringTableAttribute : Attribute
    {
        public StringTableAttribute(string table, string key) { }
    }
}
