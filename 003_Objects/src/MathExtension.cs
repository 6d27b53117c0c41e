/*
 * Numeric helpers for gameplay and UI motion: unclamped interpolation, generic clamping,
 * tolerance-based float comparison, vector rotation and angle measures, curve points built from
 * nested lerps, and easing curves that map progress in 0..1 to an eased value. The methods keep no
 * state. Rotate alone touches the scene, through a temporary GameObject.
 */
using System;
using UnityEngine;

public static partial class MathExtension
{
	/// <summary>
	/// t is not clamped, so values outside 0..1 extrapolate. Example: Lerp(0, 10, 2) gives 20.
	/// </summary>
	public static float Lerp(float a, float b, float t)
	{
		return a + (b - a) * t;
	}
	/// <summary>
	/// min is tested first, so when min exceeds max, a low x returns min.
	/// </summary>
	public static T Clamp<T>(T x, T min, T max) where T : IComparable<T>
	{
		if (x.CompareTo(min) < 0)
		{
			return min;
		}
		if (x.CompareTo(max) > 0)
		{
			return max;
		}
		return x;
	}
	/// <summary>
	/// Mathf.Epsilon is the smallest positive float, so outside the near-zero case this is close to
	/// an exact comparison.
	/// </summary>
	public static bool NearlyEqual(float a, float b)
	{
		return NearlyEqual(a, b, Mathf.Epsilon);
	}
	/// <summary>
	/// Infinities compare exactly, and two values near zero count as equal. Otherwise the
	/// difference is measured relative to the magnitudes. Example: 100 and 101 give 1/201 ≈ 0.005,
	/// which is equal only for an epsilon at least that large.
	/// </summary>
	public static bool NearlyEqual(float a, float b, float epsilon)
	{
		if (float.IsInfinity(a) || float.IsInfinity(b))
		{
			return a == b;
		}
		float diff = Mathf.Abs(a - b);
		if (Mathf.Approximately(a, 0f) && Mathf.Approximately(b, 0f))
		{
			return true;
		}
		if (a == 0f || b == 0f || diff < float.MinValue)
		{
			return diff <= epsilon;
		}
		return diff / (Mathf.Abs(a) + Mathf.Abs(b)) <= epsilon;
	}
	public static bool NearlyEqual(Vector2 a, Vector2 b, float epsilon)
	{
		return NearlyEqual(b.x, a.x, epsilon) && NearlyEqual(b.y, a.y, epsilon);
	}
	/// <summary>The position moved toward the target by at most the step.</summary>
	public static Vector3 MoveToTarget(this Vector3 position, Vector3 target, float step)
	{
		return Vector3.MoveTowards(position, target, step);
	}
	/// <summary>
	/// Rotates about the origin around z, using a temporary transform's TransformPoint, and then
	/// destroys that object.
	/// </summary>
	public static Vector2 Rotate(this Vector2 vector2D, float degrees)
	{
		Transform transform = new GameObject().transform;
		transform.Rotate(0f, 0f, degrees);
		Vector3 rotated = transform.TransformPoint(vector2D.x, vector2D.y, 0f);
		UnityEngine.Object.Destroy(transform.gameObject);
		return new Vector2(rotated.x, rotated.y);
	}
	/// <summary>
	/// Measures the angle from transform.up to the direction toward target. When that direction
	/// lies more than 90 degrees from forward, the angle is mirrored to 360 - angle, giving a
	/// result in 0..360. A NaN result becomes 0. With haveNormalTowardsTransform false, the
	/// direction's x and y are negated first.
	/// </summary>
	public static float CalculateAngleBetween(RectTransform transform, Vector3 target, bool haveNormalTowardsTransform = true)
	{
		Vector3 normalized = (target - transform.position).normalized;
		if (!haveNormalTowardsTransform)
		{
			normalized.x = -normalized.x;
			normalized.y = -normalized.y;
		}
		Vector3 up = transform.up;
		Vector3 forward = transform.forward;
		float angle = Vector3.Angle(up, normalized);
		if (Vector3.Angle(forward, normalized) > 90f && (up != normalized || forward != normalized))
		{
			angle = 360f - angle;
		}
		if (float.IsNaN(angle))
		{
			angle = 0f;
		}
		return angle;
	}
	public static float CalculateAngleBetween(Transform transform, Vector3 target, bool haveNormalTowardsTransform = true)
	{
		Vector3 normalized = (target - transform.position).normalized;
		if (!haveNormalTowardsTransform)
		{
			normalized.x = -normalized.x;
			normalized.y = -normalized.y;
		}
		Vector3 up = transform.up;
		Vector3 forward = transform.forward;
		float angle = Vector3.Angle(up, normalized);
		if (Vector3.Angle(forward, normalized) > 90f)
		{
			angle = 360f - angle;
		}
		if (float.IsNaN(angle))
		{
			angle = 0f;
		}
		return angle;
	}
	/// <summary>
	/// Nested lerps: t 0 gives a and t 1 gives c.
	/// </summary>
	public static Vector3 QuadraticCurve(Vector3 a, Vector3 b, Vector3 c, float t)
	{
		return Vector3.Lerp(Vector3.Lerp(a, b, t), Vector3.Lerp(b, c, t), t);
	}
	/// <summary>
	/// Blends two overlapping quadratic curves: t 0 gives a and t 1 gives d.
	/// </summary>
	public static Vector3 CubicCurve(Vector3 a, Vector3 b, Vector3 c, Vector3 d, float t)
	{
		Vector3 from = QuadraticCurve(a, b, c, t);
		Vector3 to = QuadraticCurve(b, c, d, t);
		return Vector3.Lerp(from, to, t);
	}
	public static float QuadraticEaseIn(float k)
	{
		return k * k;
	}
	public static float QuadraticEaseOut(float k)
	{
		// Example: k 0.5 gives 0.75.
		return -k * (k - 2f);
	}
	/// <summary>
	/// Both halves give 0.5 at k 0.5, so the curve is continuous there.
	/// </summary>
	public static float QuadraticEaseInOut(float k)
	{
		if (k < 0.5f)
		{
			return 2f * k * k;
		}
		return -2f * k * k + 4f * k - 1f;
	}
	/// <summary>
	/// Four parabolic arcs, each ending higher than the last. t 0 gives 0, and t 1 gives 1, since
	/// 7.5625 × 0.0454546² + 0.984375 = 0.015625 + 0.984375.
	/// </summary>
	public static float EaseOutBounce(float t)
	{
		if (t < 0.36363637f)
		{
			return 7.5625f * t * t;
		}
		if (t < 0.72727275f)
		{
			return 7.5625f * (t -= 0.54545456f) * t + 0.75f;
		}
		if (t < 0.90909094f)
		{
			return 7.5625f * (t -= 0.8181818f) * t + 0.9375f;
		}
		return 7.5625f * (t -= 0.95454544f) * t + 0.984375f;
	}
	/// <summary>
	/// The same arc shape, with bounceCoef placing the arc boundaries at 1, 2 and 2.5 divided by
	/// bounceCoef.
	/// </summary>
	public static float EaseOutBounce(float t, float bounceCoef)
	{
		if (t < 1f / bounceCoef)
		{
			return bounceCoef * bounceCoef * t * t;
		}
		if (t < 2f / bounceCoef)
		{
			return bounceCoef * bounceCoef * (t -= 1.5f / bounceCoef) * t + 0.75f;
		}
		if (bounceCoef * t < 2.5f)
		{
			return bounceCoef * bounceCoef * (t -= 2.25f / bounceCoef) * t + 0.9375f;
		}
		return bounceCoef * bounceCoef * (t -= 2.625f / bounceCoef) * t + 0.984375f;
	}
}
