/*
 * A collection entry that reads its unlock and read flags from PlayerPrefs, keyed by its ID. Init
 * must run first: it stores the callback, finds the Collider2D, takes the ID from the object name
 * and sets the display. Tapping marks the entry read and passes it to the callback.
 */
using System;
using UnityEngine;

public class CollectionButton : MonoBehaviour {

	public delegate void OnButtonDelegate(CollectionButton _this);
	public OnButtonDelegate CollectionEvent = null;

	/// <summary>
	/// Collider2Dの状態を取得、設定
	/// </summary>
	public bool IsColl2D
	{
		// With no Collider2D, the getter returns false and the setter is ignored.
		get{ return (coll2d != null) ? coll2d.enabled : false; }
		set{ if(coll2d != null){ coll2d.enabled = value; }}
	}

	/// <summary>
	/// 各種情報のパラメータ
	/// </summary>
	public string CollectionID
	{
		get{ return collectionid; }
		private set{ collectionid = value; }
	}
	private string collectionid;

	/// <summary>
	/// 各種情報の要素
	/// </summary>
	[SerializeField]
	private GameObject collectinitem = null;

	[SerializeField]
	private GameObject unread = null;

	[SerializeField]
	private GameObject alreadyread = null;

	private Collider2D coll2d = null;
	private bool isread = false;

	/// <summary>
	/// 初期化処理
	/// </summary>
	/// <param name="callback">Callback.</param>
	public void Init(OnButtonDelegate callback)
	{
		CollectionEvent = callback;
		coll2d = gameObject.GetComponent <Collider2D>();
		// Replace removes every occurrence; for example "Collection03" becomes "03".
		this.CollectionID = gameObject.name.Replace ("Collection", string.Empty);

		unread.SetActive (false);
		alreadyread.SetActive (false);
		SetButtonActive ();
	}

	/// <summary>
	/// Buttonの表示/非表示とボタン状態を設定
	/// </summary>
	public void SetButtonActive()
	{
		string collkey = PublicMethod.StringBuild( "コレクション_" , this.CollectionID);
		string readkey = PublicMethod.StringBuild( "コレクション_" , this.CollectionID , "_見た");

		// A flag counts as set only when the stored value is 1; a missing key reads as 0.
		this.isread = PlayerPrefs.GetInt (readkey, 0) == 1;
		// The unlock flag is written to the collider and then read back, so without a collider the
		// item stays hidden even when unlocked.
		this.IsColl2D = PlayerPrefs.GetInt (collkey, 0) == 1;
		collectinitem.SetActive (this.IsColl2D);

		// Locked entries keep both markers hidden, as Init set them.
		if (!this.IsColl2D) {
			return;
		}
		unread.SetActive (!this.isread);
		alreadyread.SetActive (this.isread);
	}

	/// <summary>
	/// 既読ボタン状態に変更
	/// </summary>
	public void CollectionRead()
	{
		// isread is refreshed only by SetButtonActive.
		if (isread) {
			return;
		}
		string savekey = PublicMethod.StringBuild ("コレクション_" , this.CollectionID , "_見た");
		PlayerPrefs.SetInt (savekey, 1);
		unread.SetActive (false);
		alreadyread.SetActive (true);
	}

	/// <summary>
	/// ボタン押下時に実行
	/// 既読状態にして、指定したメソッドを呼び出す
	/// </summary>
	public void OnCollection()
	{
		// Before Init has given a callback, a tap neither marks the entry read nor raises the
		// event.
		if (CollectionEvent != null) {
			CollectionRead();
			CollectionEvent (this);
		}
	}
}
