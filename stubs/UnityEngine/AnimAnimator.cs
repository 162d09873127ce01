// Stand-in for the Unity engine: Animator holding its playing state; a state ends after a placeholder 1 s of normalized time.

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string name) { return this.name != null && (name == this.name || name == "Base Layer." + this.name); }
	}

	public class Animator : Behaviour
	{
		internal const float StateLength = 1f;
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
			return new AnimatorStateInfo { name = state };
		}

		void OnEnable() { Advance(); running = true; }

		void OnDisable() { Advance(); running = false; }
	}
}

// The game imports this namespace; Unity's enum here keeps it present in the assembly.
namespace UnityEngine.Animations
{
	public enum Axis { None = 0, X = 1, Y = 2, Z = 4 }
}
