/*
 * Keeps stage data as a static string-to-string map that is read from, and written back to, a text
 * of key=value entries joined by '&'. StageDownLoad saves a downloaded text as
 * StageData/StageData.txt under the persistent data path. DataLoad parses that file into the map,
 * and StandaloneDataLoad parses the StageData text resource instead. Create writes the map back to
 * the same file. GetData, SetData and GetDataCount act on whatever the last load or SetData calls
 * left in the map.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System;

public class DataFile : MonoBehaviour
{

	// UTF-8 マップ用エンコーディング
	static System.Text.Encoding encoding = new System.Text.UTF8Encoding(false);

	/// <summary>
	/// Shared by every method; each load clears it first, so a load throws away any SetData changes
	/// that Create has not yet written.
	/// </summary>
	static Dictionary<string, string> mapinfo = new Dictionary<string, string>();
	public static bool FileExists(string path)
	{
		return File.Exists(path);
	}

	public static System.Collections.IEnumerator StageDownLoad(string url)
	{
		using (WWW www = new WWW(url))
		{
			yield return www;
			try
			{
				// Only a finished request with no error is stored; an empty body leaves any
				// existing file untouched.
				if ((www.isDone) && (String.IsNullOrEmpty(www.error)))
				{
					Debug.Log("ロード成功 : " + www.text);

					if (!string.IsNullOrEmpty(www.text))
					{
						string path = Application.persistentDataPath + "/StageData/StageData.txt";
						string directoryPath = System.IO.Path.GetDirectoryName(path);
						if (!System.IO.Directory.Exists(directoryPath))
						{
							System.IO.Directory.CreateDirectory(directoryPath);
						}

						// Trailing '&' and spaces are trimmed because the loaders split on '&',
						// and an empty last entry would have no '=' part to index.
						File.WriteAllText(path, www.text.TrimEnd('&', ' '), encoding);
					}
				}
				else
				{
					Debug.LogWarning("エラー : " + www.error);
					yield break;
				}
			}
			catch (System.IO.FileNotFoundException e)
			{
				Debug.LogException(e);
				yield break;
			}
			catch (System.Exception e)
			{
				Debug.LogException(e);
				yield break;
			}
		}
		yield return null;
	}

	// 永続データパスからロードする
	public static void DataLoad()
	{
		string path = Application.persistentDataPath + "/StageData/StageData.txt";
		string directoryPath = System.IO.Path.GetDirectoryName(path);
		if (!System.IO.Directory.Exists(directoryPath))
		{
			System.IO.Directory.CreateDirectory(directoryPath);
		}
		DataLoad(path);

	}

	// アセットのリソースからロード
	public static void StandaloneDataLoad()
	{
		mapinfo.Clear();
		TextAsset csvfile = Resources.Load("StageData") as TextAsset;
		// Each '&' piece must contain '='. A piece without it, such as an empty one, makes the [1]
		// index throw, and a repeated key makes Add throw.
		var info = csvfile.text.Split(new Char[] { '&' });

		for (int i = 0; i < info.Length; i++)
		{
			string command = info[i].Split(new Char[] { '=' })[0];
			string data = info[i].Split(new Char[] { '=' })[1];

			mapinfo.Add(command, data);
			Debug.Log("Load C = " + command + " : D = " + data);
		}
	}

	public static void DataLoad(string path)
	{
		if (!File.Exists(path))
		{
			// A missing file is created empty, so a first run reads nothing and leaves the map
			// empty.
			File.WriteAllText(path, string.Empty, encoding);
		}

		mapinfo.Clear();

		// 読み込みモードで対象のファイルを開く
		using (StreamReader sr = new StreamReader(path, encoding))
		{
			try
			{
				// Peek returns -1 at end of file. Every line is parsed, and the keys from all
				// lines go into one map, so a key repeated on another line also throws.
				while (sr.Peek() >= 0)
				{
					// 一行読み込む
					string file = sr.ReadLine();
					Debug.Log(" ロード ");


					var info = file.Split(new Char[] { '&' });


					for (int i = 0; i < info.Length; i++)
					{

						string command = info[i].Split(new Char[] { '=' })[0];
						string data = info[i].Split(new Char[] { '=' })[1];


						mapinfo.Add(command, data);
						Debug.Log("Load C = " + command + " : D = " + data);
					}

				}
			}
			catch (FileNotFoundException e)
			{
				Debug.LogWarning(e.ToString());
			}
		}
	}

	public static void Create()
	{

		// Copying into a SortedDictionary writes the entries in key order: for example, {b=2, a=1}
		// becomes "a=1&b=2" once the final '&' is trimmed.
		SortedDictionary<string, string> items = new SortedDictionary<string, string>(mapinfo);

		StringBuilder sb = new StringBuilder();
		foreach (KeyValuePair<string, string> pair in items)
		{
			sb.Append(pair.Key.ToString());
			sb.Append("=");
			sb.Append(pair.Value.ToString());
			sb.Append("&");
		}
		string path = Application.persistentDataPath + "/StageData/StageData.txt";
		string directoryPath = System.IO.Path.GetDirectoryName(path);
		if (!System.IO.Directory.Exists(directoryPath))
		{
			System.IO.Directory.CreateDirectory(directoryPath);
		}

		File.WriteAllText(path, sb.ToString().TrimEnd('&', ' ', '\n', ','), encoding);

	}


	public static void CommandInfo()
	{

		foreach (string command in mapinfo.Keys)
		{
			Debug.Log("Key=" + command);
			Debug.Log("Data=" + mapinfo[command].ToString());
		}
	}

	public static string GetData(string command)
	{

		string data = string.Empty;

		// A missing key yields an empty string, not null.
		if (mapinfo.ContainsKey(command))
		{
			data = mapinfo[command].ToString();
		}

		return data;
	}


	public static int GetDataCount()
	{
		return mapinfo.Count;
	}
	public static void SetData(string command, string data)
	{
		// Adds a new key or overwrites an existing one, so unlike the loaders it never throws on a
		// duplicate.
		if (!mapinfo.ContainsKey(command))
		{
			mapinfo.Add(command, data);
		}
		else
		{
			mapinfo[command] = data;
		}
	}

}
