// Stand-in for NGUI's tweens (not NGUI): a tweener plays while enabled, after its delay, over its
// duration, in real time unless ignoreTimeScale is off; a Once tween disables itself at the end.
using UnityEngine;

public abstract class UITweener : MonoBehaviour {
	/// <summary>
	/// NGUI's Style also has Loop; this stub has only Once and PingPong.
	/// </summary>
	public enum Style { Once, PingPong }
	/// <summary>
	/// Only three easing methods exist here, while NGUI's UITweener also has others such as EaseIn
	/// and EaseInOut.
	/// </summary>
	public enum Method { Linear, EaseOut, BounceIn }

	public Style style;
	public Method method;
	public float delay;
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	float elapsed;

	public void ResetToBeginning () {
		elapsed = 0f;
		OnUpdate(Ease(0f));
	}

	public void PlayForward () {
		enabled = true;
	}

	void Update () {
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (elapsed < delay) return;
		float t = duration > 0f ? (elapsed - delay) / duration : 1f;
		if (style == Style.PingPong) t = 1f - Mathf.Abs(t % 2f - 1f);
		OnUpdate(Ease(Mathf.Clamp01(t)));
		if (style == Style.Once && t >= 1f) enabled = false;
	}

	float Ease (float t) {
		switch (method) {
			case Method.EaseOut: return Mathf.Sin(t * Mathf.PI / 2f);
			case Method.BounceIn: return 1f - Bounce(1f - t);
		}
		return t;
	}

	static float Bounce (float t) {
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	protected abstract void OnUpdate (float factor);

	/// <summary>Plays a Once tween of go from its start, adding the tweener if go has none.</summary>
	protected static T Begin<T> (GameObject go, float duration) where T : UITweener {
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.style = Style.Once;
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		return tween;
	}

	protected static Vector3 Lerp (Vector3 from, Vector3 to, float f) { return from + (to - from) * f; }
}

public class TweenScale : UITweener {
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void OnUpdate (float f) { transform.localScale = Lerp(from, to, f); }
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void OnUpdate (float f) { transform.localPosition = Lerp(from, to, f); }

	public static TweenPosition Begin (GameObject go, float duration, Vector3 pos) {
		TweenPosition tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenRotation : UITweener {
	public Vector3 from, to;
	protected override void OnUpdate (float f) { transform.localRotation = Quaternion.Euler(Lerp(from, to, f)); }
}

/// <summary>Tweens the colour of the widget on its object or below it.</summary>
public class TweenColor : UITweener {
	public Color from = Color.white, to = Color.white;

	protected override void OnUpdate (float f) {
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.color = Color.Lerp(from, to, f);
	}

	public static TweenColor Begin (GameObject go, float duration, Color color) {
		UIWidget widget = go.GetComponentInChildren<UIWidget>();
		TweenColor tween = Begin<TweenColor>(go, duration);
		tween.from = widget != null ? widget.color : color;
		tween.to = color;
		return tween;
	}
}

public class TweenAlpha : UITweener {
	public float from = 1f, to = 1f;

	protected override void OnUpdate (float f) {
		UIWidget widget = GetComponentInChildren<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * f;
	}
}
