/*
 * Turns screen touches into button events on StageObjEvent objects in the game world. Each frame
 * UpdateButton does nothing when the first touch lies on a collider in the UI layer or a camera
 * fade is running; otherwise DeviceTap runs. DeviceTap turns each touch into a world point, finds
 * the collider there, and sends Began, Moved or Ended to the hit object when its layer is in
 * taplayers. Any other result ends a drag. ButtonMove and ButtonMoved share the drag state, so the
 * object a drag leaves is told once when the finger moves off it.
 */
using UnityEngine;

public class InputEventTrigger : MonoBehaviour
{
    [SerializeField]
    private LayerMask taplayers;
    [SerializeField]
    private Camera viewcamera;
    [SerializeField]
    private GameObject tapprefab;

    /// <summary>
    /// World position of the last touch DeviceTap handled; TapEffect spawns its effect here.
    /// </summary>
    public static Vector3 TapPoint { get; private set; }

    /// <summary>
    /// True while a drag is in progress; ButtonMove sets it and ButtonMoved clears it.
    /// </summary>
    private bool isdrag = false;
    /// <summary>
    /// Object that received the last move; when the drag reaches another object, this one gets
    /// ButtonMoved first.
    /// </summary>
    private StageObjEvent pre_dragevent = null;

    private UIManager ui_manager = null;
    private Camera ui_camera = null;

    public static Vector3 UITapPoint { get; private set; }

    void Start()
    {
        ui_manager = Singleton<UIManager>.Instance;
        ui_camera = ui_manager.GetCamera;

        // The serialized camera is replaced by Camera.main on start.
        viewcamera = Camera.main;

        // The pool is checked before TapEffect first takes an effect from it.
        ObjectPool.PoolCheck();
    }

    void Update()
    {
        UpdateButton();
    }

    /// <summary>
    /// タップした時に出すエフェクト
    /// </summary>
    public void TapEffect()
    {
        var effect = ObjectPool.GetGameObject(tapprefab).GetComponent<AnimatorCompleted2DToPool>();
        effect.StartUp(TapPoint, null, null);
    }

    /// <summary>
    /// Only the first touch is converted, through the UI camera, and the loop breaks after it; the
    /// result is true only when a collider at that point is on the layer named "UI".
    /// </summary>
    public bool IsUIObject()
    {
        var touch_num = Input.touches.Length;
        if (touch_num == 0)
            return false;

        for (int i = 0; i < touch_num; i++)
        {
            var touch = Input.GetTouch(i);

            var ray_pos = ui_camera.ScreenToWorldPoint(touch.position);
            UITapPoint = ray_pos;

            break;
        }

        var col2d = Physics2D.OverlapPoint(UITapPoint);

        if (col2d != null)
        {
            return LayerMask.LayerToName(col2d.gameObject.layer) == "UI";
        }

        return false;
    }

    void UpdateButton()
    {
        if (IsUIObject())
            return;

        if (CameraFade.IsActive)
           return;

        DeviceTap();
    }

    void DeviceTap()
    {
        var touch_num = Input.touches.Length;
        if (Input.touches.Length == 0)
            return;

        for (int i = 0; i < touch_num; i++)
        {
            Touch touch = Input.GetTouch(i);

            var ray_pos = viewcamera.ScreenToWorldPoint(touch.position);
            TapPoint = ray_pos;
            var col2d = Physics2D.OverlapPoint(TapPoint);

            if (col2d != null)
            {
                // The ray is cast straight down from the tap point with no distance limit; the
                // hit's collider, not the overlapped one, decides the layer test and which object
                // gets the event.
                var hit = Physics2D.Raycast(TapPoint, -Vector2.up, Mathf.Infinity);
                var col_obj = hit.collider.gameObject;
                // Layer number to mask bit; example: layer 8 gives 256, which passes only if bit 8
                // is set in taplayers.
                var col_layer = 1 << col_obj.layer;

                if ((col_layer & taplayers.value) != 0)
                {
                    // Touches in the Stationary or Canceled phase on a tap layer send nothing.
                    if (touch.phase == TouchPhase.Began)
                    {
                        ButtonDown(hit.transform);
                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {
                        ButtonMove(hit.transform);
                    }
                    else if (touch.phase == TouchPhase.Ended)
                    {
                        ButtonUp(hit.transform);
                    }

                }
                else
                {
                    // A touch over a collider outside taplayers ends any current drag.
                    ButtonMoved();
                }
            }
            else
            {
                // A touch over empty space also ends any current drag.
                ButtonMoved();
            }
        }
    }

    void ButtonDown(Transform other)
    {
        var stage_event = other.gameObject.GetComponent<StageObjEvent>();

        if (stage_event != null)
        {
            stage_event.ButtonDown();
        }
    }

    void ButtonUp(Transform other)
    {
        var stage_event = other.gameObject.GetComponent<StageObjEvent>();

        if (stage_event != null)
        {
            stage_event.ButtonUp();
        }
    }

    void ButtonMove(Transform other)
    {
        var stage_event = other.gameObject.GetComponent<StageObjEvent>();

        if (stage_event != null)
        {
            // 最初の保管
            if (pre_dragevent == null)
            {
                pre_dragevent = stage_event;
            }
            else if (pre_dragevent != stage_event)
            {
                pre_dragevent.ButtonMoved();
                pre_dragevent = stage_event;
            }

            if (!isdrag)
            {
                isdrag = true;
            }

            stage_event.ButtonMove();
        }
    }

    /// <summary>
    /// Acts only when a drag has started and a target was stored; it sends the end event once and
    /// clears both fields.
    /// </summary>
    void ButtonMoved()
    {
        if (isdrag && pre_dragevent != null)
        {
            isdrag = false;
            pre_dragevent.ButtonMoved();
            pre_dragevent = null;
        }
    }
}
