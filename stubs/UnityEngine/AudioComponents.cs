// Stand-in for the Unity engine: silent audio; sources play for their clip's length, worked out from Time.time.
using System;

namespace UnityEngine
{
	// A placeholder clip is silent: one second at 44.1 kHz unless created with a length.
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public AudioClip() : this(1f) { }

		internal AudioClip(float seconds) : this((int)Math.Round(seconds * 44100), 1, 44100) { }

		AudioClip(int samples, int channels, int frequency)
		{
			this.samples = samples;
			this.channels = channels;
			this.frequency = frequency;
		}

		public bool GetData(float[] data, int offsetSamples)
		{
			Array.Clear(data, 0, data.Length);
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool playOnAwake = true;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		float pitchValue = 1f;
		bool playing, touched;
		float position, since, oneShotEnd = -1f;

		// The clip position advances at |pitch| from the moment `since` (later than now while a delay runs).
		void Advance()
		{
			float now = Time.time;
			if (playing && now > since)
				position += (now - since) * Math.Abs(pitchValue);
			if (now > since)
				since = now;
		}

		public float pitch
		{
			get { return pitchValue; }
			set { Advance(); pitchValue = value; }
		}

		public bool isPlaying
		{
			get
			{
				Advance();
				if (playing && !loop && (clip == null || position >= clip.length))
				{
					playing = false;
					position = 0f;
				}
				return playing || Time.time < oneShotEnd;
			}
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void PlayDelayed(float delay)
		{
			touched = true;
			if (clip == null)
				return;
			playing = true;
			position = 0f;
			since = Time.time + delay;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null && pitchValue != 0f)
				oneShotEnd = Math.Max(oneShotEnd, Time.time + clip.length / Math.Abs(pitchValue));
		}

		public void Stop()
		{
			touched = true;
			playing = false;
			position = 0f;
			oneShotEnd = -1f;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
		{
			var go = new GameObject("One shot audio");
			go.transform.position = position;
			AudioSource source = go.AddComponent<AudioSource>();
			source.clip = clip;
			source.volume = volume;
			source.Play();
			Destroy(go, clip.length * (Time.timeScale < 0.01f ? 0.01f : Time.timeScale));
		}

		// Play On Awake: when the source is enabled with a clip, or at Start for a clip assigned just after AddComponent.
		void OnEnable()
		{
			if (playOnAwake && clip != null)
				Play();
		}

		void Start()
		{
			if (playOnAwake && clip != null && !touched)
				Play();
		}

		void OnDisable()
		{
			Advance();
			playing = false;
		}
	}

	public class AudioListener : Behaviour { }

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
	}

	public class AudioDistortionFilter : Behaviour
	{
		public float distortionLevel = 0.5f;
	}
}
