// Stand-in for the engine's shaders (Quasar.Shaders): a named placeholder, nothing is compiled.
using System.Collections.Generic;

namespace Quasar.Shaders
{
    public class Shader
    {
        public string Name { get; }
        public Shader(string name) { Name = name; }
    }
}
