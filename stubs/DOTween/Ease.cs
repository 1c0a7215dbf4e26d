// Plain stand-in for DOTween (the Ease enum and its curves), written for this project.
// Each curve maps the normalized time t (0..1) to the eased factor with the usual Penner formulas;
// Back and Elastic overshoot outside 0..1 as they should.
using System;

namespace DG.Tweening
{
	/// <summary>
	/// Unlike DOTween's own Ease, which opens with Unset ahead of Linear and goes on past
	/// InOutBounce with the Flash eases and internal entries, this enum starts at Linear, so each
	/// member's number is one lower than in DOTween and an ease stored as a number reads back as a
	/// different curve.
	/// </summary>
	public enum Ease
	{
		Linear,
		InSine, OutSine, InOutSine,
		InQuad, OutQuad, InOutQuad,
		InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart,
		InQuint, OutQuint, InOutQuint,
		InExpo, OutExpo, InOutExpo,
		InCirc, OutCirc, InOutCirc,
		InElastic, OutElastic, InOutElastic,
		InBack, OutBack, InOutBack,
		InBounce, OutBounce, InOutBounce,
	}

	internal static class Eases
	{
		const double Back = 1.70158, BackInOut = Back * 1.525, Elastic = 2 * Math.PI / 3, ElasticInOut = 2 * Math.PI / 4.5;

		internal static float Evaluate(Ease ease, float time)
		{
			double t = time;
			if (t <= 0) t = 0; else if (t >= 1) t = 1;
			switch (ease)
			{
				case Ease.InSine: return (float)(1 - Math.Cos(t * Math.PI / 2));
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * t) - 1) / 2);
				case Ease.InQuad: return In(t, 2);
				case Ease.OutQuad: return Out(t, 2);
				case Ease.InOutQuad: return InOut(t, 2);
				case Ease.InCubic: return In(t, 3);
				case Ease.OutCubic: return Out(t, 3);
				case Ease.InOutCubic: return InOut(t, 3);
				case Ease.InQuart: return In(t, 4);
				case Ease.OutQuart: return Out(t, 4);
				case Ease.InOutQuart: return InOut(t, 4);
				case Ease.InQuint: return In(t, 5);
				case Ease.OutQuint: return Out(t, 5);
				case Ease.InOutQuint: return InOut(t, 5);
				case Ease.InExpo: return t == 0 ? 0f : (float)Math.Pow(2, 10 * t - 10);
				case Ease.OutExpo: return t == 1 ? 1f : (float)(1 - Math.Pow(2, -10 * t));
				case Ease.InOutExpo:
					if (t == 0 || t == 1) return (float)t;
					return (float)(t < 0.5 ? Math.Pow(2, 20 * t - 10) / 2 : (2 - Math.Pow(2, -20 * t + 10)) / 2);
				case Ease.InCirc: return (float)(1 - Math.Sqrt(1 - t * t));
				case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
				case Ease.InOutCirc:
					return (float)(t < 0.5 ? (1 - Math.Sqrt(1 - 4 * t * t)) / 2 : (Math.Sqrt(1 - Math.Pow(-2 * t + 2, 2)) + 1) / 2);
				case Ease.InElastic:
					if (t == 0 || t == 1) return (float)t;
					return (float)(-Math.Pow(2, 10 * t - 10) * Math.Sin((10 * t - 10.75) * Elastic));
				case Ease.OutElastic:
					if (t == 0 || t == 1) return (float)t;
					return (float)(Math.Pow(2, -10 * t) * Math.Sin((10 * t - 0.75) * Elastic) + 1);
				case Ease.InOutElastic:
					if (t == 0 || t == 1) return (float)t;
					return (float)(t < 0.5
						? -(Math.Pow(2, 20 * t - 10) * Math.Sin((20 * t - 11.125) * ElasticInOut)) / 2
						: Math.Pow(2, -20 * t + 10) * Math.Sin((20 * t - 11.125) * ElasticInOut) / 2 + 1);
				case Ease.InBack: return (float)((Back + 1) * t * t * t - Back * t * t);
				case Ease.OutBack: { double u = t - 1; return (float)(1 + (Back + 1) * u * u * u + Back * u * u); }
				case Ease.InOutBack:
					return (float)(t < 0.5
						? (2 * t) * (2 * t) * ((BackInOut + 1) * 2 * t - BackInOut) / 2
						: ((2 * t - 2) * (2 * t - 2) * ((BackInOut + 1) * (2 * t - 2) + BackInOut) + 2) / 2);
				case Ease.InBounce: return (float)(1 - BounceOut(1 - t));
				case Ease.OutBounce: return (float)BounceOut(t);
				case Ease.InOutBounce: return (float)(t < 0.5 ? (1 - BounceOut(1 - 2 * t)) / 2 : (1 + BounceOut(2 * t - 1)) / 2);
				default: return (float)t;
			}
		}

		static float In(double t, int p) { return (float)Math.Pow(t, p); }
		static float Out(double t, int p) { return (float)(1 - Math.Pow(1 - t, p)); }
		static float InOut(double t, int p) { return (float)(t < 0.5 ? Math.Pow(2, p - 1) * Math.Pow(t, p) : 1 - Math.Pow(-2 * t + 2, p) / 2); }

		static double BounceOut(double t)
		{
			const double n = 7.5625, d = 2.75;
			if (t < 1 / d) return n * t * t;
			if (t < 2 / d) { t -= 1.5 / d; return n * t * t + 0.75; }
			if (t < 2.5 / d) { t -= 2.25 / d; return n * t * t + 0.9375; }
			t -= 2.625 / d; return n * t * t + 0.984375;
		}
	}
}
