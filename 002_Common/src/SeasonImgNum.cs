/*
 * Shows one digit image picked by index and hides the rest. It toggles gray on the attached
 * GrayContainerWithChildren, and num must be a valid index into Nums.
 */
using UnityEngine;
using UnityEngine.UI;

public class SeasonImgNum : BasePage
{
    public Image[] Nums;

    public void SetNum(int num, bool gray)
    {
        Nums.ForEach(n =>
        {
            n.gameObject.SetActive(false);
        });

        Nums[num].gameObject.SetActive(true);

        GetComponent<GrayContainerWithChildren>().EnableGray = gray;
    }
}
