/*
 * Keeps one connection-status object alive across scene loads. It connects as a network client and
 * refreshes a connected icon on connect and every 14 seconds. It shows its canvas only in scenes
 * named in AllowedScenes.
 */
using UnityEngine;

public class Seganet : MonoBehaviour
{
	private const float UpdateRefreshRate = 14;
	private static Seganet _instance;
	/// <summary>
	/// Lookup order is the cached one, then any in the scene, then the "Seganet" prefab from
	/// Resources, then a new empty object, so callers always get an instance.
	/// </summary>
	public static Seganet Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = FindObjectOfType(typeof(Seganet)) as Seganet;
			}
			
			if (_instance == null)
			{
				Seganet seganetResource = Resources.Load("Seganet", typeof(Seganet)) as Seganet;
				if (seganetResource != null)
				{
					_instance = Instantiate(seganetResource) as Seganet;
				}
			}
			
			if (_instance == null)
			{
				_instance = new GameObject().AddComponent<Seganet>();
			}
			return _instance;
		}
	}
	
	public GameObject CanvasRoot;
	public GameObject ConnectedIcon;
	
	
	[Scene]
	public string[] AllowedScenes;
	
	/// <summary>
	/// Only the client peer type counts as connected; a connection still in progress does not.
	/// </summary>
	public bool isConnectedToSeganet { get { return Network.peerType == NetworkPeerType.Client; } }
	
	private float _updateTimer = 0;
	
	private void Awake()
	{
		// A scene's own copy gives way to the one already kept.
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}
		_instance = this;
		DontDestroyOnLoad(this);
	}
	
	private void OnLevelWasLoaded(int level)
	{
		SetCanvasVisible(IsVisibleForScene(Application.loadedLevelName));
	}
	
	private bool IsVisibleForScene(string sceneName)
	{
		for (int index = 0; index < AllowedScenes.Length; index++)
		{
			if (AllowedScenes[index] == sceneName) return true;
		}
		return false;
	}
	
	public void TryToConnect()
	{
		if (isConnectedToSeganet) return;
		
		// The connect call is asynchronous, so this icon update usually shows disconnected;
		// OnConnectedToServer refreshes it once the link completes.
		Network.Connect("localhost", 25000, "SERVER_PASSWORD");
		UpdateConnectedIcon();
	}
	private void OnConnectedToServer()
	{
		UpdateConnectedIcon();
	}
	
	void Update()
	{
		if (_updateTimer <= 0)
		{
			UpdateConnectedIcon();
			_updateTimer = UpdateRefreshRate;
		}
		else
		{
			_updateTimer -= Time.deltaTime;
		}
	}
	
	private void SetCanvasVisible(bool visible)
	{
		CanvasRoot.SetActive(visible);
	}
	
	private void UpdateConnectedIcon()
	{
		ConnectedIcon.SetActive(isConnectedToSeganet);
	}
}
