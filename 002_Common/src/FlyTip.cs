/*
 * A tip view that puts the given text into its UI Text label and ignores updates.
 */
using UnityEngine;
using UnityEngine.UI;
using Tip;

public class FlyTip : TipBase
{
    public Text TxTip;

    public override void ShowTip(string tip)
    {
        TxTip.text = tip;
    }

    public override void UpdateTip(string str)
    {
    }
}
