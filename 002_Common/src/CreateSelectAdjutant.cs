/*
 * Adjutant carousel page. Initial picks a random adjutant and fills the visible cards around it.
 * Next and last steps rotate the selection through SBSettings.Adviser with wrap-around and reload
 * the spare card. Each change writes the 1-based id to the controller and refreshes the
 * description.
 */
using Engine.Datas;
using HeavyDutyInspector;
using UnityEngine;
using UnityEngine.UI;
using Common.Settings;
using Common.Players;

/// <summary>
/// 选择副手
/// </summary>
public class CreateSelectAdjutant : CreateSelectCard
{
    [Comment("角色簡介", CommentType.Info)]
    public Text History;

    protected override void Initial()
    {
        base.Initial();
        int totalcount = SBSettings.Adviser.Count;
        //格式化取得介面開始顯示左邊第幾個Index角色
        int startIndex = RandomEx.GetInt(0, totalcount - 1);
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            // Card i shows the id two places before the selection plus i, wrapped into 1..count.
            // With five cards, 4 adjutants and startIndex 0, the cards get ids 3, 4, 1, 2, 3, so
            // the middle card is the selected id 1.
            int n = ((startIndex + i - 2 + totalcount) % totalcount) + 1;
            _currentObjs[i].GetComponent<CreateAdjutantObj>().Reset(n);
        }
        _createController.SelectAdjutantId = startIndex + 1;
        UpdateInfo();
    }

    void UpdateInfo()
    {
        //強制關掉 force close
        transform.FindChild("AdjustantInfo").gameObject.SetActive(false);
        //再打開
        transform.FindChild("AdjustantInfo").gameObject.SetActive(true);

        // The description string id is 7500 plus the selected id, for example 7502 for adjutant 2.
        History.text = SBSettings.String[(int)7500 + _createController.SelectAdjutantId].Msg;
    }

    protected override void OnNextEvent()
    {
        int startIndex = _createController.SelectAdjutantId - 1;
        int totalcount = SBSettings.Adviser.Count;

        // The spare card gets the id three places after the current one, which is the right edge
        // after the step. With 4 adjutants and id 4 (index 3), it gets (3+3)%4+1 = 3.
        int n = ((startIndex + 3) % totalcount) + 1;
        _readyObj.GetComponent<CreateAdjutantObj>().Reset(n);

        startIndex++;
        if (startIndex >= totalcount)
        {
            startIndex = 0;
        }
        _createController.SelectAdjutantId = startIndex + 1;
        UpdateInfo();
        AudioManagerEx.Play(AudioID.Click1);
    }

    protected override void OnLastEvent()
    {
        int startIndex = _createController.SelectAdjutantId - 1;
        int totalcount = SBSettings.Adviser.Count;

        // This mirrors the next step. Id 1 with 4 adjutants gives (0-3+4)%4+1 = 2, the left edge
        // after stepping back to id 4.
        int n = ((startIndex - 3 + totalcount) % totalcount) + 1;
        _readyObj.GetComponent<CreateAdjutantObj>().Reset(n);
        startIndex--;
        if (startIndex < 0)
        {
            startIndex = totalcount - 1;
        }
        _createController.SelectAdjutantId = startIndex + 1;
        UpdateInfo();
        AudioManagerEx.Play(AudioID.Click1);
    }

    public void OnNextStage()
    {
        CoroutineEx.StartCoroutine(_createController.OnEnterSelectTeamlogo());
    }
}
