// Stand-in for the engine's shaders (Quasar.Shaders): a placeholder, nothing is compiled.
namespace Quasar.Shaders
{
    public class Shader { }
}
