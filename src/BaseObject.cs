using UnityEngine;


/// <summary>
/// 各オブジェクトの基底クラス
/// </summary>
public class BaseObject : MonoBehaviour 
{
	/// <summary>
	/// ゲームオブジェクトインスタンスプロパティ
	/// </summary>
	/// <value>The cache game object.</value>
	public GameObject CacheGameObject{ get; private set; }

	/// <summary>
	/// トランスフォームインスタンスプロパティ
	/// </summary>
	/// <value>The cache transform.</value>
	public Transform CacheTransform{ get; private set; }

	/// <summary>
	/// アクティブ状態プロパティ
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool Active{
		get{ 
            if (CacheGameObject == null) CacheGameObject = gameObject;
			return CacheGameObject.activeSelf;
		}
	}


	/// <summary>
	/// アクティブ状態
	/// </summary>
	/// <value><c>true</c> if this instance is active; otherwise, <c>false</c>.</value>
	public bool IsActive {
		get{ 
			return Active;
		}
		set{ 
			CacheGameObject.SetActive (value);
		}
	}


	/// <summary>
	/// 親オブジェクトプロパティ
	/// </summary>
	/// <value>The parent.</value>
	public Transform Parent{
		get{ 
			return CacheTransform.parent;
		}

		set{ 
			CacheTransform.parent = value;
		}
	}


	/// <summary>
	/// 座標プロパティ
	/// </summary>
	/// <value>The position.</value>
	public Vector3 Position{
		get{ 
			return CacheTransform.position;
		}
		set{ 
			CacheTransform.position = value;
		}
	}


	/// <summary>
	/// ローカル座標プロパティ
	/// </summary>
	/// <value>The local position.</value>
	public Vector3 LocalPosition{
		get{ 
			return CacheTransform.localPosition;
		}
		set{ 
			CacheTransform.localPosition = value;
		}
	}

	/// <summary>
	/// スクリーン座標取得
	/// </summary>
	/// <returns>The position.</returns>
	/// <param name="camera">Camera.</param>
	public Vector3 ScreenPosition( Camera camera )
	{
		return camera.WorldToScreenPoint( Position );
	}


	/// <summary>
	/// 拡大プロパティ
	/// </summary>
	/// <value>The local scale.</value>
	public Vector3 LocalScale{
		get{ 
			return CacheTransform.localScale;
		}
		set{ 
			CacheTransform.localScale = value;
		}
	}

	/// <summary>
	/// 回転プロパティ
	/// </summary>
	/// <value>The local rotation.</value>
	public Quaternion LocalRotation{
		get{ 
			return CacheTransform.localRotation;
		}
		set{ 
			CacheTransform.localRotation = value;
		}
	}

	/// <summary>
	/// コンポーネント名プロパティ
	/// </summary>
	/// <value>The name of the component.</value>
	public string Name{
		
		get{ 
			return CacheGameObject.name;
		}
		set{ 
			CacheGameObject.name = value;
		}
	}
	
	
	/// <summary>
	/// 最初の座標プロパティ
	/// </summary>
	/// <value>The init position.</value>
	public Vector3 InitPosition { get; protected set; }


	/// <summary>
	/// 最初のローカル座標プロパティ
	/// </summary>
	/// <value>The init local position.</value>
	public Vector3 InitLocalPosition { get; protected set; }
	
	
	/// <summary>
	/// Awake基底メソッド
	/// </summary>
	protected virtual void Awake()
	{
		// キャッシュ
		ObjectCache();
		
		// 初期値保存
		InitPosition = CacheTransform.position;
		InitLocalPosition = CacheTransform.localPosition;
	}
	
	
	/// <summary>
	/// 各種オブジェクトキャッシュ
	/// </summary>
	private void ObjectCache()
	{	
		// ゲームオブジェクトキャッシュ
		if( CacheGameObject == null ){
			
			CacheGameObject = gameObject;
		}
		
		// トランスフォームキャッシュ
		if( CacheTransform == null ){
			
			CacheTransform = transform;
		}
	}
	
	
	/// <summary>
	/// 親オブジェクトとトランスフォーム情報を設定する
	/// </summary>
	public virtual void SetTransForm( Transform parent, Vector3 localpos )
	{
		SetTransForm( parent, localpos, Vector3.one, Quaternion.identity );
	}
	
	
	/// <summary>
	/// 親オブジェクトとトランスフォーム情報を設定する
	/// </summary>
	public virtual void SetTransForm( Transform parent, Vector3 localpos, Vector3 scale )
	{
		SetTransForm( parent, localpos, scale, Quaternion.identity );
	}

	
	/// <summary>
	/// 親オブジェクトとトランスフォーム情報を設定する
	/// </summary>
	public virtual void SetTransForm( Transform parent, Vector3 localpos, Quaternion rotation )
	{
		SetTransForm( parent, localpos, Vector3.one, rotation );
	}
	
	/// <summary>
	/// 親オブジェクトとトランスフォーム情報を設定する
	/// </summary>
	public virtual void SetTransForm( Transform parent, Vector3 localpos, Vector3 scale, Quaternion rotation )
	{
		this.Parent = parent;
		this.LocalPosition = localpos;
		this.LocalScale = scale;
		this.LocalRotation = rotation;
	}
}
