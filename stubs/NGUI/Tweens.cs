// Stand-in for NGUI's tweens: move a local position or fade an alpha over a duration on the engine
// stand-in's frames, then tell eventReceiver by callWhenFinished.
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	public AnimationCurve animationCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(1f, 1f));
	public GameObject eventReceiver;
	public string callWhenFinished;
	float _factor;

	protected abstract void OnUpdate(float value, bool isFinished);

	protected static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>() ?? go.AddComponent<T>();
		tween.duration = duration;
		tween._factor = 0f;
		tween.enabled = true;
		return tween;
	}

	/// <summary>
	/// Plays once and steps by Time.deltaTime only. NGUI's UITweener also has Loop and PingPong
	/// styles, a start delay and a real-time option.
	/// </summary>
	void Update()
	{
		_factor = duration > 0f ? _factor + Time.deltaTime / duration : 1f;
		if (_factor < 1f)
		{
			OnUpdate(animationCurve.Evaluate(_factor), false);
			return;
		}
		OnUpdate(1f, true);
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished)) eventReceiver.SendMessage(callWhenFinished);
	}
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;

	protected override void OnUpdate(float value, bool isFinished)
	{
		transform.localPosition = from + (to - from) * value;
	}

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		var tween = Begin<TweenPosition>(go, duration);
		tween.from = go.transform.localPosition;
		tween.to = pos;
		return tween;
	}
}

public class TweenAlpha : UITweener
{
	public float from, to;

	protected override void OnUpdate(float value, bool isFinished)
	{
		GetComponent<UIRect>().alpha = from + (to - from) * value;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		var tween = Begin<TweenAlpha>(go, duration);
		tween.from = go.GetComponent<UIRect>().alpha;
		tween.to = alpha;
		return tween;
	}
}
