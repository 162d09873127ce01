using UnityEngine;

/// <summary>
/// Keeps the window at a whole multiple of a 16:9 base size. The chosen multiple is saved, and
/// the window is set to it when the controller starts.
/// </summary>
public class AspectRatioController : MonoBehaviour
{
	public const int DefaultResScale = 4;
	private const int BaseWidth = 320;
	private const int BaseHeight = 180;
	private const int MinResScale = 2;
	private const int MaxResScale = 6;
	private const string ResScaleKey = "resscale";

	private static AspectRatioController _instance;

	/// <summary>
	/// The scene's controller, or one created on first use and kept across scene loads.
	/// </summary>
	public static AspectRatioController Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<AspectRatioController>();
			if (_instance == null)
			{
				_instance = new GameObject("AspectRatioController").AddComponent<AspectRatioController>();
				DontDestroyOnLoad(_instance.gameObject);
			}
			return _instance;
		}
	}

	public int CurrentResScale { get; private set; }

	public int CurrentWidth
	{
		get { return BaseWidth * CurrentResScale; }
	}

	public int CurrentHeight
	{
		get { return BaseHeight * CurrentResScale; }
	}

	private void Awake()
	{
		SetResScale(PlayerPrefs.GetInt(ResScaleKey, DefaultResScale));
	}

	/// <summary>
	/// One step up, e.g. 1280x720 to 1600x900; nothing past the largest size.
	/// </summary>
	public void IncreaseResScale()
	{
		SetResScale(CurrentResScale + 1);
	}

	public void DecreaseResScale()
	{
		SetResScale(CurrentResScale - 1);
	}

	private void SetResScale(int scale)
	{
		CurrentResScale = Mathf.Clamp(scale, MinResScale, MaxResScale);
		PlayerPrefs.SetInt(ResScaleKey, CurrentResScale);
		Screen.SetResolution(CurrentWidth, CurrentHeight, false);
	}
}
