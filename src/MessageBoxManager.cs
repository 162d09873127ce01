using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps a stack of message boxes on its own overlay canvas. Only the top box is shown; popping it
/// shows the one below again. Lives in the current scene, so a scene load clears every box.
/// </summary>
public class MessageBoxManager : MonoBehaviour
{
	private static MessageBoxManager _instance;

	public static MessageBoxManager Instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType<MessageBoxManager>();
			if (_instance == null)
				_instance = new GameObject("MessageBoxManager", typeof(RectTransform)).AddComponent<MessageBoxManager>();
			return _instance;
		}
	}

	private readonly List<MessageBox> _boxes = new List<MessageBox>();

	private void Awake()
	{
		// An overlay canvas made after the scene's own, so it draws over them; the raycaster lets
		// its buttons take clicks.
		gameObject.AddComponent<Canvas>();
		gameObject.AddComponent<GraphicRaycaster>();
	}

	public bool IsShowingMessage()
	{
		return _boxes.Count > 0;
	}

	public MessageBox ShowMessageBox(MessageBoxConfig config)
	{
		return ShowMessageBox<MessageBox>(config);
	}

	/// <summary>
	/// Clones config.SpecificPrefab, or builds a plain box of type T when none is set.
	/// </summary>
	public T ShowMessageBox<T>(MessageBoxConfig config) where T : MessageBox
	{
		if (_boxes.Count > 0)
			_boxes[_boxes.Count - 1].gameObject.SetActive(false);

		T box;
		if (config.SpecificPrefab != null)
		{
			box = Instantiate(config.SpecificPrefab) as T;
		}
		else
		{
			GameObject obj = new GameObject("MessageBox", typeof(RectTransform));
			obj.GetComponent<RectTransform>().sizeDelta = new Vector2(400f, 220f);
			obj.AddComponent<Image>();
			box = obj.AddComponent<T>();
		}

		box.transform.SetParent(transform, false);
		box.gameObject.SetActive(true);
		box.Setup(config);
		_boxes.Add(box);
		Debug.Log("message box: " + config.Title + " / " + config.Message);
		return box;
	}

	/// <summary>
	/// Closes the top box; with none open it does nothing.
	/// </summary>
	public void PopMessageBox()
	{
		if (_boxes.Count > 0)
			CloseMessageBox(_boxes[_boxes.Count - 1]);
	}

	private void CloseMessageBox(MessageBox box)
	{
		if (!_boxes.Remove(box))
			return;

		// Hidden at once so its buttons can no longer be found; the object goes at frame end.
		box.gameObject.SetActive(false);
		Destroy(box.gameObject);

		if (_boxes.Count > 0)
			_boxes[_boxes.Count - 1].gameObject.SetActive(true);
	}

	/// <summary>
	/// "Y E S" and "N O" call back with true and false; the callback closes the box.
	/// </summary>
	public MessageBox ShowYesNoMessage(string title, string message, Action<bool> onResponse)
	{
		MessageBoxConfig config = new MessageBoxConfig(title, message);
		config.AddButton("Y E S", () => onResponse.SafeCall(true));
		config.AddButton("N O", () => onResponse.SafeCall(false));
		return ShowMessageBox(config);
	}

	/// <summary>
	/// "O K" closes this box, then calls onOk.
	/// </summary>
	public MessageBox ShowErrorMessage(string message, Action onOk = null)
	{
		MessageBoxConfig config = new MessageBoxConfig(string.Empty, message);
		MessageBox box = null;
		config.AddButton("O K", () =>
		{
			CloseMessageBox(box);
			onOk.SafeCall();
		});
		box = ShowMessageBox(config);
		return box;
	}

	/// <summary>
	/// A box without buttons; whoever started the work pops it.
	/// </summary>
	public MessageBox ShowBusyMessage(string title, string message)
	{
		return ShowMessageBox(new MessageBoxConfig(title, message));
	}
}
