// Stand-in for NGUI 2.x's UITweener, TweenPosition, TweenScale (UI library, not rebuilt): tweens run linearly in Update.
using UnityEngine;

/// <summary>
/// While enabled, moves its value from `from` (factor 0) to `to` (factor 1), or back, over `duration` seconds
/// (unscaled time by default, as NGUI, so panels move while the game is paused), then disables itself and sends
/// `callWhenFinished` to `eventReceiver`. As in NGUI an enabled tweener plays at once: build it disabled to keep it still.
/// </summary>
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public bool ignoreTimeScale = true;
	public GameObject eventReceiver;
	public string callWhenFinished;
	[SerializeField] float factor;
	[SerializeField] bool forward = true;

	public void Play(bool forward) {
		this.forward = forward;
		enabled = true;
	}

	protected void Update() {
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float f = factor + (duration > 0f ? dt / duration : 1f) * (forward ? 1f : -1f);
		factor = f < 0f ? 0f : (f > 1f ? 1f : f);
		Sample(factor);
		if (factor != (forward ? 1f : 0f)) return;
		enabled = false;
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void Sample(float f) { transform.localPosition = Vector3.Lerp(from, to, f); }
}

public class TweenScale : UITweener {
	public Vector3 from = new Vector3(1f, 1f, 1f), to = new Vector3(1f, 1f, 1f);
	protected override void Sample(float f) { transform.localScale = Vector3.Lerp(from, to, f); }
}
