// Stand-in for the GoKit tween library (prime31, motion library, not rebuilt): tweens of a Transform run by a hidden runner.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// This stub offers only six curves, while GoKit's ease enum has many more, such as cubic, elastic
/// and bounce.
/// </summary>
public enum EaseType { Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut }
public enum LookAtType { None, NextPathNode }

/// <summary>A path through the given points, followed as straight segments.</summary>
public class GoSpline {
	readonly List<Vector3> nodes;
	float[] distances; // path length up to each node

	public GoSpline(List<Vector3> nodes) { this.nodes = new List<Vector3>(nodes); }

	public void buildPath() {
		distances = new float[nodes.Count];
		for (int i = 1; i < nodes.Count; i++) distances[i] = distances[i - 1] + Vector3.Distance(nodes[i - 1], nodes[i]);
	}

	public float GetPathLength() {
		if (distances == null) buildPath();
		return distances[distances.Length - 1];
	}

	/// <summary>The point at fraction t of the length; heading = direction of its segment (false on a path of length 0).</summary>
	public bool getPointOnPath(float t, out Vector3 point, out Vector3 heading) {
		float d = t * GetPathLength();
		// This stub interpolates along straight segments between the nodes, whereas GoKit's
		// GoSpline curves through them (Catmull-Rom for longer node lists), so positions and
		// headings between nodes differ from the library's.
		for (int i = 1; i < nodes.Count; i++) {
			float len = distances[i] - distances[i - 1];
			if (len > 0f && d <= distances[i]) {
				point = Vector3.Lerp(nodes[i - 1], nodes[i], (d - distances[i - 1]) / len);
				heading = nodes[i] - nodes[i - 1];
				return true;
			}
		}
		point = nodes[nodes.Count - 1];
		heading = Vector3.zero;
		return false;
	}
}

/// <summary>What a tween changes (builder methods return the config), its easing and its completion handler.</summary>
public class TweenConfig {
	internal enum Kind { Position, LocalPosition, Scale, EulerAngles, Path }
	internal class Prop { public Kind kind; public Vector3 end; public bool relative; public GoSpline path; public LookAtType lookAt; }

	internal readonly List<Prop> props = new List<Prop>();
	internal EaseType easeType;
	internal Action<AbstractGoTween> onCompleteHandler;

	TweenConfig Add(Kind kind, Vector3 end, bool relative, GoSpline path = null, LookAtType lookAt = LookAtType.None) {
		props.Add(new Prop { kind = kind, end = end, relative = relative, path = path, lookAt = lookAt });
		return this;
	}

	public TweenConfig position(Vector3 endValue, bool isRelative = false) { return Add(Kind.Position, endValue, isRelative); }
	public TweenConfig localPosition(Vector3 endValue, bool isRelative = false) { return Add(Kind.LocalPosition, endValue, isRelative); }
	public TweenConfig scale(Vector3 endValue, bool isRelative = false) { return Add(Kind.Scale, endValue, isRelative); }
	public TweenConfig eulerAngles(Vector3 endValue, bool isRelative = false) { return Add(Kind.EulerAngles, endValue, isRelative); }

	/// <summary>World position along the path (offset by the start position when relative).</summary>
	public TweenConfig positionPath(GoSpline path, bool isRelative = false, LookAtType lookAtType = LookAtType.None) {
		return Add(Kind.Path, Vector3.zero, isRelative, path, lookAtType);
	}

	public TweenConfig setEaseType(EaseType easeType) { this.easeType = easeType; return this; }
	public TweenConfig onComplete(Action<AbstractGoTween> onComplete) { onCompleteHandler = onComplete; return this; }
}

public abstract class AbstractGoTween {
	public float duration { get; protected set; }
	public bool isComplete { get; protected set; }
}

public class GoTween : AbstractGoTween {
	public readonly Transform target;
	readonly TweenConfig config;
	readonly Vector3[] starts;
	float elapsed;
	internal bool dropped;

	internal GoTween(Transform target, float duration, TweenConfig config) {
		this.target = target;
		this.duration = duration;
		this.config = config;
		starts = config.props.ConvertAll(p => Read(p.kind)).ToArray();
	}

	Vector3 Read(TweenConfig.Kind kind) {
		switch (kind) {
			case TweenConfig.Kind.LocalPosition: return target.localPosition;
			case TweenConfig.Kind.Scale: return target.localScale;
			case TweenConfig.Kind.EulerAngles: return target.eulerAngles;
			default: return target.position;
		}
	}

	void Write(TweenConfig.Kind kind, Vector3 v) {
		switch (kind) {
			case TweenConfig.Kind.LocalPosition: target.localPosition = v; break;
			case TweenConfig.Kind.Scale: target.localScale = v; break;
			case TweenConfig.Kind.EulerAngles: target.eulerAngles = v; break;
			default: target.position = v; break;
		}
	}

	static float Ease(EaseType type, float t) {
		switch (type) {
			case EaseType.SineIn: return 1f - (float)Math.Cos(t * Math.PI / 2);
			case EaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2);
			case EaseType.SineInOut: return 0.5f - 0.5f * (float)Math.Cos(t * Math.PI);
			case EaseType.QuadIn: return t * t;
			case EaseType.QuadOut: return t * (2f - t);
			default: return t;
		}
	}

	/// <summary>Advances by dt; false once finished (onComplete has then been called).</summary>
	internal bool Advance(float dt) {
		elapsed += dt;
		float t = duration > 0f ? Math.Min(1f, elapsed / duration) : 1f;
		float e = t >= 1f ? 1f : Ease(config.easeType, t);
		for (int i = 0; i < starts.Length; i++) {
			TweenConfig.Prop p = config.props[i];
			if (p.kind == TweenConfig.Kind.Path) {
				Vector3 point, heading;
				bool hasHeading = p.path.getPointOnPath(e, out point, out heading);
				target.position = p.relative ? point + starts[i] : point;
				if (hasHeading && p.lookAt == LookAtType.NextPathNode) target.rotation = Quaternion.LookRotation(heading);
			} else {
				Write(p.kind, Vector3.Lerp(starts[i], p.relative ? starts[i] + p.end : p.end, e));
			}
		}
		if (t < 1f) return true;
		isComplete = true;
		if (config.onCompleteHandler != null) config.onCompleteHandler(this);
		return false;
	}
}

public static class Go {
	static readonly List<GoTween> tweens = new List<GoTween>();
	static GoRunner runner;

	/// <summary>Starts a tween of target; it moves from the next frame on (scaled time).</summary>
	public static GoTween to(Transform target, float duration, TweenConfig config) {
		if (runner == null) { // first use, or the world was reset
			tweens.Clear();
			GameObject go = new GameObject("GoKit tween runner");
			UnityEngine.Object.DontDestroyOnLoad(go);
			runner = go.AddComponent<GoRunner>();
		}
		GoTween tween = new GoTween(target, duration, config);
		tweens.Add(tween);
		return tween;
	}

	/// <summary>Stops (without onComplete) every tween whose target is this object.</summary>
	public static void killAllTweensWithTarget(object target) {
		foreach (GoTween t in tweens) if (ReferenceEquals(t.target, target)) t.dropped = true;
		tweens.RemoveAll(t => t.dropped);
	}

	internal static void Tick(float dt) {
		foreach (GoTween t in tweens.ToArray()) {
			if (t.dropped) continue;
			if (t.target == null || !t.Advance(dt)) { t.dropped = true; tweens.Remove(t); }
		}
	}
}

/// <summary>Hidden object (kept across levels) that advances the tweens every frame.</summary>
internal sealed class GoRunner : MonoBehaviour {
	void Update() { Go.Tick(Time.deltaTime); }
}

public static class GoKitTweenExtensions {
	public static GoTween positionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new TweenConfig().position(endValue, isRelative));
	}
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new TweenConfig().localPosition(endValue, isRelative));
	}
	public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new TweenConfig().scale(endValue, isRelative));
	}
	public static GoTween scaleTo(this Transform self, float duration, float endValue, bool isRelative = false) {
		return self.scaleTo(duration, new Vector3(endValue, endValue, endValue), isRelative);
	}
	public static GoTween eularAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false) {
		return Go.to(self, duration, new TweenConfig().eulerAngles(endValue, isRelative));
	}
}
