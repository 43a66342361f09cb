/*
 * Loads game settings once per run: the GameSetting asset from Resources, the remote parameter XML
 * when LoadXML is used, and dialogue text assets parsed into the asset's TextData stores. IsLoad
 * gates both load methods, so whichever of LoadXML or LoadSetting runs first decides which
 * Resources path supplies Data. The private parse helpers read the first node matching an XPath,
 * strip whitespace and convert it.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Parts部分でゲーム内パラメータを参照
/// </summary>
public class GameDataExtension
{
	/// <summary>
	/// Shared XML document that LoadXML fills and every parse helper reads, so the helpers need a
	/// successful load first.
	/// </summary>
	static XmlDocument param = new XmlDocument();

	/// <summary>
	/// Remote location of the parameter XML; its file name part is what the load log lines print.
	/// </summary>
	static string path = "http://config.example/fighter/params.php";

	#region プロパティ
	/// <summary>
	/// パラメータの情報を記入したゲームデータ.
	/// </summary>
	public static GameSetting Data { get; private set; }
	/// <summary>
	/// ファイル読み込みを行ったかを判断する.
	/// </summary>
	public static bool IsLoad { get; private set; }
	#endregion

	/// <summary>
	/// ファイルより、設定情報を読み込む
	/// </summary>
	public static void LoadXML()
	{
		if ( IsLoad ) return;

		#region scriptableの読み込み
		Data = Resources.Load<GameSetting>( "Settings/GameSetting" );
		Debug.Log( ( Data != null ? "GameSetting------->読み込み成功" : "GameSetting------->読み込み失敗" ) );
		#endregion

		Debug.Log( "param-------->" + param );

		try
		{
			// IsLoad is set before the request, so a failed load is not retried by later calls.
			IsLoad = true;
			param.XmlResolver = null;
			param.Load( path );
			SetGameData();

			StringBuilder sb = new StringBuilder();
			sb.Append( Path.GetFileName( path ) );
			sb.Append( "------->読み込み成功" );
			Debug.Log( sb.ToString() );
		}
		catch ( XmlException xe )
		{
			// Only XmlException is caught here; other exceptions from the load leave the method,
			// with IsLoad already true.
			StringBuilder sb = new StringBuilder();
			sb.AppendLine( xe.Message );
			sb.Append( Path.GetFileName( path ) );
			sb.Append( "------->読み込み失敗" );
			Debug.LogError( sb.ToString() );
		}
	}

	public static void LoadSetting()
	{
		if ( IsLoad ) return;

		if ( Data == null )
		{
			// Uses the Resources root path, unlike the Settings folder LoadXML uses; IsLoad is
			// only set when this load is attempted.
			Data = Resources.Load<GameSetting>( "GameSetting" );
			Debug.Log( ( Data != null ? "GameSetting------->読み込み成功" : "GameSetting------->読み込み失敗" ) );
			IsLoad = true;
		}
	}

	/// <summary>
	/// リソース上のパラメータファイルを読み込む.
	/// </summary>
	/// <param name="path">パス.</param>
	public static void LoadResourceStageText( string path )
	{
		// Makes sure Data exists before writing; each text asset found under the path becomes one
		// Data entry, in the order LoadAll returns them.
		LoadSetting();

		TextAsset[] texts = Resources.LoadAll<TextAsset>( path );
		for ( int i = 0; i < texts.Length; i++ )
		{
			// Joins continuation lines onto the previous line: 'k=a,b,c,d,e\n+f,g,h,i,j' becomes
			// 'k=a,b,c,d,e+f,g,h,i,j', which Content later splits on '+' into two dialogue lines.
			string text = texts[i].text.Replace( "\n+", "+" );
			Data.StageText.WriteData( text );
		}
	}

	/// <summary>
	/// リソース上のパラメータファイルを読み込む.
	/// </summary>
	/// <param name="path">パス.</param>
	public static void LoadResourceCommonText( string path )
	{
		LoadSetting();

		TextAsset[] texts = Resources.LoadAll<TextAsset>( path );
		for ( int i = 0; i < texts.Length; i++ )
		{
			string text = texts[i].text.Replace( "\n+", "+" );
			Data.CommonText.WriteData( text );
		}
	}

	#region 情報上のデータを記録する
	static void SetGameData()
	{
		
	}

	static void SetTapData()
	{
		
	}
	#endregion

	#region その他メソッド
	/// <summary>
	/// テキストを1行にして返す.
	/// </summary>
	/// <returns>The create.</returns>
	/// <param name="tags">Tags.</param>
	static string TagCreate( params string[] tags )
	{
		StringBuilder sb = new StringBuilder();

		for ( int i = 0; i < tags.Length; i++ )
		{
			sb.Append( tags[i] );
		}

		return sb.ToString();
	}

	/// <summary>
	/// パラメータ情報を10進数型で返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static decimal DecimalParse( string tag )
	{
		// Only the first node matching the XPath is read; text that does not parse leaves the
		// result 0.
		string text = Replace( param.SelectNodes( tag )[0].InnerText );
		decimal d = 0;
		decimal.TryParse( text, out d );
		return d;
	}

	/// <summary>
	/// パラメータ情報を単精度浮動小数点型で返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static float SingleParse( string tag )
	{
		string text = Replace( param.SelectNodes( tag )[0].InnerText );
		float f = 0f;
		float.TryParse( text, out f );
		return f;
	}

	/// <summary>
	/// パラメータ情報を符号付きの32ビット数に返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static int IntParse( string tag )
	{
		string text = Replace( param.SelectNodes( tag )[0].InnerText );
		int i = 0;
		int.TryParse( text, out i );
		return i;
	}

	/// <summary>
	/// パラメータ情報を文字列型で返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static string StringParse( string tag )
	{
		string text = Replace( param.SelectNodes( tag )[0].InnerText );
		return text;
	}

	/// <summary>
	/// パラメータ情報を10進数型で返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static decimal[] DecimalParses( string tag )
	{
		// The whitespace-stripped text is split on commas, so ' 1, 2.5 ' becomes [1, 2.5]; an
		// entry that fails to parse becomes 0.
		string[] texts = Replace( param.SelectNodes( tag )[0].InnerText ).Split( ',' );
		decimal[] d = new decimal[texts.Length];
		for ( int i = 0; i < texts.Length; i++ )
		{
			decimal.TryParse( texts[i], out d[i] );
		}
		return d;
	}

	/// <summary>
	/// パラメータ情報を単精度浮動小数点型で返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static float[] SingleParses( string tag )
	{
		string[] texts = Replace( param.SelectNodes( tag )[0].InnerText ).Split( ',' );
		float[] f = new float[texts.Length];
		for ( int i = 0; i < texts.Length; i++ )
		{
			float.TryParse( texts[i], out f[i] );
		}
		return f;
	}

	/// <summary>
	/// パラメータ情報を符号付きの32ビット数に返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static int[] IntParses( string tag )
	{
		// Each field is parsed independently, so '1,x,3' yields [1, 0, 3].
		string[] texts = Replace( param.SelectNodes( tag )[0].InnerText ).Split( ',' );
		int[] i = new int[texts.Length];
		for ( int j = 0; j < texts.Length; j++ )
		{
			int.TryParse( texts[j], out i[j] );
		}
		return i;
	}

	/// <summary>
	/// パラメータ情報を文字列型で返す.
	/// </summary>
	/// <returns>The parse.</returns>
	/// <param name="tag">Tag.</param>
	static string[] StringParses( string tag )
	{
		string[] texts = Replace( param.SelectNodes( tag )[0].InnerText ).Split( ',' );
		return texts;
	}

	/// <summary>
	/// 改行、スペース等を完全削除する.
	/// </summary>
	/// <returns>The replace.</returns>
	/// <param name="text">Text.</param>
	static string Replace( string text )
	{
		// Removes newlines, ASCII spaces, full-width spaces and tabs everywhere, not just at the
		// ends, so '1 000' reads as '1000'; carriage returns are kept.
		return text.Replace( "\n", string.Empty )
					.Replace( " ", string.Empty )
					.Replace( "　", string.Empty )
					.Replace( "\t", string.Empty );
	}
	#endregion
}
