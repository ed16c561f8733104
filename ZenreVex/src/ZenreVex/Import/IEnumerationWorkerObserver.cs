/*
 * Extends the worker lifecycle callbacks with one notification per handled item; T is
 * contravariant.
 */
namespace ZenreVex.Import
{
    public interface IEnumerationWorkerObserver<in T> : IWorkerObserver
    {
        void OnItemHandled(T item);
    }
}
