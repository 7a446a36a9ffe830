using UnityEngine;

/// <summary>
/// Easing of the segment parameter and squad interpolation of rotations for the splines.
/// </summary>
public class QuatMath
{
	/// <summary>
	/// Maps t in [0, 1] onto [0, 1]: speeds up until the time k1, keeps a constant speed until the
	/// time k2, then slows down; (0, 1) is no easing.
	/// </summary>
	public static float Ease(float t, float k1, float k2)
	{
		t = Mathf.Clamp(t, 0f, 1f);
		// from here on k2 is the share of the time spent slowing down
		k2 = 1f - k2;
		float s = k1 + k2;
		if (s == 0f) {
			return t;
		}
		if (s > 1f) {
			k1 /= s;
			k2 /= s;
		}

		// Top speed, so that the whole distance covered is 1.
		float v = 1f / (1f - (k1 + k2) * 0.5f);
		if (t < k1) {
			return v * t * t / (2f * k1);
		}
		if (t <= 1f - k2) {
			return v * (k1 * 0.5f + t - k1);
		}
		float d = 1f - t;
		return 1f - v * d * d / (2f * k2);
	}

	/// <summary>
	/// The squad control rotation at q1: q1 * exp(-(log(q1^-1 q2) + log(q1^-1 q0)) / 4).
	/// </summary>
	public static Quaternion GetSquadIntermediate(Quaternion q0, Quaternion q1, Quaternion q2)
	{
		Quaternion inv = Quaternion.Inverse(q1);
		Quaternion l2 = Log(inv * q2);
		Quaternion l0 = Log(inv * q0);
		Quaternion sum = new Quaternion(-0.25f * (l2.x + l0.x), -0.25f * (l2.y + l0.y), -0.25f * (l2.z + l0.z), 0f);
		return q1 * Exp(sum);
	}

	/// <summary>
	/// Squad between q1 (t = 0) and q2 (t = 1) with the control rotations a1 and a2.
	/// </summary>
	public static Quaternion GetQuatSquad(float t, Quaternion q1, Quaternion q2, Quaternion a1, Quaternion a2)
	{
		return Quaternion.Slerp(Quaternion.Slerp(q1, q2, t), Quaternion.Slerp(a1, a2, t), 2f * t * (1f - t));
	}

	// Log of a unit quaternion (v sin a, cos a): (v a, 0).
	private static Quaternion Log(Quaternion q)
	{
		float a = Mathf.Acos(Mathf.Clamp(q.w, -1f, 1f));
		float sin = Mathf.Sin(a);
		float k = (Mathf.Abs(sin) > 0.00001f) ? a / sin : 1f;
		return new Quaternion(q.x * k, q.y * k, q.z * k, 0f);
	}

	// Exp of a pure quaternion (v a, 0), |v| = 1: (v sin a, cos a).
	private static Quaternion Exp(Quaternion q)
	{
		float a = Mathf.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z);
		float sin = Mathf.Sin(a);
		float k = (Mathf.Abs(a) > 0.00001f) ? sin / a : 1f;
		return new Quaternion(q.x * k, q.y * k, q.z * k, Mathf.Cos(a));
	}
}
