// Stand-in for the Unity engine: particle systems that hold their settings and playing state (nothing is simulated or drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		public float startSpeed = 5f;
		public float startSize = 1f;
		public Color startColor = Color.white;
		public float emissionRate = 10f;
		public bool enableEmission = true;
		public float playbackSpeed = 1f;
		public int maxParticles = 1000;
		List<float> store;
		ParticleSystem storeOwner;
		bool touched, playing;
		float started;

		// Emission times of Emit(); a copy made by Instantiate gets its own list on first use.
		List<float> emitted
		{
			get
			{
				if (storeOwner != this)
				{
					store = store != null ? new List<float>(store) : new List<float>();
					storeOwner = this;
				}
				return store;
			}
		}

		// Untouched systems follow Play On Awake, started with their object.
		public bool isPlaying
		{
			get
			{
				if (!touched)
					return playOnAwake && gameObject.activeInHierarchy;
				if (playing && !loop && Time.time - started >= duration + startLifetime)
					playing = false;
				return playing;
			}
		}

		public int particleCount
		{
			get
			{
				emitted.RemoveAll(t => Time.time - t >= startLifetime);
				float running = isPlaying && enableEmission ? Mathf.Min(touched ? Time.time - started : Time.time, startLifetime) * emissionRate : 0f;
				return Mathf.Min(maxParticles, emitted.Count + (int)running);
			}
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				if (!p.isPlaying)
					p.started = Time.time;
				p.touched = p.playing = true;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
			{
				p.touched = true;
				p.playing = false;
			}
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				emitted.Add(Time.time);
		}

		public void Clear()
		{
			emitted.Clear();
		}
	}
}
