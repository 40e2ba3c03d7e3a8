// Stand-in for UnityEngine's Component and Behaviour (engine host, not rebuilt): access to the owning GameObject, enabled.
using System;

namespace UnityEngine
{
	/// <summary>Anything attached to a GameObject.</summary>
	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, enabledState, started, queued;

		internal override string GetName() => (object)go != null ? go.name : "";
		internal override void SetName(string value) { if ((object)go != null) go.name = value; }
		internal virtual bool IsEnabled => true;

		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string tag) => go.tag == tag;

		public T GetComponent<T>() => go.GetComponent<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);

		public Collider collider => go.collider;
		public Rigidbody rigidbody => go.rigidbody;
		public Animation animation => go.animation;
		public ParticleSystem particleSystem => go.particleSystem;
		public Renderer renderer => go.renderer;
	}

	/// <summary>A component that can be enabled; MonoBehaviours get OnEnable/OnDisable when it changes on an active object.</summary>
	public class Behaviour : Component
	{
		internal bool enabledRaw = true;
		internal override bool IsEnabled => enabledRaw;
		public bool enabled
		{
			get => enabledRaw;
			set
			{
				if (enabledRaw == value) return;
				enabledRaw = value;
				Engine.RefreshComponent(this);
			}
		}
	}
}
