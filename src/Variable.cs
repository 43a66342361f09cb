/*
 * On Awake, looks up the two cushion objects by name through StageGroup, caches their
 * TweenPosition components, and finds the first TweenPositionController on this object or its
 * children.
 */
using UnityEngine;

public class Variable : MonoBehaviour
{
	#region プロパティ
	/// <summary>
	/// クラブルームのクッション左を取得.
	/// </summary>
	public TweenPosition GetClubCushionLeft { get; private set; }
	/// <summary>
	/// クラブルームのクッション右を取得.
	/// </summary>
	public TweenPosition GetClubCushionRight { get; private set; }
	/// <summary>
	/// Tweenのコントローラクラスを取得.
	/// </summary>
	public TweenPositionController GetTweenPosCon { get; private set; }
	#endregion

	#region 組み込み関数
	void Awake()
	{
		Init();
	}
	#endregion

	#region プログラム
	/// <summary>
	/// 初期化メソッド.
	/// </summary>
	public void Init()
	{
		// A cushion that is not found leaves its property null, so callers must check before using
		// it.
		GameObject left = StageGroup.GetStageObject( "クッション左" );
		if ( left != null )
		{
			GetClubCushionLeft = left.GetComponent<TweenPosition>();
		}
		GameObject right = StageGroup.GetStageObject( "クッション右" );
		if ( right != null )
		{
			GetClubCushionRight = right.GetComponent<TweenPosition>();
		}
		GetTweenPosCon = gameObject.GetComponentInChildren<TweenPositionController>();
	}
	#endregion
}
