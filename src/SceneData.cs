/*
 * Holds a serialized folder path and a list of scene entries, each made up of a name and the flag
 * iseneble.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// シーン情報格納
/// </summary>
public class SceneData : ScriptableObject {

	[SerializeField]
	public string folderpath;
	/// <summary>
	/// シーン情報格納プロパティ
	/// 0番目にゲーム開始時シーンを指定(エディタ上では利用しない)
	/// </summary>
	/// <value>The scene infos.</value>
	public List<SceneInfo> SceneInfos{ get{ return sceneinfos;}}

	[SerializeField]
	private List<SceneInfo> sceneinfos = new List<SceneInfo>();

	// パスは「参照先シーンパス」「参照先シーンディレクトリ」「参照先シーン名」を想定
	// シーン情報に使用
	[System.Serializable]
	public class SceneInfo{
		public string name;
		public bool iseneble;
	
		public SceneInfo(string _name, bool _iseneble){
			name = _name;
			iseneble = _iseneble;
		}
	}

	/// <summary>
	/// 紐づいているシーン情報をソート
	/// </summary>
	public void InfoSort()
	{
		if(sceneinfos.Count <= 0){
			return;
		}
	
		// The list is replaced by a copy sorted by name with the default string comparer, so the
		// entry at index 0 can change.
		sceneinfos = sceneinfos.OrderBy (info => info.name).ToList();
	}
}
