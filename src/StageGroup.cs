/*
 * Holds every StageEventGroup of the scene in a singleton and switches which one is shown, so that
 * only the chosen location-and-tag state is active. Init fills grouplist from three levels of
 * descendants and also makes each group rebuild its own EventList. Awake then finds the ObjColl
 * child, builds locationlist, which maps each Location to a run of ids, and anchors every group.
 * ActiveStage, EventGroupActive and FirstEventGroupActive hide the group held in nowobj and show
 * another one, while _StageTag and _EventGroupActive refresh the Location display text. The static
 * methods forward to the instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ステージのイベントグループ
/// </summary>
public class StageGroup : Singleton<StageGroup> {

    /// <summary>
    /// ステージ情報
    /// </summary>
    [SerializeField]
    List<StageEventGroup> grouplist = new List<StageEventGroup>();
    public List<StageEventGroup> GroupList {
        get { return grouplist; }
    }

    /// <summary>
    /// ステージグループリストの数（外部委託）
    /// </summary>
    public static int GroupListCount {
        get { return Instance.grouplist.Count; }
    }

    /// <summary>
    /// 当たり判定を取得する
    /// </summary>
    public GameObject ObjColl {
        get;
        private set;
    }

    /// <summary>
    /// ロケーションのリスト
    /// </summary>
    Dictionary<string, List<int>> locationlist = new Dictionary<string, List<int>>();
    public Dictionary<string, List<int>> LocationList {
        get { return locationlist; }
    }

    /// <summary>
    /// 当たり判定を取得する
    /// </summary>
    public bool IsObjColl {
        // ObjColl is set in Awake only from a direct child tagged ObjColl, so this property needs
        // such a child to exist.
        get { return ObjColl.activeSelf; }
        set { ObjColl.SetActive( value ); }
    }

    /// <summary>
    /// Key into locationlist for the GetLocation methods; set by SetLocation and ActiveStage.
    /// </summary>
    string locationname;

    /// <summary>
    /// The group currently shown; the switching methods hide it before showing another one.
    /// </summary>
    GameObject nowobj;

    /// <summary>
    /// PC版背景の関係上Flowchart同士の連携が出来ない為プレイヤー移動から呼ぶIsLocationChengeをCSVから呼ぶように仕様変更（制作時間的な意味で）
    /// </summary>
    public string Location {
        // Display text made of the Location, "の" and the Tag of the group last passed to _StageTag
        // or _EventGroupActive.
        get; private set;
    }

    void Awake() {
        foreach( Transform child1 in transform.Cast<Transform>().OrderBy( t => t.name ) ) {
            // Children are scanned in name order, and the ObjColl == null test keeps the first
            // tagged child.
            if( child1.tag == "ObjColl" && ObjColl == null ) {
                ObjColl = child1.gameObject;
            }
        }
        // InitLocation works on the serialized grouplist, so Init must have filled it beforehand;
        // AnchorInit then runs over the same list.
        InitLocation();
        AnchorInit();
    }

    public void Init() {
        Transform forparent = transform;
        grouplist.Clear();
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

    void AnchorInit() {
        for(int i = 0; i < grouplist.Count; i++ ) {
            grouplist[i].AnchorInit();
        }
    }

    public static void FirstEventGroupActive( int id ) {
        Instance._FirstEventGroupActive( id );
    }
    public static void EventGroupActive( int id ) {
        Instance._EventGroupActive( id );
    }

    public static GameObject GetStage( string locationname, string stagetag ) {
        return Instance._GetStage( locationname, stagetag );
    }

    public static GameObject GetStageObject( string objname ) {
        return Instance._GetStageObject( objname );
    }
    public static string StageTag( int id ) {
        return Instance._StageTag( id );
    }

    void AddList( Transform obj ) {
        StageEventGroup item = obj.GetComponent<StageEventGroup>();
        if( item != null ) {
            // Each group found rebuilds its EventList here, even one already in grouplist; the
            // Contains check only prevents duplicate entries.
            item.Init();
            if( !grouplist.Contains( item ) ) {
                grouplist.Add( item );
            }
        }
    }

    /// <summary>
    /// ステージ情報を変則的に保存
    /// </summary>
    void InitLocation() {
        int i = 0;
        // GroupBy keeps keys in order of first appearance and members in list order, and ids count
        // up across groups: Locations A, B, A give A → [0, 1] and B → [2]. These ids are positions
        // in this numbering, not grouplist indices.
        List<IGrouping<string, StageEventGroup>> list = grouplist.GroupBy( g => g.Location ).ToList();
        foreach( var g in list ) {
            List<int> idlist = new List<int>();
            foreach( var c in g ) {
                idlist.Add( i );
                i++;
            }
            // A re-run replaces the list of an existing key; keys of locations that no longer
            // exist stay in the dictionary.
            if( !locationlist.ContainsKey( g.Key ) ) {
                locationlist.Add( g.Key, idlist );
            } else {
                locationlist[g.Key] = idlist;
            }
        }
        // Unless a group has an empty Location, this falls back to the first key, so locationname
        // is set whenever any group exists.
        SetLocation( string.Empty );
    }

    /// <summary>
    /// CSV用の保存
    /// </summary>
    public List<int> GetLocation() {
        // Returns the stored list itself, so changes made by the caller alter locationlist.
        return locationlist[locationname];
    }

    public int GetLocationMaxID() {
        // Each list holds at least one id, so count - 1 is never negative; for A → [0, 1] this
        // returns 1.
        int count = locationlist[locationname].Count;
        return locationlist[locationname][(count - 1)];
    }

    public int GetLocationMinID() {
        return locationlist[locationname][0];
    }

    public int GetLocationID( int id ) {
        // id is a position within the current location's list: for B → [2], GetLocationID(0)
        // returns 2.
        return locationlist[locationname][id];
    }

    /// <summary>
    /// 場所番号設定
    /// </summary>
    /// <param name="key"></param>
    public void SetLocation( string key ) {
        // key must not be null, because Dictionary.ContainsKey throws on null. An unknown
        // non-empty key is logged, any unknown key falls back to the first key the dictionary
        // enumerates, and with an empty dictionary locationname stays as it was.
        if( !locationlist.ContainsKey( key ) ) {
            if( !string.IsNullOrEmpty( key ) ) {
                Debug.Log( "[" + key + "]そんな場所はないよー！" );
            }
            foreach( var k in locationlist.Keys ) {
                locationname = k;
                break;
            }
            return;
        }
        locationname = key;
    }


    /// <summary>
    /// ステージ状態にアクセスさせないためのアクセサ
    /// Editor用
    /// </summary>
    public int NowStageID() {
        // Returns the index of nowobj in grouplist; 0 means either the first group or no current
        // group.
        for( int i = 0; i < grouplist.Count; i++ ) {
            if( nowobj != null && nowobj == grouplist[i].CacheGameObject ) {
                return i;
            }
        }
        return 0;
    }


    /// <summary>
    /// ステージ状態にアクセスさせないためのアクセサ
    /// </summary>
    public void ActiveStage( string locationkey, string stagetag ) {
        // Each group is shown or hidden by the test below, so afterwards only matching groups are
        // active; if several match, all of them stay active and the last becomes nowobj. With no
        // match, nowobj still points at the hidden object and locationname is unchanged.
        if( nowobj != null ) nowobj.SetActive( false );
        for( int i = 0; i < grouplist.Count; i++ ) {
            var flag = ( grouplist[i].Location == locationkey && grouplist[i].Tag == stagetag );
            grouplist[i].CacheGameObject.SetActive( flag );
            if( flag ) {
                nowobj = grouplist[i].CacheGameObject;
                locationname = grouplist[i].Location;
                // Called only to update Location; the returned tag is discarded.
                _StageTag( i );
            }
        }
    }
    /// <summary>
    /// Same as the overload above, but matches on Tag alone, across all locations.
    /// </summary>
    public void ActiveStage( string stagetag ) {
        if( nowobj != null ) nowobj.SetActive( false );
        for( int i = 0; i < grouplist.Count; i++ ) {
            var flag = ( grouplist[i].Tag == stagetag );
            grouplist[i].CacheGameObject.SetActive( flag );
            if( flag ) {
                nowobj = grouplist[i].CacheGameObject;
                locationname = grouplist[i].Location;
                _StageTag( i );
            }
        }
    }

    /// <summary>
    /// ステージ状態を切り替える
    /// </summary>
    /// <param name="id"></param>
    void _EventGroupActive( int id ) {
        // nowobj must already be set by ActiveStage or _FirstEventGroupActive, and id must be a
        // valid grouplist index.
        nowobj.SetActive( false );
        nowobj = grouplist[id].CacheGameObject;
        nowobj.SetActive( true );

        Location = PublicMethod.StringBuild( grouplist[id].Location, "の", grouplist[id].Tag );
    }
    void _FirstEventGroupActive( int id ) {
        // Hides every group first; a group is shown only while nowobj is still unset, so a later
        // call leaves every group hidden and does not use id.
        foreach( var item in grouplist ) {
            if( item.CacheGameObject.activeSelf ) {
                item.CacheGameObject.SetActive( false );
            }
        }
        if( nowobj == null ) {
            nowobj = grouplist[id].CacheGameObject;
            nowobj.SetActive( true );
        }
    }

    /// <summary>
    /// 1ステージ内で複数のイベントを発生させるため凝った処理になる
    /// </summary>
    /// <param name="locationname">ロケーション名</param>
    /// <param name="stagetag">ステージ条件状態（ステージ状態と不可分）</param>
    /// <returns></returns>
    GameObject _GetStage( string locationname, string stagetag ) {
        for( int i = 0; i < grouplist.Count; i++ ) {            
            // Returns the first group whose Location and Tag both match, or null.
            if( grouplist[i].Location == locationname && grouplist[i].Tag == stagetag ) {
                return grouplist[i].CacheGameObject;
            }
        }
        return null;
    }

    /// <summary>
    /// イベント内のオブジェクトを取得する
    /// 場所用にリストの要素を取得しようとするとゲームが止まるため階層を深くしたゲームオブジェクト名を指定する形にする
    /// </summary>
    /// <param name="objname">ゲームオブジェクト名</param>
    /// <returns></returns>
    GameObject _GetStageObject( string objname ) {
        for( int i = 0; i < grouplist.Count; i++ ) {
            // Searches groups in grouplist order and returns the first StageObjEvent whose object
            // name matches exactly.
            for( int j = 0; j < grouplist[i].EventList.Count; j++ ) {
                var g = grouplist[i].EventList[j].CacheGameObject;
                if( g.name == objname ) {
                    return g;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// ステージレイヤーをタグとして返す
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    string _StageTag( int id ) {
        string s = string.Empty;
        // An id at or past Count returns a fixed text instead of a tag and leaves Location as it
        // was.
        if( id < grouplist.Count ) {
            s = grouplist[id].Tag;
            Location = PublicMethod.StringBuild( grouplist[id].Location, "の", grouplist[id].Tag );
        } else {
            s = "バグです";
        }
        return s;
    }
}
