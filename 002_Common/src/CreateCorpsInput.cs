using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Clears the field when it is pressed while it still shows the default text, the prompt (string
/// 1200) that CreateCorpsMsg puts in the field after an empty name.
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
    /// Gets the InputField on this object and empties it. The field starts blank.
    /// </summary>
    public void initStr()
    {
        defaultStr = Common.Settings.SBSettings.String[(int)1200].Msg;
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
