// Stand-in for the engine's 2D overlay scene (Quasar.Scenes.Scene2D): a plain Scene.
namespace Quasar.Scenes
{
    public class Scene2D : Scene { }
}
