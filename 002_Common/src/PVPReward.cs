/*
 * Shows the combo-win reward popup. On enable it picks the art for the current win streak and
 * places icons for the first fixed and first random reward from Datas.PvpData.ResultData. Pressing
 * OK hands both items to SBResource and hides the popup through PVPPageController.ShowPVPReward,
 * which runs the guide check.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Resource;
using Engine.Utility;
using Common.Settings;
using Engine.Net;
using Common;
using Common.Data;
using HeavyDutyInspector;

public class PVPReward :MonoBehaviour{

    [Comment("達成連勝幾次的美術字")]
    public GameObject[] ComboWords;
    [Comment("頁籤控制器")]
    public PVPPageController PageController;
    [Comment("隨機獎勵")]
    public GameObject RandomReward;
    [Comment("固定獎勵")]
    public GameObject UsualReward;
    [Comment("20勝的特效")]
    public GameObject Effect_LightBall;
    
    void OnEnable(){//當顯示出來時 


        CheckComboTimes();
        CheckRewardItem();
    }

    
    public void CheckComboTimes(){//檢查Combo次數
        // Index is ComboWin / 5 - 1: 5 wins give 0, 10 give 1, 15 give 2 and 20 give 3. A ComboWin
        // of 0 also maps to 3.
        int i = (Datas.PvpData.OwnStruct.ComboWin == 0) ? 3: (Datas.PvpData.OwnStruct.ComboWin /5)-1;
        // Index 3 also plays the light ball effect, so both 0 and 20 wins show it.
        if (i == 3)
        {
            CoroutineEx.StartCoroutine(ShowEffect());
        }
        for(int j=0; j<ComboWords.Length; j++){
            // Only the ComboWords entry at the chosen index is active; an index outside the array
            // leaves all of them hidden.
            ComboWords[j].SetActive(j == i);        
        }
    }

    /// <summary>
    /// Waits 0.2 s, adds the effect as a child at a fixed local offset, then removes it after 1.6
    /// s.
    /// </summary>
    public IEnumerator ShowEffect() {
        yield return new WaitForSeconds(0.2f);
        GameObject effect = gameObject.ExAddChild(Effect_LightBall);
        effect.transform.localPosition = new Vector3(-20, 126, 0);
        yield return new WaitForSeconds(1.6f);
        // The null check covers the effect having been destroyed already, for example with this
        // object.
        if (effect != null) { Destroy(effect); }
        yield break;
    }

    public void CheckRewardItem() {//物件贴圖
      
        // Only element 0 of UsualGet and RandomGet is shown, and both icons are drawn at 0.9
        // scale.
        GameObject usual = ResourceManager.GetResoureItemFromServer(Datas.PvpData.ResultData.GetComboReward.UsualGet[0]).AddResourceIconObj(UsualReward);
        usual.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
        GameObject random = ResourceManager.GetResoureItemFromServer(Datas.PvpData.ResultData.GetComboReward.RandomGet[0]).AddResourceIconObj(RandomReward);
        random.transform.localScale = new Vector3(0.9f, 0.9f, 1f);
    }

    public void OnClickOK(){ //按下OK
        ShowGetRewardEffect();
        PageController.ShowPVPReward( false);
    }

    private void ShowGetRewardEffect() //顯現粒子
    {
        // Both rewards are packed into one Json and passed to ExAddResourceItemsFromServer, the
        // same call used for server reward replies.
        Json tmp = new Json();
        tmp.AddItem(Datas.PvpData.ResultData.GetComboReward.UsualGet[0]);
        tmp.AddItem(Datas.PvpData.ResultData.GetComboReward.RandomGet[0]);
        SBResource.ExAddResourceItemsFromServer(tmp, true);
    }
}
