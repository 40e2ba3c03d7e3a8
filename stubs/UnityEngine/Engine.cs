// Stand-in for Unity's player loop and scene loading (engine host, not rebuilt): the one non-Unity class, driven by hosts and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
#pragma warning disable SYSLIB0050 // Unity's own serialization markers ([Serializable], [NonSerialized]) decide what Instantiate copies

namespace UnityEngine
{
	/// <summary>Host-side control of the engine: frames, levels, resources, scene building and prefabs.</summary>
	public static class Engine
	{
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly Dictionary<string, Action> levels = new Dictionary<string, Action>();
		static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<(Object obj, float due)> delayed = new List<(Object, float)>();
		static readonly List<Component> pendingAwake = new List<Component>();
		internal static int assetDepth;
		static int buildDepth;
		internal static string pendingLevel;
		internal static bool inFrame;

		/// <summary>Application.Quit() was called.</summary>
		public static bool QuitRequested { get; internal set; }

		/// <summary>Fresh world: destroys everything (OnDisable/OnDestroy), forgets levels and resources, resets time,
		/// and makes PlayerPrefs read its file again on next use.</summary>
		public static void Reset()
		{
			inFrame = false;
			buildDepth = assetDepth = 0;
			pendingAwake.Clear();
			foreach (GameObject go in scene.ToArray()) if (go.transform.parentRaw == null) DestroyNow(go);
			scene.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); delayed.Clear(); levels.Clear(); resources.Clear();
			Physics.Reset(); Input.Reset(); Time.Reset(); PlayerPrefs.Unload();
			pendingLevel = null;
			Application.loadedLevelName = "";
			QuitRequested = false;
		}

		/// <summary>Builder run (inside Build) when the level is loaded.</summary>
		public static void RegisterLevel(string name, Action build) => levels[name] = build;
		/// <summary>What Resources.Load(path) returns.</summary>
		public static void RegisterResource(string path, Object asset) => resources[path] = asset;

		/// <summary>Loads now: destroys the root objects not kept by DontDestroyOnLoad, then builds the level.</summary>
		public static void LoadLevel(string name)
		{
			if (!levels.TryGetValue(name, out Action build))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been registered.");
				return;
			}
			foreach (GameObject go in scene.ToArray()) if (go.transform.parentRaw == null && !go.keep) DestroyNow(go);
			Application.loadedLevelName = name;
			Build(build);
		}

		/// <summary>Runs build with Awake/OnEnable deferred until it returns (in creation order), as a scene load.</summary>
		public static void Build(Action build)
		{
			buildDepth++;
			try { build(); }
			finally { buildDepth--; }
			if (buildDepth == 0) Flush();
		}

		/// <summary>Runs build in asset mode: the GameObjects made inside are prefabs (no lifecycle, not in the scene).</summary>
		public static GameObject Prefab(Func<GameObject> build)
		{
			assetDepth++;
			try { return build(); }
			finally { assetDepth--; }
		}

		/// <summary>One frame: Start, FixedUpdate, triggers, Update, coroutines/invokes/timed destroys, LateUpdate, destroys, level load.</summary>
		public static void Step(float dt = 0.02f)
		{
			Time.frameCount++;
			Time.realtimeSinceStartup += dt;
			Time.unscaledDeltaTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;
			inFrame = true;
			try
			{
				ProcessDestroys();
				var list = new List<MonoBehaviour>();
				foreach (GameObject go in scene)
					foreach (Component c in go.components) if (c is MonoBehaviour b && b.awoken) list.Add(b);
				foreach (MonoBehaviour b in list) if (!b.started && Ready(b)) { b.started = true; Send(b, StartMsg); }
				// FixedUpdate and the physics step run once per Step whenever timeScale is above
				// zero, whatever dt is; Unity instead runs FixedUpdate zero or more times per
				// frame, as many as fixed timesteps have built up.
				if (Time.timeScale > 0f) { Phase(list, FixedMsg); Physics.Step(); }
				Phase(list, UpdateMsg);
				Timers();
				Phase(list, LateMsg);
				ProcessDestroys();
			}
			finally { inFrame = false; }
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadLevel(level);
			}
		}

		/// <summary>Frames of dt until `seconds` of unscaled time passed.</summary>
		public static void Run(float seconds, float dt = 0.02f)
		{
			for (int i = Frames(seconds, dt); i > 0; i--) Step(dt);
		}

		/// <summary>Frames until done() is true (true) or maxSeconds passed (false).</summary>
		public static bool RunUntil(Func<bool> done, float maxSeconds, float dt = 0.02f)
		{
			for (int i = Frames(maxSeconds, dt); i > 0; i--)
			{
				if (done()) return true;
				Step(dt);
			}
			return done();
		}
		static int Frames(float seconds, float dt) => (int)Math.Ceiling(seconds / dt - 1e-3);

		// ---- lifecycle ----

		static readonly string[] messageNames = { "Awake", "OnEnable", "Start", "Update", "FixedUpdate", "LateUpdate", "OnDisable", "OnDestroy", "OnTriggerEnter", "OnTriggerStay", "OnTriggerExit" };
		internal const int AwakeMsg = 0, EnableMsg = 1, StartMsg = 2, UpdateMsg = 3, FixedMsg = 4, LateMsg = 5, DisableMsg = 6, DestroyMsg = 7, TriggerEnter = 8, TriggerStay = 9, TriggerExit = 10;
		static readonly Dictionary<Type, MethodInfo[]> messageCache = new Dictionary<Type, MethodInfo[]>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		internal static bool Live(GameObject go) => !go.destroyed && !go.isAsset && go.activeInHierarchy;
		internal static bool Alive(MonoBehaviour b) => !b.destroyed && Live(b.go);
		static bool Ready(MonoBehaviour b) => b.enabledRaw && b.awoken && Alive(b);
		static void Phase(List<MonoBehaviour> list, int msg) { foreach (MonoBehaviour b in list) if (b.started && Ready(b)) Send(b, msg); }

		/// <summary>After an activation change of go: Awake/OnEnable/OnDisable for its subtree as needed.</summary>
		internal static void Refresh(GameObject go)
		{
			if (go.isAsset || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) RefreshComponent(c);
			foreach (Transform child in go.transform.children.ToArray()) Refresh(child.go);
		}

		internal static void RefreshComponent(Component c)
		{
			GameObject go = c.go;
			if (c.destroyed || c.dying || go.isAsset || go.dying) return;
			if (!c.awoken && go.activeInHierarchy)
			{
				if (buildDepth > 0)
				{
					if (!c.queued) { c.queued = true; pendingAwake.Add(c); }
					return;
				}
				c.awoken = true;
				Send(c, AwakeMsg);
				if (c.destroyed || c.dying) return;
			}
			bool active = go.activeInHierarchy, on = c.awoken && active && c.IsEnabled;
			if (on && !c.enabledState) { c.enabledState = true; Send(c, EnableMsg); }
			else if (!on && c.enabledState) { c.enabledState = false; Send(c, DisableMsg); }
			if (!active && c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
		}

		static void Flush()
		{
			Component[] list = pendingAwake.ToArray();
			pendingAwake.Clear();
			foreach (Component c in list) { c.queued = false; RefreshComponent(c); }
		}

		// ---- messages by reflection (private methods too; the most derived declaration first) ----

		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out MethodInfo[] found)) return found;
			var list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
			return methodCache[(type, name)] = list.ToArray();
		}

		/// <summary>The method a message reaches: with a value, a one-parameter method that takes it, else a parameterless one.</summary>
		internal static MethodInfo Pick(Type type, string name, bool hasValue, object value) =>
			Pick(type, name, hasValue, value?.GetType());
		static MethodInfo Pick(Type type, string name, bool hasValue, Type valueType)
		{
			MethodInfo[] ms = Methods(type, name);
			if (hasValue)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (valueType == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsAssignableFrom(valueType))) return m;
				}
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			if (!hasValue) foreach (MethodInfo m in ms) return m;
			return null;
		}

		internal static object[] Args(MethodInfo m, bool hasValue, object value)
		{
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 0) return null;
			Type pt = ps[0].ParameterType;
			return new[] { hasValue ? value : pt.IsValueType ? Activator.CreateInstance(pt) : null };
		}

		/// <summary>Calls a script method; exceptions are logged (as Unity does); a returned IEnumerator may run as a coroutine.</summary>
		internal static object Call(MonoBehaviour mb, MethodInfo m, object[] args, bool startCoroutine)
		{
			try
			{
				object r = m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
				// Any message, SendMessage target or invoked method that returns an IEnumerator
				// becomes a coroutine here; Unity does this for Start, but logs an error for
				// Update, FixedUpdate and LateUpdate written as coroutines.
				if (startCoroutine && r is IEnumerator e) mb.StartCoroutine(e);
				return r;
			}
			catch (Exception ex)
			{
				LogException(ex, mb.GetType().Name + "." + m.Name);
				return null;
			}
		}
		static void LogException(Exception ex, string where) =>
			Debug.LogError(ex.GetType().Name + " in " + where + ": " + ex.Message + "\n" + string.Join("\n",
				Array.FindAll((ex.StackTrace ?? "").Split('\n'), l => !l.Contains("System.Reflection.") && !l.Contains("InvokeStub_") && !l.Contains("UnityEngine.Engine."))));

		internal static void Send(Component c, int msg, object arg = null)
		{
			if (!(c is MonoBehaviour mb)) return;
			Type t = c.GetType();
			if (!messageCache.TryGetValue(t, out MethodInfo[] ms))
			{
				ms = new MethodInfo[messageNames.Length];
				for (int i = 0; i < ms.Length; i++)
					ms[i] = i >= TriggerEnter ? Pick(t, messageNames[i], true, typeof(Collider)) : Parameterless(Methods(t, messageNames[i]));
				messageCache[t] = ms;
			}
			MethodInfo m = ms[msg];
			if (m != null) Call(mb, m, msg >= TriggerEnter && m.GetParameters().Length == 1 ? new[] { arg } : null, true);
		}
		static MethodInfo Parameterless(MethodInfo[] ms)
		{
			foreach (MethodInfo m in ms) if (m.GetParameters().Length == 0) return m;
			return null;
		}

		// ---- coroutines, invokes and timed destroys ----

		static void Timers()
		{
			float now = Time.time + 1e-4f;
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (!Alive(co.owner)) { Finish(co); continue; }
				if (co.waitingOn == null && co.frame != Time.frameCount && co.resumeAt <= now) Advance(co);
			}
			foreach (Invocation inv in invokes.ToArray())
			{
				if (!invokes.Contains(inv)) continue;
				if (!Alive(inv.owner)) { invokes.Remove(inv); continue; }
				if (inv.due > now) continue;
				if (inv.rate < 0f) invokes.Remove(inv);
				else inv.due += inv.rate;
				MethodInfo m = Pick(inv.owner.GetType(), inv.methodName, false, null);
				if (m == null) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.methodName + " couldn't be called.");
				else Call(inv.owner, m, Args(m, false, null), true);
			}
			foreach (var d in delayed.ToArray())
				if (d.due <= now) { delayed.Remove(d); Destroy(d.obj, 0f); }
		}

		/// <summary>Runs a coroutine up to its next yield and records what it waits for.</summary>
		internal static void Advance(Coroutine co)
		{
			co.frame = Time.frameCount;
			while (true)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception ex) { LogException(ex, co.owner.GetType().Name + " coroutine"); more = false; }
				if (co.done) return;
				if (!more) { Finish(co); return; }
				object y = co.routine.Current;
				co.resumeAt = 0f;
				// Only WaitForSeconds, nested IEnumerators and Coroutines are waited on. Any other
				// yielded value resumes on the timer pass of a later frame, whereas Unity resumes
				// WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the
				// next FixedUpdate.
				if (y is WaitForSeconds w) { co.resumeAt = Time.time + w.seconds; return; }
				if (y is IEnumerator e) y = co.owner.StartCoroutine(e);
				if (y is Coroutine c)
				{
					if (c.done) continue;
					co.waitingOn = c;
					c.waiters.Add(co);
				}
				return;
			}
		}

		/// <summary>Ends a coroutine (finished or stopped) and resumes the coroutines waiting for it.</summary>
		internal static void Finish(Coroutine co)
		{
			if (co.done) return;
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine w in co.waiters)
				if (!w.done && w.waitingOn == co)
				{
					w.waitingOn = null;
					if (Alive(w.owner)) Advance(w);
				}
		}

		// ---- destruction ----

		internal static void Destroy(Object obj, float t)
		{
			if (!obj) return;
			if (t > 0f) delayed.Add((obj, Time.time + t));
			else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
		}

		static void ProcessDestroys()
		{
			while (destroyQueue.Count > 0)
			{
				Object o = destroyQueue[0];
				destroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.destroyed || obj.dying) return;
			if (obj is GameObject go)
			{
				var all = new List<GameObject>();
				Gather(go, all);
				foreach (GameObject g in all) g.dying = true;
				var comps = new List<Component>();
				foreach (GameObject g in all) comps.AddRange(g.components);
				foreach (Component c in comps) c.dying = true;
				foreach (Component c in comps) Disable(c);
				foreach (Component c in comps) if (c.awoken) Send(c, DestroyMsg);
				foreach (Component c in comps) Kill(c);
				go.transform.parentRaw?.children.Remove(go.transform);
				foreach (GameObject g in all) { g.destroyed = true; scene.Remove(g); }
			}
			else if (obj is Transform)
				Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
			else if (obj is Component c)
			{
				c.dying = true;
				Disable(c);
				if (c.awoken) Send(c, DestroyMsg);
				Kill(c);
				c.go.components.Remove(c);
			}
			else obj.destroyed = true;
		}
		static void Gather(GameObject go, List<GameObject> all)
		{
			all.Add(go);
			foreach (Transform child in go.transform.children) Gather(child.go, all);
		}
		static void Disable(Component c)
		{
			if (!c.enabledState) return;
			c.enabledState = false;
			Send(c, DisableMsg);
		}
		static void Kill(Component c)
		{
			c.destroyed = true;
			if (c is MonoBehaviour mb) { mb.StopAllCoroutines(); mb.CancelInvoke(); }
		}

		// ---- Instantiate: deep copy with Unity's serialization rules ----

		internal static Object Instantiate(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				Object asset = original.CloneAsset();
				asset.name = original.name + "(Clone)";
				return asset;
			}
			var map = new Dictionary<Object, Object>();
			buildDepth++;
			try
			{
				GameObject copy = CopyTree(src, null, map);
				foreach (var kv in map)
					if (kv.Key is Component c && !(c is Transform)) CopyFields(c, kv.Value, map, 0);
				copy.name = src.name + "(Clone)";
				copy.transform.position = place ? position : src.transform.position;
				copy.transform.rotation = place ? rotation : src.transform.rotation;
			}
			finally { buildDepth--; }
			if (buildDepth == 0) Flush();
			return map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeRaw = src.activeRaw };
			Transform s = src.transform, t = go.transform;
			t.SetParentRaw(parent);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			map[src] = go;
			map[s] = t;
			foreach (Component c in src.components.ToArray())
			{
				if (c is Transform) continue;
				Component n = go.Add(c.GetType(), false);
				if (c is Behaviour b) ((Behaviour)n).enabledRaw = b.enabledRaw;
				map[c] = n;
			}
			foreach (Transform child in s.children.ToArray()) CopyTree(child.go, t, map);
			return go;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		/// <summary>Copied fields: public or [SerializeField], not [NonSerialized]/readonly, of serializable types; engine classes: all.</summary>
		static FieldInfo[] Fields(Type type)
		{
			if (fieldCache.TryGetValue(type, out FieldInfo[] found)) return found;
			var list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine";
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && !f.IsNotSerialized &&
						(engine || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))))
						list.Add(f);
			}
			return fieldCache[type] = list.ToArray();
		}

		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0
				&& !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System");
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			foreach (FieldInfo f in Fields(src.GetType())) f.SetValue(dst, Clone(f.GetValue(src), map, depth));
		}

		static object Clone(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null || v is string || v is Delegate) return v;
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			Type t = v.GetType();
			if (t.IsValueType) return v;
			if (depth > 8) return null;
			if (v is Array a)
			{
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(Clone(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (v is IList list)
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (object e in list) nl.Add(Clone(e, map, depth + 1));
				return nl;
			}
			if (v is IDictionary dict)
			{
				var nd = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) nd[Clone(e.Key, map, depth + 1)] = Clone(e.Value, map, depth + 1);
				return nd;
			}
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		internal static IEnumerable<Object> FindAll(Type type)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (!go.activeInHierarchy || go.dying || go.destroyed) continue;
				if (type.IsInstanceOfType(go)) yield return go;
				foreach (Component c in go.components.ToArray()) if (type.IsInstanceOfType(c) && !c.destroyed) yield return c;
			}
		}
	}
}
