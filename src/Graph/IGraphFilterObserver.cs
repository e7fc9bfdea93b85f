/*
 * Observer side of graph filtering, with UpdateView as its callback.
 */
namespace CYTATOR.Syverio.Graph
{
    public interface IGraphFilterObserver
    {
        void UpdateView();
    }
}
