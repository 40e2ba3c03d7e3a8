// Stand-in for UnityEngine.Object (engine host, not rebuilt): name, Unity's null semantics, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of every engine object; a destroyed object compares equal to null.</summary>
	public class Object
	{
		static int lastId;
		internal int id = ++lastId;
		internal bool destroyed, dying;
		string objectName = "";

		/// <summary>
		/// The name can still be read and set after the object is destroyed in this stub, whereas
		/// Unity throws MissingReferenceException for a destroyed object's name.
		/// </summary>
		public string name { get => GetName(); set => SetName(value); }
		internal virtual string GetName() => objectName;
		internal virtual void SetName(string value) => objectName = value;
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";

		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static implicit operator bool(Object exists) => Alive(exists);
		public static bool operator ==(Object x, Object y)
		{
			if ((object)x == null) return !Alive(y);
			if ((object)y == null) return !Alive(x);
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) => !(x == y);

		/// <summary>Copy of a plain asset (Material, AudioClip, ...); GameObjects and components are copied by Engine.</summary>
		internal virtual Object CloneAsset()
		{
			var c = (Object)MemberwiseClone();
			c.id = ++lastId;
			return c;
		}

		public static Object Instantiate(Object original) => Engine.Instantiate(original, false, default, default);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, true, position, rotation);
		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keep = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindAll(type)) return o;
			return null;
		}
		public static Object[] FindObjectsOfType(Type type) => new List<Object>(Engine.FindAll(type)).ToArray();
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T[] FindObjectsOfType<T>() where T : Object => new List<Object>(Engine.FindAll(typeof(T))).ConvertAll(o => (T)o).ToArray();
	}
}
