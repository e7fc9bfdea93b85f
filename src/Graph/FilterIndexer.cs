/*
 * Bit positions for graph filter flags: LOCK is bit 0 and SHOW is bit 1.
 */
namespace CYTATOR.Syverio.Graph
{
    public enum FilterIndexer
    {
        LOCK = 0, // 1 << 0
        SHOW // 1 << 1
    }
}
