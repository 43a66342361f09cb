using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Ad.WebView;

namespace Ad.WebView
{
	/// <summary>
	/// Web view icon.
	/// </summary>
	#if UNITY_EDITOR
	[DisallowMultipleComponent]
	#endif
	public class AdWebViewIcon : MonoBehaviour
	{
		#region private var
		private bool iswebview = false; // Webビュー表示確認用
		public bool IsWebView {
			get{ return this.iswebview; }
			set{
				if ( !this.isinit ) {
					DebugEx.AdLogWarning( "AdWebViewIcon--->Init Err!!" );
					return;
				}
				this.iswebview = value;
				DebugEx.AdLog( "AdWebViewIcon------>" + this.gameObject.name + ( this.iswebview ? "/On" : "/Off" ) );
				if( this.webviewobj != null ) {
					this.webviewobj.SetVisibility( value );
				}
			}
		}

		private UniWebView uniwebview;
		private WebViewObject webviewobj;
		
		private bool isinit = false;
		#endregion

		#region private method
		private static System.Action<string> ph;
		#endregion
		

		/// <summary>
		/// Initializes the AdWebViewIcon init.
		/// escape_webview/escape_icon.php, webview/icon.php
		/// </summary>
		public void Init( AdSettings.WebView.AdWebViewSettings.IconInfo param )
		{
			// Webビューの作成
			AdSettings.WebView.AdWebViewSettings.Margin margin = param.margin;
			string url = string.Empty;
			int size = Mathf.CeilToInt( Mathf.Min( margin.Width, margin.Height ) * DeviceInfo.DpiRatio );
			DebugEx.AdLog( "size--->" + size );

			if( param.mode == AdSettings.WebView.AdWebViewSettings.IconInfo.Mode.Company ) {
				url = PublicMethod.StringBuild( ServerExamination.BaseURL.Replace ( "psi", "ap_bana" ), "escape_webview/escape_icon.php", "?os=", "android", "&aid=", "10177", "&iconsize=", size, "&bkcolor=FFFFFF" );
			}else {
				url = PublicMethod.StringBuild( ServerExamination.BaseURL, "webview/icon.php", "?os=", "android", "&aid=", "10177", "&type=", param.TypeToString, "&iconsize=", size, "&bkcolor=FFFFFF" );
			}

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
			DebugEx.AdLog( "AdWebViewIcon--->Show" );
			this.IsWebView = true;
		}

		public void Hide()
		{
			DebugEx.AdLog( "AdWebViewIcon--->Hide" );
			this.IsWebView = false;
		}

		[System.Obsolete( "非推奨の表示メソッドです。Showを使って下さい。" )]
		public void VisibilityOff()
		{
			this.Show();
		}
		
		[System.Obsolete( "非推奨の非表示メソッドです。Hideを使って下さい。" )]
		public void VisibilityOn()
		{
			this.Hide();
		}
	}
}
