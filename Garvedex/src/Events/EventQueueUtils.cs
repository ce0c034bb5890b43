/*
 * Drops all but the newest pending event of a type, so its next flush delivers only that event.
 */
namespace Garvedex.Events
{
    public static class EventQueueUtils
    {
        public static void RemoveAllButLastEvent<TData>() where TData : struct
        {
            EventQueue<TData> queue = EventQueue.GetOrCreateEventQueue<TData>();

            if (queue.Events.Count > 1)
            {
                queue.Events.RemoveRange(0, queue.Events.Count - 1);
            }
        }
    }
}
