/*
 * Counts bites down to a consume. Each successful TryToConsume spends one step, raises OnBit and
 * runs the subclass bite hook. When no steps are left, it raises OnBeforeConsumed and runs the
 * consume hook. Every bite also restarts a three-second timer that refills the steps and raises
 * OnBit again, and the timer's progress from 0 to 1 is exposed as ResetProgress.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace Garvedex
{
	public abstract class Consumable : MonoBehaviour
	{
		[SerializeField]
		private int _consumeSteps = 1;
		[FormerlySerializedAs("_disableWorldspaceConsumePrompt")]
		[SerializeField]
		private bool _disableWorldSpaceConsumePrompt;

		/// <summary>
		/// Runtime counter, reset to _consumeSteps in Awake, in OnValidate and when the reset timer
		/// ends.
		/// </summary>
		private int _consumeStepsLeft;
		private Coroutine _resetRoutine;

		public bool DisableWorldSpaceConsumePrompt => _disableWorldSpaceConsumePrompt;
		public int ConsumeSteps => _consumeSteps;
		public int ConsumeStepsLeft => _consumeStepsLeft;
		public float ResetProgress { get; private set; }

		public event Action OnBit;
		public event Action OnBeforeConsumed;

		protected virtual void OnValidate()
		{
			_consumeStepsLeft = _consumeSteps;
		}

		protected virtual void Awake()
		{
			_consumeStepsLeft = _consumeSteps;
		}

		public virtual bool CanBeConsumed()
		{
			return true;
		}

		public bool TryToConsume()
		{
			return TryBite();
		}

		protected void Consume()
		{
			// Stopping the pending reset keeps a consumed object from having its steps refilled
			// and OnBit raised three seconds later.
			if (_resetRoutine != null)
				StopCoroutine(_resetRoutine);

			OnBeforeConsumed?.Invoke();

			ConsumeInternal();
		}

		private bool TryBite()
		{
			if (!CanBeConsumed())
			{
				return false;
			}

			_consumeStepsLeft--;
			OnBit?.Invoke();
			// The timer restarts before the bite hook runs, so a consume in that hook or below can
			// still cancel it.
			ResetDelayed();

			BiteInternal();

			if (_consumeStepsLeft <= 0)
			{
				Consume();
			}

			return true;
		}

		private void ResetDelayed()
		{
			if (_resetRoutine != null)
				StopCoroutine(_resetRoutine);

			_resetRoutine = StartCoroutine(IE_ResetConsume());
		}

		IEnumerator IE_ResetConsume()
		{
			const float resetTime = 3f;
			float startTime = Time.time;
			float endTime = startTime + resetTime;
			while (Time.time < endTime)
			{
				// With a start time of 10, ResetProgress is 0.5 at time 11.5. The loop exits
				// without writing 1, so the last value stays just below 1.
				ResetProgress = Mathf.InverseLerp(startTime, endTime, Time.time);
				yield return null;
			}

			_consumeStepsLeft = _consumeSteps;
			// OnBit fires again so listeners redraw the refilled count.
			OnBit?.Invoke();
		}

		protected abstract void ConsumeInternal();
		protected abstract void BiteInternal();
	}
}
