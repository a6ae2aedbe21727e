/*
 * Lays out one icon per reward on this object in a row, placing even indexes to the right of
 * center and odd ones to the left.
 */
using static Common.Data.Datas;
using Common.Mall;
using Engine;
using Engine.Utility;
using UnityEngine;

/// <summary>
/// 戰鬥獎勵
/// </summary>
public class BattleReduceResultReward : MonoBehaviour
{
     public void InitialReward(IResourceItem[] rewards)
    {
        for (int i = 0; i < rewards.Length; i++)
        {
            var obj = rewards[i].AddResourceIconObj(this.gameObject);
           // The step is 256/2+16 = 144 per index. For i = 0, 1, 2, 3 this gives x = 0, -144, 288,
           // -432.
           float posX = (i % 2 == 0 ? 1 : -1) * (i * (256 / 2 + 16));
            obj.transform.localPosition = new Vector3(posX, 0, 0);
             }
   
        }
        
}
