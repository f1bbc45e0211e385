// Stand-in for the LeanTween tweening library: move, moveX, scale and rotate (euler angles) on scaled game time,
// advanced once a frame by UnityEngine.Engine.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only these five ease types exist here; the real LeanTweenType has many more, such as
/// easeInOutQuad and easeOutBounce.
/// </summary>
public enum LeanTweenType { linear, easeInQuint, easeOutQuint, easeInExpo, easeOutElastic }

public class LTDescr
{
	internal GameObject go;
	internal int kind; // 0 position, 1 position x, 2 localScale, 3 eulerAngles
	internal Vector3 from, to;
	internal float time, passed, speed = -1f;
	internal bool started;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action onComplete;

	// Units per second: the duration becomes distance / speed.
	public LTDescr setSpeed(float speed) { this.speed = speed; return this; }
	public LTDescr setEase(LeanTweenType ease) { this.ease = ease; return this; }
	public LTDescr setOnComplete(Action onComplete) { this.onComplete = onComplete; return this; }

	Vector3 Current
	{
		get
		{
			var t = go.transform;
			return kind == 2 ? t.localScale : kind == 3 ? t.eulerAngles : t.position;
		}
		set
		{
			var t = go.transform;
			if (kind == 0) t.position = value;
			else if (kind == 1) t.position = new Vector3(value.x, t.position.y, t.position.z);
			else if (kind == 2) t.localScale = value;
			else t.eulerAngles = value;
		}
	}

	static float Ease(LeanTweenType e, float t)
	{
		switch (e)
		{
			case LeanTweenType.easeInQuint: return t * t * t * t * t;
			case LeanTweenType.easeOutQuint: t -= 1; return t * t * t * t * t + 1;
			case LeanTweenType.easeInExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case LeanTweenType.easeOutElastic:
				if (t <= 0 || t >= 1) return t <= 0 ? 0 : 1;
				const float p = 0.3f;
				return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - p / 4) * (2 * Math.PI) / p) + 1);
			default: return t;
		}
	}

	// True when finished.
	internal bool Advance(float dt)
	{
		if (!started)
		{
			started = true;
			from = Current;
			if (kind == 1) to = new Vector3(to.x, from.y, from.z);
			if (speed > 0) time = Vector3.Distance(from, to) / speed;
		}
		passed += dt;
		if (passed >= time)
		{
			Current = to;
			return true;
		}
		float e = Ease(ease, passed / time);
		Current = from + (to - from) * e;
		return false;
	}
}

/// <summary>
/// No cancel, pause, resume or setDelay exist here as they do in the real LeanTween, so a tween
/// ends only when it completes or when its object is destroyed.
/// </summary>
public static class LeanTween
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	internal static int Count => tweens.Count;
	internal static void Clear() => tweens.Clear();

	static LTDescr Add(GameObject go, int kind, Vector3 to, float time)
	{
		var d = new LTDescr { go = go, kind = kind, to = to, time = time };
		tweens.Add(d);
		return d;
	}
	public static LTDescr move(GameObject go, Vector3 to, float time) => Add(go, 0, to, time);
	public static LTDescr moveX(GameObject go, float to, float time) => Add(go, 1, new Vector3(to, 0, 0), time);
	public static LTDescr scale(GameObject go, Vector3 to, float time) => Add(go, 2, to, time);
	public static LTDescr rotate(GameObject go, Vector3 to, float time) => Add(go, 3, to, time);

	internal static void Advance(float dt)
	{
		foreach (var d in tweens.ToArray())
		{
			if (!d.go) { tweens.Remove(d); continue; }
			if (!d.Advance(dt)) continue;
			tweens.Remove(d);
			try { d.onComplete?.Invoke(); }
			catch (Exception e) { Engine.LogException(e); }
		}
	}
}
