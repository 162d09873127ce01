// Stand-in for the Unity engine: legacy Animation holding clip states; a clip plays for a placeholder 1 s scaled by speed.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;

		public AnimationClip() { }
	}

	public class AnimationState
	{
		internal Animation owner;
		float speedValue = 1f, start, since;
		bool on;
		public string name;
		public AnimationClip clip;
		public WrapMode wrapMode;
		public float weight = 1f;
		public int layer;

		public float length { get { return clip.length; } }

		internal AnimationState CopyFor(Animation animation)
		{
			var s = (AnimationState)MemberwiseClone();
			s.owner = animation;
			return s;
		}

		bool Loops
		{
			get
			{
				WrapMode m = wrapMode != WrapMode.Default ? wrapMode : owner.wrapMode != WrapMode.Default ? owner.wrapMode : clip.wrapMode;
				return m == WrapMode.Loop || m == WrapMode.PingPong || m == WrapMode.ClampForever;
			}
		}

		// Time runs at speed from `since`; a clip that does not loop stops (and rewinds) at its end.
		void Advance()
		{
			float now = Time.time;
			if (on)
			{
				start += (now - since) * speedValue;
				if (!Loops && (start >= length || start < 0f))
				{
					on = false;
					start = 0f;
				}
			}
			since = now;
		}

		public bool enabled
		{
			get { Advance(); return on; }
			set { Advance(); on = value; }
		}

		public float speed
		{
			get { return speedValue; }
			set { Advance(); speedValue = value; }
		}

		public float time
		{
			get { Advance(); return start; }
			set { Advance(); start = value; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		Dictionary<string, AnimationState> store;
		Animation storeOwner;
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		bool touched;

		// Per-component state table; a copy made by Instantiate gets its own on first use.
		Dictionary<string, AnimationState> states
		{
			get
			{
				if (storeOwner != this)
				{
					var copy = new Dictionary<string, AnimationState>();
					if (store != null)
						foreach (var kv in store)
							copy[kv.Key] = kv.Value.CopyFor(this);
					store = copy;
					storeOwner = this;
				}
				return store;
			}
		}

		// Unknown clip names get a placeholder clip, since no art is loaded.
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState { owner = this, name = name, clip = new AnimationClip { name = name } };
				return s;
			}
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			this[newName].clip = clip;
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string animation, PlayMode mode = PlayMode.StopSameLayer)
		{
			touched = true;
			AnimationState target = this[animation];
			foreach (AnimationState s in states.Values)
				if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer))
					s.enabled = false;
			target.time = 0f;
			target.enabled = true;
			target.weight = 1f;
			return true;
		}

		public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer)
		{
			AnimationState target = this[animation];
			if (target.enabled)
			{
				touched = true;
				foreach (AnimationState s in states.Values)
					if (s != target && (mode == PlayMode.StopAll || s.layer == target.layer))
						s.enabled = false;
			}
			else
				Play(animation, mode);
		}

		public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f)
		{
			touched = true;
			AnimationState s = this[animation];
			if (!s.enabled)
			{
				s.time = 0f;
				s.enabled = true;
			}
			s.weight = targetWeight;
		}

		public void Stop(string name)
		{
			touched = true;
			AnimationState s = this[name];
			s.enabled = false;
			s.time = 0f;
		}

		public IEnumerator GetEnumerator() { return new List<AnimationState>(states.Values).GetEnumerator(); }

		// Play Automatically: the default clip starts with the component (at Start if it was assigned just after AddComponent).
		void Start()
		{
			if (playAutomatically && clip != null && !touched)
				Play();
		}
	}
}
