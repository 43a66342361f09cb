/*
 * Manages a stack of close-up screens kept as children of this object. On Awake it gathers
 * background children tagged UpScreenBg and a close button. It then instantiates each configured
 * prefab with an UpScreenEvent and registers it by name. Matching trigger objects get the
 * configured press, release, drag and drag-end delegates. Opening a screen pushes it onto upobj
 * and shows the backgrounds and close button, hides the bottom toolbar and swaps banners; closing
 * pops back to the previous screen or restores all of that. The remaining public methods edit the
 * serialized upobjevent list through flag fields.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UpScreenGroup : Singleton<UpScreenGroup>
{
   /// <summary>
   /// One configured prefab with its per-object event settings; the bool fields are flags that
   /// AddEvent, DeleteList and similar methods read.
   /// </summary>
   [System.Serializable]
   public class UpObjEvent
   {
      [SerializeField]
      [HideInInspector]
      public GameObject prefabs;
      
      [SerializeField]
      [HideInInspector]
      public List<UpScreenGroup.UpObjEvent.Event> upevent;
      
      public bool inspector;
      /// <summary>
      /// When set, AddEvent appends one Event to this entry and clears the flag.
      /// </summary>
      public bool addevent;
      /// <summary>
      /// When set, DeleteList removes this entry.
      /// </summary>
      public bool delete;

      public UpObjEvent()
      {
         prefabs = null;
         upevent = new List<UpObjEvent.Event>();
      }

      public string Tag
      {
         get
         {
            // Falls back to a fixed placeholder label when no prefab is assigned.
            return (prefabs != null) ? prefabs.name : "アップ画面プレハブ無し";
         }
      }

      [System.Serializable]
      public class Event
      {
         /// <summary>
         /// objname is matched against the trigger keys of every registered screen in UpEventEntry;
         /// the four lists become onPress, onRelease, onDrag and onDragEnd of each matching
         /// trigger.
         /// </summary>
         public GameObject obj;
         public string objname;

         public List<EventDelegate> addevent;
         public List<EventDelegate> release;
         public List<EventDelegate> drag;
         public List<EventDelegate> dragout;
         public bool delete;

         public Event()
         {
            addevent = new List<EventDelegate>();
            release = new List<EventDelegate>();
            drag = new List<EventDelegate>();
            dragout = new List<EventDelegate>();
         }
      }
   }

   /// <summary>
   /// Backgrounds switched together by IsUpScreen; Cache fills it from tagged children and Start
   /// adds the stage collider object.
   /// </summary>
   [SerializeField]
   [HideInInspector]
   private List<GameObject> bgobj = new List<GameObject>();
   [SerializeField]
   [HideInInspector]
   private GameObject upclose_button;
   [SerializeField]
   [HideInInspector]
   private List<UpObjEvent> upobjevent = new List<UpObjEvent>();
   /// <summary>
   /// Stack of open screens; the last element is the visible one, so NowUpScreenName and
   /// OnUpScreenClose read from the end.
   /// </summary>
   private List<GameObject> upobj = new List<GameObject>();
   /// <summary>
   /// Keyed by the instantiated name without "(Clone)", so a prefab named "UpDesk" is stored under
   /// "UpDesk" and looked up by callers as "Desk".
   /// </summary>
   private Dictionary<string, UpScreenEvent> screenevent = new Dictionary<string, UpScreenEvent>();
   private Dictionary<string, ElevatorButton> elevator_button = new Dictionary<string, ElevatorButton>();
   /// <summary>
   /// Tints its sprite and label white when active and gray when inactive; a null sprite or label
   /// is skipped.
   /// </summary>
   private class ElevatorButton
   {
      private UISprite button;            //ボタンスプライト
      private UILabel label;              //ラベル
      private bool isactive;              //アクティブ状態

      /// <summary>
      /// エレベーターボタンコンストラクタ
      /// </summary>
      public ElevatorButton(UISprite _button, UILabel _label)
      {
         this.button = _button;
         this.label = _label;

         if(button != null) button.color = Color.gray;
         if(label != null) label.color = Color.gray;

         // Going through the property applies the inactive colours as well as the flag.
         IsActive = false;
      }

      public bool IsActive
      {
         get { return isactive; }
         set
         {
            isactive = value;

            if(button != null) button.color = (isactive) ? Color.white : Color.gray;
            if(label != null) label.color = (isactive) ? Color.white : Color.gray;
         }
      }
   }

   /// <summary>
   /// アップ画面のオブジェクトを保持する配列をインスペクター上で編集できるようにする
   /// </summary>
   [HideInInspector]
   [SerializeField]
   public List<UpObjEvent> GetUpObjEvent
   {
      get { return upobjevent; }
   }

   /// <summary>
   /// アップ画面の背景をセットする
   /// </summary>
   public bool IsUpScreen
   {
      // Reports visibility from the first background only, which Cache makes the alphabetically
      // first tagged child.
      get { return (bgobj[0] != null) ? bgobj[0].activeSelf : false; }
      set
      {
         // The setter reaches every background, skipping null entries.
         for(int i = 0; i < bgobj.Count; i++)
         {
            if(bgobj[i] != null){ bgobj[i].SetActive(value); }
         }
      }
   }

   /// <summary>
   /// True from OnUpScreen until UpScreenObjClose or UpScreenClose; UpScreenClose returns early
   /// when it is false, so a second teardown does nothing.
   /// </summary>
   public bool IsUp { get; private set; }

   /// <summary>
   /// 現在有効しているアップ画面取得
   /// </summary>
   public string NowUpScreenName
   {
      get
      {
         string ret = string.Empty;

         // With upobj holding [UpA, UpB] this returns "UpB"; with an empty stack it returns an
         // empty string.
         if(upobj.Count > 0){ ret = upobj[upobj.Count - 1].name;  }

         return ret;
      }
   }

   /// <summary>
   /// 有効しているアップ画面の数取得
   /// </summary>
   public int UpObjCount
   {
      get { return upobj.Count; }
   }

   /// <summary>
   /// アップ画面の「閉じる」ボタンをセットする
   /// </summary>
   public bool IsCloseButton
   {
      get { return upclose_button.activeSelf; }
      set { upclose_button.SetActive(value); }
   }

   public Dictionary<string, UpScreenEvent> ScreenEvent
   {
      get { return screenevent; }
   }

   /// <summary>
   /// 参照セット（キャッシュ）
   /// </summary>
   [ContextMenu("Cache")]
   void Cache()
   {
      // Children are visited in name order, which fixes the order of bgobj. Contains keeps
      // repeated runs from the context menu from adding duplicates.
      foreach(Transform t in transform.Cast<Transform>().OrderBy(t=>t.name))
      {
         if(t.tag == "UpScreenBg")
         {
            Debug.Log(t.gameObject);
            if(!bgobj.Contains(t.gameObject)) bgobj.Add(t.gameObject);
            // The close button is searched for only among the backgrounds' children, and the first
            // match found is kept.
            if(upclose_button == null)
            {
               foreach(Transform t2 in t.Cast<Transform>().OrderBy(x=>x.name))
               {
                  if(t2.gameObject.name == "UpCloseButton")
                  {
                     upclose_button = t2.gameObject;
                     break;
                  }
               }
            }
         }
      }
   }

   void Awake()
   {
      // Cache must run first: IsCloseButton dereferences upclose_button, and Init hides the
      // backgrounds through bgobj.
      Cache();
      IsCloseButton = false;
      Init();
   }

   void Start()
   {
      // Once ObjColl is added, IsUpScreen shows and hides it together with the backgrounds.
      if(!bgobj.Contains(Singleton<StageGroup>.Instance.ObjColl))
      {
         bgobj.Add(Singleton<StageGroup>.Instance.ObjColl);
      }
   }

   /// <summary>
   /// インスペクターリストの追加
   /// </summary>
   public void AddList()
   {
      upobjevent.Add(new UpObjEvent());
   }

   /// <summary>
   /// インスペクターリストへのイベント追加
   /// </summary>
   public void AddEvent()
   {
      // A second call adds nothing because each flag is cleared once its entry has been served.
      foreach(UpObjEvent u in upobjevent)
      {
         if(!u.addevent) continue;

         u.upevent.Add(new UpObjEvent.Event());
         u.addevent = false;
      }
   }

   public void DeleteList()
   {
      // Only the first flagged entry is removed; the break is needed because removing from a List
      // during foreach invalidates its enumerator.
      foreach(UpObjEvent u in upobjevent)
      {
         if(!u.delete) continue;
         upobjevent.Remove(u);
         break;
      }
   }

   public void DeleteEvent()
   {
      // At most one flagged Event is removed per entry per call, for the same enumerator reason.
      foreach(UpObjEvent u in upobjevent)
      {
         foreach(UpObjEvent.Event u2 in u.upevent)
         {
            if(!u2.delete) continue;
            u.upevent.Remove(u2);
            break;
         }
      }
   }

   public void DeleteAllList()
   {
      upobjevent.Clear();
   }

   /// <summary>
   /// Objectの初期設定。非アクティブ設定
   /// </summary>
   void Init()
   {
      // Screens are instantiated first, so the loop below also deactivates them along with every
      // other direct child.
      UpEventEntry();

      foreach(Transform t in transform.Cast<Transform>().OrderBy(t=>t.name))
      {
         if(t.gameObject.activeSelf){ t.SetActive(false); }
      }

      IsUpScreen = false;
   }

   /// <summary>
   /// アップ画面登録
   /// </summary>
   void UpEventEntry()
   {
      #region public UpObjEventのリストからイベント登録

      for(int i = 0; i < upobjevent.Count; i++)
      {
         if(upobjevent[i].prefabs == null)
         {
            Debug.LogWarning("プレハブがありません！");
            continue;
         }

         // AddChild instantiates the prefab under this object, and Unity appends "(Clone)" to the
         // name, which is stripped next.
         UpScreenEvent up = NGUITools.AddChild(gameObject, upobjevent[i].prefabs).AddComponent<UpScreenEvent>();
         string upname = up.name.Replace("(Clone)", string.Empty);
         up.name = upname;
         // Init runs before EventTrigger is read in the loop below.
         up.Init();
         // A second prefab with the same name is still instantiated, but it is not registered and
         // gets no delegates.
         if(!screenevent.ContainsKey(upname))
         {
            screenevent.Add(upname, up);

            // Delegate lists from every configured entry are checked, not only this prefab's, and
            // a later matching Event overwrites an earlier one.
            foreach(KeyValuePair<string, UIEventTrigger> u in screenevent[upname].EventTrigger)
            {
               foreach(UpObjEvent u2 in upobjevent)
               {
                  foreach(UpObjEvent.Event u3 in u2.upevent)
                  {
                     if(u.Key != u3.objname) continue;
                     u.Value.onPress = u3.addevent;
                     u.Value.onRelease = u3.release;
                     u.Value.onDrag = u3.drag;
                     u.Value.onDragEnd = u3.dragout;
                  }
               }
            }
         }
      }

      #endregion
   }

   /// <summary>
   /// エレベーターボタンのアクティブ状態
   /// </summary>
   /// <param name="keys">アクティブにするボタンのキー</param>
   public void ElevatorButtonActive(params string[] keys)
   {
      // All buttons are cleared first, so only the listed keys end up lit; unknown keys are
      // ignored. For example, ("1F") lights only "1F".
      foreach(KeyValuePair<string, ElevatorButton> kvp in elevator_button)
      {
         kvp.Value.IsActive = false;
      }

      for(int i = 0; i < keys.Length; i++)
      {
         string key = keys[i];

         if(elevator_button.ContainsKey(key) == false) continue;

         elevator_button[key].IsActive = true;
      }
   }

   /// <summary>
   /// エレベーターボタンのアクティブ状態
   /// （true = on, false = off）
   /// </summary>
   public bool IsElevatorButton(string key)
   {
      // An unknown key reads as inactive.
      if(elevator_button.ContainsKey(key)) return elevator_button[key].IsActive;

      return false;
   }

   #region アップ画面操作

   /// <summary>
   /// objname is given without the "Up" prefix; an unregistered name returns before any UI state
   /// changes.
   /// </summary>
   public void OnUpScreen(string objname, bool issound = true)
   {
      GameObject obj = _GetUpScreenObj(objname);

      if(obj == null) return;

      if(Singleton<AdManager>.Instance != null)
      {
         Singleton<AdManager>.Instance.BannerHide("下段バナー");
         Singleton<AdManager>.Instance.BannerShow("アップ画面下段バナー");
      }

      Singleton<UIManager>.Instance.GetToolBar.IsToolBarInActive(ToolBar.Type.Bottom);
      IsCloseButton = true;
      IsUpScreen = true;
      IsUp = true;

      // A new screen hides the current top screen and is pushed. A screen already open is moved to
      // the top and every other entry is hidden, so [UpA, UpB] becomes [UpB, UpA] when A is
      // opened.
      if(!upobj.Contains(obj))
      {
         if(1 <= upobj.Count) upobj[upobj.Count - 1].SetActive(false);
         AddActiveObj(obj, issound);
      }
      else
      {
         upobj.Remove(obj);
         upobj.ForEach(_upobj=>_upobj.SetActive(false));
         AddActiveObj(obj, issound);
      }
   }

   /// <summary>
   /// 引数いらないパターン
   /// </summary>
   public void OnUpScreen(GameObject obj, bool issound = true)
   {
      if(obj == null)
      {
         Debug.Log("アップ画面がセットされていません！");
         return;
      }

      // Strips "Up" so that _GetUpScreenObj can add it back: "UpDesk" becomes "Desk" and then
      // "UpDesk" again.
      OnUpScreen(obj.name.Replace("Up", string.Empty), issound);
   }

   void AddActiveObj(GameObject obj, bool issound)
   {
      // The ok sound is suppressed while "drawer" or "shelf" is playing, even when issound is
      // true.
      if(!AudioController.IsPlaying("drawer") && !AudioController.IsPlaying("shelf"))
      {
         if(issound){ AudioController.Play("ok"); }
      }

      obj.SetActive(true);
      upobj.Add(obj);
   }

   /// <summary>
   /// アップ画面表示オブジェクトを非アクティブにする
   /// また、IsUpをfalseにする
   /// </summary>
   public void OnUpScreenClose()
   {
      // The back sound plays even when no screen is open.
      AudioController.Play("back");
      if(upobj.Count == 0) return;
      GameObject obj = upobj[upobj.Count - 1];
      obj.SetActive(false);

      // With two or more open screens, the game manager is told the name of the screen underneath,
      // that screen is shown, and the top one is popped. With exactly one, UpScreenClose runs a
      // full teardown.
      if(1 < upobj.Count)
      {
         GameObject prev = upobj[upobj.Count - 2];

         if(Singleton<BaseGameManager>.Instance != null)
         {
            Singleton<BaseGameManager>.Instance.OnUpScreenClose(prev.name);
         }

         prev.SetActive(true);
         upobj.Remove(obj);
      }
      else{ UpScreenClose(); }
   }

   public void SelectUpScreenClose(string upobj_name)
   {
      if(upobj.Count == 0){ return; }
      // Only the named screen stays visible. The hidden ones are then dropped from the stack,
      // except when the name is EscapeIcon: [UpA, UpB] with "A" leaves [UpA], while with
      // "EscapeIcon" the hidden entries stay in the list.
      string _name = "Up" + upobj_name;

      for(int i = 0, count = upobj.Count; i < count; i++)
      {
         upobj[i].SetActive(upobj[i].name == _name);
      }

      if(_name != "UpEscapeIcon"){ upobj.RemoveAll(item=>item.activeSelf == false); }

   }

   /// <summary>
   /// アクティブな全てのアップ画面オブジェクトを非アクティブにする
   /// また、IsUpをfalseにする
   /// </summary>
   public void AllUpScreenClose()
   {
      // Every screen is deactivated here because UpScreenClose only clears the list.
      upobj.ForEach(item=>item.SetActive(false));
      UpScreenClose();
   }

   #endregion

   #region アップオブジェクト取得

   /// <summary>
   /// アップ画面のオブジェクト取得
   /// </summary>
   static public GameObject GetUpScreenObj(string objname)
   {
      return Singleton<UpScreenGroup>.Instance._GetUpScreenObj(objname);
   }

   GameObject _GetUpScreenObj(string objname)
   {
      // Callers pass names without the prefix, for example "Desk" looks up "UpDesk".
      string _name = "Up" + objname;

      if(!screenevent.ContainsKey(_name))
      {
         Debug.Log("アップ画面がセットされていません！");
         return null;
      }

      GameObject obj = screenevent[_name].CacheGameObject;

      if(obj == null)
      {
         Debug.Log("アップ画面がセットされていません！");
         return null;
      }

      return obj;
   }

   /// <summary>
   /// アップ画面内のオブジェクトを取得
   /// </summary>
   static public GameObject GetUpObject(string objname)
   {
      return Singleton<UpScreenGroup>.Instance._GetUpObject(objname);
   }

   GameObject _GetUpObject(string objname)
   {
      // Screens are searched in dictionary order and the first trigger with that key wins; if none
      // matches, a warning is logged and null is returned.
      foreach(string key in screenevent.Keys)
      {
         Dictionary<string, UIEventTrigger> dic = screenevent[key].EventTrigger;

         if(dic.ContainsKey(objname)) return dic[objname].gameObject;
      }

      string log = "アップ画面の中に" + objname + "オブジェクトがないよ！！";
      Debug.LogWarning(log);

      return null;
   }

   public void UpObjectActive(string objname)
   {
      _GetUpObject(objname).SetActive(true);
   }

   public void UpObjectInActive(string objname)
   {
      _GetUpObject(objname).SetActive(false);
   }

   #endregion

   /// <summary>
   /// アップ画面を非アクティブ状態にする
   /// </summary>
   public void UpScreenObjClose()
   {
      // Guarded by the first background's active state rather than IsUp. Unlike UpScreenClose, it
      // leaves the bottom toolbar and the text window as they are.
      if(!IsUpScreen) return;

      if(Singleton<AdManager>.Instance != null)
      {
         Singleton<AdManager>.Instance.BannerHide("アップ画面下段バナー");
         Singleton<AdManager>.Instance.BannerShow("下段バナー");
      }

      IsCloseButton = false;
      bgobj.ForEach(obj=>{ if(obj != null){ obj.SetActive(false); } });
      IsUp = false;
      upobj.ForEach(obj=>obj.SetActive(false));
      upobj.Clear();
      if(Singleton<StageGroup>.Instance.IsObjColl){ Singleton<StageGroup>.Instance.IsObjColl = false; }
   }

   /// <summary>
   /// アップ画面を非アクティブ状態にする。
   /// スクリーン以外はアクティブ状態にする
   /// </summary>
   public void UpScreenClose()
   {
      // Backgrounds and the text window frame are hidden and the stack is cleared without
      // deactivating its entries; the toolbar, banners and the stage collider flag are then
      // restored.
      if(!IsUp) return;

      IsUpScreen = false;
      IsUp = false;

      Singleton<TextWindow>.Instance.Frame.SetActive(false);

      upobj.Clear();

      Singleton<UIManager>.Instance.GetToolBar.IsToolBarActive(ToolBar.Type.Bottom);

      if(Singleton<AdManager>.Instance != null)
      {
         Singleton<AdManager>.Instance.BannerHide("アップ画面下段バナー");
         Singleton<AdManager>.Instance.BannerShow("下段バナー");
      }

      if(Singleton<StageGroup>.Instance.IsObjColl){ Singleton<StageGroup>.Instance.IsObjColl = false; }
   }
}
