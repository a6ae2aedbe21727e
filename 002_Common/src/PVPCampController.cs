/*
 * Shows one camp image by hiding every entry and then enabling the one for the given 1-based camp
 * number.
 */
using UnityEngine;
using Common.Players.Enums;

public class PVPCampController : MonoBehaviour
{
    public GameObject[] ImgCamps = null;
    
    public void SetCamp(PlayerCamp camp)
    {
        ImgCamps.ForEach(delegate(GameObject c)
        {
            c.SetActive(false);
        });
        // Camps start at 1, so camp 1 maps to ImgCamps[0]; a value of 0 or one above the array
        // length throws.
        ImgCamps[(int)camp - 1].SetActive(true);
    }
    
    public void SetCampID(int camp)
    {
        ImgCamps.ForEach(delegate(GameObject c)
        {
            c.SetActive(false);
        });
        ImgCamps[camp-1].SetActive(true);
    }
}
