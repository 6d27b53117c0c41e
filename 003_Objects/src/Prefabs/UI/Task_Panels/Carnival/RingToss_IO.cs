using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace Prefabs.UI.Task_Panels.Carnival
{
	public class RingToss_IO : Prefabs.UI.Task_Panels.Common.TaskPanel
	{
		[Header("References")]
		[SerializeField] private Canvas canvas;
		[SerializeField] private Color[] colors;
		[SerializeField] private Sprite[] symbols;

		[SerializeField] private RingStatue[] statues;
		[SerializeField] private Image[] rings;
		[SerializeField] private Image ringSymbol;
		[SerializeField] private Transform ringParent;

		[Header("Tweakables")]
		[SerializeField] private AnimationCurve throwScaleCurve;

		[Separator("Sound", true)]
		[SerializeField] private AudioClip throwingSound;
		[SerializeField] private AudioClip[] metalRings;

		private const float RING_THROW_SPEED = 15;
		private const float RING_START_SCALE = 1.2f;
		private const byte RING_FALL_FRAMES = 100;
		private const byte RING_FALL_FAIL_FRAMES_DISPLACEMENT = 13;
		private const float RING_FALL_SPEED = 2.98f;
		private const float RING_FALL_ROTATION_SPEED_DECREASE = 0.982f;

		private const float RING_LAND_PERIOD_SIN_SCALE = 26.25f;
		private const float RING_LAND_AMPLITUDE_SIN_SCALE = 2;

		private const float RING_THROW_SOUND_VOLUME = 0.5f;
		private const float RING_LAND_SOUND_VOLUME = 0.2f;

		private readonly Vector2 ringLocalStartPosition;

		private int[] randomStepIndices;
		private byte currentStepIndex;

		protected override void OnEnable()
		{
#if UNITY_EDITOR
			if (!Application.isPlaying) return;
#endif
			base.OnEnable();

			UI_Audio_Manager.instance.PlayRingTossStart();

			randomStepIndices = new int[7];
			DOTween.Sequence()

			.Append(DOVirtual.Int(0, 100, 1, value => GenerateStatues()))
			.Join(DOVirtual.Int(0, 10, 0.6f, value => GenerateRandomColors()))
			.Join(DOTween.To(() => statues[currentStepIndex].statue.rectTransform.anchoredPosition, value => statues[currentStepIndex].statue.rectTransform.anchoredPosition = value, new Vector2(0, statues[currentStepIndex].statue.rectTransform.anchoredPosition.y), 0.4f)
				.SetEase(Ease.OutQuart))
			.Join(DOTween.To(() => statues[currentStepIndex].nemes.rectTransform.anchoredPosition, value => statues[currentStepIndex].nemes.rectTransform.anchoredPosition = value, new Vector2(0, statues[currentStepIndex].nemes.rectTransform.anchoredPosition.y), 0.5f)
				.SetEase(Ease.OutQuart)
				.OnComplete(SetRingStep));
		}
		private void OnDisable()
		{
			ResetRing(currentStepIndex);
		}
		private void GenerateStatues()
		{
			for (int i = rings.Length - 1; i >= currentStepIndex; i--)
			{
				rings[i].rectTransform.anchoredPosition = ringLocalStartPosition;
				rings[i].rectTransform.anchoredPosition += Vector2.right * (-68 * (i - currentStepIndex));
			}

			for (int i = currentStepIndex; i < statues.Length; i++)
			{
				statues[i].statue.rectTransform.anchoredPosition = Vector2.zero;
				statues[i].statue.rectTransform.anchoredPosition += Vector2.right * (68 * (i - currentStepIndex));

				statues[i].nemes.rectTransform.anchoredPosition = Vector2.zero;
				statues[i].nemes.rectTransform.anchoredPosition += Vector2.right * (-77.5f * (i + 1 - currentStepIndex));
			}
		}
		private void ResetRing(int index)
		{
			randomStepIndices[index] = Random.Range(0, 12);

			rings[index].DOKill();

			rings[index].color = colors[randomStepIndices[index]];
			rings[index].transform.localScale = Vector3.one * RING_START_SCALE;
			rings[index].rectTransform.anchoredPosition = ringLocalStartPosition;

			statues[index].statue.DOKill();

			statues[index].statue.rectTransform.anchoredPosition = Vector2.zero;
			statues[index].statue.rectTransform.anchoredPosition += Vector2.right * (68 * (index - currentStepIndex));

			statues[index].symbol.color = GetColorFromSprite(statues[index].symbol.sprite);
		}
		private void GenerateRandomColors()
		{
			rings[currentStepIndex].color = colors[Random.Range(0, colors.Length)];
		}
		private void SetRingStep()
		{
			ringParent.gameObject.SetActive(true);
			ringParent.localEulerAngles = new Vector3(0, 0, currentStepIndex * 180 + 180);

			ringSymbol.sprite = symbols[randomStepIndices[currentStepIndex]];
			ringSymbol.DOColor(colors[randomStepIndices[currentStepIndex]], 0.3f);
			ringSymbol.DOPlayForward();
		}
		public void PickStatue(int index)
		{
			if (index != randomStepIndices[currentStepIndex])
			{
				ResetRing(currentStepIndex);
				SetRingStep();
				return;
			}

			ringParent.gameObject.SetActive(false);

			rings[currentStepIndex].transform.localScale = Vector3.one;

			var initialY = rings[currentStepIndex].rectTransform.anchoredPosition;

			var ringHorizontalStatueDisplacement = Vector2.right * 77.5f - Vector2.right * Mathf.InverseLerp(0, 12, statues[currentStepIndex].nemes.rectTransform.anchoredPosition.x);
			var ringDropDisplacement = Vector2.down * 52;

			var ringPositionFirstHalfSequence = DOTween
				.To(() => initialY, value => rings[currentStepIndex].rectTransform.anchoredPosition = value, rings[currentStepIndex].rectTransform.anchoredPosition + ringHorizontalStatueDisplacement, 8 / 30f)
				.SetEase(Ease.OutSine);

			var ringPositionSecondHalfSequence = DOTween
				.To(() => rings[currentStepIndex].rectTransform.anchoredPosition, value => rings[currentStepIndex].rectTransform.anchoredPosition = value, rings[currentStepIndex].rectTransform.anchoredPosition + ringHorizontalStatueDisplacement + ringDropDisplacement, RING_FALL_FRAMES / 30f - 8 / 30f)
				.SetEase(Ease.InSine);

			var ringRotationSequence = DOTween
				.To(value => { }, 0, 650, RING_FALL_FRAMES / 30f - 8 / 30f)
				.SetEase(Ease.InSine);

			var ringPositionYSequence = DOVirtual
				.Float(0, 12.5f, 0.2f, value => rings[currentStepIndex].rectTransform.localPosition += Vector3.up * 0.3f)
				.SetEase(Ease.InSine);

			var ringSequence = DOTween.Sequence()
				.Append(ringPositionFirstHalfSequence)
				.Join(ringRotationSequence)
				.Append(ringPositionSecondHalfSequence)
				.Join(ringPositionYSequence);

			statues[currentStepIndex].statue.DOKill();

			DOTween.Sequence()
				.Append(ringSequence)
				.Append(DOTween.To(() => statues[currentStepIndex].statue.rectTransform.anchoredPosition, value => statues[currentStepIndex].statue.rectTransform.anchoredPosition = value, statues[currentStepIndex].statue.rectTransform.anchoredPosition + Vector2.up * 6.53f, 0.5f)
					.SetEase(Ease.OutBack)
					.OnStart(() => UI_Audio_Manager.instance.Client_OnPickedMetal()))
				.Join(DOVirtual.Float(canvas.transform.position.y + 0.5f, canvas.transform.position.y + 1.5f, 0.7f,
					value => canvas.transform.position = this.SetYPosition(this.canvas.transform.position, value))
					.SetEase(Ease.InSine))
				.OnStart(() => statues[currentStepIndex].symbol.color = GetColorFromSprite(statues[currentStepIndex].symbol.sprite))
				.OnComplete(NextRingStep);
		}

		/// <summary>The ring on its statue: the next ring is dealt; the last one completes the task.</summary>
		private void NextRingStep()
		{
			if (currentStepIndex + 1 >= randomStepIndices.Length)
				CompleteTask();
			else
			{
				currentStepIndex++;
				SetRingStep();
			}
		}

		private Color GetColorFromSprite(Sprite sprite)
		{
			for (int i = 0; i < symbols.Length && i < colors.Length; i++)
			{
				if (symbols[i] == sprite)
					return colors[i];
			}

			return Color.white;
		}
		private AudioClip GetRandomMetalSound()
		{
			return metalRings[Random.Range(0, metalRings.Length)];
		}

		private IEnumerator ThrowRing(int ringIndex, int statueIndex, byte ringFallFramesDisplacement)
		{
			var initialStatuePosition = statues[statueIndex].statue.rectTransform.anchoredPosition;
			float y = 0;
			float angle = 0;

			var time = Time.time - 0.5f;

			while (y >= -1500)
			{
				y -= RING_FALL_SPEED;
				angle += RING_FALL_ROTATION_SPEED_DECREASE;

				rings[ringIndex].rectTransform.anchoredPosition = new Vector2(initialStatuePosition.x, y + 52 * statueIndex);
				rings[ringIndex].rectTransform.localEulerAngles = Vector3.forward * angle;
				yield return new WaitForFixedUpdate();

				if (Time.time - time > 0.5f)
				{
					time = Time.time;
					UI_Audio_Manager.instance.PlayRingTossThrowSomething();
				}
			}

			ResetRing(statueIndex);
		}
		private IEnumerator RingLandOnStatue(int ringIndex, byte ringFallFramesDisplacement)
		{
			float time = 0;

			while (time <= 29 / 30f)
			{
				time += Time.fixedDeltaTime;

				var x = Mathf.PingPong(time * RING_LAND_PERIOD_SIN_SCALE / Mathf.PI, RING_LAND_AMPLITUDE_SIN_SCALE);

				statues[currentStepIndex].statue.rectTransform.anchoredPosition = Vector2.right * (x + 77);
				yield return new WaitForFixedUpdate();
			}
		}

		[System.Serializable]
		private struct RingStatue
		{
			public Image statue;
			public Image nemes;
			public Image symbol;
		}
	}
}
