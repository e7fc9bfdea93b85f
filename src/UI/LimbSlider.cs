/*
 * Drives a slider that shows a limb score from 0 to a maximum, and colours its fill by the band
 * the rounded score falls in. InitializeSlider must run first, because it fetches the Slider that
 * UpdateSlider and UpdateSliderMax write to. UpdateSliderMax keeps the axis, its ticks and the
 * slider range on the same maximum.
 */
using CYTATOR.Syverio.Widgets;
using UnityEngine;
using UnityEngine.UI;

namespace CYTATOR.Syverio.UI
{
	[RequireComponent(typeof(Slider))]
	public class LimbSlider : MonoBehaviour
	{
		public HorizontalAxisWidget Abscissa;
		public Image FillColor;
		protected Slider slider;

		public virtual void InitializeSlider()
		{
			if (!Abscissa)
			{
				Debug.LogError("LimbSlider: missing Abscissa reference.");
			}
			Abscissa.LabelsFormatter = new BasicLabelsFormatter("{0:N0}");
			Abscissa.Min = 0f;
			if (Abscissa.Initialized)
			{
				Abscissa.ResetWidget();
			}
			else
			{
				Abscissa.Initialize();
			}
			slider = GetComponent<Slider>();
		}

		public virtual void UpdateSlider(float meanScore)
		{
			slider.value = meanScore;
			// Both values are rounded before banding; the maximum comes from the axis, which
			// UpdateSliderMax keeps equal to the slider's.
			UpdateColor(Mathf.RoundToInt(meanScore), Mathf.RoundToInt(Abscissa.Max));
		}

		public virtual void UpdateSliderMax(int max)
		{
			Abscissa.Max = max;
			// One tick per integer from 0 to max, so max 6 gives 7 ticks.
			Abscissa.TicksNumber = max + 1;
			Abscissa.UpdateDrawWidget();
			slider.maxValue = max;
		}

		public void UpdateColor(int score, int max)
		{
			FillColor.color = SyverioColor.ScoresColors[ColorIndexFromLimbScore(score, max)];
		}

		/// <summary>
		/// Splits 0..max into three bands (0 low, 1 middle, 2 high) using integer products instead
		/// of division. The band edges depend on max % 3.
		/// </summary>
		protected int ColorIndexFromLimbScore(int score, int max)
		{
			switch (max % 3)
			{
				// Example: max 6 gives scores 0–2 as 0, 3–4 as 1 and 5–6 as 2.
				case 0:
					if (3 * score <= max)
					{
						return 0;
					}
					if (3 * score > 2 * max)
					{
						return 2;
					}
					return 1;
				// Example: max 4 gives scores 0–1 as 0, 2–3 as 1 and 4 as 2.
				case 1:
					if (4 * score <= max)
					{
						return 0;
					}
					if (4 * score > 3 * max)
					{
						return 2;
					}
					return 1;
				// Example: max 5 gives scores 0–2 as 0, 3 as 1 and 4–5 as 2.
				case 2:
					if (5 * score <= 2 * max)
					{
						return 0;
					}
					if (5 * score > 3 * max)
					{
						return 2;
					}
					return 1;
				// Reached only for a negative max, since C# % keeps the dividend's sign.
				default:
					return 0;
			}
		}
	}
}
