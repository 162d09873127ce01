/*
 * A menu level button that finds its own Button and Text, infers its level number from its name
 * and reports clicks through two callbacks.
 */
using System;

using UnityEngine;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class MovieMakerLevelButton : MonoBehaviour
{
	public Button Button;
	public Text Text;

	public int LevelNumber = -1;
	public string DlcIdentifier;

	public string Title { set { Text.text = value; } }

	public Action<int> ClickedAction;
	public Action<MovieMakerLevelButton> GeneralClickedAction;

	public void Awake()
	{
		if (Button == null)
		{
			Button = GetComponent<Button>();
		}
		if (Text == null)
		{
			Text = GetComponentInChildren<Text>();
		}

		// For example, an object named Level3 with the number unset gets 3; a non-numeric suffix
		// keeps -1.
		if (LevelNumber == -1 && name.StartsWith("Level"))
		{
			var numberString = name.Replace("Level", string.Empty);
			int number;
			if (int.TryParse(numberString, out number))
			{
				LevelNumber = number;
			}
		}

		// Clicks are hooked only while playing.
		if (Application.isPlaying)
		{
			Button.onClick.AddListener(Clicked);
		}
	}

	public void SetUnlocked(bool unlocked)
	{
		Button.interactable = unlocked;
	}

	private void Clicked()
	{
		// The level callback is skipped when unset.
		if (ClickedAction != null)
		{
			ClickedAction(LevelNumber);
		}
		GeneralClickedAction.SafeCall(this);
	}
}
