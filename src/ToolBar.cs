/*
 * Controls the main scene's top and bottom toolbars and steps through stage event groups with the
 * bottom arrows. Init reads the group index range from StageGroup, picks the first active group
 * and offsets the bottom bar. OnArrow lets BaseGameManager handle a move first and otherwise falls
 * back to LeftMove, RightMove or BackMove, which change EventGroupID and arrow visibility. It then
 * activates that group and updates the location label. Init must run before OnArrow so the bounds
 * and manager are set.
 */
using System;
using UnityEngine;

/// <summary>
/// メインシーンのツールバー
/// </summary>
public class ToolBar : MonoBehaviour
{
    /// <summary>
    /// Once clamps at the ends of the group range and hides the arrow that would pass an end. Loop
    /// wraps around and keeps both arrows shown.
    /// </summary>
    public enum BehaviorType
    {
        Once,   //1回
        Loop,   //繰り返す
    }
    /// <summary>
    /// 下記のように指定すれば、上下両方表示できる
    /// </summary>
    [Flags]
    public enum Type
    {
        /// <summary>
        /// Bit values, so Top | Bottom equals All and the show and hide methods test each bit
        /// separately.
        /// </summary>
        Top = 1 << 0,
        Bottom = 1 << 1,
        All = 3,
    }
    /// <summary>
    /// Serialized group of top bar objects: root, menu button, stage label and ticket count label.
    /// </summary>
    [System.Serializable]

    public class Top
    {
        [SerializeField]
        private GameObject obj = null;

        [SerializeField]
        private GameObject menu_button = null;

        [SerializeField]
        private UILabel stage_label = null;

        [SerializeField]
        private UILabel ticketcount_label = null;

        /// <summary>
        /// 現在の場所StageGroupのTag
        /// </summary>
        public string StageLabel
        {
            get
            {
                return stage_label.text;
            }

            set
            {
                if (stage_label != null)
                {
                    // Null or empty text shows a fixed placeholder instead.
                    stage_label.text = string.IsNullOrEmpty(value) ? "タグ無し" : value;
                }
            }
        }

        public bool IsMenuButton
        {
            get
            {
                return menu_button.activeSelf;
            }

            set
            {
                menu_button.SetActive(value);
            }
        }

        public string TicketCountLabel
        {
            set
            {
                ticketcount_label.text = value;
            }
        }

        public bool IsActive
        {
            get
            {
                return obj.activeSelf;
            }

            set
            {
                obj.SetActive(value);
            }
        }
    }

    [System.Serializable]
    public class Bottom
    {
        [SerializeField]
        private GameObject obj = null;

        [SerializeField]
        private UISprite leftarrow = null, rightarrow = null, backarrow = null;

        /// <summary>
        /// Looked up from obj on the first use of AnchorHeight and reused after that.
        /// </summary>
        private UIAnchor anchor = null;

        /// <summary>
        /// ツールバを動かした量
        /// </summary>
        public float AnchorHeight
        {
            get
            {
                if (anchor == null)
                {
                    anchor = obj.GetComponent<UIAnchor>();
                }
                return anchor.pixelOffset.y;
            }

            set
            {
                if (anchor == null)
                {
                    anchor = obj.GetComponent<UIAnchor>();
                }
                // pixelOffset is a struct, so it is copied, changed and written back. The anchor
                // is then set to run once and updated immediately so the move shows at once.
                var off = anchor.pixelOffset;
                off.y = value;
                anchor.pixelOffset = off;
                anchor.runOnlyOnce = true;
                anchor.AnchorUpdate();
            }
        }

        public bool IsActive
        {
            get
            {
                return obj.activeSelf;
            }

            set
            {
                obj.SetActive(value);
            }
        }

        public Transform LeftTransform
        {
            get
            {
                return leftarrow.cachedTransform;
            }
        }

        public Transform RightTransform
        {
            get
            {
                return rightarrow.cachedTransform;
            }
        }

        public Transform BackTransForm
        {
            get
            {
                return backarrow.cachedTransform;
            }
        }

        public bool IsLeftArrowActive
        {
            get
            {
                return leftarrow.cachedGameObject.activeSelf;
            }

            set
            {
                ArrowActive(leftarrow, false, value);
            }
        }

        public bool IsRightArrowActive
        {
            get
            {
                return rightarrow.cachedGameObject.activeSelf;
            }

            set
            {
                ArrowActive(rightarrow, false, value);
            }
        }

        public bool IsBackArrowActive
        {
            get
            {
                return backarrow.cachedGameObject.activeSelf;
            }

            set
            {
                ArrowActive(backarrow, false, value);
            }
        }

        /// <summary>
        /// With iscolor false the sprite is shown or hidden. With true, it and any child labels are
        /// greyed instead.
        /// </summary>
        private void ArrowActive(UISprite arrow, bool iscolor, bool value)
        {
            if (!iscolor)
            {
                arrow.SetActive(value);
            }
            else
            {
                arrow.SetColor(Color.gray);
                var target = arrow.cachedTransform;
                for (var cnt = 0; cnt < target.childCount; cnt++)
                {
                    var label = target.GetChild(cnt).GetComponent<UILabel>();
                    if (label != null)
                    {
                        label.SetColor(Color.gray);
                    }
                }
            }
        }
    }

    [SerializeField]
    private BehaviorType behaviortype = BehaviorType.Once;

    /// <summary>
    /// Shows EventGroupID plus one, so group 0 displays as 1.
    /// </summary>
    [SerializeField]
    private UILabel rocationName = null;

    [SerializeField]
    private Top top = null;
    public Top GetTop
    {
        get
        {
            return top;
        }
    }

    [SerializeField]
    private Bottom bottom = null;
    public Bottom GetBottom
    {
        get
        {
            return bottom;
        }
    }

    [SerializeField]
    private GameObject addcolection = null;

    public int EventGroupID
    {
        get;
        private set;
    }

    public int MaxEventGroupNum
    {
        get;
        private set;
    }

    public int MinEventGroupNum
    {
        get;
        private set;
    }

    public bool IsAddCollection
    {
        get
        {
            return addcolection.activeSelf;
        }

        set
        {
            addcolection.SetActive(value);
        }
    }

    /// <summary>
    /// Ensures the saved offset is added only on the first Init. Without it, later calls would
    /// shift the bar again.
    /// </summary>
    private bool toolpos = false;
    private BaseGameManager manager;

    public void OnAddCollectionClose()
    {
        IsAddCollection = false;
    }

    /// <summary>
    /// 初期化
    /// </summary>
    public void Init()
    {
        if (manager == null)
        {
            manager = Singleton<BaseGameManager>.Instance;
        }

        // Scans from min to max for the first active group. If none is active, EventGroupID keeps
        // its previous value, which is 0 at first.
        MaxEventGroupNum = Singleton<StageGroup>.Instance.GetLocationMaxID();
        MinEventGroupNum = Singleton<StageGroup>.Instance.GetLocationMinID();
        for (var cnt = MinEventGroupNum; cnt <= MaxEventGroupNum; cnt++)
        {
            var egroup = Singleton<StageGroup>.Instance.GroupList[cnt];
            if (egroup.CacheGameObject.activeSelf)
            {
                EventGroupID = cnt;
                break;
            }
        }
        rocationName.text = (EventGroupID + 1).ToString();
        BottomButtonActive();
        SetLocation(StageGroup.StageTag(EventGroupID));
        if (!toolpos)
        {
            // Adds the saved toolpos preference, default 8, to the vertical pixel offset. For
            // example, an offset of 0 becomes 8.
            bottom.AnchorHeight += PlayerPrefs.GetFloat("toolpos", 8f);
            toolpos = true;
        }
    }

    private void BottomButtonActive()
    {
        if (behaviortype == BehaviorType.Once)
        {
            // Left raises the index and right lowers it, so left hides at the maximum and right at
            // the minimum. With min 0, max 2 and ID 2, only right shows.
            bottom.IsLeftArrowActive = EventGroupID < MaxEventGroupNum;
            bottom.IsRightArrowActive = EventGroupID > MinEventGroupNum;

            // The back arrow shows only for groups 3 to 6, the ones BackMove handles.
            if (EventGroupID == 3 || EventGroupID == 4 || EventGroupID == 5 ||EventGroupID == 6)
			{
                bottom.IsBackArrowActive = true;
			}
            else
			{
                bottom.IsBackArrowActive = false;
            }
        }
        else
        {
            // Loop mode shows both arrows and leaves the back arrow as it was.
            bottom.IsLeftArrowActive = true;
            bottom.IsRightArrowActive = true;
        }
    }

    /// <summary>
    /// 表示
    /// </summary>
    /// <param name="type"></param>
    public void IsToolBarActive(Type type)
    {
        // Each flag is handled on its own, so All shows both bars. Showing the top bar also shows
        // the ad icon when an AdManager exists.
        if (type.HasFlag(Type.Top))
        {
            top.IsActive = true;
            if (Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.IconShow();
            }
        }
        if (type.HasFlag(Type.Bottom))
        {
            bottom.IsActive = true;
        }
    }

    /// <summary>
    /// 非表示
    /// </summary>
    /// <param name="type"></param>
    public void IsToolBarInActive(Type type)
    {
        if (type.HasFlag(Type.Top))
        {
            top.IsActive = false;
            if (Singleton<AdManager>.Instance != null)
            {
                Singleton<AdManager>.Instance.IconHide();
            }
        }
        if (type.HasFlag(Type.Bottom))
        {
            bottom.IsActive = false;
        }
    }

    /// <summary>
    /// 移動ボタン
    /// </summary>
    /// <param name="obj"></param>
    public void OnArrow(Transform obj)
    {
        AudioController.Play("ok");
        var ismethod = false;
        // The passed transform identifies the pressed arrow. The manager's handler runs first, and
        // the built-in move runs only when it returns false or no manager is cached.
        if (obj == bottom.LeftTransform)
        {
            if (manager != null)
            {
                ismethod = manager.OnLeftMove();
            }
            if (!ismethod)
            {
                LeftMove();
            }
        }
        else if (obj == bottom.RightTransform)
        {
            if (manager != null)
            {
                ismethod = manager.OnRightMove();
            }
            if (!ismethod)
            {
                RightMove();
            }
        }
        else if (obj == bottom.BackTransForm)
        {
            if (manager != null)
            {
                ismethod = manager.OnBackMove();
            }
            if (!ismethod)
            {
                BackMove();
            }
        }

        // Runs for any transform, including one that matches no arrow, so the current group is
        // reactivated and the label refreshed.
        StageGroup.EventGroupActive(EventGroupID);
        SetLocation(StageGroup.StageTag(EventGroupID));
        Singleton<BaseGameManager>.Instance.OnStageMoveed();
    }

    /// <summary>
    /// 現在の場所表示
    /// </summary>
    /// <param name="location"></param>
    public void SetLocation(string location)
    {
        // A location of 7 or more characters gets a line break after the seventh. A 10-character
        // tag becomes 7 characters, a newline, then 3.
        top.StageLabel = location.Length >= 7 ? location.Insert(7, "\n") : location;
    }

    /// <summary>
    /// 移動ボタン左
    /// </summary>
    public void LeftMove()
    {
        // In Once mode the ID is clamped to the max: with max 2, ID 2 becomes 3, is set back to 2,
        // and the left arrow hides. In Loop mode, passing the max wraps to the min.
        EventGroupID++;
        if (behaviortype == BehaviorType.Once)
        {
            bottom.IsRightArrowActive = true;
            rocationName.text = (EventGroupID + 1).ToString();
            if (EventGroupID >= MaxEventGroupNum)
            {
                EventGroupID = MaxEventGroupNum;
                rocationName.text = (EventGroupID + 1).ToString();
                bottom.IsLeftArrowActive = false;
            }
        }
        else
        {
            if (EventGroupID > MaxEventGroupNum)
            {
                EventGroupID = MinEventGroupNum;
            }
            rocationName.text = (EventGroupID + 1).ToString();
        }

        // Recomputes all three arrows from the new ID, overriding the arrow changes above.
        BottomButtonActive();
    }

    /// <summary>
    /// 移動ボタン右
    /// </summary>
    public void RightMove()
    {
        // Mirror of LeftMove. Once mode clamps at the min, and Loop mode wraps from below the min
        // to the max.
        EventGroupID--;
        if (behaviortype == BehaviorType.Once)
        {
            bottom.IsLeftArrowActive = true;
            rocationName.text = (EventGroupID + 1).ToString();
            if (EventGroupID <= MinEventGroupNum)
            {
                EventGroupID = MinEventGroupNum;
                rocationName.text = (EventGroupID + 1).ToString();
                bottom.IsRightArrowActive = false;
            }
        }
        else
        {
            if (EventGroupID < MinEventGroupNum)
            {
                EventGroupID = MaxEventGroupNum;
            }
            rocationName.text = (EventGroupID + 1).ToString();
        }
        BottomButtonActive();
    }
    public void BackMove()
    {
        // Groups 3 to 6 each jump to a fixed earlier group and narrow the range. 3 and 4 go to 2
        // with range 0 to 2, 5 goes to 4, and 6 goes to 5, the last two with single-group ranges.
        // Other IDs only lose the back arrow.
        bottom.IsBackArrowActive = false;
        if (EventGroupID == 3 )
        {
            EventGroupID = 2;
            MaxEventGroupNum = 2;
            MinEventGroupNum = 0;
        }
        else if(EventGroupID == 4 )
        {
            EventGroupID = 2;
            MaxEventGroupNum = 2;
            MinEventGroupNum = 0;
        }
        else if (EventGroupID == 5 )
        {
            EventGroupID = 4;
            MaxEventGroupNum = 4;
            MinEventGroupNum = 4;
        }
        else if (EventGroupID == 6)
        {
            EventGroupID = 5;
            MaxEventGroupNum = 5;
            MinEventGroupNum = 5;
        }
        rocationName.text = (EventGroupID + 1).ToString();
        // For ID 4 with min and max both 4, both side arrows hide and the back arrow shows again.
        BottomButtonActive();
    }
}
