using UnityEngine;
using UnityEngine.UI;

namespace Handlers
{
	/// <summary>The counter's bounds as the room's settings set them, and the input that scrolls it.</summary>
	public partial class CounterSliderSettingValueHandler
	{
		/// <summary>A bound of the counter.</summary>
		public class Bound
		{
			private readonly Slider slider;
			private readonly bool isMin;

			public Bound(Slider slider, bool isMin)
			{
				this.slider = slider;
				this.isMin = isMin;
			}

			public float value
			{
				get => isMin ? slider.minValue : slider.maxValue;
				set
				{
					if (isMin)
						slider.minValue = value;
					else
						slider.maxValue = value;
				}
			}
		}

		/// <summary>The input the counter is scrolled with.</summary>
		public Selectable scrollInput;

		public Bound min => new Bound(slider, true);

		public void SetMax(int max) => slider.maxValue = max;
	}
}
