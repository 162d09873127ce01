/*
 * Post dialog whose input field holds the tweet text, kept to at most CharLimit characters whether
 * typed, set or added from the on-screen numpad.
 */
using UnityEngine;
using UnityEngine.UI;

public class TwitterPostMessageBox : MessageBox {

	/// <summary>
	/// Both the input field and TrimToCharLimit cap text at this length.
	/// </summary>
	private const int CharLimit = 119;

    public InputField inputField;

    public string MessageText
    {
        get
        {
            return inputField.text;
        }

        set
        {
            inputField.text = value;
        }
    }

    /// <summary>
    /// Focuses the field as soon as the box is created so typing goes straight into it;
    /// OnApplicationFocus repeats this when the app regains focus.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        inputField.characterLimit = CharLimit;
        inputField.ActivateInputField();
        inputField.Select();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (focusStatus)
        {
            inputField.ActivateInputField();
            inputField.Select();
        }
    }

    public void NumpadPressed(int numberValue)
    {
        // Digits past the limit are dropped.
        if (MessageText.Length < inputField.characterLimit)
        {
            MessageText += numberValue.ToString();
        }
    }

    public void OnInputFieldChanged()
    {
        MessageText = TrimToCharLimit( MessageText );
    }

    private string TrimToCharLimit( string input )
    {
        if( input.Length > CharLimit)
        {
            return input.Substring( 0, CharLimit );
        }

        return input;
    }
}
