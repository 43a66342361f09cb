using System.Collections.Generic;

/// <summary>
/// ゲーム起動中だけ保持するフラグ
/// </summary>
public static class Session
{
	private static readonly Dictionary<string, object> values = new Dictionary<string, object>();

	public static bool GetBoolean(string key, bool defaultValue = false)
	{
		object value;
		return values.TryGetValue(key, out value) && value is bool ? (bool)value : defaultValue;
	}

	public static void SetBoolean(string key, bool value)
	{
		values[key] = value;
	}

	public static string GetString(string key)
	{
		object value;
		return values.TryGetValue(key, out value) && value != null ? value.ToString() : string.Empty;
	}

	/// <summary>
	/// 全て削除
	/// </summary>
	public static void AllDelete()
	{
		values.Clear();
	}
}
