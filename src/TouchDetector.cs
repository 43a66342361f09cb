/*
 * Sends presses and releases to TouchManager; if one frame reports both, touch start runs before
 * touch end.
 */
using UnityEngine;

/// <summary>
/// タッチ検出クラス.
/// </summary>
public class TouchDetector : MonoBehaviour, IGestureDetector
{
	/// <summary>
	/// 入力からタッチ検出を行う.
	/// </summary>
	/// <param name="currentInput">今フレームの入力.</param>
	public void Enqueue(CustomInput currentInput)
	{
		if (currentInput.IsDown)
		{
			TouchManager.Instance.OnTouchStart(currentInput);
		}
		if (currentInput.IsUp)
		{
			TouchManager.Instance.OnTouchEnd(currentInput);
		}
	}
}
