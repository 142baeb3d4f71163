// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent (listeners added in code are invoked in order).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract class UnityEventBase
	{
		public abstract void RemoveAllListeners();
		public abstract int GetListenerCount();
	}

	public abstract class UnityEventBase<TAction> : UnityEventBase where TAction : System.Delegate
	{
		protected readonly List<TAction> listeners = new List<TAction>();
		public void AddListener(TAction call) { listeners.Add(call); }
		public void RemoveListener(TAction call) { listeners.Remove(call); }
		public override void RemoveAllListeners() { listeners.Clear(); }
		public override int GetListenerCount() { return listeners.Count; }
		protected TAction[] Snapshot() { return listeners.ToArray(); }
	}

	[System.Serializable]
	public class UnityEvent : UnityEventBase<UnityAction>
	{
		public void Invoke() { foreach (var l in Snapshot()) l(); }
	}

	[System.Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase<UnityAction<T0>>
	{
		public void Invoke(T0 arg0) { foreach (var l in Snapshot()) l(arg0); }
	}

	[System.Serializable]
	public abstract class UnityEvent<T0, T1> : UnityEventBase<UnityAction<T0, T1>>
	{
		public void Invoke(T0 arg0, T1 arg1) { foreach (var l in Snapshot()) l(arg0, arg1); }
	}
}
