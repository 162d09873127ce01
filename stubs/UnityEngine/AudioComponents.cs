// Stand-in for the Unity engine: silent audio; sources play for their clip's length, worked out from Time.time.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }

	// A placeholder clip is silent: one second at 44.1 kHz unless created with a length.
	public class AudioClip : Object
	{
		float[] data;
		public int samples { get; private set; }
		public int frequency { get; private set; }
		public int channels { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }
		public bool isReadyToPlay { get { return true; } }

		public AudioClip() : this(1f) { }

		internal AudioClip(float seconds) : this((int)Math.Round(seconds * 44100), 1, 44100) { }

		AudioClip(int samples, int channels, int frequency)
		{
			this.samples = samples;
			this.channels = channels;
			this.frequency = frequency;
		}

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip(lengthSamples, channels, frequency) { name = name };
		}

		public bool GetData(float[] data, int offsetSamples)
		{
			for (int i = 0; i < data.Length; i++)
			{
				int j = offsetSamples * channels + i;
				data[i] = this.data != null && j < this.data.Length ? this.data[j] : 0f;
			}
			return true;
		}

		public bool SetData(float[] data, int offsetSamples)
		{
			if (this.data == null)
				this.data = new float[samples * channels];
			Array.Copy(data, 0, this.data, offsetSamples * channels, Math.Min(data.Length, this.data.Length - offsetSamples * channels));
			return true;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float minDistance = 1f;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public int priority = 128;
		public float panStereo;
		float pitchValue = 1f;
		bool playing, paused, touched;
		float position, since, oneShotEnd = -1f;

		// The clip position advances at |pitch| from the moment `since` (later than now while a delay runs).
		void Advance()
		{
			float now = Time.time;
			if (playing && !paused && now > since)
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
				return (playing && !paused) || Time.time < oneShotEnd;
			}
		}

		public float time
		{
			get
			{
				Advance();
				float len = clip != null ? clip.length : 0f;
				return len <= 0f ? 0f : loop ? position % len : Math.Min(position, len);
			}
			set { Advance(); position = value; }
		}

		public void Play()
		{
			PlayDelayed(0f);
		}

		public void Play(ulong delay)
		{
			PlayDelayed(delay / 44100f);
		}

		public void PlayDelayed(float delay)
		{
			touched = true;
			if (clip == null)
				return;
			playing = true;
			paused = false;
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
			playing = paused = false;
			position = 0f;
			oneShotEnd = -1f;
		}

		public void Pause()
		{
			Advance();
			touched = paused = true;
		}

		public void UnPause()
		{
			Advance();
			paused = false;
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
			playing = paused = false;
		}
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class AudioLowPassFilter : Behaviour
	{
		public float cutoffFrequency = 5000f;
		public float lowpassResonanceQ = 1f;
	}

	public class AudioDistortionFilter : Behaviour
	{
		public float distortionLevel = 0.5f;
	}
}
