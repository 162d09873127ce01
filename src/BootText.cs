/*
 * Plays a timed boot sequence. Start begins the background sound at low pitch, builds the text
 * from LoaderText and starts ReadLines. ReadLines prints that text one line at a time at random
 * intervals, raising pitch and volume with each line. It then shows completeText with a series of
 * dots, plays the LoadSequence's scene-change sound, stops its own sound and tells LoadSequence to
 * advance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.IO;

public class BootText : MonoBehaviour {

	private string text;
	public Text textBox;
	private StringReader reader;

	public string completeText;
	public AudioSource bootBGSound;
	public LoaderText loaderText;

	public float lineTimeMin = 0.025f;
	public float lineTimeMax = 0.4f;
	public int numberOfDots = 4;

	// Use this for initialization
	void Start ()
  {
    bootBGSound.Play();
    bootBGSound.pitch = 0.22f;
		text = loaderText.GenerateText();
		reader = new StringReader(text);
		textBox.text = string.Empty;
		StartCoroutine( ReadLines() );
	}

	IEnumerator ReadLines ()
  {
    yield return new WaitForSeconds(2f);

    while (true)
    {
        // ReadLine returns null once the text runs out, and that is the only way out of this loop.
        string next = reader.ReadLine();

        if (next != null)
        {
            textBox.text += next + "\n";
            bootBGSound.pitch += 0.0135f;
            bootBGSound.volume += 0.01f;
        }
        else
        {
            break;
        }

         yield return new WaitForSeconds(Random.Range(lineTimeMin, lineTimeMax));
    }


    textBox.text = string.Empty;

    yield return new WaitForSeconds(0.8f);

    textBox.text = completeText;

    for (int i=0; i < numberOfDots; i++)
    {
      textBox.text += ".";
      bootBGSound.pitch += 0.1f;
      bootBGSound.volume += 0.1f;
      yield return new WaitForSeconds(Random.Range(0.2f, 0.8f));
    }

    yield return new WaitForSeconds(0.4f);

    textBox.text = ";)";

    // The LoadSequence is looked up again at the end to call ForceNextScreen, so one must exist in
    // the scene.
    AudioSource sound = FindObjectOfType<LoadSequence>().sceneChangeSound;
    sound.pitch = 0.5f;
    sound.Play();

    yield return new WaitForSeconds(0.8f);
    textBox.text = string.Empty;
    yield return new WaitForSeconds(0.5f);

    bootBGSound.Stop();

    FindObjectOfType<LoadSequence>().ForceNextScreen();
  }
}
