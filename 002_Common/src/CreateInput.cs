/*
 * Input field helper that shows a default prompt and clears it when pressed. The prompt is string
 * 1200 once settings are loaded, otherwise a built-in Chinese text. A press empties the field only
 * while it still equals that prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using Engine.Settings;
using Common.Settings;

public class CreateInput : MonoBehaviour, IPointerDownHandler
{
    private InputField inputText;
    private string defaultStr;

    void Start()
    {
        initStr();
    }

    public void initStr()
    {
        if (SettingsManager.IsLoaded)
        {
            defaultStr = SBSettings.String[(int)1200].Msg;
        }
        else
        {
            defaultStr = "請輸入隊伍名稱";
        }
        inputText = transform.GetComponent<InputField>();
        inputText.text = defaultStr;
    }

    public void OnPointerDown(PointerEventData data)
    {
        if (inputText.text == defaultStr)
        {
            inputText.text = string.Empty;
        }
    }

}
