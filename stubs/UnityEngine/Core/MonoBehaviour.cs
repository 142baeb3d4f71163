// Stand-in for UnityEngine.MonoBehaviour, coroutines, yield instructions and Invoke (run by the frame loop in simulated time).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Fixed, Other, Poll }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string methodName;
		internal bool done, stopped;
		internal Wait wait;
		internal float until;
		internal int yieldFrame;
		internal Func<bool> poll;
		internal readonly List<Coroutine> waiters = new List<Coroutine>();

		internal void Step()
		{
			while (!done && !stopped)
			{
				bool more;
				try { more = routine.MoveNext(); }
				catch (Exception e) { EngineHost.Report(e); more = false; }
				if (stopped) return;
				if (!more) { Finish(); return; }
				yieldFrame = Time.frameCount;
				object y = routine.Current;
				if (y == null) { wait = Wait.NextFrame; return; }
				if (y is WaitForSeconds s) { wait = Wait.Seconds; until = Time.time + s.seconds; return; }
				if (y is WaitForEndOfFrame) { wait = Wait.EndOfFrame; return; }
				if (y is WaitForFixedUpdate) { wait = Wait.Fixed; return; }
				if (y is Coroutine c) { if (c.done) continue; WaitOn(c); return; }
				if (y is AsyncOperation op) { wait = Wait.Poll; poll = () => op.isDone; return; }
				if (y is WWW www) { wait = Wait.Poll; poll = () => www.isDone; return; }
				if (y is CustomYieldInstruction cy) { wait = Wait.Poll; poll = () => !cy.keepWaiting; return; }
				if (y is IEnumerator e2)
				{
					Coroutine child = owner.StartCoroutineInternal(e2, null);
					if (child == null || child.done) continue;
					WaitOn(child);
					return;
				}
				wait = Wait.NextFrame;
				return;
			}
		}
		void WaitOn(Coroutine c) { wait = Wait.Other; c.waiters.Add(this); }
		void Finish()
		{
			done = true;
			owner.coroutines.Remove(this);
			foreach (var w in waiters.ToArray()) if (!w.stopped && !w.done) w.Step();
			waiters.Clear();
		}
		internal void Stop() { stopped = true; owner.coroutines.Remove(this); }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awakened, onEnabled, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();

		public bool useGUILayout { get; set; } = true;

		internal Coroutine StartCoroutineInternal(IEnumerator routine, string methodName)
		{
			// A null routine quietly gives null here, whereas Unity's StartCoroutine throws a
			// NullReferenceException for it.
			if (routine == null) return null;
			if (gameObject == null || !gameObject.InScene || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = this, routine = routine, methodName = methodName };
			coroutines.Add(c);
			World.coroutines.Add(c);
			c.Step();
			return c;
		}
		public Coroutine StartCoroutine(IEnumerator routine) { return StartCoroutineInternal(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
			return StartCoroutineInternal(routine, methodName);
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public void StopCoroutine(IEnumerator routine) { foreach (var c in coroutines.ToArray()) if (c.routine == routine) c.Stop(); }
		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.owner == this) routine.Stop(); }
		public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) c.Stop(); }

		public void Invoke(string methodName, float time) { World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = Time.time + time, rate = -1f }); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { World.invokes.Add(new World.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate }); }
		public void CancelInvoke() { World.invokes.RemoveAll(i => i.owner == (object)this); }
		public void CancelInvoke(string methodName) { World.invokes.RemoveAll(i => i.owner == (object)this && i.method == methodName); }
		public bool IsInvoking() { return World.invokes.Exists(i => i.owner == (object)this); }
		public bool IsInvoking(string methodName) { return World.invokes.Exists(i => i.owner == (object)this && i.method == methodName); }

		public static void print(object message) { Debug.Log(message); }

		internal void ResetEngineState() { awakened = onEnabled = started = false; coroutines = new List<Coroutine>(); }
	}
}
