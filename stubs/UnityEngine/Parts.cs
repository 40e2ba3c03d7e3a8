// Stand-in for UnityEngine's plain parts (engine host, not rebuilt): Camera, Animation, particles, renderers, assets, lights.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Perspective camera: projection only, no rendering.</summary>
	public class Camera : Behaviour
	{
		float aspectRaw = -1f;
		public float fieldOfView { get; set; } = 60f;
		public float aspect { get => aspectRaw > 0f ? aspectRaw : (float)Screen.width / Screen.height; set => aspectRaw = value; }

		/// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.scene)
					if (go.tag == "MainCamera" && go.activeInHierarchy && !go.dying)
						foreach (Component c in go.components) if (c is Camera cam && cam.enabledRaw) return cam;
				return null;
			}
		}

		float Focal => Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
		/// <summary>Screen x/y in pixels, z = distance along the camera's forward.</summary>
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float f = Focal / l.z;
			return new Vector3(Screen.height * aspect * 0.5f + l.x * f, Screen.height * 0.5f + l.y * f, l.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float k = position.z / Focal;
			var l = new Vector3((position.x - Screen.height * aspect * 0.5f) * k, (position.y - Screen.height * 0.5f) * k, position.z);
			return transform.position + transform.rotation * l;
		}
	}

	/// <summary>An animation clip: only its length matters here (settable by the host).</summary>
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	/// <summary>Base of AnimationState.</summary>
	public class TrackedReference { }

	/// <summary>Play state of one clip in an Animation; time runs on scaled time while playing.</summary>
	[Serializable]
	public class AnimationState : TrackedReference
	{
		internal AnimationClip clipRaw;
		bool on;
		float t0, start, speedRaw = 1f;

		public AnimationClip clip => clipRaw;
		public float length => clipRaw != null ? clipRaw.length : 0f;
		public float speed { get => speedRaw; set { t0 = time; start = Time.time; speedRaw = value; } }
		public float time
		{
			get { Check(); return on ? t0 + (Time.time - start) * speedRaw : t0; }
			set { t0 = value; start = Time.time; }
		}
		internal bool Playing { get { Check(); return on; } }

		void Check()
		{
			if (!on) return;
			float t = t0 + (Time.time - start) * speedRaw;
			if (speedRaw >= 0f ? t >= length : t <= 0f) { on = false; t0 = 0f; }
		}
		internal void Play()
		{
			Check();
			if (on) return;
			if (speedRaw >= 0f && t0 >= length) t0 = 0f;
			on = true;
			start = Time.time;
			Check();
		}
		internal void Stop() { on = false; t0 = 0f; }
	}

	/// <summary>Named clips; Play/CrossFade keep isPlaying true for the clip's length.</summary>
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		AnimationClip clipRaw;

		public AnimationClip clip
		{
			get => clipRaw;
			set { clipRaw = value; if (value != null && !states.ContainsKey(value.name)) AddClip(value, value.name); }
		}
		public AnimationState this[string name] => states.TryGetValue(name, out AnimationState s) ? s : null;
		public void AddClip(AnimationClip clip, string newName) => states[newName] = new AnimationState { clipRaw = clip };
		public AnimationClip GetClip(string name) => this[name]?.clip;
		public bool Play() => clipRaw != null && Play(clipRaw.name);
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState o in states.Values) if (o != s) o.Stop();
			s.Play();
			return true;
		}
		public void CrossFade(string animation) => Play(animation);
		public void Stop() { foreach (AnimationState s in states.Values) s.Stop(); }
		public void Sample() { }
		public bool isPlaying { get { foreach (AnimationState s in states.Values) if (s.Playing) return true; return false; } }
	}

	/// <summary>Particle system settings holder: Play and Stop show nothing.</summary>
	public class ParticleSystem : Component
	{
		public float playbackSpeed { get; set; } = 1f;
		public float startLifetime { get; set; } = 5f;
		public void Play() { }
		public void Stop() { }
	}

	/// <summary>Renderer: visibility flag and material.</summary>
	public class Renderer : Component
	{
		internal bool enabledRaw = true;
		internal override bool IsEnabled => enabledRaw;
		public bool enabled { get => enabledRaw; set => enabledRaw = value; }
		public Material material { get; set; }
	}

	/// <summary>Mesh renderer.</summary>
	public class MeshRenderer : Renderer { }

	/// <summary>Line renderer keeping its positions.</summary>
	public class LineRenderer : Renderer
	{
		List<Vector3> positions = new List<Vector3>();
		public void SetVertexCount(int count)
		{
			while (positions.Count < count) positions.Add(Vector3.zero);
			if (positions.Count > count) positions.RemoveRange(count, positions.Count - count);
		}
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= positions.Count) SetVertexCount(index + 1);
			positions[index] = position;
		}
	}

	/// <summary>Holds a mesh.</summary>
	public class MeshFilter : Component
	{
		public Mesh mesh { get; set; }
	}

	/// <summary>Mesh asset (plain holder).</summary>
	public class Mesh : Object { }

	/// <summary>Material asset (plain holder).</summary>
	public class Material : Object { }

	/// <summary>Audio clip asset (plain holder).</summary>
	public class AudioClip : Object { }

	/// <summary>Light settings holder.</summary>
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
	}

	/// <summary>Projector settings holder.</summary>
	public class Projector : Behaviour
	{
		public Material material { get; set; }
	}
}
