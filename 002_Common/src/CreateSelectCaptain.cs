/*
 * Captain carousel page that steps like the adjutant page but over SBSettings.Create. Each entry
 * is looked up by 1-based key to get a card id, and each card is reset with a new PlayerBase built
 * from it. The info panel loads a radar texture and the story for the selected captain.
 * SelectCaptainId holds the Create key, not the card id.
 */
using Common.Settings;
using Common.Players;
using Engine.Datas;
using HeavyDutyInspector;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 選投手
/// </summary>
public class CreateSelectCaptain : CreateSelectCard
{
    [Comment("能力圖", CommentType.Info)]
    public RawImage Ability;
    [Comment("角色簡介", CommentType.Info)]
    public Text History;

    protected override void Initial()
    {
        base.Initial();
        int totalcount = SBSettings.Create.Count;
        //格式化取得介面開始顯示左邊第幾個Index角色
        int startIndex = RandomEx.GetInt(0, totalcount - 1);
        for (int i = 0; i < _currentObjs.Length; i++)
        {
            // With five cards, 8 entries and startIndex 7, the cards get Create keys 6, 7, 8, 1,
            // 2. The middle card matches SelectCaptainId 8.
            int n = ((startIndex + i - 2 + totalcount) % totalcount) + 1;
            int cardId = SBSettings.Create[n].CardId;
            _currentObjs[i].GetComponent<CreateCaptainObj>().ResetCard(new PlayerBase(cardId));
        }
        _createController.SelectCaptainId = startIndex + 1;

        // UpdateInfo is started and not awaited, so the radar texture may still be loading when
        // this returns.
        CoroutineEx.StartCoroutine(UpdateInfo());
    }

    IEnumerator UpdateInfo()
    {
        // The card id is looked up from the Create key each time, and it is appended to
        // Create/Images/Radar/radar to form the path.
        PlayerBase player = new PlayerBase(SBSettings.Create[_createController.SelectCaptainId].CardId);

        string key = string.Format("Create/Images/Radar/radar{0}", player.CardId);
        var req = new TextureDataRequest(key, 1);
        yield return CoroutineEx.StartCoroutine(DatasManager.Load(req));
        // The radar texture is replaced only if the load returned one. The panel reset and the
        // story still run when it did not.
        if ((Texture)req.MainData)
        {
            Ability.texture = (Texture)req.MainData;
        }

        //強制關掉 force close
        transform.FindChild("CaptainInfo").gameObject.SetActive(false);
        //再打開
        transform.FindChild("CaptainInfo").gameObject.SetActive(true);

        History.text = SBSettings.StringPlayers.GetStory(player.CardId);
    }

    protected override void OnNextEvent()
    {
        int startIndex = _createController.SelectCaptainId - 1;
        int totalcount = SBSettings.Create.Count;

        // The spare card takes the key three after the current one. Key 8 of 8 gives (7+3)%8+1 =
        // 3, the right edge after stepping to key 1.
        int n = ((startIndex + 3) % totalcount) + 1;
        int cardId = SBSettings.Create[n].CardId;
        _readyObj.GetComponent<CreateCaptainObj>().ResetCard(new PlayerBase(cardId));
        startIndex++;
        if (startIndex >= totalcount)
        {
            startIndex = 0;
        }
        _createController.SelectCaptainId = startIndex + 1;
        CoroutineEx.StartCoroutine(UpdateInfo());
        AudioManagerEx.Play(AudioID.Click1);
    }

    protected override void OnLastEvent()
    {
        int startIndex = _createController.SelectCaptainId - 1;
        int totalcount = SBSettings.Create.Count;

        // Key 1 of 8 gives (0-3+8)%8+1 = 6, the left edge after stepping back to key 8.
        int n = ((startIndex - 3 + totalcount) % totalcount) + 1;
        int cardId = SBSettings.Create[n].CardId;
        _readyObj.GetComponent<CreateCaptainObj>().ResetCard(new PlayerBase(cardId));
        startIndex--;
        if (startIndex < 0)
        {
            startIndex = totalcount - 1;
        }

        _createController.SelectCaptainId = startIndex + 1;
        CoroutineEx.StartCoroutine(UpdateInfo());
        AudioManagerEx.Play(AudioID.Click1);
    }

    public void OnNextStage()
    {
        CoroutineEx.StartCoroutine(_createController.OnEnterSelectAdjutant());
    }
}
