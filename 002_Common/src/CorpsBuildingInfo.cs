/*
 * Gates the corps building button on the player's level and mirrors two shared status flags onto
 * badge icons. Each time the object is enabled, it checks the server connection and compares
 * UserData.Level with the threshold in CorpsDefinition[1]. It then subscribes to
 * AllBuildStatus.CorpsIncome and CorpsMessage. Disabling removes every listener registered under
 * this object.
 */
using Engine.Net;
using UnityEngine;

public class CorpsBuildingInfo : MonoBehaviour
{
   [HeavyDutyInspector.Comment("建築元件", HeavyDutyInspector.CommentType.Info)]
    public UnityEngine.UI.Button CorpsIcon;
    public UnityEngine.UI.Text _txtLV;

    public GameObject Lock;
    [HeavyDutyInspector.Comment("獎勵ICON", HeavyDutyInspector.CommentType.Info)]
    public GameObject IncomeIcon;
    [HeavyDutyInspector.Comment("申請提示", HeavyDutyInspector.CommentType.Info)]
    public GameObject MessageIcon;


    void OnEnable()
    {
        // While offline, nothing is set or subscribed, so the icon keeps whatever lock state it
        // last had.
        if (!NetManager.IsConnectToServer())
	        return;
        bool IsClain = Common.Data.Datas.UserData.Level >= Common.Settings.SBSettings.CorpsDefinition[1].Value;
        CorpsIcon.interactable = IsClain;
        Lock.SetActive(!IsClain);
        if (!IsClain)
        {
            _txtLV.text = StringExtension.ExCombineString(Common.Settings.SBSettings.CorpsDefinition[70079].StrName,Common.Settings.SBSettings.CorpsDefinition[1].Value.ToString());
        }

        AllBuildStatus.CorpsIncome.AddListener(this, (bool v) =>
        {
            IncomeIcon.SetActive(v);
        });

        AllBuildStatus.CorpsMessage.AddListener(this, (bool v) =>
        {
            MessageIcon.SetActive(v);
        });
    }

    void OnDisable()
    {
        AllBuildStatus.CorpsIncome.RemoveAllListeners(this);
        AllBuildStatus.CorpsMessage.RemoveAllListeners(this);
    }
}
