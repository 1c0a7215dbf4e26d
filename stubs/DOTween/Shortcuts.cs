// Plain stand-in for DOTween (the Transform shortcuts), written for this project.
// Each shortcut makes a Tweener whose target is the Transform: moves and scales go from the value
// the transform has when the tween starts to the end value (the X/Y forms change only that axis and
// leave the others as they are at each step); rotations take the shortest way to the end rotation.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			return Move(target, duration, () => target.position, v => target.position = v, endValue, 7);
		}
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return Move(target, duration, () => target.localPosition, v => target.localPosition = v, endValue, 7);
		}
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
		{
			return Move(target, duration, () => target.localPosition, v => target.localPosition = v, new Vector3(endValue, 0, 0), 1);
		}
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
		{
			return Move(target, duration, () => target.localPosition, v => target.localPosition = v, new Vector3(0, endValue, 0), 2);
		}
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Move(target, duration, () => target.localScale, v => target.localScale = v, endValue, 7);
		}
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			return Rotate(target, duration, () => target.rotation, q => target.rotation = q, endValue);
		}
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
		{
			return Rotate(target, duration, () => target.localRotation, q => target.localRotation = q, endValue);
		}

		public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }

		// axes: bit 0 x, bit 1 y, bit 2 z.
		static Tweener Move(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, int axes)
		{
			Vector3 start = default(Vector3);
			return new Tweener(target, duration, () => start = get(), f =>
			{
				Vector3 v = axes == 7 ? default(Vector3) : get();
				if ((axes & 1) != 0) v.x = start.x + (end.x - start.x) * f;
				if ((axes & 2) != 0) v.y = start.y + (end.y - start.y) * f;
				if ((axes & 4) != 0) v.z = start.z + (end.z - start.z) * f;
				set(v);
			});
		}

		static Tweener Rotate(Transform target, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 endEuler)
		{
			Quaternion start = Quaternion.identity, end = Quaternion.Euler(endEuler);
			return new Tweener(target, duration, () => start = get(), f => set(f == 1f ? end : Slerp(start, end, f)));
		}

		// Shortest-arc interpolation that keeps going past 0..1 for overshooting eases.
		static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			double d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
			if (d < 0) { b = new Quaternion(-b.x, -b.y, -b.z, -b.w); d = -d; }
			double wa, wb;
			if (d > 0.9995) { wa = 1 - t; wb = t; }
			else
			{
				double th = Math.Acos(Math.Min(1, d)), s = Math.Sin(th);
				wa = Math.Sin((1 - t) * th) / s; wb = Math.Sin(t * th) / s;
			}
			var q = new Quaternion((float)(a.x * wa + b.x * wb), (float)(a.y * wa + b.y * wb), (float)(a.z * wa + b.z * wb), (float)(a.w * wa + b.w * wb));
			float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
			return n == 0 ? b : new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
		}
	}
}
