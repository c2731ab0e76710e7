// Stand-in for the engine's storage queue (Quasar.GameUtils.Storage): runs storage work on the game's container, holding posted work while saving is off.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;
using Microsoft.Xna.Framework.Storage;

namespace Quasar.GameUtils.Storage
{
    public class StorageManager
    {
        public enum IOType { Container, Read }
        public enum IOPriority { Normal }

        /// <summary>The storage container's name (a folder under the current directory); BaseGame sets it.</summary>
        internal static string ContainerName = "Save";

        public static StorageManager Instance { get; } = new StorageManager();

        readonly List<KeyValuePair<Action<StorageContainer, object>, object>> queue = new List<KeyValuePair<Action<StorageContainer, object>, object>>();
        bool saveEnabled = true;

        /// <summary>While false, posted work waits; setting it true runs the waiting work in order.</summary>
        public bool SaveEnabled
        {
            set
            {
                saveEnabled = value;
                while (saveEnabled && queue.Count > 0)
                {
                    var work = queue[0];
                    queue.RemoveAt(0);
                    Exec(work.Key, work.Value, IOType.Container);
                }
            }
        }

        /// <summary>Runs the handler now on the container.</summary>
        public void Exec(Action<StorageContainer, object> handler, object data, IOType type)
        {
            handler(new StorageContainer(ContainerName), data);
        }

        /// <summary>Runs the handler now, or when SaveEnabled becomes true if saving is off.</summary>
        public void Post(Action<StorageContainer, object> handler, object data, IOType type, IOPriority priority)
        {
            if (saveEnabled)
                Exec(handler, data, type);
            else
                queue.Add(new KeyValuePair<Action<StorageContainer, object>, object>(handler, data));
        }
    }

    /// <summary>Int attributes of stored XML.</summary>
    public static class XElementExtensions
    {
        /// <summary>The attribute's int value; throws if it is missing or not a number.</summary>
        public static int ParseIntAttribute(this XElement element, string name)
        {
            return int.Parse((string)element.Attribute(name), CultureInfo.InvariantCulture);
        }

        public static void SetIntAttribute(this XElement element, string name, int value)
        {
            element.SetAttributeValue(name, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
