/*
 * Drives a full-screen NGUI sprite as a fade curtain, plus an optional "now loading" indicator, on
 * a singleton object. Darkly raises the sprite's alpha from 0 to 1 over a given time, unloads
 * unused assets, then runs an optional callback; one overload then loads a scene. Brightly stops
 * the loading indicator, lowers the alpha back to 0 and hides the sprite. TransFade and TransScene
 * chain the two, and the static wrappers forward to Instance.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class FadeManager : Singleton<FadeManager>
{
  public enum Type
  {
    NGUI, Texture_未実装
  }

  public Type type;

  [SerializeField]
  private UI2DSprite ngui;

  [SerializeField]
  private UISprite nowloading;

  [SerializeField]
  private UILabel nowloading_label;

  [SerializeField]
  private UILabel nowloading_dot;

  public UI2DSprite NGUISprite
  {
    get { return ngui; }
    set { ngui = value; }
  }

  public UISprite NowLoading
  {
    get { return nowloading; }
    set { nowloading = value; }
  }

  public UILabel NowLoadingLabel
  {
    get { return nowloading_label; }
    set { nowloading_label = value; }
  }

  public UILabel NowLoadingDot
  {
    get { return nowloading_dot; }
    set { nowloading_dot = value; }
  }

  public bool isFading { get; set; }

  /// <summary>
  /// プレイ画面で作り出す用
  /// </summary>
  /// <value><c>true</c> if this instance is loding animation; otherwise, <c>false</c>.</value>
  public bool IsLodingAnima
  {
    // Set-only: turns the character animation and the loading label on or off together.
    set
    {
      this.IsBokuAnima = value;
      this.IsLodingLabel = value;
    }
  }

  private GameObject bokuanima;

  public bool IsBokuAnima
  {
    get
    {
      if (bokuanima != null)
      {
        return bokuanima.activeSelf;
      }
      else
      {
        return false;
      }
    }
    set
    {
      // Does nothing when Awake found no BokuAnimation child.
      if (bokuanima != null)
      {
        bokuanima.SetActive(value);
      }
    }
  }

  public bool IsLodingLabel
  {
    get
    {
      // Unlike the other members, this assumes nowloading_label is assigned.
      return nowloading_label.cachedGameObject.activeSelf;
    }
    set
    {
      nowloading_label.SetActive(value);
    }
  }

  //パネルがなければ追加してdepthを設定
  void Awake()
  {
    // Depth 50 is applied only when the panel is added here; an existing panel keeps its own
    // depth.
    if (base.gameObject.GetComponent<UIPanel>() == null)
    {
      UIPanel pn = base.gameObject.AddComponent<UIPanel>();
      pn.depth = 50;
    }
    //男主人公のアニメーション
    var children = (from t in this.transform.GetChild(0).Cast<Transform>()
                        orderby t.name
                        select t).ToList();

    // Requires at least one child on this object. Only the first child's direct children are
    // searched, in name order.
    for (int i = 0; i < children.Count; i++)
    {
      if (children[i].name == "BokuAnimation")
      {
        bokuanima = children[i].gameObject;
        break;
      }
    }
  }

  public static void SetActive(bool active, float alpha = 1.0f)
  {
    Instance._SetActive(active, alpha);
  }

  void _SetActive(bool active, float alpha)
  {
    ngui.SetActive(active);
    ngui.SetColor(alpha);
  }

  public static void SetColor(Color color)
  {
    Instance._SetColor(color);
  }

  void _SetColor(Color color)
  {
    ngui.color = color;
  }

  public void LoadLevel(string scene, float intime, float outtime)
  {
    StartCoroutine(TransScene(scene, intime, outtime));
  }

  public IEnumerator TransFade(float time, System.Action action, Color color, float wait = 0.0f)
  {
    ngui.color = color;
    // Each half gets half the time. For example, time 1.0 darkens for 0.5 s, runs action at full
    // cover, waits, brightens for 0.5 s, and then resets the tint to white.
    yield return StartCoroutine(Darkly(time / 2.0f, action));
    yield return new WaitForSeconds(wait);
    yield return StartCoroutine(Brightly(time / 2.0f));
    ngui.color = Color.white;
  }

  public IEnumerator TransFade(float time, System.Action action)
  {
    return TransFade(time, action, Color.white, 0.0f);
  }

  IEnumerator TransScene(string scene, float intime, float outtime)
  {
    yield return StartCoroutine(Darkly(scene, intime));
    yield return StartCoroutine(Brightly(outtime));
  }

  /// <summary>
  /// フェード暗転
  /// </summary>
  public IEnumerator Darkly(string scene, float interval, System.Action action = null)
  {
    ngui.SetActive(true);
    ngui.SetColor(0);

    yield return null;

    float time = 0.0f;

    while (time <= interval)
    {
      time += Time.deltaTime;

      // Lerp clamps time/interval to 1. With interval 0 the division gives infinity, which also
      // clamps, so the screen covers fully in a single frame.
      float alpha = Mathf.Lerp(0.0f, 1f, time / interval);

      ngui.SetColor(alpha);

      yield return null;
    }
    ngui.SetColor(1.0f);

    // The callback and the scene load run only after unused assets are unloaded, while the screen
    // is fully covered.
    yield return Resources.UnloadUnusedAssets();

    if (action != null)
    {
      action();
    }

    Application.LoadLevel(scene);
  }

  public IEnumerator Darkly(float interval, System.Action action = null)
  {
    ngui.SetActive(true);
    ngui.SetColor(0);

    yield return null;

    float time = 0.0f;

    while (time <= interval)
    {
      time += Time.deltaTime;

      float alpha = Mathf.Lerp(0.0f, 1f, time / interval);

      ngui.SetColor(alpha);

      yield return null;
    }
    ngui.SetColor(1.0f);

    yield return Resources.UnloadUnusedAssets();

    if (action != null)
    {
      action();
    }

  }

  public static void LoadingStart()
  {
    Instance._LoadingStart();
  }

  public static void LoadingStop()
  {
    Instance._LoadingStop();
  }

  void _LoadingStart()
  {
    // Started by name so that _LoadingStop can stop it with StopCoroutine("ILoading").
    StartCoroutine("ILoading");
  }

  void _LoadingStop()
  {
    StopCoroutine("ILoading");

    if (nowloading != null)
    {
      nowloading.SetActive(false);
    }

    if (nowloading_dot != null)
    {
      nowloading_dot.text = string.Empty;
    }
  }

  IEnumerator ILoading()
  {
    ngui.SetActive(true);
    ngui.SetColor(1.0f);

    if (nowloading != null)
    {
      nowloading.SetActive(true);
    }

    if (this.nowloading_label != null)
    {
      this.nowloading_label.SetActive(true);
    }

    int count = 1;

    // Runs until stopped by name; it never ends on its own.
    while (true)
    {
      if (nowloading != null || this.nowloading_label != null)
      {
        if (nowloading_dot != null)
        {
          // Adds one dot every fifth frame and clears the text at five dots, so frames 5, 10, 15
          // and 20 show 1 to 4 dots and frame 25 resets.
          if (count % 5 == 0)
          {
            nowloading_dot.text += ".";
            if (nowloading_dot.text.Length >= 5)
            {
              nowloading_dot.text = string.Empty;
            }
          }
        }
      }
      count++;
      yield return null;
    }

  }

  public IEnumerator Brightly(float interval)
  {
    ngui.SetActive(true);
    ngui.SetColor(1f);

    yield return null;

    // The loading indicator is stopped after one frame at full cover, before the fade-out starts.
    _LoadingStop();


    float time = 0.0f;

    while (time <= interval)
    {
      time += Time.deltaTime;

      float alpha = Mathf.Lerp(1.0f, 0.0f, time / interval);

      ngui.SetColor(alpha);

      yield return null;
    }

    ngui.SetColor(0.0f);

    // The sprite ends hidden, so it no longer draws over the scene.
    ngui.SetActive(false);

    yield return null;
  }
}
