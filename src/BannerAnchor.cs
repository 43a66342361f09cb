/*
 * Keeps an object at a fixed vertical pixel offset from the top or bottom screen edge, and also
 * runs in edit mode. Start computes the offset once from the device DPI ratio plus a PlayerPrefs
 * value, then places the object. LateUpdate repeats the placement every frame unless timing is
 * set. Only the y coordinate is changed, and x and z keep their current values.
 */
using UnityEngine;

/// <summary>
/// 画面位置を固定させるスクリプト。
/// </summary>
[ExecuteInEditMode]
public class BannerAnchor : MonoBehaviour
{
    /// <summary>
    /// USE TYPE
    /// </summary>
    public enum Type
    {
        Sprite2D,
        NGUI
    }

    /// <summary>
    /// 画面上の固定位置
    /// </summary>
    public enum Point
    {
        TopCenter,
        BottomCenter,
    }

    public Type			type;						///< 使用タイプ
    public Point		point;						///< 固定位置

    public bool			timing			= false;	///< バナーサイズが変更した際に再取得するか.
    public Camera		main_camera;				///< カメラ
    public Camera		ui_camera;					///< UIカメラ

    private Vector3		banner_point;				///< 上下左右の位置

    void Start()
    {
        this.Init();
        this.UpdatePosition();
    }

    void Init()
    {
        // 上下左右の位置をセット
        float ratio = DeviceInfo.WebDpiRatio;
        // Ratios of 0.5 or less give 100 pixels, otherwise 50 times the ratio. For example, a
        // ratio of 3 gives 150, to which the saved ToolPos is added.
        float posy = ( ratio <= 0.5f ) ? 100f : 50f * ratio;
        this.banner_point.y = posy + PlayerPrefs.GetInt("ToolPos");
    }

    void UpdatePosition()
    {
        if ( this.type == Type.Sprite2D )
        {
            if( this.main_camera == null )
            {
                return;
            }
        }
        else
        {
            if (this.main_camera == null)
            {
                return;
            }
            if( this.ui_camera == null )
            {
                return;
            }
        }

        Vector3 p = Vector3.zero;
        if( this.point == Point.TopCenter )
        {
            Vector3 top_point = this.banner_point;
            // Screen y counts up from the bottom, so a top offset is measured down from
            // Screen.height. For example, a height of 1920 and an offset of 150 give y 1770.
            top_point.y = Screen.height - this.banner_point.y;
            p = this.main_camera.ScreenToWorldPoint(top_point);
        }
        else
        {
            p = main_camera.ScreenToWorldPoint(banner_point);
        }

        Vector3 pos = transform.position;

        if( this.type == Type.NGUI )
        {
            // For NGUI the point is projected back to screen pixels through the main camera and
            // then into the UI camera's world, so the object lines up on screen across both
            // cameras.
            Vector3 screenPosition		= this.main_camera.WorldToScreenPoint(p);
            pos.y						= this.ui_camera.ScreenToWorldPoint(screenPosition).y;
        }
        else
        {
            pos.y = p.y;
        }

        this.transform.position = pos;
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // With timing set the object is placed only once, at Start.
        if( this.timing )
            return;
        this.UpdatePosition();
    }
}
