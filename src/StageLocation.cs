/*
 * Switches stage groups per location, like StageGroup, but as a plain component rather than a
 * singleton. Init collects StageEventGroup components from three levels of descendants in name
 * order and lets each one rebuild its EventList. Awake then groups the serialized list by Location
 * into runs of consecutive ids and logs every pair. FirstEventGroupActive and EventGroupActive
 * change which group is shown through nowobj. GetStageObject and StageTag look up groups and their
 * events without changing any display text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// ロケーション単位のステージ管理
/// </summary>
public class StageLocation : MonoBehaviour {

    string locationname;

    GameObject nowobj;

    /// <summary>
    /// ステージ情報
    /// </summary>
    [SerializeField]
    List<StageEventGroup> grouplist = new List<StageEventGroup>();
    public List<StageEventGroup> GroupList {
        get { return grouplist; }
    }

    /// <summary>
    /// ロケーションのリスト
    /// </summary>
    Dictionary<string, List<int>> locationlist = new Dictionary<string, List<int>>();

    public GameObject ObjColl {
        get;
        private set;
    }

    void Awake() {
        // Uses the list serialized by an earlier Init; Init itself is not called here.
        InitLocation();
    }

    public void Init() {
        Transform forparent = transform;
        grouplist.Clear();
        foreach( Transform child1 in forparent.Cast<Transform>().OrderBy( t => t.name ) ) {
            AddList( child1 );
            foreach( Transform child2 in child1.Cast<Transform>().OrderBy( t => t.name ) ) {

                AddList( child2 );
                foreach( Transform child3 in child2.Cast<Transform>().OrderBy( t => t.name ) ) {

                    AddList( child3 );
                }
            }
        }
    }

    void AddList( Transform obj ) {
        StageEventGroup item = obj.GetComponent<StageEventGroup>();
        if( item != null ) {
            item.Init();
            if( !grouplist.Contains( item ) ) {
                grouplist.Add( item );
            }
        }
    }

    void InitLocation() {
        int i = 0;
        // Numbered as in StageGroup: for Locations A, B, A the result is A → [0, 1] and B → [2].
        List<IGrouping<string, StageEventGroup>> list = grouplist.GroupBy( g => g.Location ).ToList();
        foreach( var g in list ) {
            List<int> idlist = new List<int>();
            foreach( var c in g ) {
                idlist.Add( i );
                i++;
            }
            if( !locationlist.ContainsKey( g.Key ) ) {
                locationlist.Add( g.Key, idlist );
            } else {
                locationlist[g.Key] = idlist;
            }
        }
        // Writes one log line per id, for example "A=0", "A=1", "B=2".
        foreach( var pair in locationlist ) {
            foreach( var id in pair.Value ) {
                Debug.Log( pair.Key + "=" + id );
            }
        }
    }

    /// <summary>
    /// 場所番号設定
    /// </summary>
    /// <param name="key"></param>
    public void SetLocation( string key ) {
        // Every unknown key, the empty one included, is logged, and locationname keeps its
        // previous value with no fallback.
        if( !locationlist.ContainsKey( key ) ) {
            Debug.Log( "[" + key + "]そんな場所はないよー！" );
            return;
        }
        locationname = key;
    }

    /// <summary>
    /// ステージ状態を切り替える
    /// </summary>
    /// <param name="id"></param>
    public void EventGroupActive( int id ) {
        // Requires nowobj to have been set by FirstEventGroupActive, and id must be a valid
        // grouplist index.
        nowobj.SetActive( false );
        nowobj = grouplist[id].CacheGameObject;
        nowobj.SetActive( true );
    }

    public void FirstEventGroupActive( int id ) {
        // Hides every group; nowobj is assigned and shown only while it is still unset, so later
        // calls leave everything hidden.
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
    /// イベント内のオブジェクトを取得する
    /// </summary>
    /// <param name="objname">ゲームオブジェクト名</param>
    /// <returns></returns>
    public GameObject GetStageObject( string objname ) {
        for( int i = 0; i < grouplist.Count; i++ ) {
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
    public string StageTag( int id ) {
        string s = string.Empty;
        // A plain lookup with no side effect; an id at or past Count yields a fixed text.
        if( id < grouplist.Count ) {
            s = grouplist[id].Tag;
        } else {
            s = "バグです";
        }
        return s;
    }
}
