/*
 * Runs a washer driven by its door. Closing the door starts a cycle that spins the drum and
 * everything in its trigger until the wash duration has passed, and then records those rigidbodies
 * as washed. Opening the door stops any cycle and lets each washed item with a WashableBase run
 * its Wash, with at most five spawned objects in total. It then starts a coroutine that pushes
 * out, with impulses, first the trigger's other contents and then the hidden items, one at a time.
 * A rigidbody leaving the trigger is dropped from every pending list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FMOD;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;

namespace Garvedex
{
    public class WashingMachine : MonoBehaviour
    {
        [SerializeField]
        private Vector3 _ejectForce = new(0, 0, 0.2f);
        [SerializeField]
        private float _ejectDelay = 0.5f;
        [Header("Config")]
        [SerializeField]
        float _washingDuration;

        [Header("References")]
        [SerializeField]
        Transform _rotatingInside;

        [SerializeField]
        GameObject _light;

        [SerializeField]
        Transform _clothesSpawnLocation;

        [SerializeField]
        Collider _insideWashingMachineTrigger;

        [SerializeField]
        Animator _ac;

        [SerializeField]
        private RigidbodiesInTriggerCheck _rbInTrigger;

        [Header("Sound")]
        [SerializeField]
        SoundPathVariable _openSound;

        [SerializeField]
        SoundPathVariable _closeSound;

        [SerializeField]
        SoundPathVariable _washing;
        [SerializeField]
        SoundPathVariable _washing_ping;

        [Header("Debug")]
        [SerializeField]
        bool _doLog;

        public Transform DrumCenterTransform => _rotatingInside;

        /// <summary>
        /// True between StartWashingMachine and StopWashingMachine. Update counts time and spins
        /// the drum only while it is set.
        /// </summary>
        bool _isWashing;

        private bool _isClosed = true;

        /// <summary>
        /// Seconds elapsed in the current cycle. Only StopWashingMachine resets it, so every cycle
        /// after a stop runs the full duration.
        /// </summary>
        float _currentWashingDuration;

        /// <summary>
        /// Single FMOD instance created in Awake, started again for each cycle and released in
        /// OnDestroy.
        /// </summary>
        EventInstance _washingSound;

        /// <summary>
        /// Rigidbodies that were in the drum when the last cycle ended. They are handled and
        /// cleared the next time the door opens.
        /// </summary>
        private readonly List<Rigidbody> _washedItems = new();
        /// <summary>
        /// Passed to each Wash call and ejected after the other contents, one every 0.2 s.
        /// </summary>
        private readonly List<Rigidbody> _hiddenItemsToEject = new();
        /// <summary>
        /// Snapshot of the trigger contents, so the eject loop does not iterate the live trigger
        /// collection.
        /// </summary>
        private readonly List<Rigidbody> _itemsToEjectBuffer = new();
        /// <summary>
        /// Cap for all washables in one opening. If the first reports 3, it gets space 5 and the
        /// count becomes 3. A second reporting 4 gets space 2, and the count stops at 5.
        /// </summary>
        private const int MaxCleanItemsSpawnAmount = 5;
        Coroutine _ejectRoutine;

        public event Action OnBeforeEjectLaundry;
        public event Action OnWashedLaundryBall;

        void Awake()
        {
            // Created at the origin. StartAttached later ties it to this object's position.
            _washingSound = FmodHelpers.CreateInstance3D(_washing, Vector3.zero);
        }

        void OnDestroy()
        {
            _washingSound.stop(STOP_MODE.IMMEDIATE);
            _washingSound.release();
        }

        private void OnEnable()
        {
            _rbInTrigger.OnRigidbodyExited += OnTriggerExited;
        }

        private void OnDisable()
        {
            _rbInTrigger.OnRigidbodyExited -= OnTriggerExited;
        }

        private void Update()
        {
            if (_isWashing)
            {
                _currentWashingDuration += Time.deltaTime;

                if (_currentWashingDuration < _washingDuration)
                {
                    // Turns by fixed degrees per frame, so the spin rate follows the frame rate
                    // while the cycle length is measured in seconds.
                    _rotatingInside.Rotate(Vector3.forward, 6);

                    // Contents are turned too, so they tumble with the drum. Null entries are
                    // skipped.
                    foreach (RbGoPair entry in _rbInTrigger.RigidbodiesInTrigger)
                        if (entry.Rb != null)
                            entry.Rb.transform.Rotate(Vector3.forward, 4);
                }
                else
                {
                    OnWashingFinished();
                }
            }
        }

        public void ToggleDoor()
        {
            if (_isClosed)
            {
                OpenWashingMachine();
                return;
            }

            CloseWashingMachine();
        }

        void OpenWashingMachine()
        {
            if (!_isClosed)
                return;

            _isClosed = false;
            _ac.SetBool("Closed", _isClosed);

            RuntimeManager.PlayOneShot(_openSound, transform.position);

            // Opening mid-cycle ends the wash and zeroes its timer before OnWashingFinished runs,
            // so the current contents are not added to _washedItems.
            StopWashingMachine();

            // Cleared before the Wash calls so only this opening's hidden items get ejected.
            _hiddenItemsToEject.Clear();

            if (_washedItems.Count > 0)
            {
                bool hasWashedObjects = false;
                int currentObjectsSpawnAmount = 0;
                // Runs backward because handled entries are removed from the list while it is also
                // being passed to Wash.
                for (int i = _washedItems.Count - 1; i >= 0; i--)
                {
                    Rigidbody laundryRb = _washedItems[i];
                    WashableBase washable = laundryRb.GetComponent<WashableBase>();
                    if (washable != null)
                    {
                        hasWashedObjects = true;

                        // Removed before Wash so the same rigidbody is not handled twice.
                        _washedItems.Remove(laundryRb);

                        int availableSpace = MaxCleanItemsSpawnAmount - currentObjectsSpawnAmount;
                        currentObjectsSpawnAmount += Mathf.Min(washable.WashedObejctsAmount, availableSpace);

                        washable.Wash(this, _washedItems, _hiddenItemsToEject, availableSpace);
                    }
                }

                // The events fire only if at least one washed item carried a WashableBase.
                if (hasWashedObjects)
                {
                    OnBeforeEjectLaundry?.Invoke();
                    OnWashedLaundryBall?.Invoke();
                }

                // A restart replaces any eject still running from an earlier opening.
                if (_ejectRoutine != null)
                    StopCoroutine(_ejectRoutine);

                _ejectRoutine = StartCoroutine(EjectContent());

                // Entries without a WashableBase are discarded here, so a wash result is used for
                // one opening only.
                _washedItems.Clear();
            }
        }

        void CloseWashingMachine()
        {
            // No guard here. Closing an already closed door replays the sound, and
            // StartWashingMachine ignores the call while a cycle runs.
            _isClosed = true;
            _ac.SetBool("Closed", _isClosed);

            RuntimeManager.PlayOneShot(_closeSound, transform.position);
            StartWashingMachine();
        }

        /// <summary>
        /// Adds each rigidbody now in the drum once and then ends the cycle. The results are
        /// applied only when the door next opens.
        /// </summary>
        public void OnWashingFinished()
        {
            RuntimeManager.PlayOneShot(_washing_ping, transform.position);

            foreach (RbGoPair entry in _rbInTrigger.RigidbodiesInTrigger)
            {
                if (entry.Rb != null)
                {
                    if (!_washedItems.Contains(entry.Rb))
                    {
                        _washedItems.Add(entry.Rb);

                        if (_doLog)
                            UnityEngine.Debug.Log("Washing machine washed: " + entry.Go.name);
                    }
                }
            }

            StopWashingMachine();
        }

        private void StartWashingMachine()
        {
            if (_isWashing)
                return;

            _isWashing = true;
            // Attached to this object so the 3D sound follows the machine.
            FmodHelpers.StartAttached(_washingSound, gameObject);
            _light.SetActive(true);
        }

        private void StopWashingMachine()
        {
            if (!_isWashing)
                return;

            _isWashing = false;
            _currentWashingDuration = 0;
            _washingSound.stop(STOP_MODE.ALLOWFADEOUT);
            _light.SetActive(false);
        }

        IEnumerator EjectContent()
        {
            yield return new WaitForSeconds(_ejectDelay);

            // Buffer first to avoid collection was modified errors
            foreach (RbGoPair entry in _rbInTrigger.RigidbodiesInTrigger)
                if (!_hiddenItemsToEject.Contains(entry.Rb))
                    _itemsToEjectBuffer.Add(entry.Rb);

            while (_itemsToEjectBuffer.Count > 0)
            {
                Rigidbody laundryRb = _itemsToEjectBuffer[^1];
                if (!_hiddenItemsToEject.Contains(laundryRb))
                {
                    if (laundryRb != null)
                    {
                        // A body is pushed only if it is still among the trigger's contents,
                        // looked up with a pair holding just the rigidbody.
                        if (_rbInTrigger.RigidbodiesInTrigger.Contains(new RbGoPair { Rb = laundryRb }))
                        {
                            laundryRb.AddForce(transform.TransformDirection(_ejectForce), ForceMode.Impulse);

                            if (_doLog)
                                UnityEngine.Debug.Log("[WashingMachine] Eject " + laundryRb.name);
                        }
                    }

                    _itemsToEjectBuffer.Remove(laundryRb);
                }
            }

            // Half-second gap between the first eject pass and the hidden items.
            yield return new WaitForSeconds(0.5f);

            while (_hiddenItemsToEject.Count > 0)
            {
                Rigidbody laundryRb = _hiddenItemsToEject[^1];
                if (laundryRb != null)
                {
                    if (_rbInTrigger.RigidbodiesInTrigger.Contains(new RbGoPair { Rb = laundryRb }))
                    {
                        laundryRb.AddForce(transform.TransformDirection(_ejectForce), ForceMode.Impulse);


                        if (_doLog)
                            UnityEngine.Debug.Log("[WashingMachine] Eject " + laundryRb.name);
                    }
                }

                // Removed whether it was null or pushed, so the loop always advances.
                _hiddenItemsToEject.Remove(laundryRb);

                // Hidden items leave last-added first. With three entries, they go at 0, 0.2 and
                // 0.4 s after the gap.
                yield return new WaitForSeconds(0.2f);
            }
        }

        /// <summary>
        /// Dropping a body that left from all three lists keeps it from being washed or pushed
        /// afterward. This can happen during EjectContent's waits, which is why its loops read the
        /// lists each pass.
        /// </summary>
        private void OnTriggerExited(Rigidbody rb)
        {
            _washedItems.Remove(rb);
            _itemsToEjectBuffer.Remove(rb);
            _hiddenItemsToEject.Remove(rb);

        }
    }
}
