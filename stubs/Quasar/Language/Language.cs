// Stand-in for the engine's texts (Quasar.Language): the strings table Content/Strings.xml next to the executable, read at first use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Quasar.Language
{
    public static class LanguageManager
    {
        /// <summary>Texts by key; a string that is no key comes back unchanged.</summary>
        public class TextTable
        {
            readonly Dictionary<string, string> texts = new Dictionary<string, string>();

            /// <summary>Reads &lt;Strings&gt;&lt;s k="KEY"&gt;text&lt;/s&gt;...; a missing file gives an empty table.</summary>
            internal TextTable(string path)
            {
                if (!File.Exists(path))
                    return;
                foreach (XElement s in XDocument.Load(path).Root.Elements("s"))
                    texts[(string)s.Attribute("k")] = s.Value;
            }

            public string this[string key]
            {
                get
                {
                    string text;
                    return key != null && texts.TryGetValue(key, out text) ? text : key;
                }
            }
        }

        static TextTable texts;

        public static TextTable Texts
        {
            get
            {
                if (texts == null)
                    texts = new TextTable(Path.Combine(AppContext.BaseDirectory, "Content", "Strings.xml"));
                return texts;
            }
        }
    }

    public static class LanguageExtender
    {
        /// <summary>The text for a key of the strings table, or the string itself if it is no key.</summary>
        public static string Translate(this string key) { return LanguageManager.Texts[key]; }
    }
}
