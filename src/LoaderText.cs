/*
 * Joins the header, one randomly chosen chunk and the footer; the integer Random.Range excludes
 * its upper bound, so every index it returns is valid.
 */
using UnityEngine;
 
public class LoaderText : MonoBehaviour
{
	[TextArea(3,5)]
	public string headerText;
	[TextArea(3,5)]
	public string[] textChunks;
	[TextArea(3,5)]
	public string footerText;
 
	public string GenerateText()
  {
    string fullText = string.Empty;

    fullText += headerText;
    fullText += textChunks[Random.Range(0,textChunks.Length)];
    fullText += footerText;

    return fullText;
  }
}
