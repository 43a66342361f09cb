/*
 * Controls an in-house ad panel, an NGUI sprite inside a frame with a web view laid over the
 * sprite's area. Awake hides the frame, reads the display rate and target package name from
 * PlayerPrefs, and adds the install checker and web view. EnableDisplay decides whether to show
 * the panel. When it passes, it fits the web view to the sprite's collider and loads the ad page,
 * and a successful load marks the panel initialized. Display and Close then toggle visibility
 * through ViewStat, and both do nothing until that load has succeeded.
 */
using System;
using UnityEngine;

public class ActPackage : MonoBehaviour
{
	private string				errmessage = string.Empty;

	[SerializeField]
	private GameObject			frame = null;				///< ゲームオブジェクト
	[SerializeField]
	private UIBasicSprite		sprite = null;				///< スプライト
	private bool				view_stat = false;			///< 表示状態
	private bool				autoshow = false;			///< 自動表示フラグ

	private int					rate = 0;					///< 認証レート
	private string				installed = string.Empty;	///< 認証対象となるアプリ名

	private InstallCheckPlugin	ic = null;					///< インストールチェック

	public bool ViewStat
	{
		// The getter reads only the frame, so web view visibility is not reflected here.
		get{ return this.frame.activeSelf; }
		set
		{
			this.frame.SetActive( value );
			if( this.webviewobj != null )
			{
				this.webviewobj.SetVisibility(value);
			}
		}
	}

	void Awake()
	{
		this.errmessage = string.Empty;
		if( this.frame.activeSelf )
		{
			this.frame.SetActive( false );
		}
		// The rate is compared against a roll from 1 to 9, so the default 0 means the panel is
		// never shown.
		this.rate		= PlayerPrefs.GetInt("actadRate", 0 );
		this.installed	= PlayerPrefs.GetString("actadPackage", string.Empty );
		this.ic = this.gameObject.AddComponent<InstallCheckPlugin>();
		this.spritecoll2d = this.sprite.GetComponent<Collider2D>();
		if (this.webviewobj == null)
		{
			this.webviewobj = this.gameObject.AddComponent<WebViewObject>();
			this.webviewobj.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			});
		}
	}
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
	}

	/// <summary>
	/// 表示判定
	/// </summary>
	/// <returns><c>true</c>, if display was enabled, <c>false</c> otherwise.</returns>
	public bool EnableDisplay()
	{
		if( !AdManager.IsAd )
		{
			return false;
		}
		if( this.ic.isInstalled( this.installed ) )
		{
			Debug.LogWarning("ActAd: already installed : package=" + this.installed );
			return false;
		}
		// The integer Range excludes 10, giving rolls 1 to 9; with rate 5 the rolls 1 to 4 pass, 4
		// chances in 9, and a rate of 10 or more always passes.
		if (UnityEngine.Random.Range(1, 10) < this.rate)
		{
			SetUniWebViewMargin();
			Debug.Log("ActAd: Display OK");
			return true;
		}
		Debug.Log("ActAd: dont Displayed");
		return false;
	}

	/// <summary>
	/// Display this instance.
	/// </summary>
	public void Display()
	{
		// isinit is set only by a successful page load in SetUniWebViewMargin, so EnableDisplay
		// must have returned true first.
		if (!isinit)
		{
			DebugEx.AdLogWarning("ActPackage--->Init Err!!");
			return;
		}
		Debug.Log("ActPackage--->Display start!!!!!!!");
		ViewStat = true;
	}

	/// <summary>
	/// Close this instance.
	/// </summary>
	public void Close()
	{
		if (!isinit)
		{
			DebugEx.AdLogWarning("ActPackage--->Init Err!!");
			return;
		}
		Debug.Log("ActPackage--->Close start!!!!!!!");
		ViewStat = false;
	}
	private WebViewObject			webviewobj = null;
	private UniWebView				uniwebview = null;
	private Collider2D				spritecoll2d = null;

	private bool					isinit = false;

	private UniWebViewEdgeInsets	insets;

	/// <summary>
	/// Loads the uni web view.
	/// </summary>
	private void SetUniWebViewMargin()
	{
		// Converts the collider's world corners to screen pixels, where y counts up from the
		// bottom edge.
		Vector3 min = UICamera.mainCamera.WorldToScreenPoint(this.spritecoll2d.bounds.min);
		Vector3 max = UICamera.mainCamera.WorldToScreenPoint(this.spritecoll2d.bounds.max);

		// Each margin is the distance from one screen edge to the sprite. For example, on a
		// 1080-pixel-wide screen with the sprite spanning x 100 to 980, left is 100 and right is
		// 1080 - 980 = 100.
		int left	= (int)min.x;
		int down	= (int)min.y;
		int right	= Screen.width - (int)max.x;
		int up		= Screen.height - (int)max.y;

		this.webviewobj.SetMargins( left, up, right, down );

		try
		{
			this.webviewobj.LoadURLWithData( GetAccessURL() );
			this.isinit = true;
		}
		catch( System.Exception )
		{
			// A failed load leaves the panel uninitialized, so Display and Close refuse to act.
			this.isinit = false;
		}
	}

	/// <summary>
	/// アクセスURLを取得する
	/// </summary>
	/// <returns>The access URL.</returns>
	private string GetAccessURL()
	{
		// The page address is the server base URL plus adview.php with a fixed os and version
		// query.
		string url =
			PublicMethod.StringBuild (
				new object[] {
						ServerExamination.BaseURL,
						"adview.php",
						"?os=", "android",
						"&version=", "100"
				}
			);
		Debug.Log ("ActWebViewURL------>URL：" + url );
		return url;
	}

	public void LoadUniWebView()
	{
		// Unlike Display, this shows the panel without checking isinit.
		ViewStat = true;
	}

	public void Reload()
	{
	}
}
