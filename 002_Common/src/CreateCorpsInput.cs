using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Clears the field when it is pressed while it still shows the default text. Here defaultStr is
/// never assigned, so the test only passes when the text equals null.
/// </summary>
public class CreateCorpsInput : MonoBehaviour, IPointerDownHandler
{
    private InputField inputText;
    private string defaultStr;

    void Start()
    {
        initStr();
    }

    /// <summary>
    /// Gets the InputField on this object and empties it. The field starts blank and has no prompt.
    /// </summary>
    public void initStr()
    {
        inputText = transform.GetComponent<InputField>();
        inputText.text = string.Empty;
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (inputText.text == defaultStr)
        {
            inputText.text = string.Empty;
        }
    }

}
