/*
 * Two contravariant interfaces over struct event data: one decides whether to accept an event, the
 * other receives it.
 */
namespace Garvedex.Events
{
    public interface IEventFilter<in TData> where TData : struct
    {
        public bool ShouldAcceptEvent(TData data);
    }

    public interface IEventReceiver<in TData> where TData : struct
    {
        public void OnEvent(TData data);
    }
}
