using System;
using UnityEngine;

/// <summary>
/// 入力をジェスチャー検出に渡し、フリックを判定する.
/// </summary>
public class TouchManager : MonoBehaviour
{
	/// <summary>
	/// フリックとみなす最小の移動量(ピクセル).
	/// </summary>
	[SerializeField]
	private float flickDistance = 50f;

	/// <summary>
	/// フリックとみなす最大の時間(秒).
	/// </summary>
	[SerializeField]
	private float flickTime = 0.5f;

	private static TouchManager instance;

	private CustomInput start;

	/// <summary>
	/// フリック完了.
	/// </summary>
	public event EventHandler<FlickEventArgs> FlickComplete;

	/// <summary>
	/// シーンのTouchManager、無ければ検出器と一緒に作る.
	/// </summary>
	public static TouchManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<TouchManager>();
			}
			if (instance == null)
			{
				var obj = new GameObject("TouchManager");
				obj.AddComponent<TouchDetector>();
				obj.AddComponent<DragDetector>();
				instance = obj.AddComponent<TouchManager>();
			}
			return instance;
		}
	}

	void Update()
	{
		if (Input.touches.Length == 0) return;

		var current = new CustomInput(Input.GetTouch(0), Time.time);
		foreach (var detector in GetComponents<IGestureDetector>())
		{
			detector.Enqueue(current);
		}
	}

	public void OnTouchStart(CustomInput input)
	{
		start = input;
	}

	/// <summary>
	/// ドラッグ中(フリックは押した位置と離した位置で判定するので何もしない).
	/// </summary>
	public void OnDrag(CustomInput input)
	{
	}

	/// <summary>
	/// 押した位置から離した位置への向きでフリックを判定する.
	/// </summary>
	public void OnTouchEnd(CustomInput input)
	{
		if (start == null) return;

		Vector2 move = input.Position - start.Position;
		float time = input.Time - start.Time;
		start = null;

		if (time > flickTime || Math.Max(Math.Abs(move.x), Math.Abs(move.y)) < flickDistance) return;

		FlickEventArgs.Direction4 direction;
		if (Math.Abs(move.x) > Math.Abs(move.y))
		{
			direction = move.x > 0 ? FlickEventArgs.Direction4.Right : FlickEventArgs.Direction4.Left;
		}
		else
		{
			direction = move.y > 0 ? FlickEventArgs.Direction4.Up : FlickEventArgs.Direction4.Down;
		}

		if (FlickComplete != null) FlickComplete(this, new FlickEventArgs(direction));
	}
}
