using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SubtitleController : MonoBehaviour
{
    public InputField InputField;

    public GUIText SubtitleText;

    public void Awake()
    {
        // Listeners are attached in Awake, so InputField must already be assigned by then.
        InputField.onEndEdit.AddListener(EndInput);
        InputField.onValueChange.AddListener(InputChanged);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Return))
        {
            if (InputField.isFocused)
            {
                // Closes the field directly on Return. If onEndEdit also fires, deactivating again
                // does nothing more.
                EndInput(string.Empty);
            }
            else
            {

                // since the input field is a child of a disabled object, we need to enable it first
                InputField.transform.parent.gameObject.SetActive(true);
                
                // make the input focused
                EventSystem.current.SetSelectedGameObject(InputField.gameObject);
            }
        }
    }

    void InputChanged(string text)
    {
        // Trailing newlines are trimmed so pressing Return doesn't leave a blank line in the
        // subtitle.
        SubtitleText.text = InputField.text.TrimEnd('\n');
    }

    private void EndInput(string text)
    {
        InputField.transform.parent.gameObject.SetActive(false);
    }
}
