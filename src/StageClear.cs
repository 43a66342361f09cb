/*
 * Runs the stage-clear screen as a singleton: EventStart records progress, plays effects and fades
 * in the clear button and background, after which the joint panel appears. Awake builds three
 * TweenAlpha fades whose finish callbacks enable the button and show the joint panel; when
 * clearanima is off the last fade waits for OnClear. Button handlers hide rectangle ads and move
 * scenes through ISceneChange, which ignores requests while a camera fade runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class StageClear : Singleton<StageClear>
{
	#region プロパティ
	/// <summary>
	/// ステージクリア時のボタン.
	/// </summary>
	public bool IsClearButton
	{
		get
		{
			return clearobj.button.cachedGameObject.activeSelf;
		}
		set
		{
			clearobj.button.cachedGameObject.SetActive( value );
		}
	}
	/// <summary>
	/// ステージクリア時のオブジェクト.
	/// </summary>
	public bool IsActive
	{
		get
		{
			return clearobj.obj.activeSelf;
		}
		set
		{
			clearobj.obj.SetActive( value );
		}
	}
	/// <summary>
	/// クリアした際のジョイントオブジェクト.
	/// </summary>
	public bool IsJointActive
	{
		get
		{
			return jointobj.activeSelf;
		}
		set
		{
			// Showing the joint panel hides the clear button and the banner ad; hiding it shows
			// the clear button again.
			jointobj.SetActive( value );
			IsClearButton = !value;
			if ( Singleton<AdManager>.Instance != null && value )
			{
				Singleton<AdManager>.Instance.BannerHide();
			}
		}
	}
	#endregion

	#region 構造体
	[Serializable]
	public struct ClearObj
	{
		public GameObject obj, bg;
		public UI2DSprite button;
	}
	[Serializable]
	struct Comic
	{
		public GameObject body;
		public List<GameObject> pages;
	}
	#endregion

	[SerializeField]
	ClearObj clearobj;
	[SerializeField]
	GameObject bgcoll;
	[SerializeField]
	List<GameObject> snsicons;
	#region ジョイントシーンで使用するオブジェクト
	[SerializeField]
	GameObject jointobj;
	int stage_num;
	[SerializeField]
	GameObject stagelbl;
	[SerializeField]
	List<GameObject> stage_label = new List<GameObject>();
	[SerializeField]
	Comic comic;
	#endregion

	bool clearanima;
	List<TweenAlpha> clearfade = new List<TweenAlpha>();
	float firstfadetime, fadetime;

	void Awake()
	{
		// Reads a 'min,max' string, so the default '1,1.5' gives a random duration from 1 to 1.5
		// seconds; an unparsable part counts as 0.
		var fadetimestr = PlayerPrefs.GetString( "fadetime", "1,1.5" ).Split( ',' );
		float min = 0f, max = 0f;
		float.TryParse( fadetimestr[0], out min );
		float.TryParse( fadetimestr[1], out max );
		fadetime = UnityEngine.Random.Range( min, max );
		fadetimestr = PlayerPrefs.GetString( "firstfadetime", "1,1.5" ).Split( ',' );
		min = max = 0f;
		float.TryParse( fadetimestr[0], out min );
		float.TryParse( fadetimestr[1], out max );
		firstfadetime = UnityEngine.Random.Range( min, max );
		clearanima = PlayerPrefs.GetString( "clearanima", "off" ) == "on";

		// Start hidden; clearing the joint panel through its setter also reactivates the clear
		// button object, still invisible at alpha 0.
		if ( IsActive ) IsActive = false;
		if ( IsJointActive ) IsJointActive = false;

		// Both durations must be set before this call, which copies them into the tweens.
		ClearAnimationInit();
	}

	/// <summary>
	/// ステージクリア時のイベント.
	/// </summary>
	public void EventStart( Action action = null )
	{
		if( !AdManager.IsAd )
			Singleton<StageGroup>.Instance.IsObjColl = true;
		
		var activesceneid = SceneMerge.GetActiveSceneID();

		PririVan.PostData pd = new PririVan.PostData( "clearstage", activesceneid );

		StartCoroutine( PririVan.DataTransmission.LogToServer( false, pd ) );

		AudioController.Play( "clear" );

		if( action != null )
			action();

		// アドを非表示にする
		if ( Singleton<AdManager>.Instance != null )
		{
			Singleton<AdManager>.Instance.IconHide();
		}

		#region ステージの解放情報を記録する
		// For active scene 3 this stores 'ステージ4_解放' and 'ステージ3_クリア' as 1, then 'クリア' as 3.
		string stagenext = PublicMethod.StringBuild( "ステージ", SceneMerge.GetActiveSceneID() + 1, "_解放" );
		PlayerPrefs.SetInt( stagenext, 1 );
		string stagenum = PublicMethod.StringBuild( "ステージ", SceneMerge.GetActiveSceneID(), "_クリア" );
		PlayerPrefs.SetInt( stagenum, 1 );
		#endregion

		// ステージクリアの番号を記録する
		stage_num = SceneMerge.GetActiveSceneID();
		PlayerPrefs.SetInt( "クリア", stage_num );

		// stage_label is indexed from 0, so scene 3 shows stage_label[2]; scene IDs below 1 show
		// no label.
		if ( stage_num >= 1 )
		{
			stage_label[stage_num - 1].SetActive( true );
		}

		IsActive = true;

		bgcoll.SetActive( true );

		// ゲームクリアの施
		for ( int i = 0; i < 2; i++ )
		{
			// Only fades 0 and 1 start here; fade 2 waits for OnClear.
			clearfade[i].enabled = true;
			clearfade[i].PlayForward();
		}
	}

	void ClearAnimationInit()
	{
		// Add order fixes the indices: 0 fades the button, 1 and 2 both fade the background.
		clearfade.Add( clearobj.button.cachedGameObject.AddComponent<TweenAlpha>() );
		for ( int i = 0; i < 2; i++ )
		{
			clearfade.Add( clearobj.bg.AddComponent<TweenAlpha>() );
		}

		for ( int i = 0; i < clearfade.Count; i++ )
		{
			// Disabled so no tween runs until EventStart or OnClear enables it.
			clearfade[i].enabled = false;
		}

		clearobj.bg.GetComponent<UI2DSprite>().alpha =
			clearobj.button.alpha = 0f;
		// The button stays unclickable until fade 0 finishes and its callback enables the
		// collider.
		clearobj.button.GetComponent<Collider2D>().enabled = false;

		clearfade[0].from = 0f;
		clearfade[0].to = 1f;
		clearfade[0].duration = firstfadetime;
		clearfade[0].SetOnFinished( () => clearobj.button.GetComponent<Collider2D>().enabled = true );

		clearfade[1].from = 0f;
		clearfade[1].to = .4f;
		clearfade[1].duration = firstfadetime;
		if ( clearanima )
		{
			clearfade[1].SetOnFinished( () =>
			{
				IsJointActive = true;
				Session.SetBoolean( "クリアボタン", false );
				if ( Singleton<AdManager>.Instance != null )
				{
					Singleton<AdManager>.Instance.RectangleShow( "レクタングル" );
				}
			} );
		}
		else
		{
		// Fade 2 continues from 0.4 where fade 1 stops, after a 0.5 second delay, up to full
		// opacity over fadetime.
		clearfade[2].from = clearfade[1].to;
		clearfade[2].delay = 0.5f;
		clearfade[2].to = 1f;
		clearfade[2].duration = fadetime;
			clearfade[2].SetOnFinished( () =>
			{
				IsJointActive = true;
				// Clearing the Session flag lets OnClear respond again once the joint panel is
				// shown.
				Session.SetBoolean( "クリアボタン", false );
				if ( Singleton<AdManager>.Instance != null )
				{
					Singleton<AdManager>.Instance.RectangleShow( "レクタングル" );
				}
			} );
		}
	}

	#region InputButton
	/// <summary>
	/// ステージ選択画面へ.
	/// </summary>
	public void OnStageSelect()
	{
		AudioController.Play( "ok" );

		// The sound plays even when an active fade makes the tap do nothing.
		if ( CameraFade.IsActive ) return;

		// アドを非表示にする
		if ( Singleton<AdManager>.Instance != null )
		{
			Singleton<AdManager>.Instance.RectangleHide();
		}

		StartCoroutine( ISceneChange( "StageSelect" ) );
	}

	/// <summary>
	/// 他アプリを閲覧.
	/// </summary>
	public void OnMoreApp()
	{
		if ( Singleton<AdManager>.Instance != null )
		{
			AudioController.Play( "ok" );
			Singleton<AdManager>.Instance.MoreAppShow();
		}
	}

	public void OnShare()
	{
	}

	public void OnShareClose()
	{
	}

	public void OnReport()
	{
		AdManager.IsExclusion = true;

		AudioController.Play( "ok" );

		string emailAddress = "support@mail.example";    // メールアドレス.
		string title = PublicMethod.StringBuild( "android", " ", "1.0.0", " ", "脱出超能力", "：" + "不具合報告" );  // 件名.

		// メールを立ち上げる処理.
		title = PublicMethod.StringBuild( PublicMethod.MyEscapeURL( title ) );
		// Opens the device mail app through a mailto URL whose subject was escaped so its spaces
		// and Japanese text survive.
		string url = PublicMethod.StringBuild( "mailto:", emailAddress, "?subject=", title );
		Application.OpenURL( url );
	}

	/// <summary>
	/// クリア時のボタンクリック.
	/// </summary>
	public void OnClear()
	{
		AudioController.Play( "ok" );

		// 連打防止.
		if ( Session.GetBoolean( "クリアボタン", false ) ) return;

		// The Session flag stops repeated taps from restarting fade 2 until the joint panel
		// callback clears it.
		Session.SetBoolean( "クリアボタン", true );
		clearfade[2].enabled = true;
		clearfade[2].PlayForward();
	}

	/// <summary>
	/// ホーム画面へ.
	/// </summary>
	public void OnHome()
	{
		AudioController.Play( "ok" );

		// アドを非表示にする
		if ( Singleton<AdManager>.Instance != null )
		{
			Singleton<AdManager>.Instance.RectangleHide();
		}

		StartCoroutine( ISceneChange( "Title" ) );
	}

	/// <summary>
	/// リトライボタン.
	/// </summary>
	public void OnRetry()
	{
		AudioController.Play( "ok" );

		// アドを非表示にする
		if ( Singleton<AdManager>.Instance != null )
		{
			Singleton<AdManager>.Instance.RectangleHide();
		}

		// Retry reloads the active scene by name.
		string name = SceneMerge.GetActiveSceneName();

		StartCoroutine( ISceneChange( name ) );
	}

	/// <summary>
	/// 次へ.
	/// </summary>
	public void OnNext()
	{
		AudioController.Play( "ok" );

		// アドを非表示にする
		if ( Singleton<AdManager>.Instance != null )
		{
			Singleton<AdManager>.Instance.RectangleHide();
		}

		// 最後のステージかそうでないか
		NextScene();
	}
	void NextScene()
	{
		var nextname = SceneMerge.NextStageSceneName();

		StartCoroutine( ISceneChange( nextname ) );
	}
	#endregion

	#region JointObjInput
	public void OnReview()
	{
		AdManager.IsExclusion = true;
		// Sets IsExclusion before leaving the app to open the review address stored in
		// PlayerPrefs.
		Application.OpenURL( PlayerPrefs.GetString( "reviewurl" ) );
	}

	public void OnComic()
	{
		AudioController.Play( "ok" );
		// Skips ad hiding and goes straight to the next stage's scene.
		NextScene();
	}
	#endregion

	IEnumerator ISceneChange( string scenename = "" )
	{
		if ( CameraFade.IsActive ) yield break;

		// Locks further fades before starting a 0.5 second transition into the named scene.
		CameraFade.IsFadeLock = true;
		yield return CameraFade.Trans( 0.5f, scenename );
	}
}
