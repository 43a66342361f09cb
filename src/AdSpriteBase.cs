/*
 * Keeps a list of child transforms, each tagged with a screen point, for an ad sprite positioned
 * by a tk2d camera anchor. The Init context-menu command rebuilds that list from the object's
 * direct children in name order and tags every entry TOP. Each entry reports its world-space
 * renderer bounds through RenderBox. Pointinit asks the tk2dCameraAnchor on the same object to
 * update its transform now, then disables the anchor so it stops moving the object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// 基準Spriteクラス。どこに置いているかを管理。
/// </summary>
public class AdSpriteBase : MonoBehaviour
{
	/// <summary>
	/// ポイント
	/// </summary>
	public enum Point
	{
		CUSTOM,			///< カスタム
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
	/// 基準Spriteのトラック
	/// </summary>
	[System.Serializable]
	public struct BaseObj
	{
		public Point point;		///< 基準点
		/// <summary>
		/// 基準Objの変換トランスフォーム
		/// </summary>
		[SerializeField]
		private Transform obj;

		/// <summary>
		/// Init the specified _obj.
		/// </summary>
		/// <param name="_obj">Object.</param>
		public BaseObj( Transform _obj )
		{
			// A new entry is always tagged TOP; any other point has to be set afterwards in the
			// Inspector.
			this.obj = _obj;
			this.point	= Point.TOP;
		}

		/// <summary>
		/// 描画領域
		/// </summary>
		/// <value>The render box.</value>
		public Bounds RenderBox
		{
			// Throws if the transform is unset or has no Renderer, because GetComponent then
			// returns null.
			get{ return this.obj.GetComponent<Renderer>().bounds; }
		}
	}

	/// <summary>
	/// 基準Spriteリスト
	/// </summary>
	[SerializeField]
	private List<BaseObj> baseobj_list = new List<BaseObj>();

	/// <summary>
	/// ベース
	/// </summary>
	public string basetag;

	/// <summary>
	/// 基準リスト
	/// </summary>
	/// <value>The base object list.</value>
	public List<BaseObj> BaseObjList
	{
		get{ return this.baseobj_list; }
	}

	[ContextMenu("Init")]
	private void Init()
	{
		// Clearing first keeps repeated runs of the menu command from adding the same children
		// twice.
		this.baseobj_list.Clear();
		// Cast<Transform> walks only the direct children, not grandchildren; OrderBy is stable, so
		// children with equal names keep their hierarchy order.
		Transform[] objlist = this.transform.Cast<Transform>().OrderBy(t => t.name).ToArray();
		foreach( Transform t in objlist )
		{
			BaseObj o = new BaseObj( t );
			this.baseobj_list.Add( o );
		}
	}
	
	/// <summary>
	/// カメラから見てカメラの表示ポイントに配置させる。
	/// </summary>
	/// <param name="adcamera">Adcamera.</param>
	public void Pointinit( Camera adcamera )
	{
		tk2dCameraAnchor anchor = this.gameObject.GetComponent<tk2dCameraAnchor>();
		// Without a tk2dCameraAnchor on this object the call does nothing.
		if( anchor == null )
		{
			return;
		}
		
		// 初期位置とサイズを算出
		anchor.ForceUpdateTransform();
		
		// 自動処理フラグオフ
		anchor.enabled = false;
		
		for( int s = 0 ; s < this.baseobj_list.Count ; ++s )
		{
			if( this.baseobj_list[s].point == Point.TOP_LEFT )
			{
			}
			else if( this.baseobj_list[s].point == Point.TOP )
			{
			}
			else if( this.baseobj_list[s].point == Point.TOP_RIGHT )
			{
			}
			else if( this.baseobj_list[s].point == Point.LEFT )
			{
			}
			else if( this.baseobj_list[s].point == Point.CENTER )
			{
			}
			else if( this.baseobj_list[s].point == Point.RIGHT )
			{
			}
			else if( this.baseobj_list[s].point == Point.BOTTOM_LEFT )
			{
			}
			else if( this.baseobj_list[s].point == Point.BOTTOM )
			{
			}
			else if( this.baseobj_list[s].point == Point.BOTTOM_RIGHT )
			{
			}
		}
	}

}
