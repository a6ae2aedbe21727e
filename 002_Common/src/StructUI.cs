using UnityEngine;
// 參考對象必須為 Struct
public class StructUI<T> : BaseUI
{
    /// <summary>
    /// Holds default(T) until ResetUI runs and again after Clear.
    /// </summary>
    protected T _info = default(T);
    public StructUI()
    {
    }
    // 自己
    public T Info
    {
        get { return _info; }
    }

    // Instantiate 生出來之後要用的 Start 方法
    public void ResetUI( T Info )
    {
        // 設定
        _info = Info;
        // Info is assigned before InitialUIInfo runs, so overrides can read it.
        InitialUIInfo();
    }



    // 建構 UI Info 的方法
    virtual protected void InitialUIInfo()
    {
    }

    // 清除
    public void Clear()
    {
        // Info is reset before ClearUIInfo runs, so overrides see default(T) rather than the old
        // value.
        _info = default(T);
        ClearUIInfo();
    }

    // 清除 UI Info 的方法
    virtual protected void ClearUIInfo()
    {
    }

}
