// Stand-in for the LeanTween tweening library: real tweens advanced by the engine's frames, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only these three eases exist here, while the library's LeanTweenType has many more, such as
/// easeOutQuad.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeOutBounce,
	easeSpring
}

/// <summary>One running tween: it moves a value from `from` to `to` over `time` and calls onComplete at the end.</summary>
public class LTDescr
{
	public Action onComplete;
	internal GameObject target;
	internal float from, to, time, passed;
	internal bool useUnscaledTime, cancelled;
	internal LeanTweenType ease = LeanTweenType.linear;
	internal Action<float> apply;

	public LTDescr setEase(LeanTweenType easeType)
	{
		ease = easeType;
		return this;
	}

	public LTDescr setIgnoreTimeScale(bool useUnScaledTime)
	{
		useUnscaledTime = useUnScaledTime;
		return this;
	}

	public LTDescr setOnComplete(Action callback)
	{
		onComplete = callback;
		return this;
	}

	/// <summary>Stops the tween without calling onComplete.</summary>
	public LTDescr cancel()
	{
		cancelled = true;
		return this;
	}

	public void cleanup()
	{
		onComplete = null;
		apply = null;
	}

	internal float Eased(float t)
	{
		switch (ease)
		{
			case LeanTweenType.easeOutBounce:
				if (t < 1f / 2.75f) return 7.5625f * t * t;
				if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
				if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
				t -= 2.625f / 2.75f;
				return 7.5625f * t * t + 0.984375f;
			case LeanTweenType.easeSpring:
				// Overshoots the end and settles on it.
				return t + Mathf.Sin(t * Mathf.PI * 2.5f) * (1f - t) * 0.3f;
			default:
				return t;
		}
	}
}

public class LeanTween : MonoBehaviour
{
	static readonly List<LTDescr> tweens = new List<LTDescr>();
	static LeanTween runner;

	static LTDescr Add(GameObject target, float from, float to, float time, Action<float> apply)
	{
		if (runner == null)
		{
			GameObject holder = new GameObject("~LeanTween");
			DontDestroyOnLoad(holder);
			runner = holder.AddComponent<LeanTween>();
			tweens.Clear();
		}
		LTDescr tween = new LTDescr { target = target, from = from, to = to, time = time, apply = apply };
		tweens.Add(tween);
		return tween;
	}

	void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.cancelled || (tween.target is object && tween.target == null))
			{
				tweens.Remove(tween);
				continue;
			}
			tween.passed += tween.useUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			bool done = tween.passed >= tween.time;
			try
			{
				if (tween.apply != null)
				{
					float t = done ? 1f : tween.Eased(tween.passed / tween.time);
					tween.apply(tween.from + (tween.to - tween.from) * t);
				}
				if (done)
				{
					tweens.Remove(tween);
					if (tween.onComplete != null)
					{
						tween.onComplete();
					}
				}
			}
			catch (Exception e)
			{
				tweens.Remove(tween);
				Engine.Report(e);
			}
		}
	}

	void OnDestroy()
	{
		tweens.Clear();
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		Vector3 start = t.localScale;
		return Add(gameObject, 0f, 1f, time, k => t.localScale = start + (to - start) * k);
	}

	public static LTDescr alpha(GameObject gameObject, float to, float time)
	{
		SpriteRenderer[] renderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
		float start = renderers.Length > 0 ? renderers[0].color.a : 1f;
		return Add(gameObject, start, to, time, a =>
		{
			foreach (SpriteRenderer renderer in renderers)
			{
				if (renderer != null)
				{
					Color c = renderer.color;
					c.a = a;
					renderer.color = c;
				}
			}
		});
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		float start = t.eulerAngles.z;
		// The shorter way round, so -90 and 270 are one angle.
		to = start + ((to - start) % 360f + 540f) % 360f - 180f;
		return Add(gameObject, start, to, time, z => t.rotation = Quaternion.Euler(0f, 0f, z));
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, t.localPosition.x, to, time, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; });
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, t.localPosition.y, to, time, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; });
	}

	/// <summary>Moves a RectTransform's anchored position.</summary>
	public static LTDescr move(RectTransform rectTrans, Vector3 to, float time)
	{
		Vector2 start = rectTrans.anchoredPosition;
		// Only x and y are tweened here, since `to` is cut to a Vector2 at this line, whereas the
		// library moves anchoredPosition3D with its z.
		Vector2 end = to;
		return Add(rectTrans.gameObject, 0f, 1f, time, k => rectTrans.anchoredPosition = start + (end - start) * k);
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Add(gameObject, from, to, time, callOnUpdate);
	}

	public static LTDescr delayedCall(float delayTime, Action callback)
	{
		return Add(null, 0f, 0f, delayTime, null).setOnComplete(callback);
	}

	public static bool isTweening(GameObject gameObject)
	{
		return tweens.Exists(t => !t.cancelled && ReferenceEquals(t.target, gameObject));
	}

	/// <summary>Drops every tween on the object; their onComplete is not called.</summary>
	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(t => ReferenceEquals(t.target, gameObject));
	}
}
