using UnityEngine;

/// <summary>
/// 自社脱出ゲームのバナー
/// </summary>
public class AdEscapeBaner : MonoBehaviour
{
	public void Show()
	{
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
