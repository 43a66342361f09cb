/*
 * While the button is held, calls the first onPress delegate of the sibling UIEventTrigger again
 * every interval seconds of real time, but only while lock_button exists and is inactive.
 */
using UnityEngine;

/// <summary>
/// 一定時間ごとに同じイベントを呼ぶボタン
/// </summary>
public class RepeatButton : MonoBehaviour
{
    public GameObject lock_button;

    private UIEventTrigger event_action;
    private bool mIsPressed;
    private float mNextClick;

    public float interval = 0.25f;

    /// <summary>
    /// ロックボタンが有効になっているか
    /// </summary>
    /// <value><c>true</c> if this instance is lock button active; otherwise, <c>false</c>.</value>
    public bool IsLockButtonActive
    {
        get
        {
            // With no lock_button this reports active, so Update never repeats unless one is
            // assigned and inactive.
            bool ret = true;
            if( lock_button != null )
            {
                ret = lock_button.activeSelf;
            }
            return ret;
        }
    }

    void Awake()
    {
        // イベント取得
        event_action = GetComponent< UIEventTrigger >();
    }
    void Start () {
    }
    
    void Update ()
    {
        // 押してたら
        if( mIsPressed && Time.realtimeSinceStartup > mNextClick )
        {
            // Real time is used so repeats keep going when Time.timeScale is zero.
            if( IsLockButtonActive == false )
            {
                // 次にイベントチェックする時間をセット
                mNextClick = Time.realtimeSinceStartup + interval;
                if( event_action != null )
                {
                    // Needs at least one onPress entry on the UIEventTrigger.
                    event_action.onPress[0].Execute();
                }
            }
        }
    }

    void OnPress( bool isPressed )
    {
        mIsPressed = isPressed;
        // Press and release both reset the timer, so the first repeat comes one interval after the
        // press, e.g. a press at 10.0 with 0.25 first fires after 10.25.
        mNextClick = Time.realtimeSinceStartup + interval;
    }

}
