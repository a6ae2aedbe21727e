/*
 * Displays one mail reward row and claims it. SetData fills in the name, sub name, send date and
 * item icons, and enables the take button only while the row is unclaimed. GetReward disables the
 * button and runs RequestReward. RequestReward sends request 95 with the row id, adds the normal
 * and pack rewards to the player's resources, marks the row as claimed and dispatches
 * MailController.RewardData.
 */
using Engine.Net;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MailRewardRow : MonoBehaviour
{
    public Text TxName;
    public Text TxSubName;
    public Text TxDate;

    public GrayButtonWithChildren BtnTake;
    public GameObject[] ItemContainers;

    private MailController.RewardRow _row;

    /// <summary>
    /// Texts start empty and the button starts disabled until SetData supplies a row.
    /// </summary>
    private void Awake()
    {
        this.TxName.text = string.Empty;
        this.TxSubName.text = string.Empty;
        this.TxDate.text = string.Empty;
        this.BtnTake.EnableButton = false;
    }

    public void SetData(MailController.RewardRow row)
    {
        // Rows are compared by reference, so passing the same row object again redraws nothing,
        // including the button state.
        if(this._row != row)
        {
            this._row = row;
            this.TxName.text = this._row.Name;
            this.TxSubName.text = this._row.SubName;
            // ExCombineString fills the {1} placeholder with the row's time.
            this.TxDate.text = StringExtension.ExCombineString("發送日期\n{1}", new object[] { this._row.Time });

            // Items beyond ItemContainers.Length are not shown; the second loop clears the unused
            // containers so icons from a previous row do not linger.
            int i = 0, count = Mathf.Min(row.Items.Length, this.ItemContainers.Length);
            for(; i < count; ++i)
            {
                this.ItemContainers[i].transform.ExRemoveAllChildren();
                row.Items[i].AddResourceIconObj(this.ItemContainers[i]);
            }
            for(; i < this.ItemContainers.Length; ++i)
                this.ItemContainers[i].transform.ExRemoveAllChildren();

            this.BtnTake.EnableButton = !row.HasGot;
        }
    }

    public void GetReward()
    {
        // Disabling the button first blocks repeat taps while the request is pending; after a
        // failure or a null result the button stays disabled.
        this.BtnTake.EnableButton = false;
        this.StartCoroutine(this.RequestReward());
    }

    private IEnumerator RequestReward()
    {
        // The row is captured before the request, so HasGot is set on the row that was requested
        // even if SetData swaps rows meanwhile.
        MailController.RewardRow row = this._row;
        RID95Request req = new RID95Request(row.Id);
        yield return NetManager.Send(req);
        if(req.Result == null)
        {
            DebugEx.LogError("rid95 is NULL");
            yield break;
        }

        if(req.Status != NetStatus.SUCCESS)
        {
            Engine.Message.MessageManager.YesMessage("無法領取獎勵");
        }
        else
        {
            // 一般獎勵
            var normalReward = req.Result["normal"];
            if(normalReward != null)
            {
                var normalItems = SBResource.ExAddResourceItemsFromServer(normalReward, true);
                DebugEx.Log("取得一般獎勵:", normalItems.ExJoin(","));
            }
            // 道具獎勵
            var packReward = req.Result["pack"];
            if(packReward != null)
            {
                // Each entry of the pack list is added as its own batch and logged.
                foreach(var itemJson in packReward)
                {
                    var packItems = Engine.Resource.ResourceManager.AddResourceItemsFromServer(
                        itemJson);
                    DebugEx.Log("取得禮包獎勵:", packItems.ExJoin(","));
                }
            }

            // Setting HasGot before dispatching RewardData lets listeners redraw with this row
            // marked as taken.
            row.HasGot = true;
            MailController.RewardData.Dispatch();
        }
    }
}
