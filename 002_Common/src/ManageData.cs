using UnityEngine;
using Engine.Resource;
using Engine.Utility;

using Common.Data;

/********************************* SelfDetails Data (自己的資料相關) *********************************/
/// <summary>
/// Manage data.
/// 經營相關資料
/// </summary>
public class ManageData
{              
    /// <summary>
    /// Initializes a new instance of the <see cref="ManageData"/> class.
    /// </summary>
    public ManageData()
    {
        // -1 means no plan has been selected yet. SetCurrRowIndex stores any value without a range
        // check.
        CurrRowIndex = -1;        
    }

    /// <summary>
    /// Gets the index of the curr row.
    /// 當前被選到的合約方案Index
    /// </summary>
    /// <value>The index of the curr row.</value>
    public int CurrRowIndex { get; private set; }    

    /// <summary>選擇不同的合約方案</summary>
    public void SetCurrRowIndex(int nIndex)
    {
        CurrRowIndex = nIndex;
    }
}  
