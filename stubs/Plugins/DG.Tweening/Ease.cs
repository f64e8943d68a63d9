// Stand-in of DOTween (DG.Tweening): the Ease types a tween's time runs through, with the standard easing equations.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// This stub's Ease has no Flash, InFlash, OutFlash or InOutFlash, which DOTween's Ease has.
	/// </summary>
	public enum Ease
	{
		Unset,
		Linear,
		InSine,
		OutSine,
		InOutSine,
		InQuad,
		OutQuad,
		InOutQuad,
		InCubic,
		OutCubic,
		InOutCubic,
		InQuart,
		OutQuart,
		InOutQuart,
		InQuint,
		OutQuint,
		InOutQuint,
		InExpo,
		OutExpo,
		InOutExpo,
		InCirc,
		OutCirc,
		InOutCirc,
		InElastic,
		OutElastic,
		InOutElastic,
		InBack,
		OutBack,
		InOutBack,
		InBounce,
		OutBounce,
		InOutBounce
	}

	/// <summary>Maps a linear time 0..1 to the eased time (which may leave 0..1 for Back and Elastic).</summary>
	internal static class EaseCurve
	{
		/// <summary>
		/// The Back overshoot is fixed here, unlike DOTween, where a tween's SetEase or the default
		/// setting can change it.
		/// </summary>
		const float BackOvershoot = 1.70158f;
		const float HalfPi = (float)(Math.PI / 2.0);
		const float TwoPi = (float)(Math.PI * 2.0);

		internal static float Evaluate(Ease ease, float t)
		{
			if (t <= 0f) return 0f;
			if (t >= 1f) return 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * HalfPi);
				case Ease.OutSine: return (float)Math.Sin(t * HalfPi);
				case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
				case Ease.InQuad: return t * t;
				case Ease.Unset:
				case Ease.OutQuad: return -t * (t - 2f);
				case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : -1f + (4f - 2f * t) * t;
				case Ease.InCubic: return t * t * t;
				case Ease.OutCubic: { float u = t - 1f; return u * u * u + 1f; }
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : (t - 1f) * (2f * t - 2f) * (2f * t - 2f) + 1f;
				case Ease.InQuart: return t * t * t * t;
				case Ease.OutQuart: { float u = t - 1f; return 1f - u * u * u * u; }
				case Ease.InOutQuart: { if (t < 0.5f) return 8f * t * t * t * t; float u = t - 1f; return 1f - 8f * u * u * u * u; }
				case Ease.InQuint: return t * t * t * t * t;
				case Ease.OutQuint: { float u = t - 1f; return 1f + u * u * u * u * u; }
				case Ease.InOutQuint: { if (t < 0.5f) return 16f * t * t * t * t * t; float u = t - 1f; return 1f + 16f * u * u * u * u * u; }
				case Ease.InExpo: return (float)Math.Pow(2.0, 10.0 * (t - 1.0));
				case Ease.OutExpo: return 1f - (float)Math.Pow(2.0, -10.0 * t);
				case Ease.InOutExpo: return t < 0.5f ? 0.5f * (float)Math.Pow(2.0, 20.0 * t - 10.0) : 1f - 0.5f * (float)Math.Pow(2.0, -20.0 * t + 10.0);
				case Ease.InCirc: return 1f - (float)Math.Sqrt(1.0 - t * t);
				case Ease.OutCirc: { float u = t - 1f; return (float)Math.Sqrt(1.0 - u * u); }
				case Ease.InOutCirc: return t < 0.5f ? 0.5f * (1f - (float)Math.Sqrt(1.0 - 4.0 * t * t)) : 0.5f * ((float)Math.Sqrt(1.0 - (2.0 * t - 2.0) * (2.0 * t - 2.0)) + 1f);
				// The Elastic amplitude and period are fixed in this stub, where DOTween takes
				// them from the tween's SetEase or its defaults.
				case Ease.InElastic: return -(float)(Math.Pow(2.0, 10.0 * (t - 1.0)) * Math.Sin((t - 1.075) * TwoPi / 0.3));
				case Ease.OutElastic: return (float)(Math.Pow(2.0, -10.0 * t) * Math.Sin((t - 0.075) * TwoPi / 0.3)) + 1f;
				case Ease.InOutElastic:
					if (t < 0.5f) return -0.5f * (float)(Math.Pow(2.0, 20.0 * t - 10.0) * Math.Sin((20.0 * t - 11.125) * TwoPi / 4.5));
					return 0.5f * (float)(Math.Pow(2.0, -20.0 * t + 10.0) * Math.Sin((20.0 * t - 11.125) * TwoPi / 4.5)) + 1f;
				case Ease.InBack: return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
				case Ease.OutBack: { float u = t - 1f; return u * u * ((BackOvershoot + 1f) * u + BackOvershoot) + 1f; }
				case Ease.InOutBack:
				{
					float s = BackOvershoot * 1.525f;
					if (t < 0.5f) { float u = 2f * t; return 0.5f * (u * u * ((s + 1f) * u - s)); }
					float v = 2f * t - 2f;
					return 0.5f * (v * v * ((s + 1f) * v + s) + 2f);
				}
				case Ease.InBounce: return 1f - Bounce(1f - t);
				case Ease.OutBounce: return Bounce(t);
				case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1f - Bounce(1f - 2f * t)) : 0.5f * Bounce(2f * t - 1f) + 0.5f;
				default: return t;
			}
		}

		static float Bounce(float t)
		{
			if (t < 1f / 2.75f) return 7.5625f * t * t;
			if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
			if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
			t -= 2.625f / 2.75f;
			return 7.5625f * t * t + 0.984375f;
		}
	}
}
