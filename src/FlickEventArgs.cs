using System;

/// <summary>
/// フリックイベント情報.
/// </summary>
public class FlickEventArgs : EventArgs
{
	public enum Direction4
	{
		Up,
		Down,
		Left,
		Right,
	}

	public FlickEventArgs(Direction4 direction)
	{
		Direction = direction;
	}

	/// <summary>
	/// フリックした方向.
	/// </summary>
	public Direction4 Direction { get; private set; }
}
