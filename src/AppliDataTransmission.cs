using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;

public class AppliDataTransmission : Singleton<AppliDataTransmission>
{
	[SerializeField , Header("アプリ情報データ送信")]
	private string	header1;

	public enum TransmissionType
	{
		する,
		しない,
	}
	
	static TransmissionType		データ送信;

	public string 		URL;						//送信URL

	private static DataType		データの種類 = DataType.起動回数;

	string 		data_url;

	private void Awake()
	{
		データ送信 = TransmissionType.する;
	}
	
	/// <summary>
	/// アプリ情報を送信
	/// </summary>
	/// <param name="type">送信するデータの種類</param>
	/// <param name="transmission">trueなら送信する</param>
	public static void DataTransmission( DataType type , bool transmission )
	{
		データの種類 = type;
		データ送信 = transmission ? TransmissionType.する : TransmissionType.しない;

		Singleton<AppliDataTransmission>.Instance._DataTransmission();
	}

	private void _DataTransmission()
	{
		StartCoroutine( "DataCreate" );
	}
	
	/// <summary>
	/// 送信するデータ作成
	/// </summary>
	public IEnumerator DataCreate()
	{
		//データ仕様
		//http://～/header.php?mode=mode&key=key&count=count
	
		StringBuilder data = new StringBuilder();
		data.Append( "?mode=" );															//modeデータ
		if( データの種類 == DataType.起動回数 ) 			data.Append( "login" );			//起動回数
		else if( データの種類 == DataType.ステージ別クリアカウント ) 	data.Append( "goal" );			//ステージクリアデータ
		else if( データの種類 == DataType.ステージ別プレイカウント ) 			data.Append( "play" );			//ステージ開始デーら
		else if( データの種類 == DataType.武器所持ユーザーカウント ) 	data.Append( "weapon" );			//武器取得データ
		data.Append( "&" );
		
		data.Append( "key=" );																//keyデータ
		string		date = System.DateTime.Today.ToString( "yyyyMMdd" );					//パラメータを取得
		if( データの種類 == DataType.起動回数 ) {
			data.Append( date );
		}
		else if( データの種類 == DataType.ステージ別クリアカウント ) {
			data.Append( "Goal" );
			data.Append( Session.GetString( "プレイステージ" ) );
		}
		else if( データの種類 == DataType.ステージ別プレイカウント ) {
			data.Append( Session.GetString( "プレイステージ" ) );
		}
		else if( データの種類 == DataType.武器所持ユーザーカウント ) {
			data.Append( Session.GetString( "武器購入" ) );
		}
		data.Append( "&" );
		
		data.Append( "count=" );															//countデータ
		if( データの種類 == DataType.起動回数 ) {
			data.Append( "1" );
		}
		else if( データの種類 == DataType.ステージ別クリアカウント ) {
			data.Append( "1" );
		}
		else if( データの種類 == DataType.ステージ別プレイカウント ) {
			data.Append( "1" );
		}
		else if( データの種類 == DataType.武器所持ユーザーカウント ) {
			data.Append( "1" );
		}
		data_url = URL + data.ToString();

		#if UNITY_ANDROID
		Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Small);
		Handheld.StartActivityIndicator();
		#endif
		
		if( データ送信 == TransmissionType.する ){
			Debug.Log( data_url );
			yield return StartCoroutine( "Transmission" );
		}
		
		#if UNITY_ANDROID
		Handheld.StopActivityIndicator ();
		#endif
		
		yield return null;
	}
	
	/// <summary>
	/// 送信
	/// </summary>
	/// <returns>なし</returns>
	private IEnumerator Transmission()
	{																							//(GET送信)
		Debug.Log( "DataTransmission::Transmission" );
		using( WWW www = new WWW( data_url ) ) {
			yield return www;
			
			if( string.IsNullOrEmpty( www.error ) ) {
				Debug.Log( "成功 : " + www.text );
			}
			else {
				Debug.LogWarning( "エラー : " + www.error );
			}
		}
	}
}
