using UnityEngine;

/// <summary>
/// Gives the character a new random name when the scene starts: five upper-case letters and
/// digits, the form the ascension code keeps.
/// </summary>
public class CreateNewName : MonoBehaviour
{
	private const string NameCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
	private const int NameLength = 5;

	public string currentName;

	private void Awake()
	{
		currentName = string.Empty;
		for (int i = 0; i < NameLength; i++)
		{
			currentName += NameCharacters[Random.Range(0, NameCharacters.Length)];
		}
	}
}
