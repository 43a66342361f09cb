/*
 * Passes each frame's input to TouchManager's drag handler whenever that input reports dragging.
 */
using UnityEngine;

/// <summary>
/// ドラッグ検出クラス.
/// </summary>
public class DragDetector : MonoBehaviour, IGestureDetector
{

	/// <summary>
	/// 入力からドラッグ検出を行う.
	/// </summary>
	/// <param name="currentInput">今フレームの入力.</param>
	public void Enqueue(CustomInput currentInput)
	{
		// ドラッグしている
		if (currentInput.IsDrag)
		{
			TouchManager.Instance.OnDrag(currentInput);
		}
	}
}
