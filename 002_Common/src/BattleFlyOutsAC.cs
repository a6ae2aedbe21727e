/*
 * Shows the numeral object that matches the current out count.
 */
using UnityEngine;

public class BattleFlyOutsAC : MonoBehaviour
{
    public GameObject[] Nums;

    public void FlyOuts(int outs)
    {
        // Zero-based: 2 outs shows Nums[1] and hides the rest, while 0 outs shows nothing and
        // leaves the object as it is.
        var index = outs - 1;
        //空的球不出字
        if (index < 0)
        {
            return;
        }

        for (int i = 0; i < Nums.Length; i++)
        {
            Nums[i].SetActive(i == index);
        }

        gameObject.SetActive(true);
    }

    public void FlyDone()
    {
        gameObject.SetActive(false);
    }
}
