// Stand-in for the Unity engine: particle systems that hold their settings and playing state (nothing is simulated or drawn).
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool loop = true;
		public bool playOnAwake = true;
		public float duration = 5f;
		public float startLifetime = 5f;
		public bool enableEmission = true;
		bool touched, playing;
		float started;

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

		public void Emit(int count) { }
	}
}
