// Stand-in for UnityEngine.Events: UnityAction delegates and UnityEvent (listeners added in code are invoked in order).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[System.Serializable]
	public abstract class UnityEventBase
	{
		// Instantiate gives a clone its own event, holding the listeners the original has.
		internal abstract UnityEventBase Copy();
	}

	[System.Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> m_Listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Listeners.Add(call); }
		public void RemoveAllListeners() { m_Listeners.Clear(); }
		/// <summary>
		/// Runs only listeners added in code; Unity's also runs those set in the Inspector.
		/// </summary>
		public void Invoke() { foreach (UnityAction l in m_Listeners.ToArray()) l(); }
		internal override UnityEventBase Copy() { var e = (UnityEvent)MemberwiseClone(); e.m_Listeners = new List<UnityAction>(m_Listeners); return e; }
	}

	[System.Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }
		public void RemoveAllListeners() { m_Listeners.Clear(); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in m_Listeners.ToArray()) l(arg0); }
		internal override UnityEventBase Copy() { var e = (UnityEvent<T0>)MemberwiseClone(); e.m_Listeners = new List<UnityAction<T0>>(m_Listeners); return e; }
	}
}
