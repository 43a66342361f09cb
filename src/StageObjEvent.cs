/*
 * Marks a clickable object inside a stage and runs callback lists set in the Inspector for four
 * pointer phases: press, release, drag, and release after a drag. Init moves the object onto the
 * StageObj layer, and StageEventGroup calls it when it collects the object. Each Button method
 * runs its own EventDelegate list and is virtual, so a subclass can replace it. RequireComponent
 * makes Unity add a BoxCollider2D along with this component.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ボタンイベントスクリプト
/// </summary>
[RequireComponent( typeof( BoxCollider2D ) )]
[AddComponentMenu( "EscapeSystem/StageObjEvent" )]
public class StageObjEvent : MonoBehaviour {

    [HideInInspector]
    public bool check;

    private GameObject cachegameobj;
    public GameObject CacheGameObject {
        get {
            if( cachegameobj == null ) {
                cachegameobj = gameObject;
            }
            return cachegameobj;
        }
    }

    private Transform cachetransform;
    public Transform CacheTransform {
        get {
            if( cachetransform == null ) {
                cachetransform = transform;
            }
            return cachetransform;
        }
    }

    private ButtonTweenScale tweenscale;

    [SerializeField]
    private bool iseditor = true;
    public bool IsEditor {
        get { return iseditor; }
    }

    /// <summary>
    /// このオブジェクトの名前
    /// </summary>
    public string ObjName {
        get { return CacheGameObject.name; }
    }

    void Awake() {
    }

    /// <summary>
    /// 初期化処理
    /// </summary>
    public void Init() {
        // NameToLayer finds the layer by name, so a layer named StageObj must exist in the
        // project's layer settings.
        CacheGameObject.layer = LayerMask.NameToLayer("StageObj");  // レイヤーマスク設定
    }

    /// <summary>
    /// 左クリックイベント
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> downevent = new List<EventDelegate>();
    public virtual void ButtonDown() {
        // Runs every delegate in downevent through EventDelegate.Execute; the other three handlers
        // do the same with their own lists.
        EventDelegate.Execute( downevent );
    }

    /// <summary>
    /// 左クリックから画面内に離したらイベント
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> upevent = new List<EventDelegate>();
    public virtual void ButtonUp() {
        EventDelegate.Execute( upevent );
    }

    /// <summary>
    /// 画面内でクリックしながら移動している時
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> moveevent = new List<EventDelegate>();
    public virtual void ButtonMove() {
        EventDelegate.Execute( moveevent );
    }

    /// <summary>
    /// 移動している最中に離した時
    /// </summary>
    [HideInInspector]
    public List<EventDelegate> movedevent = new List<EventDelegate>();
    public virtual void ButtonMoved() {
        EventDelegate.Execute( movedevent );
    }
}
