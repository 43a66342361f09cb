/*
 * Places a decorative bird on a stage background, then after a wait flies it once in a random
 * direction with sparkles. Init chooses the stage, hides it and reads the wait and chance
 * settings; Update starts the flight; CompletedDestroy runs Init again and clears the flight flag
 * so the cycle repeats.
 */
using UnityEngine;

public class BlueBird : MonoBehaviour
{
	[SerializeField]
	Animator anima;
	[SerializeField]
	ParticleSystem kirakira;

	GameObject _cachegameobj;
	string animakey;

	StageGroup stage;
	/// <summary>
	/// 経過時間.
	/// </summary>
	float time;
	/// <summary>
	/// アニメーションの再生レート.
	/// </summary>
	int rate;
	/// <summary>
	/// 初期化したかどうかを確認する.
	/// </summary>
	bool isinit;
	/// <summary>
	/// アニメーション再生中かどうかを確認.
	/// </summary>
	bool isanima;
	/// <summary>
	/// 待つ時間.
	/// </summary>
	float update = -1f;

	#region プロパティ
	public GameObject CacheGameObject
	{
		get
		{
			if ( _cachegameobj == null )
			{
				_cachegameobj = gameObject;
			}
			return _cachegameobj;
		}
	}
	/// <summary>
	/// 小鳥が登録されているステージのID.
	/// </summary>
	public int NowStageID { get; private set; }
	#endregion

	#region プログラム
	public void Init()
	{
		if ( stage == null )
		{
			stage = Singleton<StageGroup>.Instance;
		}
		int r = 0;

		// 現在のステージに高確率で発生させる
		if ( Random.Range( 0, 100 ) < 60 )
		{
			r = stage.NowStageID();
		}
		else
		{
			r = Random.Range( 0, stage.GroupList.Count );
		}
		
		NowStageID = r;

		Transform tr = transform;
		tr.parent = stage.GroupList[r].BackGround;
		tr.localPosition = Vector3.right * 5f + Vector3.back * 2f;
		tr.rotation = Quaternion.identity;
		tr.localScale = Vector3.one;

		time = Time.timeSinceLevelLoad;

		// update starts at -1, so the PlayerPrefs values (defaults 10 seconds and 100) are read
		// only on the first Init.
		if ( update < 0f )
		{
			update = PlayerPrefs.GetFloat( "birdupdate", 10f );
			rate = PlayerPrefs.GetInt( "birdrate", 100 );
		}

		CacheGameObject.GetComponent<Renderer>().enabled = false;
		kirakira.gameObject.SetActive( false );

		isinit = true;
	}

	/// <summary>
	/// アニメーション開始時の処理.
	/// </summary>
	void AnimationStart()
	{
		if ( CacheGameObject.activeInHierarchy )
			AudioController.Play( "鳥" );

		animakey = ( Random.Range( 0, 100 ) < 50 ? "右方向アニメーション" : "左方向アニメーション" );
		if ( animakey == "左方向アニメーション" )
		{
			// Right-facing flights keep the identity rotation set by Init, so each cycle starts
			// unflipped.
			CacheGameObject.transform.localRotation = Quaternion.Euler( 0, 180f, 0f );
		}
		CacheGameObject.GetComponent<Renderer>().enabled = true;
		anima.Play( animakey );
		kirakira.gameObject.SetActive( true );
	}
	#endregion

	#region 組み込み関数
	void Update()
	{
		if ( !isinit ) return;

		// キラキラを消す処理
		if ( !isanima && kirakira.gameObject.activeSelf && !kirakira.isPlaying )
		{
			kirakira.gameObject.SetActive( false );
		}

		// タイマー
		float t = Time.timeSinceLevelLoad - time;

		// アニメーションが終了していて経過時間が再生時間以上、再生レートが[0, 100]にランダムで100以下、アニメーション中でなければ.
		if ( t >= update && Random.Range( 0, 100 ) < rate && !isanima )
		{
			// アニメーション中にして、アニメーションの再生を行う
			isanima = true;
			AnimationStart();
		}
	}
	#endregion

	#region UI処理
	/// <summary>
	/// 完了時の処理.
	/// </summary>
	public void CompletedDestroy()
	{
		Init();
		time = Time.timeSinceLevelLoad;
		isanima = false;
		anima.Play( "待機" );
	}
	#endregion
}
