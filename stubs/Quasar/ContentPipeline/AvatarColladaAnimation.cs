// Stand-in for the engine's avatar animation content (Quasar.ContentPipeline): a plain placeholder.
namespace Quasar.ContentPipeline
{
    public class AvatarColladaAnimation { }
}
