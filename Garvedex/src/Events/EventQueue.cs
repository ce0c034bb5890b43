/*
 * Keeps one queue per struct event type in a static dictionary, created on first use by any call.
 * Enqueue only stores an event; listeners receive it when that type is flushed, directly or
 * through the global Flush, which skips custom queues, as do the global clears unless forced. Each
 * flush remembers its last event, and listeners that asked for replay get it on a later flush with
 * no new events. Filtering listeners are asked before each delivery, and an exception thrown by a
 * handler is logged without stopping the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Garvedex.Events
{
    public static class EventQueue
    {
        static EventQueue()
        {
            EventQueues = new Dictionary<Type, EventQueueBase>();
        }

        public static Dictionary<Type, EventQueueBase> EventQueues;

        public static EventQueue<TData> GetOrCreateEventQueue<TData>() where TData : struct
        {
            // The cast relies on the entry for typeof(TData) being the EventQueue<TData> this
            // method stores; subscribing, unsubscribing or clearing a type also creates its queue.
            if (EventQueues.TryGetValue(typeof(TData), out var queue))
            {
                return (EventQueue<TData>)queue;
            }

            EventQueue<TData> newQueue = new EventQueue<TData>();
            EventQueues.Add(typeof(TData), newQueue);

            return newQueue;
        }

        public static void SetHasCustomBehaviour<TData>(bool hasCustomBehaviour) where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.HasCustomBehaviour = hasCustomBehaviour;
        }

        public static void Subscribe<TData>(IEventReceiver<TData> listener, bool replayLatestEvent = false) where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.Subscribe(listener, replayLatestEvent);
        }

        public static void Unsubscribe<TData>(IEventReceiver<TData> listener) where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.Unsubscribe(listener);
        }

        public static void Enqueue<TData>(TData data) where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.Enqueue(data);
        }

        // trashes pending events but leaves all subscribers intact during flushes

        public static void ClearEvents() 
        {
            // Iterating a copy of the values lets calls made during the loop create new queues
            // without breaking the enumeration, for example a flush handler touching a new event
            // type.
            foreach (var queue in EventQueues.Values.ToArray())
            {
                if (!queue.HasCustomBehaviour)
                {
                    queue.ClearEvents();
                }
            }
        }

        /// <summary>
        /// The typed clears and flush ignore HasCustomBehaviour, which makes them the way custom
        /// queues are reached.
        /// </summary>
        public static void ClearEvents<TData>() where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.ClearEvents();
        }

        // keeps pending events but unsubscribes all subscribers

        public static void ClearListeners()
        {
            foreach (var queue in EventQueues.Values.ToArray())
            {
                if (!queue.HasCustomBehaviour)
                {
                    queue.ClearListeners();
                }
            }
        }

        public static void ClearListeners<TData>() where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.ClearListeners();
        }

        // trashes both pending events and subscribers

        public static void Clear(bool forceAll = false)
        {
            foreach (var queue in EventQueues.Values.ToArray())
            {
                if (forceAll || !queue.HasCustomBehaviour)
                {
                    queue.Clear();
                }
            }
        }

        public static void Clear<TData>() where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.Clear();
        }

        public static void Flush()
        {
            foreach (var queue in EventQueues.Values.ToArray())
            {
                if (!queue.HasCustomBehaviour)
                {
                    queue.Flush();
                }
            }
        }

        public static void Flush<TData>() where TData : struct
        {
            var queue = GetOrCreateEventQueue<TData>();
            queue.Flush();
        }
    }

    public abstract class EventQueueBase
    {
        /// <summary>
        /// When true, the global ClearEvents, ClearListeners, Flush and unforced Clear skip this
        /// queue.
        /// </summary>
        public bool HasCustomBehaviour;

        public abstract void ClearEvents();
        public abstract void ClearListeners();
        public abstract void Clear();
        public abstract void Flush();
    }

    public class EventQueue<TData> : EventQueueBase where TData : struct
    {
        public List<TData> Events;
        public List<IEventReceiver<TData>> Listeners;

        /// <summary>
        /// Set by the first flush that delivers events and never reset, so replay is possible only
        /// after at least one flush.
        /// </summary>
        public bool HasLatestEvent = false;
        public TData LatestEvent;

        public List<IEventReceiver<TData>> ReplayListeners;

        public EventQueue()
        {
            Events = new();
            Listeners = new();
            ReplayListeners = new();
        }

        public void Subscribe(IEventReceiver<TData> listener, bool replayLatestEvent = false)
        {
            // Subscribing twice leaves a single entry. Replay is queued only if an event has
            // already been flushed.
            if (!Listeners.Contains(listener))
            {
                Listeners.Add(listener);
            }

            if (HasLatestEvent && replayLatestEvent && !ReplayListeners.Contains(listener))
            {
                ReplayListeners.Add(listener);
            }
        }

        public void Unsubscribe(IEventReceiver<TData> listener)
        {
            Listeners.Remove(listener);
            ReplayListeners.Remove(listener);
        }

        private static void RaiseInternal(TData data, IEventReceiver<TData> listener)
        {
            try
            {
                listener.OnEvent(data);
            }
            catch (Exception ex)
            {
                // Logging instead of rethrowing keeps one failing listener from stopping delivery
                // to the rest of the batch.
                Debug.LogException(ex);
            }
        }

        private static void RaiseInternalFor(TData data, List<IEventReceiver<TData>> listeners)
        {
            foreach (IEventReceiver<TData> listener in listeners)
            {
                // A filtering listener sees only the events its ShouldAcceptEvent accepts; other
                // listeners see every event.
                if (listener is IEventFilter<TData> filter)
                {
                    if (filter.ShouldAcceptEvent(data))
                    {
                        RaiseInternal(data, listener);
                    }
                }
                else
                {
                    RaiseInternal(data, listener);
                }
            }
        }

        public void Enqueue(TData data)
        {
            Events.Add(data);
        }

        public override void ClearEvents()
        {
            Events.Clear();
        }

        public override void ClearListeners()
        {
            Listeners.Clear();
            ReplayListeners.Clear();
        }

        /// <summary>
        /// HasLatestEvent and LatestEvent survive a clear, so the last flushed event can still be
        /// replayed afterwards.
        /// </summary>
        public override void Clear()
        {
            Events.Clear();
            Listeners.Clear();
            ReplayListeners.Clear();
        }

        /// <summary>
        /// Static per closed TData type and reused across flushes, so no list is allocated per
        /// flush.
        /// </summary>
        private static readonly List<TData> s_flushEventCache = new();
        private static readonly List<IEventReceiver<TData>> s_flushEventReceiverCache = new();

        public override void Flush()
        {
            if (Events.Count > 0)
            {
                // Events and listeners are snapshotted and Events is cleared before dispatch, so
                // events enqueued by handlers wait for the next flush, and listeners added
                // mid-dispatch miss this batch.
                s_flushEventCache.AddRange(Events);
                s_flushEventReceiverCache.AddRange(Listeners);

                Events.Clear();

                HasLatestEvent = true;
                LatestEvent = s_flushEventCache[s_flushEventCache.Count - 1];

                // Events A and B sent to listeners L1 and L2 arrive as L1 A, L2 A, L1 B, L2 B, and
                // LatestEvent becomes B.
                foreach (TData data in s_flushEventCache)
                {
                    RaiseInternalFor(data, s_flushEventReceiverCache);
                }

                // Listeners that just received fresh events drop their pending replays.
                ReplayListeners.RemoveAll(s_flushEventReceiverCache.Contains);

                s_flushEventCache.Clear();
                s_flushEventReceiverCache.Clear();
            }
            else if (HasLatestEvent && ReplayListeners.Count > 0)
            {
                // With no new events, only pending replay listeners get LatestEvent, once, and
                // then leave the replay list.
                s_flushEventReceiverCache.AddRange(ReplayListeners);
                RaiseInternalFor(LatestEvent, s_flushEventReceiverCache);

                ReplayListeners.RemoveAll(s_flushEventReceiverCache.Contains);

                s_flushEventReceiverCache.Clear();
            }
        }
    }
}
