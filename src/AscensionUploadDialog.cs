using UnityEngine;
using UnityEngine.UI;
using System;
using System.IO;

/// <summary>
/// Asks for the code to upload an ascension under. The object starts hidden; ShowDialog shows it,
/// the Upload button sends the code with AscensionService and Cancel gives up. Either way the
/// dialog hides and calls back with whether the upload worked.
/// </summary>
public class AscensionUploadDialog : MonoBehaviour
{
	/// <summary>
	/// Holds the key that signs ascension requests: the first line that is not empty and not a
	/// "//" comment. Looked for in Application.dataPath, then next to the program.
	/// </summary>
	private const string KeyFileName = "ascension.txt";

	public InputField CodeInput;

	private Action<bool> _onComplete;

	/// <summary>
	/// defaultCode, when not null, is put in the field to start with.
	/// </summary>
	public void ShowDialog(Action<bool> onComplete, string defaultCode)
	{
		_onComplete = onComplete;
		CodeInput.text = defaultCode ?? string.Empty;
		gameObject.SetActive(true);
	}

	public void Upload()
	{
		// Codes follow the character names: up to 5 upper-case letters and digits.
		string code = AscensionService.SanitizeName(CodeInput.text);
		if (code.Length == 0)
		{
			MessageBoxManager.Instance.ShowErrorMessage("Enter your code first");
			return;
		}

		string key = ReadKey();
		if (key == null)
		{
			Debug.Log("no " + KeyFileName + ", ascension not uploaded");
			Finish(false);
			return;
		}

		AscensionService.SetKey(key);
		gameObject.SetActive(false);
		MessageBoxManager.Instance.ShowBusyMessage("Ascension", "Uploading...");
		AscensionService.Instance.Ascend(code, (WWW response) =>
		{
			MessageBoxManager.Instance.PopMessageBox();
			Debug.Log("ascension upload: " + (response.error ?? response.text));
			Finish(string.IsNullOrEmpty(response.error));
		});
	}

	public void Cancel()
	{
		Finish(false);
	}

	private void Finish(bool success)
	{
		gameObject.SetActive(false);
		Action<bool> onComplete = _onComplete;
		_onComplete = null;
		onComplete.SafeCall(success);
	}

	private static string ReadKey()
	{
		foreach (string folder in new string[] { Application.dataPath, AppDomain.CurrentDomain.BaseDirectory })
		{
			string path = Path.Combine(folder, KeyFileName);
			if (!File.Exists(path))
				continue;

			foreach (string line in File.ReadAllLines(path))
			{
				string value = line.Trim();
				if (value.Length > 0 && !value.StartsWith("//"))
					return value;
			}
		}
		return null;
	}
}
