/*
 * Keeps the player's character state in PlayerPrefs under fixed string keys: whether a character
 * exists and its name, an ascension count, an RGB colour, joint scale values and a boolean flag.
 * Every member is static, so callers never need an instance. Readers return null or a default when
 * their key is absent. OnAscend raises the count and then deletes the character, so GetCharacter
 * returns null until CreateCharacter runs again.
 */
using UnityEngine;

public class SecretDataTracker : MonoBehaviour {

	const string HAS_CHARACTER = "hascharacter";
	const string SONIC_NAME = "sonicname";
	const string NUM_ASCENDED = "numascended";
	const string COLOR_R = "colorr";
	const string COLOR_G = "colorg";
	const string COLOR_B = "colorb";

	const string BASE_JOINT_SCALE = "basejointscale";
	const string HEAD_JOINT_SCALE = "headjointscale";
	const string FEET_JOINT_SCALE = "feetjointscale";

	const string HAS_FUCKBALL = "hasfuckball";

	/// <summary>
	/// Writes the key only when it is missing, so calling this at every launch keeps an existing
	/// count.
	/// </summary>
	public static void Initialize() {
		if (!PlayerPrefs.HasKey(NUM_ASCENDED)) {
			PlayerPrefs.SetInt(NUM_ASCENDED, 0);
		}
	}

	public static void SetSonicColor(Color c) {
		PlayerPrefs.SetFloat(COLOR_R, c.r);
		PlayerPrefs.SetFloat(COLOR_G, c.g);
		PlayerPrefs.SetFloat(COLOR_B, c.b);

		Debug.Log("Saving color: " + c.ToString());
	}

	public static Color GetSonicColor() {
		// Only the red key is checked; green and blue are assumed to exist whenever red does.
		// Alpha is not saved, so a stored colour comes back with full alpha, as the default.
		if (PlayerPrefs.HasKey(COLOR_R)) {
			Color c = Color.white;
			
			c.r = PlayerPrefs.GetFloat(COLOR_R);
			c.g = PlayerPrefs.GetFloat(COLOR_G);
			c.b = PlayerPrefs.GetFloat(COLOR_B);

			Debug.Log("Returning color: " + c.ToString());
			return c;
		} else {
			Debug.Log("Returning BASIC sonic color");
			// Returned until SetSonicColor has run at least once.
			return new Color(107f / 255f, 114f / 255f, 1f, 1);
		}
	}

	public static void CreateCharacter(string name) {
		PlayerPrefs.SetInt(HAS_CHARACTER, 1);
		PlayerPrefs.SetString(SONIC_NAME, name);
	}

	/// <summary>
	/// Only the flag and the name are removed; colour, joint scales and the ascension count stay
	/// saved.
	/// </summary>
	public static void DeleteCharacter() {
		Debug.Log("Character deleted");
		PlayerPrefs.DeleteKey(HAS_CHARACTER);
		PlayerPrefs.DeleteKey(SONIC_NAME);
	}

	public static void ResetAscensions() {
		PlayerPrefs.SetInt(NUM_ASCENDED, 0);
		Debug.Log("Reset Ascensions");
	}

	// returns the name of the character associated with this user, if none returns null
	public static string GetCharacter() {
		// A missing flag and a flag of 0 both count as having no character.
		if (PlayerPrefs.HasKey(HAS_CHARACTER) && PlayerPrefs.GetInt(HAS_CHARACTER) > 0) {
			return PlayerPrefs.GetString(SONIC_NAME);
		} else {
			return null;
		}
	}

	public static void SetName(string newName) {
		PlayerPrefs.SetString(SONIC_NAME, newName);
	}

	/// <summary>
	/// Unlike GetCharacter, this ignores the flag, so a name written by SetName alone is still
	/// returned.
	/// </summary>
	public static string GetName() {
		if (PlayerPrefs.HasKey(SONIC_NAME)) {
			return PlayerPrefs.GetString(SONIC_NAME);
		} else {
			return null;
		}
	}

	public static int GetNumAscended() {
		// A missing key reads as 0.
		return PlayerPrefs.GetInt(NUM_ASCENDED);
	}

	public static void OnAscend() {
		// A count of 2 becomes 3, and the character is then removed.
		PlayerPrefs.SetInt(NUM_ASCENDED, (PlayerPrefs.GetInt(NUM_ASCENDED, 0) + 1));
		DeleteCharacter();

		Debug.Log("sonic ascended");
	}

	public static void SetJointScale(MySonicData sonic) {
		PlayerPrefsX.SetFloatArray(BASE_JOINT_SCALE, sonic.baseJointScale);
		PlayerPrefs.SetFloat(HEAD_JOINT_SCALE, sonic.headJointScale);
		PlayerPrefsX.SetFloatArray(FEET_JOINT_SCALE, sonic.feetJointScale);
	}

	public static MySonicData GetJointScale() {
		// The head scale key alone decides whether all three values are read back.
		if (PlayerPrefs.HasKey(HEAD_JOINT_SCALE)) {
			MySonicData data = new MySonicData();
			data.baseJointScale = PlayerPrefsX.GetFloatArray(BASE_JOINT_SCALE);
			data.headJointScale = PlayerPrefs.GetFloat(HEAD_JOINT_SCALE);
			data.feetJointScale = PlayerPrefsX.GetFloatArray(FEET_JOINT_SCALE);

			return data;
		} else {
			return null;
		}
	}

	public static bool GetHasFuckball() {
		// Reads false when the flag has never been set.
		return PlayerPrefsX.GetBool(HAS_FUCKBALL, false);
	}

	public static void SetHasFuckball(bool has) {
		Debug.Log("Setting has fuckball to: " + has.ToString());
		PlayerPrefsX.SetBool(HAS_FUCKBALL, has);
	}
}
