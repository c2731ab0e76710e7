// Stand-in for the engine's scene file loader (Quasar.Xml): every scene is a blank element.
namespace Quasar.Xml
{
    public static class ElementLoader
    {
        public static Element Load(string path) { return new Element(); }
    }
}
