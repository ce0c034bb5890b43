/*
 * Draws a ring around a consumable that shows how many bite steps remain, cross-fading between the
 * ring and a button prompt and bouncing after each bite. Setup moves the OnBit subscription to the
 * new consumable, puts the whole hierarchy on the player's overlay camera layer and snaps the
 * visuals to the target without easing. Update then eases the fill toward the ratio of remaining
 * steps to total steps every frame.
 */
using Garvedex.Common;
using UnityEngine;

namespace Garvedex
{
	public class ConsumeProgressUI : PooledObject
	{
		[SerializeField] private Consumable _consumable;
		[SerializeField] private ProceduralSprite _progressRingSprite;
		[SerializeField] private ProceduralSprite _buttonPromptSpriteRenderer;
		[SerializeField] private BillboardRotation _billboarding;
		[SerializeField] private TransformCopy _transformCopy;
		[SerializeField] private InputGlyphBase _glyph;
		[SerializeField] private bool _possessedMode;

		private float _fillAmount = 1f;

		private float _progressRingStartScale;

		public BillboardRotation Billboarding => _billboarding;
		public TransformCopy TransformCopy => _transformCopy;

		void Reset()
		{
			if (_consumable == null)
				_consumable = GetComponentInParent<Consumable>();
		}

		private void Awake()
		{
			// Captured once so the bounce scales from the authored size, not from a size already
			// enlarged by a bounce.
			_progressRingStartScale = _progressRingSprite.transform.localScale.x;
		}

		private void OnEnable()
		{
			_fillAmount = 1.0f;
		}

		void Update()
		{
			UpdateState(false);
		}

		private void UpdateState(bool init = false)
		{
			// Animate fill amount
			float targetFillAmount = (float)_consumable.ConsumeStepsLeft / _consumable.ConsumeSteps;
			// Factor deltaTime*8 closes about 8% of the gap per frame at 100 fps (deltaTime 0.01).
			// During init the factor is 1, so the fill jumps straight to the target.
			_fillAmount = Mathf.Lerp(_fillAmount, targetFillAmount, init ? 1 : Time.deltaTime * 8.0f);

			if (!init)
			{
				// Outside possessed mode hasAnyBites is true, so the state always updates. In
				// possessed mode the update is skipped only while no bite is taken and the fill
				// has settled at 0.99 or above.
				bool hasAnyBites = !_possessedMode || _consumable.ConsumeStepsLeft < _consumable.ConsumeSteps;
				bool isNotFullyFilled = _fillAmount < 0.99f;

				bool shouldHide = !hasAnyBites && !isNotFullyFilled;

				if (shouldHide)
					return;
			}

			_glyph.gameObject.SetActive(!_possessedMode);

			_progressRingSprite.Fill = _fillAmount;

			// Set fade
			const float animStart = 0.66f;
			const float animEnd = 0.8333f;
			// At fill 0.75 the ring alpha is about 0.48 and the icon alpha is 0. At fill 1 the
			// ring is invisible and the icon is fully shown.
			float colorAlpha = 1.0f - Mathf.InverseLerp(animStart, animEnd, _fillAmount);
			float iconAlpha = Mathf.InverseLerp(animEnd, 1f, _fillAmount);
			_progressRingSprite.Color = Color.white.WithAlpha(colorAlpha);
			_buttonPromptSpriteRenderer.Color = Color.white.WithAlpha(iconAlpha);

			// Animate scale
			var scaleTarget = Vector3.one * _progressRingStartScale;
			if (!init)
			{
				// Over the 0.25 s after a bite, the sine rises and falls once, so the scale peaks
				// at 1.1 times the start scale at 0.125 s and then returns to the start scale.
				float bounceValue = Mathf.Clamp01(Mathf.InverseLerp(0.0f, 0.25f, TimeSinceBite));
				var bounceCurveValue = Mathf.SmoothStep(0, 1, Mathf.Sin(bounceValue * Mathf.PI));
				scaleTarget = (Vector3.one + Vector3.one * bounceCurveValue * 0.1f) * _progressRingStartScale;
			}
			_progressRingSprite.transform.localScale = scaleTarget;
		}

		public void Setup(Consumable consumable, Player player, bool possessedMode)
		{
			// Unsubscribing from the previous consumable stops bites on a consumable the pooled
			// object no longer shows from triggering its bounce.
			if (_consumable != null)
				_consumable.OnBit -= HandleBite;

			_consumable = consumable;

			if (_consumable != null)
				_consumable.OnBit += HandleBite;

			_possessedMode = possessedMode;
			_glyph.SetPlayer(player.Input.RewiredPlayer);

			// Change UI overlay layer based on player index
			int playerOverlayLayer = PlayerCamera.GetPlayerOverlayCameraLayerIndex(player.Index);

			// The layer is set on every child transform as well, so the ring and the prompt both
			// render on the player's overlay camera.
			if (gameObject.layer != playerOverlayLayer)
			{
				gameObject.layer = playerOverlayLayer;
				foreach (var child in GetComponentsInChildren<Transform>())
				{
					child.gameObject.layer = playerOverlayLayer;
				}
			}

			UpdateState(true);
		}


		/// <summary>
		/// Starts at 0, so before any bite TimeSinceBite equals Time.time and no bounce plays after
		/// the first quarter second of play.
		/// </summary>
		private float lastBiteTime;
		private float TimeSinceBite => Time.time - lastBiteTime;

		private void HandleBite()
		{
			lastBiteTime = Time.time;
		}
	}
}
