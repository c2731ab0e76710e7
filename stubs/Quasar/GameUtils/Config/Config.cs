// Stand-in for the engine's settings file (Quasar.GameUtils.Config): named sections of typed parameters kept in an XML file in the game's storage.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Storage;
using Quasar.GameUtils.Storage;

namespace Quasar.GameUtils.Config
{
    /// <summary>A keyed setting with a default; its value is stored as text.</summary>
    public abstract class ConfigParameter
    {
        public string Key { get; }

        protected ConfigParameter(string key) { Key = key; }

        internal abstract string Text { get; set; }

        internal abstract void Reset();

        public static ConfigParameter<bool> CreateBoolParameter(string key, bool defaultValue)
        {
            return new ConfigParameter<bool>(key, defaultValue);
        }
    }

    public class ConfigParameter<T> : ConfigParameter
    {
        public T Value { get; set; }

        readonly T defaultValue;

        public ConfigParameter(string key, T defaultValue) : base(key) { Value = this.defaultValue = defaultValue; }

        internal override void Reset() { Value = defaultValue; }

        internal override string Text
        {
            get { return Convert.ToString(Value, CultureInfo.InvariantCulture); }
            set { Value = (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture); }
        }
    }

    /// <summary>A named group of parameters. Gather runs before saving, Apply after loading.</summary>
    public class ConfigSection
    {
        readonly Dictionary<string, ConfigParameter> items = new Dictionary<string, ConfigParameter>();

        public string Name { get; }

        public ConfigSection(string name) { Name = name; }

        public void AddItem(ConfigParameter parameter) { items[parameter.Key] = parameter; }

        public ConfigParameter<T> GetItem<T>(string key) { return (ConfigParameter<T>)items[key]; }

        internal IEnumerable<ConfigParameter> Items { get { return items.Values; } }

        /// <summary>Copies live values into the parameters before saving.</summary>
        protected virtual void Gather() { }
        /// <summary>Puts the parameters' values into force after loading.</summary>
        protected virtual void Apply() { }

        internal void RunGather() { Gather(); }
        internal void RunApply() { Apply(); }
    }

    /// <summary>
    /// An XML file in the game's storage: &lt;root&gt;&lt;Section name=".."&gt;&lt;Item key=".."&gt;value&lt;/Item&gt;...
    /// A missing or unreadable file or item leaves the defaults.
    /// </summary>
    public abstract class ConfigFile
    {
        readonly string fileName;
        readonly string rootName;
        readonly List<ConfigSection> sections = new List<ConfigSection>();

        protected ConfigFile(string fileName, string rootName)
        {
            this.fileName = fileName;
            this.rootName = rootName;
        }

        public void AddItem(ConfigSection section) { sections.Add(section); }

        protected virtual void Gather() { }
        protected virtual void Apply() { }

        /// <summary>Gathers the live values, then writes the file (when saving is enabled).</summary>
        public void Save()
        {
            Gather();
            foreach (ConfigSection s in sections)
                s.RunGather();

            XElement root = new XElement(rootName);
            foreach (ConfigSection s in sections)
            {
                XElement xs = new XElement("Section", new XAttribute("name", s.Name));
                foreach (ConfigParameter p in s.Items)
                    xs.Add(new XElement("Item", new XAttribute("key", p.Key), p.Text));
                root.Add(xs);
            }
            StorageManager.Instance.Post(Write, new XDocument(root), StorageManager.IOType.Container, StorageManager.IOPriority.Normal);
        }

        void Write(StorageContainer container, object data)
        {
            using (Stream stream = container.OpenFile(fileName, FileMode.Create))
                ((XDocument)data).Save(stream);
        }

        /// <summary>Reads the file (defaults for what is missing), then applies the values.</summary>
        public void Load()
        {
            StorageManager.Instance.Exec(Read, null, StorageManager.IOType.Read);
            foreach (ConfigSection s in sections)
                s.RunApply();
            Apply();
        }

        void Read(StorageContainer container, object data)
        {
            foreach (ConfigSection s in sections)
                foreach (ConfigParameter p in s.Items)
                    p.Reset();
            XDocument doc = null;
            try
            {
                if (container.FileExists(fileName))
                    using (Stream stream = container.OpenFile(fileName, FileMode.Open))
                        doc = XDocument.Load(stream);
            }
            catch (Exception) { }
            if (doc == null || doc.Root.Name != rootName)
                return;

            foreach (XElement xs in doc.Root.Elements("Section"))
            {
                ConfigSection s = sections.Find(x => x.Name == (string)xs.Attribute("name"));
                if (s == null)
                    continue;
                foreach (XElement xi in xs.Elements("Item"))
                    foreach (ConfigParameter p in s.Items)
                        if (p.Key == (string)xi.Attribute("key"))
                        {
                            try { p.Text = xi.Value; }
                            catch (Exception) { } // an unreadable value keeps the default
                        }
            }
        }
    }
}
