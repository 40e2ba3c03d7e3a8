// Stand-in for UnityEngine.MonoBehaviour and its coroutine types (engine host, not rebuilt): coroutines, Invoke, timers.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>Base of the game's scripts: the engine calls their messages (Awake, Start, Update, ...) by reflection.</summary>
	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) => StartCoroutine(routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.Pick(GetType(), methodName, value != null, value);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine(Engine.Call(this, m, Engine.Args(m, value != null, value), false) as IEnumerator, methodName);
		}
		Coroutine StartCoroutine(IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!Engine.Alive(this))
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = this, routine = routine, methodName = methodName };
			Engine.coroutines.Add(co);
			Engine.Advance(co);
			return co;
		}
		public void StopCoroutine(string methodName) => Stop(co => co.methodName == methodName);
		public void StopAllCoroutines() => Stop(co => true);
		void Stop(System.Predicate<Coroutine> which)
		{
			foreach (Coroutine co in Engine.coroutines.ToArray())
				if (ReferenceEquals(co.owner, this) && which(co)) Engine.Finish(co);
		}

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) =>
			Engine.invokes.Add(new Invocation { owner = this, methodName = methodName, due = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.methodName == methodName);
	}

	/// <summary>Base of what a coroutine may yield.</summary>
	public class YieldInstruction { }

	/// <summary>Suspends a coroutine for the given seconds of scaled time (reusable: the wait starts when yielded).</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>A running coroutine; yield it to wait until it ends.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done;
		internal float resumeAt;
		internal int frame;
		internal Coroutine waitingOn;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();
		internal Coroutine() { }
	}

	/// <summary>A pending Invoke/InvokeRepeating.</summary>
	internal sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string methodName;
		internal float due, rate;
	}
}
