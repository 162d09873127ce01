using System;
using System.Collections.Generic;

/// <summary>
/// What a message box shows: title, message and buttons in order. SpecificPrefab, when set, is
/// the box that is cloned instead of the plain one built in code.
/// </summary>
public class MessageBoxConfig
{
	public string Title = string.Empty;
	public string Message = string.Empty;
	public MessageBox SpecificPrefab;
	public List<KeyValuePair<string, Action>> Buttons = new List<KeyValuePair<string, Action>>();

	public MessageBoxConfig()
	{
	}

	public MessageBoxConfig(string title, string message)
	{
		Title = title;
		Message = message;
	}

	/// <summary>
	/// The label is also the button's object name, so "O K" is clicked by that name. The button
	/// only calls onClick; closing the box is up to the caller.
	/// </summary>
	public void AddButton(string label, Action onClick)
	{
		Buttons.Add(new KeyValuePair<string, Action>(label, onClick));
	}
}
