/*
 * Event arguments carrying one CustomInput, set in the constructor and read-only to everyone else
 * afterwards.
 */
using System;

/// <summary>
/// 入力イベント情報クラス.
/// </summary>
public class CustomInputEventArgs : EventArgs
{
    /// <summary>
    /// コンストラクタ.
    /// </summary>
    /// <param name="input">入力情報.</param>
    public CustomInputEventArgs(CustomInput input) 
    {
        this.Input = input;
    }

    /// <summary>
    /// 入力情報.
    /// </summary>
    /// <value>入力情報.</value>
    public CustomInput Input { get; private set; }
}
