/*
 * Serializable pair of a name string and a contents string, both editable in the Unity inspector,
 * where the contents use a text area of one to five lines. Name and Contents expose them
 * read-only, and Set replaces both at once.
 */
using System;
using UnityEngine;

/// <summary>
/// テキスト表示ウィンドウへ表示するテキスト領域
/// メッセージコンテナを参照
/// </summary>
[Serializable]
public class TextContents
{
    [SerializeField]
    private string 名前欄;

    [SerializeField]
    [TextArea(1, 5)]
    private string 内容;

    public TextContents()
    {
    }

    public TextContents(string name, string contents)
    {
        this.名前欄 = name;
        this.内容 = contents;
    }

    public void Set(string name, string contents)
    {
        this.名前欄 = name;
        this.内容 = contents;
    }

    /// <summary>
    /// テキスト表示ウィンドウの名前へ表示する内容
    /// </summary>
    public string Name
    {
        get
        {
            return this.名前欄;
        }
    }

    /// <summary>
    /// テキスト表示ウィンドウの内容へ表示する内容
    /// </summary>
    public string Contents
    {
        get
        {
            return this.内容;
        }
    }
}
