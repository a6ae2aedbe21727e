/*
 * Handles the team-logo page of character creation. ShowStage puts toggles Logo1 to LogoN, where N
 * is SBSettings.Logo.Count, into one ToggleGroup, then turns on a randomly chosen logo and passes
 * it to OnSelectLogo. OnSelectLogo takes the numeric id from the logo object's name, stores it in
 * CreateController.SelectTeamLogoId and starts UpdateName, which loads that logo's name texture.
 * OnEnter logs the collected creation choices and starts the controller's CreatTeam coroutine.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Common.Settings;
using Engine;
using Engine.Utility;
using Engine.Datas;
using Engine.Stage;
using LinqTools;

public class CreateSelectTeamlogo : BaseStage
{
	protected CreateController _createController = null;
    [HeavyDutyInspector.Comment("隊徽名稱", HeavyDutyInspector.CommentType.Info)]
    public RawImage UITeamLogoName = null;    //隊徽名稱

    [HeavyDutyInspector.Comment("隊徽元件", HeavyDutyInspector.CommentType.Info)]
    public GameObject[] UITeamLogo;            //隊徽

    public override void AwakeStage()
    {
        _createController = Engine.Stage.StageManager.GetStage(SID.CreateController) as CreateController;

        if (_createController == null)
        {
            DebugEx.LogError("CreateSelectCard : CreateController is Not Find");
            return;
        }
        // Logo ids are 1-based to match the Logo1, Logo2 and following object names.
        _createController.SelectTeamLogoId = 1;

        gameObject.SetActive(false);
    }

    public override IEnumerator ShowStage(SID fromSid, object[] param)
    {
        // Counts from 1 to the number of logo settings inclusive, binding each LogoN toggle to the
        // shared group so that only one can be on.
        for (int i = 1; i <= SBSettings.Logo.Count; i++)
        {
            transform.ExBindComponent<Toggle>("LogoGroup/Logo" + i).group = transform.ExBindComponent<ToggleGroup>("LogoGroup");
        }
        gameObject.SetActive(true);

        // The random number indexes UITeamLogo directly, while the id that gets stored comes from
        // the chosen object's name, not from this index.
        int rndIndex = RandomEx.GetInt( 1 , SBSettings.Logo.Count);
        GameObject logo = UITeamLogo[rndIndex];
        logo.GetComponent<ToggleEx>().isOn = true;
        OnSelectLogo(logo);

        yield break;
    }

    public override void EndStage()
    { }

    public override IEnumerator HideStage()
    {
        gameObject.SetActive(false);
        yield break;
    }

    private IEnumerator UpdateName()
    {
        // SBSettings.Logo is indexed by the stored logo id.
        string nameUrl = SBSettings.Logo[_createController.SelectTeamLogoId].NameUrl;
        
        TextureDataRequest req = new TextureDataRequest(nameUrl, 1);
        yield return CoroutineEx.StartCoroutine(Engine.Datas.DatasManager.Load(req, StorageType.WeakSave ,false));
        
        //重新啟用此物件，促使其在下一次被閃爍字體呼叫時，可以讓字體閃爍重啟，不然就字體會恆亮
        transform.FindChild("TeamLogo").gameObject.SetActive(false);
        transform.FindChild("TeamLogo").gameObject.SetActive(true);

        // The displayed texture is replaced only when the load produced a texture; otherwise the
        // previous name image stays.
        if ((Texture)req.MainData)
        {
            UITeamLogoName.texture = (Texture)req.MainData;
        }
    }

    //綁在UI隊徽按鍵上,將選取隊徽編號存放至全域。
    public void OnSelectLogo(GameObject logo)
    {
        // A toggle change fires for both on and off; only the toggle that became on updates the
        // selection.
        if (logo.transform.ExBindComponent<Toggle>(string.Empty).isOn == true)
        {
            if (_createController == null)
                return;

            // For example, an object named "Logo3" gives id 3.
            int selectId = Convert.ToInt32(logo.name.Replace("Logo", string.Empty));

            if (_createController.SelectTeamLogoId == selectId) //點按的控制器狀態一致就不做更新
                return;
            
            _createController.SelectTeamLogoId = selectId;
            CoroutineEx.StartCoroutine(UpdateName());
        }
    }

    public void OnEnter()
    {
        // Captain and adjutant names are looked up in the Create and Adviser settings by the
        // controller's selected ids before logging.
        DebugEx.Log(string.Format("創角 sex:{0},captain:{1}, nickname:{2}, assistant:{3}, logo:{4}",
                                    _createController.SelectSexIndex,
                                    SBSettings.Create[ _createController.SelectCaptainId ].Name,
                                    _createController.PlayerNickName, 
                                    SBSettings.Adviser[ _createController.SelectAdjutantId ].Name,
                                    _createController.SelectTeamLogoId ));
        CoroutineEx.StartCoroutine(_createController.CreatTeam());
    }
}
