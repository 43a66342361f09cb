/*
 * Runs the collection screen. Start registers each CollectionPage under page by its ID, and each
 * CollectionButton inside each cb_pages container, wiring OnButton and PageTweenFinish as
 * callbacks, then fades the screen in. Pressing a button plays its page forward and hides the
 * normal UI. The back UI appears when that fade finishes, OnBack plays the page in reverse, and
 * the reverse finish brings the normal UI back. Arrow buttons step through cb_pages one container
 * at a time, while the title and select buttons disable every button's collider and fade to
 * another scene.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Collection : MonoBehaviour {

	#region - Field -
	/// <summary>
	/// 各種ボタンを格納したUIGroup
	/// </summary>
	[System.Serializable]
	class UIButton
	{
		public enum ArrowType
		{
			Left,
			Right
		}
		
		[SerializeField]
		private GameObject normal;

		[SerializeField]
		private GameObject back;

		[SerializeField]
		private GameObject left;

		[SerializeField]
		private GameObject right;

		public bool IsNormalUI
		{
			get{ return normal.activeSelf; }
			set{ normal.SetActive(value); }
		}

		public bool IsBackUI
		{
			get{ return back.activeSelf; }
			set{ back.SetActive(value); }
		}

		public bool IsLeftArrow
		{
			get{ return left.activeSelf; }
			set{ left.SetActive(value); }
		}

		public bool IsRightArrow
		{
			get{ return right.activeSelf; }
			set{ right.SetActive(value); }
		}

		/// <summary>
		/// Starting state for container 0: normal UI shown, back UI hidden, and only the right
		/// arrow visible.
		/// </summary>
		public void Init()
		{
			IsNormalUI = true;
			IsBackUI = false;
			IsLeftArrow = false;
			IsRightArrow = true;
		}

		private void Switch()
		{
			IsNormalUI = !IsNormalUI;
			IsBackUI = !IsNormalUI;
		}
	}

	[SerializeField]
	private UIButton uibutton = null;

	/// <summary>
	/// Tween実行時間
	/// </summary>
	[MyRange(0f, 1f)]
	[SerializeField]
	private float duration = 0.25f;

	/// <summary>
	/// 各ページをCollectionButtonの格納用リスト
	/// </summary>
	[SerializeField]
	private List<Transform> cb_pages = null;

	/// <summary>
	/// 各種ページを格納する親Hierarchy
	/// </summary>
	[SerializeField]
	private Transform page = null;

	/// <summary>
	/// CollectionButtonの格納用リスト
	/// </summary>
	private List<CollectionButton> buttons = new List<CollectionButton>();

	/// <summary>
	/// CollectionPageの格納用Dictionary
	/// </summary>
	private Dictionary<string, CollectionPage> pages = new Dictionary<string, CollectionPage>();

	/// <summary>
	/// 現在表示しているCollectionPageのキー
	/// </summary>
	private string pagename;

	/// <summary>
	/// 各ページの管理用要素
	/// </summary>
	private int cb_pagecount;
	#endregion
	IEnumerator Start() 
	{
		#region - Coroutine Part -
		// Children are sorted by name, so when two pages share an ID the first by name is kept and
		// later ones are neither initialized nor registered.
		page.Cast<Transform> ()
			.OrderBy (t => t.name)
			.ToList ()
			.ForEach (obj => {
				var collectionPage = obj.GetComponent<CollectionPage> ();
				if (collectionPage != null && !pages.ContainsKey (collectionPage.CollectionPageID)) {
					collectionPage.Init (duration, PageTweenFinish);
					pages.Add (collectionPage.CollectionPageID, collectionPage);
				}
			});
		
		// Buttons from every container go into one flat list, each sorted by name within its
		// container and added only once.
		for (int i = 0; i < cb_pages.Count; i++) {
			cb_pages[i]
				.Cast<Transform>()
				.OrderBy(cb_page => cb_page.name)
				.ToList()
				.ForEach(obj => {
					var collectionButton = obj.GetComponent<CollectionButton>();
					if(collectionButton != null && !buttons.Contains(collectionButton)) {
						collectionButton.Init(OnButton);
						buttons.Add(collectionButton);
					}
				});
		}
		#endregion
		
		#region - UI setting -
		uibutton.Init ();
		#endregion
		// The fade-in starts only after every page and button is initialized.
		yield return StartCoroutine (FadeManager.Instance.Brightly(0.5f));
		yield break;
	}

	/// <summary>
	/// Button押下時に実行
	/// キー値に合わせてページを表示
	/// ページ表示時にUI Buttonの状態を変更
	/// </summary>
	/// <param name="button">Button</param>
	void OnButton(CollectionButton button)
	{
		// The button's ID must match a page ID registered in Start, because the dictionary indexer
		// throws on a missing key.
		this.pagename = PublicMethod.StringBuild (button.CollectionID);
		pages [pagename].Play (true);
		// Only the normal UI is hidden here; the back UI waits for PageTweenFinish(false) so it
		// appears after the page has fully faded in.
		uibutton.IsNormalUI = false;
	}

	/// <summary>
	/// TweenFinish実行時に渡されるコールバック
	/// ページ表示時に実行される
	/// ページ非表示時にUI Buttonの状態を変更
	/// </summary>
	/// <param name="isreverse">Tweenの実行方向</param>
	void PageTweenFinish(bool isreverse)
	{
		// false is reported when a forward (show) tween ends, and true when a reverse (hide) tween
		// ends.
		if (!isreverse) {
			uibutton.IsBackUI = true;
		} else {
			uibutton.IsNormalUI = true;
		}
	}

	/// <summary>
	/// Back Button押下時に実行
	/// 表示ページをキー値を空にして、ページを非表示に指定
	/// </summary>
	public void OnBack()
	{
		pages [pagename].Play (false);
		pagename = string.Empty;
		// The back UI hides at once, but the normal UI returns only when the reverse tween
		// finishes.
		uibutton.IsBackUI = false;
	}

	/// <summary>
	/// Arrow Button押下時に実行
	/// </summary>
	/// <param name="objname">Arrow Buttonのゲームオブジェクト名</param>
	public void OnArrow(string objname)
	{
		// Matching is by substring and "Left" is tested first; a name containing neither word does
		// nothing.
		if (objname.Contains ("Left")) {
			ArrowExecution (UIButton.ArrowType.Left);
		} else if (objname.Contains ("Right")) {
			ArrowExecution (UIButton.ArrowType.Right);
		}
	}

	/// <summary>
	/// Arrow Buttonの処理
	/// ページ数の変更
	/// UIの変更
	/// </summary>
	/// <param name="type">Arrow Buttonの方向</param>
	void ArrowExecution(UIButton.ArrowType type)
	{
		cb_pages [this.cb_pagecount].SetActive (false);
		// Example with 3 containers: from 1, Right gives 2, which is at least Count - 1, so the
		// left arrow shows, the right arrow hides and the index stays 2. Left from 1 gives 0: the
		// left arrow hides and the right arrow shows. The clamps keep the index within 0..Count-1.
		this.cb_pagecount = (type == UIButton.ArrowType.Left) ? cb_pagecount - 1: cb_pagecount + 1;
		if(this.cb_pagecount <= 0)
		{
			uibutton.IsLeftArrow = false;
			uibutton.IsRightArrow = true;
			this.cb_pagecount = 0;
		}
		else if(this.cb_pagecount >= cb_pages.Count - 1)
		{
			uibutton.IsLeftArrow = true;
			uibutton.IsRightArrow = false;
			this.cb_pagecount = cb_pages.Count - 1;
		}
		else
		{
			uibutton.IsLeftArrow = true;
			uibutton.IsRightArrow = true;
		}
		cb_pages [this.cb_pagecount].SetActive (true);
	}

	/// <summary>
	/// Set by the first OnTitle or OnSelect and never cleared here, so only one scene change is
	/// started.
	/// </summary>
	private bool istap = false;

	/// <summary>
	/// タイトルボタン押下時に実行
	/// </summary>
	public void OnTitle()
	{
		if (istap) {
			return;
		}
		istap = true;
		// Disabling the colliders stops entries from being tapped while the screen fades out.
		buttons.ForEach (item => item.IsColl2D = false);
		StartCoroutine (FadeManager.Instance.Darkly ("Title", 0.5f));
	}

	/// <summary>
	/// ボス選択ボタン押下時に実行
	/// </summary>
	public void OnSelect()
	{
		if (istap) {
			return;
		}
		istap = true;
		buttons.ForEach (item => item.IsColl2D = false);
		StartCoroutine (FadeManager.Instance.Darkly ("StageSelect", 0.5f));
	}

}
