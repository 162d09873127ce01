using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// A box on the message box canvas. Setup fills the title and message labels and adds one button
/// per config button; labels the box lacks are built in code, so a prefab only needs its own
/// extras.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public Text TitleLabel;
	public Text MessageLabel;
	public Transform ButtonRoot;

	private const float ButtonWidth = 120f;

	protected virtual void Awake()
	{
	}

	public virtual void Setup(MessageBoxConfig config)
	{
		if (TitleLabel == null)
			TitleLabel = CreateText("Title", transform, new Vector3(0f, 70f, 0f), new Vector2(380f, 40f));
		if (MessageLabel == null)
			MessageLabel = CreateText("Message", transform, new Vector3(0f, 10f, 0f), new Vector2(380f, 80f));
		if (ButtonRoot == null)
		{
			ButtonRoot = CreateRect("Buttons", transform).transform;
			ButtonRoot.localPosition = new Vector3(0f, -70f, 0f);
		}

		TitleLabel.text = config.Title;
		MessageLabel.text = config.Message;

		// Buttons sit side by side, centred under the message.
		for (int i = 0; i < config.Buttons.Count; i++)
		{
			Button button = AddButton(config.Buttons[i].Key, config.Buttons[i].Value);
			button.transform.localPosition = new Vector3((i - (config.Buttons.Count - 1) * 0.5f) * ButtonWidth, 0f, 0f);
		}
	}

	private Button AddButton(string label, Action onClick)
	{
		GameObject obj = CreateRect(label, ButtonRoot);
		obj.GetComponent<RectTransform>().sizeDelta = new Vector2(ButtonWidth - 10f, 40f);
		obj.AddComponent<Image>();
		Button button = obj.AddComponent<Button>();
		CreateText("Text", obj.transform, Vector3.zero, new Vector2(ButtonWidth - 10f, 40f)).text = label;
		button.onClick.AddListener(() => onClick.SafeCall());
		return button;
	}

	private static GameObject CreateRect(string name, Transform parent)
	{
		GameObject obj = new GameObject(name, typeof(RectTransform));
		obj.transform.SetParent(parent, false);
		return obj;
	}

	private static Text CreateText(string name, Transform parent, Vector3 position, Vector2 size)
	{
		GameObject obj = CreateRect(name, parent);
		obj.transform.localPosition = position;
		obj.GetComponent<RectTransform>().sizeDelta = size;
		return obj.AddComponent<Text>();
	}
}
