// Stand-in for the Unity engine: Animator holding its playing state; a state ends after a placeholder 1 s of normalized time.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		public RuntimeAnimatorController() { }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public float normalizedTime { get; internal set; }
		public float length { get { return Animator.StateLength; } }
		public bool loop { get { return false; } }
		public bool IsName(string name) { return this.name != null && (name == this.name || name == "Base Layer." + this.name); }
	}

	public class Animator : Behaviour
	{
		internal const float StateLength = 1f;
		Dictionary<string, object> store;
		Animator storeOwner;
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool applyRootMotion;
		float speedValue = 1f, normalized, since;
		string state;
		bool running = true;

		// Normalized time advances at speed / length while enabled; reaching 1 leaves the state.
		void Advance()
		{
			float now = Time.time;
			if (running && state != null)
			{
				normalized += (now - since) * speedValue / StateLength;
				if (normalized >= 1f || normalized < 0f)
					state = null;
			}
			since = now;
		}

		public float speed
		{
			get { return speedValue; }
			set { Advance(); speedValue = value; }
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Advance();
			state = stateName;
			normalized = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
		}

		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateName, layer, normalizedTime);
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Advance();
			return new AnimatorStateInfo { name = state, normalizedTime = state != null ? normalized : 0f };
		}

		// A copy made by Instantiate gets its own parameter table on first use.
		Dictionary<string, object> parameters
		{
			get
			{
				if (storeOwner != this)
				{
					store = store != null ? new Dictionary<string, object>(store) : new Dictionary<string, object>();
					storeOwner = this;
				}
				return store;
			}
		}

		T Get<T>(string name)
		{
			object v;
			return parameters.TryGetValue(name, out v) && v is T ? (T)v : default(T);
		}

		public void SetBool(string name, bool value) { parameters[name] = value; }
		public bool GetBool(string name) { return Get<bool>(name); }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { return Get<float>(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public int GetInteger(string name) { return Get<int>(name); }
		public void SetTrigger(string name) { parameters[name] = true; }
		public void ResetTrigger(string name) { parameters[name] = false; }

		void OnEnable() { Advance(); running = true; }

		void OnDisable() { Advance(); running = false; }
	}
}

// The game imports this namespace; Unity's enum here keeps it present in the assembly.
namespace UnityEngine.Animations
{
	public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
