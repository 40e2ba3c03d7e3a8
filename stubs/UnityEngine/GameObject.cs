// Stand-in for UnityEngine.GameObject (engine host, not rebuilt): components, activation, tags, SendMessage, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A scene object (or, when made inside Engine.Prefab, a prefab asset) holding a Transform and components.</summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isAsset, keep, activeRaw = true;
		readonly Transform tr;

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.assetDepth > 0;
			tr = new Transform { go = this };
			this.components.Add(tr);
			if (!isAsset) Engine.scene.Add(this);
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform => tr;
		public GameObject gameObject => this;
		/// <summary>
		/// Any string is accepted as a tag in this stub; Unity throws when a script sets a tag that
		/// is not defined in its tag manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public bool activeSelf => activeRaw;
		public bool activeInHierarchy => activeRaw && (tr.parentRaw == null || tr.parentRaw.go.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (activeRaw == value) return;
			activeRaw = value;
			Engine.Refresh(this);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => Add(componentType, true);
		internal Component Add(Type t, bool withRequired)
		{
			if (withRequired)
				foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
					foreach (Type req in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
						if (req != null && !req.IsAbstract && GetComponent(req) == null) Add(req, true);
			var c = (Component)Activator.CreateInstance(t, true);
			c.go = this;
			components.Add(c);
			Engine.RefreshComponent(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (c is T t) return t;
			return default;
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			foreach (Component c in components) if (c is T t) return t;
			foreach (Transform child in tr.children) { T t = child.go.GetComponentInChildren<T>(); if (t != null) return t; }
			return default;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, list, includeInactive);
			return list.ToArray();
		}
		static void Collect<T>(GameObject go, List<T> list, bool includeInactive)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (c is T t) list.Add(t);
			foreach (Transform child in go.tr.children) Collect(child.go, list, includeInactive);
		}

		public Collider collider => GetComponent<Collider>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Animation animation => GetComponent<Animation>();
		public ParticleSystem particleSystem => GetComponent<ParticleSystem>();
		public Renderer renderer => GetComponent<Renderer>();

		public void SendMessage(string methodName) => Send(methodName, false, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value, SendMessageOptions options) => Send(methodName, true, value, options);
		public void SendMessage(string methodName, SendMessageOptions options) => Send(methodName, false, null, options);
		void Send(string name, bool hasValue, object value, SendMessageOptions options)
		{
			bool received = false;
			if (Engine.Live(this))
				foreach (Component c in components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed)
					{
						var m = Engine.Pick(mb.GetType(), name, hasValue, value);
						if (m == null) continue;
						received = true;
						Engine.Call(mb, m, Engine.Args(m, hasValue, value), true);
					}
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.scene) if (go.name == name && go.activeInHierarchy && !go.dying) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.scene.FindAll(go => go.tag == tag && go.activeInHierarchy && !go.dying).ToArray();
	}
}
