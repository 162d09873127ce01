/*
 * Shows a short console of text lines. Callers queue lines with optional delays, and a looping
 * coroutine releases them in order. Each line flies in from the left as its own Text object. When
 * it lands it joins the last MaxLines kept lines, plays a blip pitched from its characters and
 * briefly shakes the background copies.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class ConsoleDisplay : MonoBehaviour {

    public Text TargetText;
    public Text [] BackgroundText;
    public Text TextPrefab;
    public Transform TextTarget;

    public List<string> Lines = new List<string>();
    public int MaxLines = 3;

    public float LineLerpSpeed = 10f;
    private Queue<KeyValuePair<string, float>> _lineQueue = new Queue<KeyValuePair<string, float>>();

    private float _textOffsetFactor = 0;

    public AudioClip LineClip;

    private void Awake()
    {
        StartCoroutine(this.Co_QueueLoop());
    }

    public void AddLine(string text, float delay = 0f) {

        _lineQueue.Enqueue(new KeyValuePair<string,float>(text, delay));
    }

    public void AddLineByLine(string text, float delay = 0.25f)
    {
        // Each newline-separated piece becomes its own queued line with the same delay.
        AddLines(text.Split(new char[] { '\n' }), delay);
    }

    public void AddLines(string[] lines, float delay = 0.25f)
    {
        foreach (string line in lines)
        {
            AddLine(line, delay);
        }
    }


    public void Clear()
    {
        Lines.Clear();
        UpdateText();
    }

    private void Update()
    {
        // Set to 1 whenever a line lands, so the background texts jitter with a shrinking radius
        // for about a second.
        if(_textOffsetFactor > 0)
        {
            _textOffsetFactor -= Time.deltaTime;

            foreach (Text bgText in BackgroundText)
            {
                bgText.rectTransform.localPosition = Random.insideUnitSphere * _textOffsetFactor * 2;
            }
        }
    }

    private void Internal_AddLine(string text)
    {
        Lines.Add(text);

        if (Lines.Count > MaxLines)
        {
            Lines.RemoveAt(0);
        }

        if (AudioController.mute == false)
        {
            AudioSource source = new GameObject().AddComponent<AudioSource>();
            source.clip = LineClip;

            int sum = 0;
            for (int i = 0; i < text.Length; ++i)
            {
                sum += text[i];
            }

            // Lines whose character codes add up to more get a lower pitch. "hi" sums to
            // 104+105=209, giving a pitch of 100/sqrt(209.1), about 6.9; an empty line gives about
            // 316.
            source.pitch = 100f / Mathf.Sqrt(0.1f + sum);
            source.Play();
            // Clip length is divided by pitch because a higher pitch plays the clip faster.
            Destroy(source.gameObject, LineClip.length / source.pitch);
        }

        UpdateText();
    }

    private void UpdateText()
    {
        string text = string.Empty;
        
        foreach (string s in Lines)
        {
            text += s + "\n";
        }

        TargetText.text = text;

        foreach (Text bgText in BackgroundText)
        {
            bgText.text = text;
        }
    }

    private void AnimateTextLine(string textLine) {
        StartCoroutine(Co_AnimateTextLine(textLine));
    }

    private IEnumerator Co_AnimateTextLine(string textLine)
    {
        Text textObj = Instantiate(TextPrefab) as Text;
        textObj.text = textLine;
        textObj.transform.SetParent(transform, false);
        textObj.transform.position = Vector3.right * Screen.width * -0.5f;

        // Each frame the text covers a fraction of the remaining distance, so it slows as it nears
        // the target and stops once within 5 units.
        while (Vector3.Distance(textObj.transform.position, TextTarget.transform.position) > 5)
        {
            textObj.transform.position = Vector3.Lerp(textObj.transform.position, TextTarget.transform.position, Time.deltaTime * LineLerpSpeed);
            yield return null;
        }

        Destroy(textObj.gameObject);

        Internal_AddLine(textLine);
        _textOffsetFactor = 1;
    }

    private IEnumerator Co_QueueLoop()
    {

        while (true)
        {
            if (_lineQueue.Count > 0)
            {
                KeyValuePair<string, float> kvp = _lineQueue.Dequeue();
                // A positive delay is waited out before the line starts. With no delay the loop
                // instead waits one frame after starting it. It never waits for a line to land, so
                // several lines can be in flight at once.
                if (kvp.Value > 0f)
                    yield return new WaitForSeconds(kvp.Value);

                AnimateTextLine(kvp.Key);

                if (kvp.Value <= 0f)
                    yield return null;
            }
            else
                yield return null;
        }
    }
}
