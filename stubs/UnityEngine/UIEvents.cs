// Stand-in for the Unity engine: UnityEvent and UnityAction, listener lists invoked in order (no persistent calls).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	[Serializable]
	public abstract class UnityEventBase
	{
		protected readonly List<Delegate> m_Calls = new List<Delegate>();

		protected void Add(Delegate call)
		{
			if (call != null)
			{
				m_Calls.Add(call);
			}
		}

		// A copy, so listeners added or removed while invoking take effect on the next Invoke.
		protected Delegate[] Calls()
		{
			return m_Calls.ToArray();
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in Calls())
			{
				call();
			}
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { Add(call); }

		public void Invoke(T0 arg0)
		{
			foreach (UnityAction<T0> call in Calls())
			{
				call(arg0);
			}
		}
	}
}
