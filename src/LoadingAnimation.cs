/*
 * Persistent singleton that fades a set of loading graphics in and out. Start destroys every other
 * LoadingAnimation than Singleton.Instance and keeps this one across scene loads. AnimaStart and
 * AnimaStop reset every entry's alpha and activate it, then a coroutine lerps only objs[0] and
 * objs[1]. The stop fade finishes by deactivating all entries.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingAnimation : Singleton<LoadingAnimation> {
    [SerializeField]
    private List<AnimatedAlpha> objs;
    
    // Use this for initialization
    void Start () {
        // Duplicates can appear when a scene holding another copy loads after this one was kept
        // alive.
        LoadingAnimation[] objs = FindObjectsOfType<LoadingAnimation>();
        
        if (Singleton<LoadingAnimation>.Instance != null)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                if (objs[i].GetInstanceID() != Singleton<LoadingAnimation>.Instance.GetInstanceID())
                {
                    Destroy(objs[i].gameObject);
                }
            }
        }
        
        DontDestroyOnLoad(gameObject);
    }
	
    public void AnimaStart(float fadein)
    {
        objs.ForEach(obj =>
            {
                obj.alpha = 0;
                obj.gameObject.SetActive(true);
            }
        );

        StartCoroutine(IAnimaStart(fadein));
    }

    IEnumerator IAnimaStart(float fadein)
    {
        // 開始時間
        float starttime = Time.time;
        // 経過時間からの差分を求める
        float diff = Time.time - starttime;
        // diff is re-read each frame and Mathf.Lerp clamps its t to 0–1, so the last frame past
        // fadein lands on exactly 1; e.g. fadein 0.5 gives alpha 0.5 at 0.25 seconds.
        while (diff <= fadein)
        {
            diff = Time.time - starttime;
            objs[0].alpha = Mathf.Lerp(0, 1, diff / fadein);
            objs[1].alpha = Mathf.Lerp(0, 1, diff / fadein);
            yield return null;
        }
    }

    public void AnimaStop(float fadeout)
    {
        objs.ForEach(obj =>
            {
                obj.alpha = 1;
                obj.gameObject.SetActive(true);
            }
        );
        
        StartCoroutine(IAnimaStop(fadeout));
    }

    IEnumerator IAnimaStop(float fadeout)
    {
        // 開始時間
        float starttime = Time.time;
        // 経過時間からの差分を求める
        float diff = Time.time - starttime;
        // Same timing as the fade-in, going from 1 to 0 over fadeout seconds.
        while (diff <= fadeout)
        {
            diff = Time.time - starttime;

            objs[0].alpha = Mathf.Lerp(1, 0, diff / fadeout);
            objs[1].alpha = Mathf.Lerp(1, 0, diff / fadeout);
            yield return null;
        }

        // After the fade every entry is zeroed and hidden, including any beyond the first two that
        // were not animated.
        objs.ForEach(obj =>
            {
                obj.alpha = 0;
                obj.gameObject.SetActive(false);
            }
        );
    }
}
