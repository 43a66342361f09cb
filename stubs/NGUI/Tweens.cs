// Stand-in for NGUI's tweens: not NGUI itself. A tween plays while it is enabled, moving its factor
// from 0 to 1 (forward) or back over its duration after its delay, applying from/to to its object
// each frame; at the end it disables itself and runs onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public float delay;
	public AnimationCurve animationCurve = new AnimationCurve();
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float factor;
	float direction = 1f;
	float startTime = -1f;

	/// <summary>Plays from the current factor towards the end (forward) or the start.</summary>
	public void Play(bool forward)
	{
		direction = forward ? 1f : -1f;
		if (!enabled)
		{
			startTime = -1f;
			enabled = true;
		}
		Advance();
	}

	public void PlayForward() { Play(true); }

	public void PlayReverse() { Play(false); }

	/// <summary>Back to the start of the current direction, its value applied.</summary>
	public void ResetToBeginning()
	{
		startTime = -1f;
		factor = direction < 0 ? 1f : 0f;
		Apply(animationCurve.Evaluate(factor));
	}

	/// <summary>onFinished becomes this one callback.</summary>
	public void SetOnFinished(EventDelegate.Callback del)
	{
		onFinished.Clear();
		onFinished.Add(new EventDelegate(del));
	}

	public void RemoveOnFinished(EventDelegate del) { onFinished.Remove(del); }

	void Update() { Advance(); }

	void Advance()
	{
		if (startTime < 0f)
		{
			startTime = Time.time + delay;
			return;
		}
		if (Time.time < startTime) return;
		factor += duration <= 0f ? direction : direction * Time.deltaTime / duration;
		if (factor >= 1f || factor <= 0f)
		{
			factor = Mathf.Clamp01(factor);
			Apply(animationCurve.Evaluate(factor));
			enabled = false;
			EventDelegate.Execute(onFinished);
			return;
		}
		Apply(animationCurve.Evaluate(factor));
	}

	/// <summary>Sets the object to the value at this point of the tween.</summary>
	protected abstract void Apply(float t);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float t)
	{
		float a = Mathf.Lerp(from, to, t);
		var rect = GetComponent<UIRect>();
		if (rect != null) rect.alpha = a;
		var sr = GetComponent<SpriteRenderer>();
		if (sr != null) sr.color = new Color(sr.color.r, sr.color.g, sr.color.b, a);
	}
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float t)
	{
		Color c = new Color(Mathf.Lerp(from.r, to.r, t), Mathf.Lerp(from.g, to.g, t), Mathf.Lerp(from.b, to.b, t), Mathf.Lerp(from.a, to.a, t));
		var w = GetComponent<UIWidget>();
		if (w != null) w.color = c;
		var sr = GetComponent<SpriteRenderer>();
		if (sr != null) sr.color = c;
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float t) { transform.localPosition = Vector3.Lerp(from, to, t); }
}

public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float t) { transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t)); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float t) { transform.localScale = Vector3.Lerp(from, to, t); }
}

public class TweenWidth : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void Apply(float t)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.width = Mathf.FloorToInt(Mathf.Lerp(from, to, t) + 0.5f);
	}
}

public class TweenHeight : UITweener
{
	public int from = 100;
	public int to = 100;

	protected override void Apply(float t)
	{
		var w = GetComponent<UIWidget>();
		if (w != null) w.height = Mathf.FloorToInt(Mathf.Lerp(from, to, t) + 0.5f);
	}
}
