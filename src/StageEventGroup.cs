/*
 * Describes one stage state, identified by the Location and Tag set in the Inspector, and keeps
 * its background and its clickable StageObjEvent descendants. Init walks three levels of
 * descendants in name order and collects every StageObjEvent into EventList, which StageGroup and
 * StageLocation search by object name. Awake re-anchors each direct child that has a
 * tk2dCameraAnchor to the centre of the main camera. The cache properties fetch the object, the
 * transform and the background SpriteRenderer on first read and reuse them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

/// <summary>
/// ステージのイベントグループ
/// </summary>
public class StageEventGroup : MonoBehaviour {

    [SerializeField]
    string _location;
    /// <summary>
    /// ロケーション
    /// </summary>
    public string Location {
        get {
            return _location;
        }
    }

    [SerializeField]
    string _tag;
    /// <summary>
    /// 応用したい場合の状態や状況
    /// </summary>
    public string Tag {
        get {
            return _tag;
        }
    }

    /// <summary>
    /// 背景オブジェクト
    /// </summary>
    [SerializeField]
    Transform background;

    /// <summary>
    /// 一時的なイベントオブジェクト　CSVで指定したNameで判断して背景に持っていく
    /// </summary>
    [HideInInspector]
    [SerializeField]
    List<StageObjEvent> list = new List<StageObjEvent>();
    public List<StageObjEvent> EventList {
        get {
            return list;
        }
    }

    SpriteRenderer background_sprite;

    GameObject cachegameobj;
    public GameObject CacheGameObject {
        get {
            if( cachegameobj == null ) {
                cachegameobj = gameObject;
            }
            return cachegameobj;
        }
    }

    Transform cachetransform;
    public Transform CacheTransform {
        get {
            if( cachetransform == null ) {
                cachetransform = transform;
            }
            return cachetransform;
        }
    }

    public string ObjName {
        get { return CacheGameObject.name; }
    }

    public Transform BackGround {
        get {
            return background;
        }
    }

    /// <summary>
    /// Needs background to be assigned; while the background has no SpriteRenderer the cached value
    /// stays null, so GetComponent runs again on every read.
    /// </summary>
    public SpriteRenderer BackGroundSprite {
        get {
            if( background_sprite == null ) {
                background_sprite = background.GetComponent<SpriteRenderer>();
            }
            return background_sprite;
        }
    }

    /// <summary>
    /// 背景オブジェクトを一度だけセットする
    /// </summary>
    [ContextMenu( "BackGroundInit" )]
    void BackGroundInit() {
        // Runs only while background is unset, so an Inspector assignment is kept; among direct
        // children sorted by name, the first one tagged BackGround wins.
        if( background == null ) {
            foreach( Transform child in CacheTransform.Cast<Transform>().OrderBy(t=>t.name) ) {
                if( child.tag == "BackGround" ) {
                    background = child;
                    break;
                }
            }
        }
    }

    [HideInInspector]
    public bool check;

    void Awake() {
        AnchorInit();
    }

    public void Init() {
        Transform forparent = transform;
        // Cleared first, so repeated calls rebuild the list from the current hierarchy instead of
        // appending to it.
        list.Clear();
        // Children, grandchildren and great-grandchildren are visited, each level sorted by name,
        // so EventList is in depth-first name order; deeper objects are not collected.
        foreach( Transform child1 in forparent.Cast<Transform>().OrderBy( t => t.name ) ) {  // allstage, 
            AddList( child1 );
            foreach( Transform child2 in child1.Cast<Transform>().OrderBy( t => t.name ) ) {    // events

                AddList( child2 );
                foreach( Transform child3 in child2.Cast<Transform>().OrderBy( t => t.name ) ) {    // cell_top

                    AddList( child3 );
                }
            }
        }
    }

    /// <summary>
    /// Only direct children are checked; each anchor is pinned to Camera.main with zero pixel
    /// offset at MiddleCenter, and its transform is updated at once.
    /// </summary>
    public void AnchorInit() {
        foreach( Transform child1 in CacheTransform.Cast<Transform>().OrderBy( t => t.name ) ) {
            tk2dCameraAnchor anchor = child1.GetComponent<tk2dCameraAnchor>();
            if( anchor != null ) {
                anchor.AnchorCamera = Camera.main;
                anchor.AnchorOffsetPixels = Vector2.zero;
                anchor.AnchorPoint = tk2dBaseSprite.Anchor.MiddleCenter;
                anchor.ForceUpdateTransform();
            }
        }
    }


    void AddList( Transform obj ) {
        StageObjEvent item = obj.GetComponent<StageObjEvent>();
        // An item already in the list is skipped, so its Init, which sets the layer, runs once per
        // rebuild.
        if( item != null && !list.Contains( item ) ) {
            item.Init();
            list.Add( item );
        }
    }
}
