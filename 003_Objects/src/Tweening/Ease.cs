namespace Tweening
{
	/// <summary>
	/// Each curve maps t in [0, 1] to progress. Most return 0 at t = 0 and 1 at t = 1, while Back
	/// and Elastic overshoot in between.
	/// </summary>
	public static class Ease
	{
		#region Linear

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float Linear(float t)
		{
			return t;
		}
        #endregion

		#region Quad

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InQuad(float t)
		{
			return t * t;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutQuad(float t)
		{
			return -t * (t - 2);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutQuad(float t)
		{
			if (t < 0.5)
				return 2 * t * t;
			// This is the second half of the parabola. At t = 0.5 both branches give 0.5, so the
			// curve is continuous.
			return -2 * t * t + 4 * t - 1;
		}
		#endregion

		#region Cubic

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InCubic(float t)
		{
			return t * t * t;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutCubic(float t)
		{
			t -= 1;
			return (t * t * t + 1);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutCubic(float t)
		{
			if (t < 0.5)
				return 4 * t * t * t;
			else
			{
				// Shifting t by 1 mirrors the cubic so the second half ends at 1. At t = 0.5 it
				// gives 4 * -0.125 + 1 = 0.5.
				t -= 1;
				return 4 * t * t * t + 1;
			}
		}

		#endregion

		#region Quart

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InQuart(float t)
		{
			return t * t * t * t;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutQuart(float t)
		{
			t -= 1;
			return -(t * t * t * t - 1);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutQuart(float t)
		{
			if (t < 0.5)
				return 8 * t * t * t * t;
			else
			{
				t -= 1;
				return -8 * t * t * t * t + 1;
			}
		}
		#endregion

		#region Quint

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InQuint(float t)
		{
			return t * t * t * t * t;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutQuint(float t)
		{
			t -= 1;
			return (t * t * t * t * t + 1);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutQuint(float t)
		{
			if (t < 0.5)
				return 16 * t * t * t * t * t;
			else
			{
				t -= 1;
				return 16 * t * t * t * t * t + 1;
			}
		}

		#endregion

		#region Sine

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InSine(float t)
		{
			return (-(float)System.Math.Cos(t * System.Math.PI / 2)) + 1;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutSine(float t)
		{
			return (float)System.Math.Sin(t * System.Math.PI / 2);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutSine(float t)
		{
			return (-(float)System.Math.Cos(System.Math.PI * t) / 2) + 0.5f;
		}
		#endregion

		#region Expo

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InExpo(float t)
		{
			// Without the guard, t = 0 would give 2^-10 ≈ 0.00098 rather than 0.
			return (t == 0) ? 0 : (float)System.Math.Pow(2, 10 * (t - 1));
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutExpo(float t)
		{
			// Without this guard, t = 1 would likewise give 1 - 2^-10 ≈ 0.99902.
			if (t == 1)
			{
				return 1;
			}
			else
			{
				return -(float)System.Math.Pow(2, -10 * t) + 1;
			}
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutExpo(float t)
		{
			// Both ends are returned as they are, because the formulas give 0.00049 and 0.99951
			// there.
			if (t == 0 || t == 1)
				return t;

			if (t < 0.5f)
			{
				return 0.5f * (float)System.Math.Pow(2, 20 * t - 10);
			}
			else
			{
				return -0.5f * (float)System.Math.Pow(2, -20 * t + 10) + 1;
			}
		}

		#endregion

		#region Circ
		
		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InCirc(float t)
		{
			// For |t| > 1, Sqrt receives a negative value and the result is NaN.
			return -((float)System.Math.Sqrt(1 - t * t) - 1);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutCirc(float t)
		{
			t -= 1;
			return (float)System.Math.Sqrt(1 - t * t);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutCirc(float t)
		{
			if (t < 0.5f)
			{
				t *= 2;
				return -0.5f * ((float)System.Math.Sqrt(1 - t * t) - 1);
			}
			else
			{
				// Maps t in [0.5, 1] to [-1, 0]. At t = 0.5 the result is 0.5 * (0 + 1) = 0.5.
				t = (t - 0.5f) * 2 - 1;
				return 0.5f * ((float)System.Math.Sqrt(1 - t * t) + 1);
			}
		}

		#endregion

		#region Elastic

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InElastic(float t)
		{
			if (t == 0 || t == 1)
				return t;

			// With period 0.3 and phase 0.3 / 4, the sine is -1 at shifted t = 0, so the curve
			// approaches 1 at the end.
			t--;

			return -((float)System.Math.Pow(2, 10 * t) * (float)System.Math.Sin((t - 0.3f / 4) * (2 * (float)System.Math.PI) / 0.3f));
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutElastic(float t)
		{
			if (t == 0 || t == 1)
				return t;

			return (float)System.Math.Pow(2, -10 * t) * (float)System.Math.Sin((t - 0.3f / 4) * (2 * (float)System.Math.PI) / 0.3f) + 1;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutElastic(float t)
		{
			if (t == 0 || t == 1)
				return t;

			t *= 2;
			t--;

			if (t < 0)
				return -0.5f * ((float)System.Math.Pow(2, 10 * t) * (float)System.Math.Sin((t - 0.45 / 4) * (2 * (float)System.Math.PI) / 0.45));
			else
				return (float)System.Math.Pow(2, -10 * t) * (float)System.Math.Sin((t - 0.45f / 4) * (2 * (float)System.Math.PI) / 0.45f) * 0.5f + 1;
		}

		#endregion

		#region Back

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InBack(float t)
		{
			// 2.70158 is 1.70158 + 1, which makes InBack(1) = 1. The curve dips to about -0.1 near
			// t = 0.42 before rising.
			return t * t * (2.70158f * t - 1.70158f);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutBack(float t)
		{
			t -= 1;
			return t * t * (2.70158f * t + 1.70158f) + 1;
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutBack(float t)
		{
			if (t < 0.5f)
			{
				t *= 2;
				return t * t * (2.70158f * t - 1.70158f) * 0.5f;
			}
			else
			{
				t = (t - 0.5f) * 2 - 1;
				return (t * t * (2.70158f * t + 1.70158f) + 1) * 0.5f + 0.5f;
			}
		}
		#endregion

		#region Bounce

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InBounce(float t)
		{
			// Mirror of OutBounce in both time and value.
			return 1.0f - OutBounce(1.0f - t);
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float OutBounce(float t)
		{
			// Four parabolic arcs, each touching 1 at its breakpoints. At t = 4/11, for example,
			// the first arc gives 121 * 16/121 / 16 = 1 and the second gives 1.2 - 3.6 + 3.4 = 1.
			if (t < (4 / 11.0))
			{
				return (121 * t * t) / 16.0f;
			}
			else if (t < (8 / 11.0))
			{
				return (363 / 40.0f * t * t) - (99 / 10.0f * t) + 17 / 5.0f;
			}
			else if (t < (9 / 10.0))
			{
				return (4356 / 361.0f * t * t) - (35442 / 1805.0f * t) + 16061 / 1805.0f;
			}
			else
			{
				return (54 / 5.0f * t * t) - (513 / 25.0f * t) + 268 / 25.0f;
			}
		}

		/// <param name="t">Time (between 0 (beginning of easing) and 1 (end of easing))</param>
		public static float InOutBounce(float t)
		{
			if (t < 0.5f)
				return InBounce(t * 2) * 0.5f;
			else
				return OutBounce(t * 2 - 1) * 0.5f + 0.5f;
		}

		#endregion
	}
}
