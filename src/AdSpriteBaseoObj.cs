/*
 * Tags one reference Transform with a screen point set in the Inspector and exposes the
 * world-space bounds of its Renderer.
 */
using UnityEngine;

/// <summary>
/// 基準Objの管理クラス
/// </summary>
public class AdSpriteBaseoObj : MonoBehaviour
{
	/// <summary>
	/// ポイント
	/// </summary>
	public enum Point
	{
		/// <summary>
		/// Unlike AdSpriteBase.Point this enum has no CUSTOM entry, so casting a value between the
		/// two shifts it by one: TOP is 2 there but 1 here, and 1 there means TOP_LEFT.
		/// </summary>
		TOP_LEFT,		///< 左上
		TOP,			///< 上
		TOP_RIGHT,		///< 右上
		LEFT,			///< 左
		CENTER,			///< 中央
		RIGHT,			///< 右
		BOTTOM_LEFT,	///< 左下
		BOTTOM,			///< 下
		BOTTOM_RIGHT,	///< 右下
	}

	/// <summary>
	/// Objのポイント
	/// </summary>
	[SerializeField]
	private Point point;
	/// <summary>
	/// 基準Objの変換トランスフォーム
	/// </summary>
	[SerializeField]
	private Transform obj;

	/// <summary>
	/// 描画領域
	/// </summary>
	/// <value>The render box.</value>
	public Bounds RenderBox
	{
		// Throws if obj is unset or has no Renderer.
		get{ return this.obj.GetComponent<Renderer>().bounds; }
	}

	// Use this for initialization
	void Start ()
	{
	
	}
}
