using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks for the PIN that the authorize page shows once the player has allowed the app.
/// </summary>
public class TwitterAuthMessageBox : MessageBox
{
	public InputField inputField;

	/// <summary>
	/// Spaces typed or pasted around the PIN are dropped.
	/// </summary>
	public string PinText
	{
		get { return inputField.text.Trim(); }
	}

	protected override void Awake()
	{
		base.Awake();
		inputField.ActivateInputField();
		inputField.Select();
	}
}
