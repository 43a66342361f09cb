using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// シーンマージ管理クラス
/// </summary>
public class SceneMerge : Singleton<SceneMerge> {

	/// <summary>
	/// シーンデータクラス
	/// </summary>
	[SerializeField]
	private SceneData scenedata;
	/// <summary>
	/// シーンを読み込む順番に並べる
	/// </summary>
	[SerializeField]
	public List<string> loadscenes = new List<string>();
    
	/// <summary>
	/// シーンをロードしておいて参照棚(どのシーンからでも参照可能な状態にする)
	/// </summary>
	private Dictionary<string, Scene> scenes = new Dictionary<string, Scene>();

	/// <summary>
	/// エディタ起動時に事前読み込みしたいシーン一覧
	/// </summary>
	[SerializeField]
	public List<string> editorscenes = new List<string>();


	void Awake(){

		// シーン管理クラスをマージする際にシーン名が取れないことがあるので固定名称割当
		if(CheckInstance())
		{
			gameObject.name = "SceneMerge";
		}
	}

	/// <summary>
	/// シーン初期化処理
	/// </summary>
	public static void SceneInit(){

	}


	/// <summary>
	/// 現在のシーン名を取得
	/// </summary>
	/// <returns>The active scene name.</returns>
	public static string GetActiveSceneName()
	{
		return SceneManager.GetActiveScene().name;
	}

	/// <summary>
	/// 現在のステージIDを取得
	/// </summary>
	/// <returns>The active scene id.</returns>
	public static int GetActiveSceneID(){
		int result = -1;
		// 現在のシーン取得
		var activeStageScene = SceneMerge.GetActiveSceneName().Replace(
			"Stage", string.Empty);
		if (!int.TryParse(activeStageScene, out result)) result = -1;

		return result;
	}


	/// <summary>
	/// 登録されたステージシーンをカウント
	/// </summary>
	/// <returns>The scene count.</returns>
	public static int StageSceneCount()
	{

		return Singleton<SceneMerge>.Instance._StageSceneCount ();
	}

	/// <summary>
	/// 次のステージのシーン名を返す
	/// </summary>
	/// <returns>The stage scene name.</returns>
	public static string NextStageSceneName()
	{
		return Singleton<SceneMerge>.Instance._NextStageSceneName ();
	}

	private int _StageSceneCount()
	{
		return scenedata.SceneInfos.Count(stage => stage.name.Contains("Stage"));
	}

	/// <summary>
	/// 次のステージのシーン名を返す
	/// </summary>
	private string _NextStageSceneName()
	{
		var result = "Stage01";

		var stagescene = GetActiveSceneID();

		if(stagescene == -1)
		{
			return result;
		}

		var nextstage = PublicMethod.StringBuild("Stage", (stagescene+1).ToString("d2"));
		var hit = scenedata.SceneInfos.Count (info => info.name == nextstage);
		if(hit == 1)
		{
			result = nextstage;
		}


		return result;
	}

	/// <summary>
	/// マージされたシーンを参照で返します
	/// </summary>
	/// <returns>The scene.</returns>
	/// <param name="scenename">Scenename.</param>
	public static Scene GetScene(string scenename){
		return Singleton<SceneMerge>.Instance._GetScene(scenename);
	}

	public static List<GameObject> GetSceneRootObject(string scenename){
		return Singleton<SceneMerge>.Instance._GetScene (scenename).GetRootGameObjects ().ToList();
	}

	public static T GetSceneRootObject<T>(string scenename) where T:MonoBehaviour
	{
		T result = null;
		var scenerootobjects = Singleton<SceneMerge>.Instance._GetScene (scenename).GetRootGameObjects ().ToList();
		for (int i = 0; i < scenerootobjects.Count; i++) {
			result = scenerootobjects[i].GetComponent<T>();
			if (result != null) {
				break;
			}
		}

		return result;
	}


	/// <summary>
	/// 指定したシーン名をマージされた環境から参照
	/// わかりやすく
	/// </summary>
	/// <returns>The load named scene.</returns>
	/// <param name="scenename">Scenename.</param>
	private Scene _GetScene(string scenename){

		// 現在のシーン
		Scene result = SceneManager.GetActiveScene();

		// 複数シーンを管理するディクショナリを参照して該当シーンを返す
		if (scenes.ContainsKey(scenename)) {
			result = scenes[scenename];
			return result;
		}

		Debug.LogError(string.Format("{0}は読み込まれていないよ！！！", scenename));
		return result;
	}
	
	/// <summary>
	/// 登録されたシーン群をマージする
	/// </summary>
	/// <returns>The scenemerge Instance.</returns>
	public static Coroutine LoadScenes(){
	    return Singleton<SceneMerge>.Instance._LoadScenes();
	}
	
	/// <summary>
	/// 登録されたシーン群をマージする
	/// </summary>
	/// <returns>The scenes.</returns>
	private Coroutine _LoadScenes(){
		return StartCoroutine(ILoadScenes());
	}

	private IEnumerator ILoadScenes(){

		{
			// 既存シーンをすべて破棄
			var scenecount = SceneManager.sceneCount;
			for (int i = scenecount - 1; i >= 0; i--) {
				var editscene = SceneManager.GetSceneAt(i);
				loadscenes.ForEach(loadscene => {
					if(editscene.name == loadscene)
					{
						SceneManager.UnloadScene(loadscene);
					}
				});
				yield return null;
			}
		}
		
		// empty空間にロードして登録したシーン群ロード
		for (int i = 0; i < loadscenes.Count; i++) {
			var asyncscene = SceneManager.LoadSceneAsync(loadscenes[i], LoadSceneMode.Additive);
			yield return new WaitWhile(()=> !asyncscene.isDone);
		}

		// ロードされたシーンを参照棚に補完する
		var scenecount2 = SceneManager.sceneCount;
		for (int i = 0; i < scenecount2; i++) {
			var scene = SceneManager.GetSceneAt(i);
			// 重複登録を防ぐ
			if(scenes.ContainsValue(scene) == false)
			{
				scenes[scene.name] = scene;
				yield return null;
			}
		}
		yield return null;
	}
}
