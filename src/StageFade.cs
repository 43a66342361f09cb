/*
 * Fades a background sprite in two ways. FadeinStart and FadeoutStart play TweenAlpha components
 * added in Awake, then run the stored fnish callbacks as coroutines. The I-prefixed coroutines
 * instead change the level frame by frame with Lerp and call the given method directly. Awake must
 * run before either path, since it sets the cached object and both tweens. ITransAction and ITrans
 * cover the screen, run work, then uncover it.
 */
using UnityEngine;
using System.Collections;

public class StageFade : MonoBehaviour
{
    [SerializeField]SpriteRenderer bgfade;
    /// <summary>
    /// Holds the fade-in and fade-out tweens. Both sit on the same GameObject and are switched on
    /// and off separately.
    /// </summary>
    TweenObj tweenbg;

    GameObject cache_gameobj;

    /// <summary>
    /// Callbacks run after the tweened fades. Each FadeinStart or FadeoutStart call overwrites the
    /// matching one.
    /// </summary>
    public FinishMethod fnish;
    System.Action fadeinmethod;
    System.Action fadeoutmethod;

    public bool IsFadeBg
    {
        get{return cache_gameobj.activeSelf;}
        set{cache_gameobj.SetActive(value);}
    }
    /* 初期化 */
    void Awake()
    {
        cache_gameobj = bgfade.gameObject;

        tweenbg.fadein = cache_gameobj.AddComponent<TweenAlpha>();
        // Starts disabled so the tween does not play on its own before FadeinStart.
        tweenbg.fadein.enabled = false;
        tweenbg.fadein.from = 0f;
        tweenbg.fadein.to = 1f;

        tweenbg.fadeout = cache_gameobj.AddComponent<TweenAlpha>();
        tweenbg.fadeout.enabled = false;
        tweenbg.fadeout.from = 1f;
        tweenbg.fadeout.to = 0f;

        // The background starts hidden. FadeinStart shows it again.
        IsFadeBg = false;
    }

    void Start()
    {
    }
    /* フェードイン */
    public void FadeinStart(System.Func<IEnumerator> method,Color color,float fadetime)
    {
        tweenbg.fadein.duration = fadetime;
        fnish.fadein = method;
        bgfade.color = color;
        // FadeinStart shows the background, and it stays visible after the fade ends. FadeoutStart
        // does not show it, so it expects a fade-in to have run first.
        IsFadeBg = true;

        tweenbg.fadein.SetOnFinished(()=>
        {
            StartCoroutine(IFadeinFinish());
        });
        tweenbg.fadein.PlayForward();
    }
    /* フェードアウト */
    public void FadeoutStart(System.Func<IEnumerator> method,Color color,float fadetime)
    {
        tweenbg.fadeout.duration = fadetime;
        fnish.fadeout = method;
        bgfade.color = color;

        tweenbg.fadeout.SetOnFinished(()=>
        {
            StartCoroutine(IFadeoutFinish());
        });
        tweenbg.fadeout.PlayForward();
    }
    /* フェードイン終了後の処理 */
    IEnumerator IFadeinFinish()
    {
        // A null callback just yields one frame.
        if(fnish.fadein != null)
        {
            yield return StartCoroutine(fnish.fadein());
        }
        else
        {
            yield return null;
        }
    }
    /* フェードアウト終了後の処理 */
    IEnumerator IFadeoutFinish()
    {
        // Hides the background, disables both tweens and rewinds them, so the next fade starts
        // from its from value.
        IsFadeBg = false;
        tweenbg.fadein.enabled = false;
        tweenbg.fadeout.enabled = false;
        tweenbg.fadein.ResetToBeginning();
        tweenbg.fadeout.ResetToBeginning();

        if(fnish.fadeout != null)
        {
            yield return StartCoroutine(fnish.fadeout());
        }
        else
        {
            yield return null;
        }
    }
    /* フェードイン開始 */
    public IEnumerator IFadeinStart(System.Func<IEnumerator> method,Color color,float fadetime)
    {
        bgfade.SetColor(1f);
        bgfade.SetActive(true);

        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        // With fadetime 1, a frame at diff 0.5 gives Lerp(0,1,0.5) = 0.5. Lerp clamps its t, so
        // the last pass past the interval gives 1.
        float interval = fadetime;

        while(diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0f,1f,diff / interval);
            bgfade.SetColor(alpha);
            yield return null;
        }
        // The background is left fully shown when method runs. method is called without a null
        // check.
        yield return StartCoroutine(method());
    }
    /* フェードアウト開始 */
    public IEnumerator IFadeoutStart(System.Func<IEnumerator> method,Color color,float fadetime)
    {
        bgfade.SetColor(1f);
        bgfade.SetActive(true);
        
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = fadetime;
        
        while(diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            // Runs the reverse of the fade-in: with fadetime 2, diff 0.5 gives 0.75.
            float alpha = Mathf.Lerp(1f,0f,diff / interval);
            bgfade.SetColor(alpha);
            yield return null;
        }
        // Forces the end state to 0 and hides the sprite before method runs. method is called
        // without a null check.
        bgfade.SetColor(0f);
        bgfade.SetActive(false);
        yield return StartCoroutine(method());
    }
    /* フェード付で特定処理実行 */
    public IEnumerator ITransAction(System.Action method, Color color, float fadetime)
    {
        bgfade.SetColor(1f);
        bgfade.SetActive(true);

        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        // Half the time fades up and half fades down, so fadetime 1 gives 0.5 s each way plus the
        // time method takes.
        float interval = fadetime / 2f;

        while(diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0f,1f,diff / interval);
            bgfade.SetColor(alpha);
            yield return null;
        }
        // Runs while the screen is fully covered. A null method is skipped.
        if(method != null){method();}

        // Restarts the clock so the fade-down gets its own full half interval.
        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;
        while(diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1f,0f,diff / interval);
            bgfade.SetColor(alpha);
            yield return null;
        }
        
        bgfade.SetColor(0f);
        bgfade.SetActive(false);
        yield return null;
    }
    /* フェード付で特定処理実行 */
    public IEnumerator ITrans(System.Func<IEnumerator> method,Color color,float fadetime)
    {
        bgfade.SetColor(1f);
        bgfade.SetActive(true);
        
        float starttime = Time.timeSinceLevelLoad;
        float diff = Time.timeSinceLevelLoad - starttime;
        float interval = fadetime / 2f;
        
        while(diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(0f,1f,diff / interval);
            bgfade.SetColor(alpha);
            yield return null;
        }
        // Unlike ITransAction, this waits for the coroutine to finish before the fade-down starts.
        if(method != null){yield return StartCoroutine(method());}
        
        starttime = Time.timeSinceLevelLoad;
        diff = Time.timeSinceLevelLoad - starttime;
        while(diff <= interval)
        {
            diff = Time.timeSinceLevelLoad - starttime;
            float alpha = Mathf.Lerp(1f,0f,diff / interval);
            bgfade.SetColor(alpha);
            yield return null;
        }
        
        bgfade.SetColor(0f);
        bgfade.SetActive(false);
        yield return null;
    }

    /// <summary>
    /// Pair of coroutine factories run after the tweened fade-in and fade-out.
    /// </summary>
    public struct FinishMethod
    {
        public System.Func<IEnumerator> fadein;
        public System.Func<IEnumerator> fadeout;

        public FinishMethod(System.Func<IEnumerator> _fadein, System.Func<IEnumerator> _fadeout)
        {
            fadein = _fadein;
            fadeout = _fadeout;
        }
    }

    struct TweenObj
    {
        public TweenAlpha fadein;
        public TweenAlpha fadeout;
    }
}
