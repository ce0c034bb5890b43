/*
 * At startup, marks three possessor event types as custom so the general Flush and Clear skip
 * them. Each LateUpdate then flushes all other queues before those three, in fixed order, and
 * OnDestroy clears every queue, custom ones included.
 */
using UnityEngine;

namespace Garvedex.Events
{
    public class EventManagerSystem : MonoBehaviour
    {
        [RuntimeInitializeOnLoadMethod]
        public static void Initialize()
        {
            EventQueue.SetHasCustomBehaviour<PossessorUnpossessEvent>(true);
            EventQueue.SetHasCustomBehaviour<PossessorUnpossessedEvent>(true);
            EventQueue.SetHasCustomBehaviour<PossessorAbortTransitionEvent>(true);
        }

        private void OnDestroy()
        {
            EventQueue.Clear(forceAll: true);
        }

        private void LateUpdate()
        {
            EventQueue.Flush();
            EventQueue.Flush<PossessorUnpossessEvent>();
            EventQueue.Flush<PossessorUnpossessedEvent>();
            EventQueue.Flush<PossessorAbortTransitionEvent>();
        }
    }
}
