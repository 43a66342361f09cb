using UnityEngine;

/// <summary>
/// 1フレーム分の入力情報.
/// </summary>
public class CustomInput
{
	public CustomInput(Touch touch, float time)
	{
		Position = touch.position;
		Time = time;
		IsDown = touch.phase == TouchPhase.Began;
		IsDrag = touch.phase == TouchPhase.Moved;
		IsUp = touch.phase == TouchPhase.Ended;
	}

	/// <summary>
	/// 押した.
	/// </summary>
	public bool IsDown { get; private set; }

	/// <summary>
	/// 離した.
	/// </summary>
	public bool IsUp { get; private set; }

	/// <summary>
	/// ドラッグしている.
	/// </summary>
	public bool IsDrag { get; private set; }

	/// <summary>
	/// スクリーン座標.
	/// </summary>
	public Vector2 Position { get; private set; }

	/// <summary>
	/// 入力時刻.
	/// </summary>
	public float Time { get; private set; }
}
