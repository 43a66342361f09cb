/*
 * ScriptableObject holding the scene-name list and the common and stage TextData stores; whenever
 * Unity enables the asset it clears its two stores and has GameDataExtension load the Text/Stage
 * and Text/Common resources into the stores of GameDataExtension.Data.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameSetting : ScriptableObject
{
	/// <summary>
	/// テキスト情報.
	/// </summary>
	[SerializeField]
	TextData commontext;
	/// <summary>
	/// ステージのテキスト.
	/// </summary>
	[SerializeField]
	TextData stagetext;
	/// <summary>
	/// シーン名リスト.
	/// </summary>
	[SerializeField]
	List<string> scenelist = new List<string>();

	#region プロパティ
	/// <summary>
	/// シーン名リストを取得する.
	/// </summary>
	public List<string> SceneList { get { return scenelist; } }
	/// <summary>
	/// テキスト情報.
	/// </summary>
	public TextData CommonText { get { return commontext; } }
	/// <summary>
	/// ステージのテキスト.
	/// </summary>
	public TextData StageText { get { return stagetext; } }
	#endregion

	#region 組み込み関数
	void OnEnable()
	{
		Init();
	}
	#endregion

	#region プログラム
	/// <summary>
	/// Exposed in the inspector's context menu so the reload can be run by hand.
	/// </summary>
	[ContextMenu( "Init" )]
	void Init()
	{
		SceneNameEntry();

		CommonText.Init();
		StageText.Init();

		GameDataExtension.LoadResourceStageText( "Text/Stage" );
		GameDataExtension.LoadResourceCommonText( "Text/Common" );
	}
	void SceneNameEntry()
	{
	}
	#endregion
}
