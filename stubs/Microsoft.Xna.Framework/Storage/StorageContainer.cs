// Stand-in for XNA's StorageContainer: a folder named after the container under the current directory.
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageContainer
    {
        private readonly string folder;

        public StorageContainer(string name)
        {
            folder = Path.Combine(Directory.GetCurrentDirectory(), name);
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        /// <summary>The folder is created when the mode may create the file.</summary>
        public Stream OpenFile(string file, FileMode mode)
        {
            if (mode != FileMode.Open && mode != FileMode.Truncate)
                Directory.CreateDirectory(folder);
            return File.Open(Path.Combine(folder, file), mode);
        }
    }
}
