using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using UnityEngine;
using Debug = UnityEngine.Debug;

/// <summary>
/// Runs one take in the character scene: adds the scenario's scene, ends the take when the end
/// trigger is touched or the film runs out, saves the movie, and opens the screening room.
/// </summary>
public class MovieMakerGameController : MonoBehaviour
{
	private const string ScreeningSceneName = "MovieMakerScreening";

	/// <summary>
	/// The last take as an uncompressed AVI, the file that gets shared. Null until a take is saved.
	/// </summary>
	public static string MovieFilePath { get; private set; }

	/// <summary>
	/// The last take converted to Theora for the screening room; null when the conversion failed.
	/// </summary>
	public static string OgvMovieFilePath { get; private set; }

	public float EndFadeTime = 1f;

	private bool _takeEnded;

	public SonicController[] CurrentPlayers
	{
		get { return FindObjectsOfType<SonicController>(); }
	}

	private void Awake()
	{
		// A new take forgets the last one, so the screening room never shows an older movie.
		MovieFilePath = null;
		OgvMovieFilePath = null;

		MovieMakerScenario scenario = MovieMakerMenu.NextScenario;
		if (scenario != null && !scenario.ReverseSceneLoadOrder)
		{
			Application.LoadLevelAdditive(scenario.SceneToLoad);
		}
	}

	private void Start()
	{
		ControllerCamera recorder = FindObjectOfType<ControllerCamera>();
		if (recorder != null)
		{
			// Running out of film ends the take too, but does not count as finishing the scenario.
			recorder.RecordingTimeMaxedOut += () => EndTake(false);
		}
	}

	public void OnEndTriggerTouched(ScenarioEndTrigger trigger)
	{
		EndTake(true);
	}

	/// <summary>
	/// The hidden camera opens the next level at once, whether or not the take is finished.
	/// </summary>
	public void OnCameraFound(CameraUnlock cameraUnlock)
	{
		Debug.Log("camera found: next level unlocked");
		UnlockNextLevel(MovieMakerMenu.NextScenario);
	}

	private void EndTake(bool successful)
	{
		// The end trigger and the end of the film can both come; the first one ends the take.
		if (_takeEnded)
		{
			return;
		}
		_takeEnded = true;
		StartCoroutine(Co_EndTake(successful));
	}

	private IEnumerator Co_EndTake(bool successful)
	{
		MovieMakerScenario scenario = MovieMakerMenu.NextScenario;

		bool faded = false;
		CameraFade.StartAlphaFade(Color.white, false, EndFadeTime, 0f, () => { faded = true; });

		ControllerCamera recorder = FindObjectOfType<ControllerCamera>();
		if (recorder != null)
		{
			recorder.StopRecording();
			if (recorder.Frames.Count > 0)
			{
				string aviPath = SaveMediaUtil.GetMovieMakerFilePath(scenario != null ? scenario.Name : "Movie");
				WriteAvi(aviPath, recorder.Frames, recorder.FrameWidth, recorder.FrameHeight, recorder.FramesPerSecond);
				MovieFilePath = aviPath;
				Debug.Log("movie saved: " + aviPath);

				string ogvPath = Path.ChangeExtension(aviPath, ".ogv");
				if (RunFfmpeg(string.Format("-nostdin -y -loglevel error -i \"{0}\" -c:v libtheora -q:v 7 \"{1}\"", aviPath, ogvPath)))
				{
					OgvMovieFilePath = ogvPath;
				}
			}
		}

		if (scenario != null)
		{
			scenario.OnComplete.SafeCall(new MovieMakerMenu.MovieMakerLevelResult(successful, MovieFilePath));
		}
		if (successful)
		{
			UnlockNextLevel(scenario);
		}

		while (!faded)
		{
			yield return null;
		}
		Application.LoadLevel(ScreeningSceneName);
	}

	/// <summary>
	/// Level N plays Scenarios[N - 1], so the level after index i is i + 2. DLC scenarios are not
	/// numbered and open nothing, nor does the last level.
	/// </summary>
	private static void UnlockNextLevel(MovieMakerScenario scenario)
	{
		if (scenario == null)
		{
			return;
		}

		int index = ScenarioCollection.Instance.GetScenarioIndex(scenario);
		if (index >= 0 && index + 1 < ScenarioCollection.Instance.Scenarios.Length)
		{
			MovieMakerSaveManager.SetLevelUnlocked(index + 2, true);
		}
	}

	/// <summary>
	/// Runs Debian's ffmpeg as a separate process and waits for it, so the frame holds while a take
	/// or a movie tweet converts and the run always goes on at the same frame. -nostdin keeps
	/// ffmpeg off the game's input. True when it exits with 0.
	/// </summary>
	public static bool RunFfmpeg(string arguments)
	{
		try
		{
			using (Process process = Process.Start(new ProcessStartInfo("ffmpeg", arguments) { UseShellExecute = false }))
			{
				process.WaitForExit();
				if (process.ExitCode != 0)
				{
					Debug.LogError("ffmpeg " + arguments + " failed with exit code " + process.ExitCode);
				}
				return process.ExitCode == 0;
			}
		}
		catch (Exception e)
		{
			Debug.LogError("could not start ffmpeg: " + e.Message);
			return false;
		}
	}

	/// <summary>
	/// A minimal uncompressed AVI (RIFF): one video stream of 24-bit bottom-up DIB frames ("00db"
	/// chunks), every frame a key frame in the idx1 index.
	/// </summary>
	private static void WriteAvi(string path, List<byte[]> frames, int width, int height, int framesPerSecond)
	{
		int frameSize = frames[0].Length;
		int count = frames.Count;
		const int strlSize = 4 + (8 + 56) + (8 + 40);
		const int hdrlSize = 4 + (8 + 56) + (8 + strlSize);
		int moviSize = 4 + count * (8 + frameSize);
		int idx1Size = count * 16;

		using (var writer = new BinaryWriter(File.Create(path)))
		{
			WriteFourCC(writer, "RIFF");
			writer.Write(4 + (8 + hdrlSize) + (8 + moviSize) + (8 + idx1Size));
			WriteFourCC(writer, "AVI ");

			WriteFourCC(writer, "LIST");
			writer.Write(hdrlSize);
			WriteFourCC(writer, "hdrl");

			// Main header (AVIMAINHEADER)
			WriteFourCC(writer, "avih");
			writer.Write(56);
			writer.Write(1000000 / framesPerSecond); // microseconds per frame
			writer.Write(frameSize * framesPerSecond); // max bytes per second
			writer.Write(0); // padding granularity
			writer.Write(0x10); // AVIF_HASINDEX
			writer.Write(count);
			writer.Write(0); // initial frames
			writer.Write(1); // streams
			writer.Write(frameSize); // suggested buffer size
			writer.Write(width);
			writer.Write(height);
			writer.Write(new byte[16]); // reserved

			WriteFourCC(writer, "LIST");
			writer.Write(strlSize);
			WriteFourCC(writer, "strl");

			// Stream header (AVISTREAMHEADER): rate / scale is the frame rate.
			WriteFourCC(writer, "strh");
			writer.Write(56);
			WriteFourCC(writer, "vids");
			WriteFourCC(writer, "DIB ");
			writer.Write(0); // flags
			writer.Write((short)0); // priority
			writer.Write((short)0); // language
			writer.Write(0); // initial frames
			writer.Write(1); // scale
			writer.Write(framesPerSecond); // rate
			writer.Write(0); // start
			writer.Write(count); // length
			writer.Write(frameSize); // suggested buffer size
			writer.Write(-1); // quality: default
			writer.Write(0); // sample size
			writer.Write((short)0);
			writer.Write((short)0);
			writer.Write((short)width);
			writer.Write((short)height);

			// Stream format (BITMAPINFOHEADER): a positive height means bottom row first.
			WriteFourCC(writer, "strf");
			writer.Write(40);
			writer.Write(40);
			writer.Write(width);
			writer.Write(height);
			writer.Write((short)1); // planes
			writer.Write((short)24); // bits per pixel
			writer.Write(0); // BI_RGB: uncompressed
			writer.Write(frameSize);
			writer.Write(0); // pixels per metre x
			writer.Write(0); // pixels per metre y
			writer.Write(0); // colours used
			writer.Write(0); // colours important

			WriteFourCC(writer, "LIST");
			writer.Write(moviSize);
			WriteFourCC(writer, "movi");
			foreach (byte[] frame in frames)
			{
				WriteFourCC(writer, "00db");
				writer.Write(frameSize);
				writer.Write(frame);
			}

			// Offsets count from the "movi" tag; frame sizes are even, so chunks need no padding.
			WriteFourCC(writer, "idx1");
			writer.Write(idx1Size);
			for (int i = 0; i < count; i++)
			{
				WriteFourCC(writer, "00db");
				writer.Write(0x10); // AVIIF_KEYFRAME
				writer.Write(4 + i * (8 + frameSize));
				writer.Write(frameSize);
			}
		}
	}

	private static void WriteFourCC(BinaryWriter writer, string fourCC)
	{
		writer.Write(Encoding.ASCII.GetBytes(fourCC));
	}
}
