/*
 * Downloads hint text files one after another from the server's hint folder and parses them into a
 * key-to-text dictionary. Init stores the stage id and starts the downloads without waiting, so
 * GetData returns "None" for any key not yet loaded. GetData builds its key from a subkey and the
 * two-digit stage id. Download errors and exceptions are logged rather than thrown.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace EscapeSystem
{
	public class HintTextDL : MonoBehaviour {
		#region EditorParam
		[SerializeField] protected List<string> splittags;
		#endregion EditorParam
		public void DataDebugLog()
		{
			datas.ToList().ForEach((data)=>
				{
					Debug.Log(string.Format("key[{0}]--------->{1}",data.Key,data.Value));
				});
		}

		public UnityEngine.Coroutine TextDL(params string[] paths)
		{
			return StartCoroutine(_TextDL(paths));
		}


		/// <summary>
		/// Each file finishes before the next starts, so later files overwrite equal keys from
		/// earlier ones.
		/// </summary>
		private IEnumerator _TextDL( params string[] paths )
		{
			for( int i = 0 ; i < paths.Length ; i ++ )
			{
				yield return StartCoroutine( ITextDL(paths[i]) );
			}
		}

		private IEnumerator ITextDL( string path )
		{
			var url = PublicMethod.StringBuild(ServerExamination.BaseURL ,"hint/", path, ".txt");
			using( var www = new WWW(url) )
			{
				yield return www;
				try 
				{
					if( www.isDone ) 
					{
						if( string.IsNullOrEmpty(www.error) )
						{
							DataDeserialize(www.text);
						}
						else Debug.LogWarningFormat("URL----->{0}\n{1}",url,www.error);
					}
					else Debug.LogWarningFormat("URL----->{0}\n{1}",url,www.error);
				}
				catch( Exception e )
				{
					Debug.LogException(e);
				}
			}
		}
		/// <summary>
		/// Lines are split on splittags and those starting with // are skipped. The rest split on
		/// the full-width equals sign into key and value, and the literal text 0x0A becomes a
		/// newline. A line without the sign stores "None" under hint_ plus the stage id. Only the
		/// text between the first and second sign is kept.
		/// </summary>
		protected virtual void DataDeserialize( string dldata )
		{
			var split_lines = dldata.Split(splittags.ToArray(),System.StringSplitOptions.None);
			for( int i = 0 ; i < split_lines.Length ; i ++ )
			{
				if(split_lines[i].StartsWith("//")) continue;
				var key = string.Format("hint_{0}",stageid.ToString("d2"));
				var value = "None";
				var split_values = split_lines[i].Split('＝');
				if( split_values != null && split_values.Length >= 2 )
				{
					key = split_values[0].Replace("\r",string.Empty).Replace("\n",string.Empty);
					value = split_values[1].TrimEnd(new char[] { '\n' });
					value = value.Replace("0x0A","\n");
				}

				if( !datas.ContainsKey(key) )
				{
					datas.Add( key , value );
					continue;
				}
				datas[key] = value;
			}
			DataDebugLog();
		}

		/// <summary>
		/// Subkey "hint" with stage 3 gives "hint_03"; ids of three digits are not truncated.
		/// </summary>
		public string GetData(string subkey)
		{
			var key = new System.Text.StringBuilder();
			key.Append(subkey).Append("_").Append(stageid.ToString("d2"));
			return datas.ContainsKey(key.ToString()) ? datas[key.ToString()] : "None";
		}

		public virtual void Init( int _stageid , params string[] paths )
		{
			stageid = _stageid;
			TextDL(paths);
		}

		protected Dictionary<string,string> datas = new Dictionary<string,string>();
		protected int stageid;
	}
}
