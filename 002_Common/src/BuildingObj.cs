/*
 * Drives one stronghold button on the war map. On init it picks the icon by stronghold type and
 * rebuilds a child info panel: an attack counter for event strongholds with a max count, soul
 * slots otherwise. It greys out the icon and disables the button when the stronghold is closed,
 * and subscribes to war events. CLOSE_BUILDING and RESTORE_BUILDING events carry a
 * WarMapUpdateStruct and act only when its index matches this PartIndex. Battle animations go
 * through UpdateBuilding, which forwards to the panel's coroutine.
 */
using System.Collections.Generic;
using Common.Settings;
using Engine.Message;
using Engine.Utility;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using static Common.Data.Datas;

public class BuildingObj : BaseObj<WarSubLevelStruct> {

    [HeavyDutyInspector.Comment("據點圖片", HeavyDutyInspector.CommentType.Info)]
    public Image UIImg;

    public Sprite[] SourceImg;

    [HeavyDutyInspector.Comment("球魂介面", HeavyDutyInspector.CommentType.Info)]
    public GameObject SoulPanel;

    [HeavyDutyInspector.Comment("討伐次數介面", HeavyDutyInspector.CommentType.Info)]
    public GameObject CountPanel;

    protected BuildingBaseInfo _panel;

    protected override void InitialCardInfo() {
        SetImageSprite(UIImg, SourceImg[_info.Type], true);
        // The old panel is destroyed before a new one is built, so re-initialising does not stack
        // panels.
        if (_panel != null) {
            Destroy(_panel.gameObject);
            _panel = null;
        }
        if (_info.IsActivities) {
            // An event stronghold with no max count gets no panel at all.
            if (_info.MaxAttackCount > 0) {
                GameObject info = Resources.Load("War/Prefab/Building/BuildingActivitiesInfo", typeof(GameObject)) as GameObject;
                if (info != null)
                    _panel = CountPanel.ExAddChild(info).transform.ExBindComponent<BuildingActivitiesInfo>();
            }
        } else {
            GameObject info = Resources.Load("War/Prefab/Building/BuildingNormalInfo", typeof(GameObject)) as GameObject;
            if (info != null)
                _panel = SoulPanel.ExAddChild(info).transform.ExBindComponent<BuildingNormalInfo>();
        }

        if (_panel != null)
            _panel.ResetCard(_info);

        if (_info.IsOpen) {
            UIImg.color = Color.white;
            transform.ExBindComponent<Button>("Button").interactable = true;
            if (_panel != null)
                _panel.gameObject.SetActive(true);
        } else {
            UIImg.color = ColorEx.GetColorFromRGB(130, 130, 130, 255);
            transform.ExBindComponent<Button>("Button").interactable = false;
            if (_panel != null)
                _panel.gameObject.SetActive(false);
        }

        // These subscriptions are paired with the removals in OnDestroy, which use the same method
        // groups.
        WarData.WarEvent.AddCallback(UpdateWarDataType.CLOSE_BUILDING, Close);
        WarData.WarEvent.AddCallback(UpdateWarDataType.RESTORE_BUILDING, Restore);
    }

    private void OnDestroy() {
        WarData.WarEvent.RemoveCallback(UpdateWarDataType.CLOSE_BUILDING, Close);
        WarData.WarEvent.RemoveCallback(UpdateWarDataType.RESTORE_BUILDING, Restore);
    }

    private void Open(object[] param) {
        WarSubLevelStruct subData = (WarSubLevelStruct)param[0];
        if (_info.PartIndex == subData.PartIndex) {
            DebugEx.Log("BuildingObj 打開關卡:", _info.PartIndex);
            UIImg.color = Color.white;
            transform.ExBindComponent<Button>("Button").interactable = true;
            if (_panel != null)
                _panel.gameObject.SetActive(true);
        }
    }

    public void Open() {
        DebugEx.Log("BuildingObj 關閉據點:", _info.PartIndex);
        UIImg.color = Color.white;
        transform.ExBindComponent<Button>("Button").interactable = true;
        if (_panel != null)
            _panel.gameObject.SetActive(true);
    }

    public void Close(object[] param) {
        WarMapUpdateStruct data = (WarMapUpdateStruct)param[0];
        // Targets the next stronghold that the result found still closed and puts it back in the
        // closed look; -1 means there is none.
        if (_info.PartIndex == data.OpenNextSubLevel) {
            Close();
        }
    }

    public void Close() {
        DebugEx.Log("BuildingObj 關閉據點:", _info.PartIndex);
        UIImg.color = ColorEx.GetColorFromRGB(130, 130, 130, 255);
        transform.ExBindComponent<Button>("Button").interactable = false;
        if (_panel != null)
            _panel.gameObject.SetActive(false);
    }

    public void Restore(object[] param) {
        WarMapUpdateStruct data = (WarMapUpdateStruct)param[0];
        // Only the stronghold that was fought is restored; its panel goes back to the pre-battle
        // attack count or soul slots.
        if (_info.PartIndex == data.SubLevelIndex && _panel != null) {
            _panel.Restore(data);
        }
    }

    public void OnSendSelectSubLevel() {
        // An event stronghold whose attacks have reached the max shows a message and is not
        // selected, e.g. 5 of 5 blocks and 4 of 5 passes.
        if (_info.IsActivities && _info.MaxAttackCount > 0 && _info.AttackCount >= _info.MaxAttackCount) {
            MessageManager.AddMessage(MID.MessageYes, SBSettings.String[20501].Msg);
            return;
        }
        // The part index is sent up the transform hierarchy, and no receiver is required.
        SendMessageUpwards("OnSendSelectSubLevelMessage", new object[] { _info.PartIndex },
                           SendMessageOptions.DontRequireReceiver);
    }

    public IEnumerator UpdateBuilding(WarMapUpdateStruct UpdateData) {
        if (_panel != null) {
            // Returns the panel's coroutine without running it, so the caller must start it. With
            // no panel an EmptyRoutine is returned, so callers can yield the same way.
            return _panel.UpdateInfo(UpdateData);
        }
        return new EmptyRoutine();
    }
}
