/*
 * Stores dialogue parsed from text assets, one Data entry per asset, and looks lines up by key for
 * a stage. Each asset holds 'key=value' lines; a value is a '+'-separated list of comma-separated
 * fields, each becoming a Line with plate name, face, plate type, point type and text. Callers
 * attach click and line start or end callbacks to a Line after parsing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TextData
{
	/// <summary>
	/// データ保存用のデータリスト.
	/// </summary>
	[SerializeField]
	List<Data> data = new List<Data>();
	/// <summary>
	/// データ型.
	/// </summary>
	public enum DataType
	{
		Common,
		Stage
	}

	public List<Data> GetData
	{
		get
		{
			return data;
		}
	}

	#region プログラム
	public void Init()
	{
		// Called before reloading so entries from a previous load are not kept alongside new ones.
		data.Clear();
	}

	/// <summary>
	/// データの情報を記載する.
	/// </summary>
	public void WriteData( string d_data )
	{
		data.Add( new Data( d_data ) );
	}

	/// <summary>
	/// テキストの情報を取得する.
	/// </summary>
	public List<Data.Content.Line> GetText( string key )
	{
		List<Data.Content.Line> content = null;
		try
		{
			// Active scene ID 1 reads entry 0, ID 3 reads entry 2.
			int id = SceneMerge.GetActiveSceneID() - 1;
			Debug.Log( "id---------->" + id );
			content = data[id].Text[key].LineData;
		}
		catch ( Exception e )
		{
			// Any failure, such as an index out of range or a missing key, falls back to the last
			// entry; if that entry also lacks the key, or there are no entries, the exception
			// leaves this method.
			content = data[data.Count - 1].Text[key].LineData;
			string error = PublicMethod.StringBuild( "GetText key--->", key, "\n", e.Message );
			Debug.LogWarning( error );
		}
		return content;
	}

	/// <summary>
	/// テキストの情報を取得する.
	/// </summary>
	public List<Data.Content.Line> GetText( int stagenum, string key )
	{
		List<Data.Content.Line> content = null;
		try
		{
			// Unlike the overload above, stagenum is used as the index with no offset, so 0 is the
			// first entry.
			content = data[stagenum].Text[key].LineData;
		}
		catch ( Exception e )
		{
			content = data[data.Count - 1].Text[key].LineData;
			string error = PublicMethod.StringBuild( "GetText key--->", key, "\n", e.Message );
			Debug.LogWarning( error );
		}
		return content;
	}
	#endregion

	#region データクラス
	/// <summary>
	/// データのパラメータを記録する.
	/// </summary>
	public class Data
	{
		/// <summary>
		/// データ確認.
		/// </summary>
		public bool check;
		/// <summary>
		/// テキスト情報.
		/// </summary>
		Dictionary<string, Content> text = new Dictionary<string, Content>();

		#region コンストラクタ
		/// <summary>
		/// コンストラクタ.
		/// </summary>
		public Data( string d_data )
		{
			string[] split = d_data.Split( '\n' );
			for ( int i = 0; i < split.Length; i++ )
			{
				// Any line containing '//' anywhere, even inside dialogue text, is skipped, as is
				// an empty line.
				if ( split[i].Length == 0 || split[i].Contains( "//" ) )
					continue;

				// Only the part between the first and second '=' is used, so 'k=a=b' stores 'a';
				// lines without '=' are ignored and a repeated key keeps its first value.
				string[] s = split[i].Split( '=' );
				if ( s.Length >= 2 )
				{
					string key = s[0];
					Content cont = new Content( s[1] );
					if ( !text.ContainsKey( key ) )
						text.Add( key, cont );
				}
			}
		}
		#endregion

		#region プロパティ
		/// <summary>
		/// テキスト情報を取得する.
		/// </summary>
		public Dictionary<string, Content> Text
		{
			get
			{
				return text;
			}
		}
		#endregion

		#region テキスト情報クラス
		/// <summary>
		/// セリフ情報.
		/// </summary>
		public class Content
		{
			/// <summary>
			/// チェック確認.
			/// </summary>
			public bool check;
			/// <summary>
			/// ラインデータリスト.
			/// </summary>
			List<Line> linedata_list = new List<Line>();

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			/// <param name="value">Value.</param>
			public Content( string value )
			{
				// Each '+' part is one dialogue line; a part with fewer than five comma fields is
				// dropped and fields after the fifth are ignored, so text cannot contain a comma.
				string[] splits = value.Split( '+' );
				for ( int i = 0;i < splits.Length;i++ )
				{
					string[] lines = splits[i].Split( ',' );
					if ( lines.Length >= 5 )
					{
						string platename = lines[0];
						string face = lines[1];
						string platetype = lines[2];
						string pointtype = lines[3];
						// ';;' in the text becomes a newline, since real newlines already separate
						// keys.
						string text = lines[4].Replace( ";;", "\n" );

						// Fields are passed by position, so the second field becomes face, the
						// third plate type and the fourth point type.
						linedata_list.Add( new Line( platename, face, platetype, pointtype, text ) );
					}
				}
			}

			/// <summary>
			/// プロパティ.
			/// </summary>
			public List<Line> LineData
			{
				get
				{
					return linedata_list;
				}
			}

			/// <summary>
			/// サウンドの列挙型.
			/// </summary>
			public enum SoundType
			{
				BGM, SE
			}

			/// <summary>
			/// セリフ行クラス.
			/// </summary>
			public class Line
			{
				/// <summary>
				/// コンストラクタ.
				/// </summary>
				/// <param name="_platename">プレートの名前.</param>
				/// <param name="_pointtype">ポイントタイプ.</param>
				/// <param name="_face">フェイス名.</param>
				public Line( string _platename, string _face, string _platetype, string _pointtype, string _text )
				{
					this.platename = _platename;
					this.face = _face;
					// Any value other than '有' gives PlateType.Name, and any value other than '左'
					// gives PointType.Right.
					this.platetype = ( _platetype == "有" ? TextPlate.PlateType.Icon : TextPlate.PlateType.Name );
					this.pointtype = ( _pointtype == "左" ? TextPlate.PointType.Left : TextPlate.PointType.Right );
					this.text = _text;
				}

				/// <summary>
				/// プレートの名前を取得する.
				/// </summary>
				public string platename { get; private set; }
				/// <summary>
				/// フェイス名.
				/// </summary>
				public string face { get; private set; }
				/// <summary>
				/// テキストプレートのポイントタイプ.
				/// </summary>
				public TextPlate.PointType pointtype { get; private set; }
				/// <summary>
				/// プレートタイプ.
				/// </summary>
				public TextPlate.PlateType platetype { get; private set; }
				/// <summary>
				/// テキスト情報.
				/// </summary>
				public string text { get; private set; }
				/// <summary>
				/// クリック処理.
				/// </summary>
				public Func<System.Collections.IEnumerator> ClickEvent { get; set; }
				/// <summary>
				/// ラインの開始.
				/// </summary>
				public Action LinestartAction { get; set; }
				/// <summary>
				/// ラインの終了.
				/// </summary>
				public Action LineendAction { get; set; }
				/// <summary>
				/// ラインの終了のコルーチン.
				/// </summary>
				public Func<System.Collections.IEnumerator> LineendCoroutine { get; set; }
				/// <summary>
				/// テキストを1行にするかどうか.
				/// </summary>
				public bool IsLine { get; set; }
				/// <summary>
				/// クリック時のイベント.
				/// </summary>
				public Action ClickActionEvent { get; set; }
			}
		}
		#endregion
	}
	#endregion
}
