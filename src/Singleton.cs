using UnityEngine;

/// <summary>
/// シングルトン基底クラス
/// シーン上の最初のインスタンスを返す
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	/// <summary>
	/// インスタンスを取得する(無ければシーンから探す)
	/// </summary>
	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<T>();
			}
			return s_instance;
		}
	}

	/// <summary>
	/// 最初のインスタンスなら保持してtrue、後から来た複製は破棄してfalse
	/// </summary>
	protected bool CheckInstance()
	{
		if (s_instance == null || s_instance == this)
		{
			s_instance = this as T;
			return true;
		}
		Destroy(gameObject);
		return false;
	}
}
