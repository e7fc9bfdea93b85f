/*
 * Subject side of graph filtering: it adds, removes and notifies IGraphFilterObserver instances.
 */
namespace CYTATOR.Syverio.Graph
{
    public interface IGraphFilterSubject
    {
        void AddObserver(IGraphFilterObserver observer);
        void RemoveObserver(IGraphFilterObserver observer);
        void NotifyObservers();
    }
}
