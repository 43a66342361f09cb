using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

namespace Ad.WebView
{
	/// <summary>
	/// Web view banner.
	/// </summary>
	#if UNITY_EDITOR
	[DisallowMultipleComponent]
	#endif
	public class AdWebViewBanner : MonoBehaviour
	{
		#region private var
		private UniWebView uniwebview;
		private WebViewObject webviewobj;

		private bool iswebview = false;	// Webビュー表示確認用
		public bool IsWebView {
			get{ return this.iswebview; }
			set{
				if ( !this.isinit ) {
					DebugEx.AdLogWarning( "AdWebViewBanner--->Init Err!!" );
					return;
				}
				this.iswebview = value;
				DebugEx.AdLog( "AdWebViewBanner------>" + this.gameObject.name + ( this.iswebview ? "/On" : "/Off" ) );
				if( this.webviewobj != null ) {
					this.webviewobj.SetVisibility( this.iswebview );
				}
			}
		}

		private bool isinit = false;
		#endregion

		#region private method
		private static System.Action<string> pf;
		#endregion
		
		/// <summary>
		/// Banner
		/// webview/banner/footer.php, webview/banner/header.php
		/// </summary>
		/// <param name="param">Parameter.</param>
		public void BannerInit( AdSettings.WebView.AdWebViewSettings.BannerInfo param )
		{
			// Webビューの作成

			AdSettings.WebView.AdWebViewSettings.Margin margin = param.margin;

			string url = string.Empty;
			string aid = string.Empty;
			#if AD_LOCAL
				aid = "10177";
			#else
				aid = "10177";
			#endif
			// gravity で使用するWEBを分ける
			// TOP_CENTER はheaderを使用
			// それ以外のプロパティはfooter
			url = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/banner/footer.php", "?os=", "android", "&aid=", aid, "&type=", param.TypeToString );

			if( param.gravity == AdSettings.WebView.AdWebViewSettings.Gravity.TOP_CENTER ) {
				url = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/banner/header.php", "?os=", "android", "&aid=", aid, "&type=", param.TypeToString );

				margin.Bottom = Screen.height - Mathf.CeilToInt( 50f * DeviceInfo.WebDpiRatio );
			}else if( param.gravity == AdSettings.WebView.AdWebViewSettings.Gravity.CENTER ) {
				margin.Top = Screen.height - Mathf.CeilToInt( ( Screen.height / 2 ) + 25f * DeviceInfo.WebDpiRatio );
				margin.Bottom = Mathf.CeilToInt( ( Screen.height / 2 ) - 25f * DeviceInfo.WebDpiRatio );
			}else {
				margin.Top = Screen.height - Mathf.CeilToInt( 50f * DeviceInfo.WebDpiRatio );
			}
			margin.Left = Mathf.CeilToInt( ( Screen.width / 2 ) - 160f * DeviceInfo.WebDpiRatio );
			margin.Right = Screen.width - Mathf.CeilToInt( ( Screen.width / 2 ) + 160f * DeviceInfo.WebDpiRatio );

			#if !UNITY_EDITOR
				DebugEx.AdLog( "WebViewURL->" + url );
			#endif

			string msg = PublicMethod.StringBuild( "AdWebViewBanner-->RectangleInit ", margin.ToString() );
			DebugEx.AdLog( msg );

			this.CreateUniWebView( url, margin, param.automaticDisplay );
		}

		/// <summary>
		/// Rectangle
		/// webview/banner/rectangle.php
		/// </summary>
		/// <param name="param">Parameter.</param>
		public void RectangleInit( AdSettings.WebView.AdWebViewSettings.BannerInfo param )
		{
			// Webビューの作成
			string aid = string.Empty;
			#if AD_LOCAL
				aid = "10177";
			#else
				aid = "10177";
			#endif
			string url = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/banner/rectangle.php", "?os=", "android", "&aid=", aid, "&type=", param.TypeToString );
			AdSettings.WebView.AdWebViewSettings.Margin margin = param.margin;

			string msg = PublicMethod.StringBuild( "AdWebViewBanner-->RectangleInit ", margin.ToString() );
			DebugEx.AdLog( msg );

			this.CreateUniWebView( url, margin, param.automaticDisplay );
		}
		
		/// <summary>
		/// Webビューオブジェクトの作成
		/// </summary>
		/// <param name="url">URL</param>
		/// <param name="margin">Webビューオブジェクトの外部マージン</param>
		/// <param name="isautoshow">Is autoshow.</param>
		private void CreateUniWebView( string url, AdSettings.WebView.AdWebViewSettings.Margin margin, bool isautoshow )
		{
			if( this.webviewobj == null ) {
				this.webviewobj = this.gameObject.AddComponent<WebViewObject>();
				this.webviewobj.Init(msg => {
					DebugEx.AdLog( string.Format("CallFromJS[{0}]", msg) );
				});
				// 引数はピクセル単位
				
				this.webviewobj.SetMargins( margin.Left, margin.Top, margin.Right, margin.Bottom );
				try {
					this.webviewobj.LoadURLWithData( url );
					this.isinit = true;
				} catch( System.Exception ) {
					this.isinit = false;
				}
			}
		}
		
		public void Show()
		{
			this.IsWebView = true;
		}

		public void Hide()
		{
			this.IsWebView = false;
		}
	}
}
