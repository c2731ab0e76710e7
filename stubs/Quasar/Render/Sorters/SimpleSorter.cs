// Stand-in for the engine's draw-order sorter (Quasar.Render.Sorters): a marker, nothing is sorted.
namespace Quasar.Render.Sorters
{
    public class SimpleSorter
    {
        public static SimpleSorter Instance { get; } = new SimpleSorter();
    }
}
