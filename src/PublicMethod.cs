using System;

/// <summary>
/// 共通処理
/// </summary>
public static class PublicMethod
{
	/// <summary>
	/// 引数を順に連結した文字列
	/// </summary>
	public static string StringBuild(params object[] parts)
	{
		return string.Concat(parts);
	}

	/// <summary>
	/// URL用にエスケープする(空白は%20)
	/// </summary>
	public static string MyEscapeURL(string s)
	{
		return Uri.EscapeDataString(s);
	}
}
