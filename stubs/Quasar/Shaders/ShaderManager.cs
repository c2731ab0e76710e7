// Stand-in for the engine's shader manager (Quasar.Shaders): one placeholder shader per key.
namespace Quasar.Shaders
{
    public static class ShaderManager
    {
        public static AssetCache<Shader> Shaders { get; } = new AssetCache<Shader>(name => new Shader());
    }
}
