/*
 * Drives the tutorial stage's psychic-power HUD through boolean flags that record which panels are
 * open. The power menu, help window and hint labels toggle with NGUI position tweens, and opening
 * one closes the others. Picking a power swaps the highlighted marker and stores its index in
 * selectpsi, which PsiUse later reads to play the matching hand and effect. HandTweenEnd must then
 * run twice: once to reverse that animation and once to hide it. The hint and answer buttons open
 * a shared hint view gated by the stored Point value, and the can count kept in PlayerPrefs is
 * mirrored in a label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PSIUI : Singleton<PSIUI>
{
    //PSIウィンドウ
    [SerializeField]
    private GameObject psis;
	//PSIメニュー
	[SerializeField]
	private List<GameObject> psimenu = new List<GameObject>();
	//PSIメニュー選択
	[SerializeField]
	private List<GameObject> psiselects = new List<GameObject>();
	//ヘルプウィンドウ
	[SerializeField]
	private GameObject helps;
	//ヒントウィンドウ
	[SerializeField]
	private GameObject hints;
	//ヒントラベル
	[SerializeField]
	private List<GameObject> hintlanels = new List<GameObject>();
    //ヒントラベル2
    [SerializeField]
    private List<GameObject> hintlanels2 = new List<GameObject>();
    //PSIの手
    [SerializeField]
	private List<GameObject> psihand = new List<GameObject>();
	//PSIのエフェクト
	[SerializeField]
	private List<GameObject> psieffect = new List<GameObject>();
	//ヒント表示用のパス
	[SerializeField]
	private List<string> path = new List<string>();
    //ゲージの入れ替え
    [SerializeField]
    private GaugeManager gaugemana;
    //缶個数表示
    [SerializeField]
    private UILabel canamount;
    //メニューボタン
    [SerializeField]
    private GameObject menubtn;

    /// <summary>
    /// Panel opened by the hint-one, hint-two and answer buttons and closed by TapHintBack.
    /// </summary>
    [SerializeField]
    private GameObject hintwindow;
    /// <summary>
    /// Given the path list once in Start, then asked for text by key: hint01, hint02 or answer.
    /// </summary>
    [SerializeField]
    private UI.UIHintView hintview;

    [SerializeField]
    private ToolBar toolbar;

    //缶の所持数
    private int nowcan;

    /// <summary>
    /// psion, helpon and hinton record whether the power menu, help window and hint labels are
    /// open; ishand is true from PsiUse until the first HandTweenEnd pass reverses the animation.
    /// </summary>
    bool psion,helpon,hinton,ishand;
    /// <summary>
    /// Power index: 0 none, 1 clairvoyance, 2 psychokinesis, 3 electricity; it must stay a valid
    /// index into psiselects, because every selector deactivates psiselects[selectpsi] first.
    /// </summary>
    public int selectpsi;
	/// <summary>
	/// Set together with ishand in PsiUse but cleared only on the second HandTweenEnd pass, so it
	/// stays true longer.
	/// </summary>
	public bool handon;
    /// <summary>
    /// Appended to the PlayerPrefs unlock keys, so on stage 3 the code reads Hint02_St3 and
    /// Answer_St3.
    /// </summary>
    private int stage_num;

	#region MonoBehaviourView

	void Start()
    {
        stage_num = SceneMerge.GetActiveSceneID();
        // A missing key gives 0 cans.
        nowcan = PlayerPrefs.GetInt("缶", 0);
        canamount.text = nowcan.ToString();

        Debug.Log(stage_num.ToString());

        hintview.Init(path.ToArray());
    }

    #endregion

    //PSIウィンドウ
    public void onpsi()
    {
		// Menu buttons ignore taps while the tween runs; only PsiOff turns their colliders back
		// on.
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<Collider2D> ().enabled = false;
		}
		// An open hint panel is closed first: its sprites are hidden at once and its labels slide
		// back.
		if (hinton == true) {
			hinton = false;
            for (var i = 0; i < hintlanels.Count; i++)
            {
                hintlanels[i].GetComponent<UI2DSprite>().enabled = false;
                // hintlanels2 is read with the same index, so it needs at least as many entries as
                // hintlanels.
                hintlanels2[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels [i].GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		if (psion == false) {
			// The window is activated before the slide-in; on closing it stays active so the
			// reverse tween can play, and PsiOff deactivates it.
			psis.SetActive (true);
			for (var i = 0; i < psimenu.Count; i++) {
				psimenu [i].GetComponent<TweenPosition> ().PlayForward ();
			}
			psion = true;
		} else {
			if (helpon == true) {
				helps.SetActive (false);
				helpon = false;
			}
			for (var i = 0; i < psimenu.Count; i++) {
				psimenu [i].GetComponent<TweenPosition> ().PlayReverse ();
			}
			psion = false;
		}
    }

	//PSIウィンドウ
	public void PsiOff()
	{
		// psion is false only after a close, so the window is hidden only once the menu has slid
		// away; after an open it stays up.
		if (psion == false) {
			psis.SetActive (false);
		}
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<Collider2D> ().enabled = true;
		}
	}

    //ヘルプ
    public void onHelp()
    {
        // Opening help also closes the hint labels; closing help leaves every other panel as it
        // is.
        if (helpon == false)
        {
            helps.SetActive(true);
            helpon = true;
			if(hinton == true){
				hinton = false;
				for (var i = 0; i < hintlanels.Count; i++) { 
                    hintlanels[i].GetComponent<UI2DSprite>().enabled = false;
                    hintlanels2[i].GetComponent<UI2DSprite>().enabled = false;
					hintlanels [i].GetComponent<TweenPosition> ().PlayReverse ();
				}
			}
        }
        else
        {
            helps.SetActive(false);
            helpon = false;
        }
    }
    //非予知能力
    public void onnonpsi()
    {
        // The old marker is turned off before the new one is shown, so if selectpsi was already 0
        // the same object ends up active.
        psiselects[selectpsi].SetActive(false);
        psiselects[0].SetActive(true);
        selectpsi = 0;
		// The rest closes help, hints and the menu, as onpsi does when the menu is open; colliders
		// stay off until PsiOff.
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<Collider2D> ().enabled = false;
		}
        if (helpon == true){
            helps.SetActive(false);
            helpon = false;
        }
		if(hinton == true){
			hinton = false;
			for (var i = 0; i < hintlanels.Count; i++) { 
                hintlanels[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels2[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels [i].GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<TweenPosition> ().PlayReverse ();
		}
		psion = false;
    }
    //透視
    public void onclairvoyance()
    {
        // Same sequence as onnonpsi with index 1; the four selectors differ only in that index.
        psiselects[selectpsi].SetActive(false);
        psiselects[1].SetActive(true);
        selectpsi = 1;
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<Collider2D> ().enabled = false;
		}
		if (helpon == true){
			helps.SetActive(false);
			helpon = false;
		}
		if(hinton == true){
			hinton = false;
			for (var i = 0; i < hintlanels.Count; i++) {
                hintlanels[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels2[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels [i].GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<TweenPosition> ().PlayReverse ();
		}
		psion = false;
    }
    //念動力
    public void onpsychokinesis()
    {
        psiselects[selectpsi].SetActive(false);
        psiselects[2].SetActive(true);
        // Index 2 makes PsiUse play psihand[1] together with psieffect[2].
        selectpsi = 2;
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<Collider2D> ().enabled = false;
		}
		if (helpon == true){
			helps.SetActive(false);
			helpon = false;
		}
		if(hinton == true){
			hinton = false;
			for (var i = 0; i < hintlanels.Count; i++) { 
                hintlanels[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels2[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels [i].GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<TweenPosition> ().PlayReverse ();
		}
		psion = false;
    }
    //電気
    public void onelekinesis()
    {
        psiselects[selectpsi].SetActive(false);
        psiselects[3].SetActive(true);
        // Index 3 makes PsiUse play psihand[2] together with the Animator on psieffect[1].
        selectpsi = 3;
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<Collider2D> ().enabled = false;
		}
		if (helpon == true){
			helps.SetActive(false);
			helpon = false;
		}
		if(hinton == true){
			hinton = false;
			for (var i = 0; i < hintlanels.Count; i++) { 
                hintlanels[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels2[i].GetComponent<UI2DSprite>().enabled = false;
                hintlanels [i].GetComponent<TweenPosition> ().PlayReverse ();
			}
		}
		for (var i = 0; i < psimenu.Count; i++) {
			psimenu [i].GetComponent<TweenPosition> ().PlayReverse ();
		}
		psion = false;
    }

    //ヒントウィンドウ
    public void onhint()
    {
		// Label colliders stay off until HintOff re-enables them, so taps are ignored during the
		// slide.
		for (var i = 0; i < hintlanels.Count; i++) { 
			hintlanels [i].GetComponent<Collider2D> ().enabled = false;
		}
        if (helpon == true)
        {
            helps.SetActive(false);
            helpon = false;
        }
        // Unlike onHelp, closing here never deactivates hints; HintOff hides it afterwards.
        if (hinton == false)
        {
            hints.SetActive(true);
			for (var i = 0; i < hintlanels.Count; i++) { 
                hintlanels[i].GetComponent<TweenPosition>().PlayForward();
            }
			hinton = true;
        }
        else
        {
            for (var i = 0; i < hintlanels.Count; i++) { 
                hintlanels[i].GetComponent<TweenPosition>().PlayReverse();
            }
            hinton = false;
        }
    }
    //Hint01Btn
    public void onHint01Btn()
    {
        // onpsi toggles the power menu, closing it if open or opening it if closed, and also hides
        // any hint labels.
        onpsi();
        Singleton<UpScreenGroup>.Instance.OnUpScreenClose();
        toolbar.IsToolBarInActive(ToolBar.Type.Bottom);
        hintwindow.SetActive(true);
        hintview.TextUpdate("hint01");
        // Power selectors stay untappable until TapHintBack.
        for (var i = 0; i < psiselects.Count; i++)
        {
            psiselects[i].GetComponent<Collider2D>().enabled = false;
        }
    }
    //Hint02Btn
    public void onHint02Btn()
    {
        // If this stage's Hint02 key is on, the point check is skipped; otherwise Point must be at
        // least 10, and a value of 9 makes the tap do nothing.
        if (PlayerPrefs.GetString("Hint02_St" + stage_num.ToString(), "off") != "on")
        {
            if(PlayerPrefs.GetInt("Point",0) > 9)
            {
                onpsi();
                Singleton<UpScreenGroup>.Instance.OnUpScreenClose();
                toolbar.IsToolBarInActive(ToolBar.Type.Bottom);
                hintwindow.SetActive(true);
                hintview.TextUpdate("hint02");
                gaugemana.Hint02_Point();
                for (var i = 0; i < psiselects.Count; i++)
                {
                    psiselects[i].GetComponent<Collider2D>().enabled = false;
                }
            }
        }
        else
        {
            onpsi();
            Singleton<UpScreenGroup>.Instance.OnUpScreenClose();
            toolbar.IsToolBarInActive(ToolBar.Type.Bottom);
            hintwindow.SetActive(true);
            hintview.TextUpdate("hint02");
            gaugemana.Hint02_Point();
            for (var i = 0; i < psiselects.Count; i++)
            {
                psiselects[i].GetComponent<Collider2D>().enabled = false;
            }
        }
    }
    //AnswerBtn
    public void onAnswerBtn()
    {
        // Same gate as the second hint, but under the Answer key and needing at least 20 points.
        if (PlayerPrefs.GetString("Answer_St" + stage_num.ToString(), "off") != "on")
        {
            if(PlayerPrefs.GetInt("Point",0) > 19)
            {
                onpsi();
                Singleton<UpScreenGroup>.Instance.OnUpScreenClose();
                toolbar.IsToolBarInActive(ToolBar.Type.Bottom);
                hintwindow.SetActive(true);
                hintview.TextUpdate("answer");
                gaugemana.Answer_Point();
                for (var i = 0; i < psiselects.Count; i++)
                {
                    psiselects[i].GetComponent<Collider2D>().enabled = false;
                }
            }
        }
        else
        {
            onpsi();
            Singleton<UpScreenGroup>.Instance.OnUpScreenClose();
            toolbar.IsToolBarInActive(ToolBar.Type.Bottom);
            hintwindow.SetActive(true);
            hintview.TextUpdate("answer");
            gaugemana.Answer_Point();
            for (var i = 0; i < psiselects.Count; i++)
            {
                psiselects[i].GetComponent<Collider2D>().enabled = false;
            }
        }
    }
    //ヒントウィンドウ戻りボタン
    public void TapHintBack()
    {
        // Undoes what the three hint buttons did: toolbar back, window hidden and selectors
        // tappable; the power menu stays as onpsi left it.
        toolbar.IsToolBarActive(ToolBar.Type.Bottom);
        hintwindow.SetActive(false);
        for(var i = 0; i < psiselects.Count; i++)
        {
            psiselects[i].GetComponent<Collider2D>().enabled = true;
        }
    }
    //ヒントウィンドウ
    public void HintOff()
    {
		// Like PsiOff, hides the panel only after a close, and restores both sprite sets that the
		// close paths disabled.
		if (hinton == false) {
			hints.SetActive (false);
		}
		for (var i = 0; i < hintlanels.Count; i++) { 
			hintlanels [i].GetComponent<Collider2D> ().enabled = true;
            hintlanels[i].GetComponent<UI2DSprite>().enabled = true;
            hintlanels2[i].GetComponent<UI2DSprite>().enabled = true;
        }
    }

    //PSIを使った時の処理
    public void PsiUse()
    {
        //ishandでfalseなら
        if(ishand == false)
        {
            // Skipped while a hand is still out; selection 0, or any value outside 1 to 3, falls
            // to default and plays nothing.
            switch (selectpsi)
            {
                //透視
                case 1:               
                    AudioController.Play("psi_clairvoyance");
                    psihand[0].GetComponent<UI2DSprite>().enabled = true;
                    psihand[0].GetComponent<TweenPosition>().PlayForward();
                    psieffect[0].GetComponent<UI2DSprite>().enabled = true;
                    psieffect[0].GetComponent<TweenAlpha>().PlayForward();
                    psieffect[0].GetComponent<TweenScale>().PlayForward();
                    // The menu button stays locked until the second HandTweenEnd pass.
                    menubtn.GetComponent<Collider2D>().enabled = false;
                    ishand = true;
                    handon = true;
                    break;
                //念動力
                case 2:                   
                    AudioController.Play("psi_psychokinesis");
                    psihand[1].GetComponent<UI2DSprite>().enabled = true;
                    psihand[1].GetComponent<TweenPosition>().PlayForward();
                    // The hand and effect lists are ordered differently: psychokinesis uses effect
                    // 2 and electricity uses effect 1.
                    psieffect[2].GetComponent<UI2DSprite>().enabled = true;
                    psieffect[2].GetComponent<TweenAlpha>().PlayForward();
                    menubtn.GetComponent<Collider2D>().enabled = false;
                    ishand = true;
                    handon = true;
                    break;
                //電気
                case 3:                   
                    AudioController.Play("psi_elekinesis");
                    psihand[2].GetComponent<UI2DSprite>().enabled = true;
                    psihand[2].GetComponent<TweenPosition>().PlayForward();
                    psieffect[1].GetComponent<UI2DSprite>().enabled = true;
                    // Electricity plays an Animator state instead of tweens; the second
                    // HandTweenEnd pass resets it to wait.
                    psieffect[1].GetComponent<Animator>().Play("elekiAnima");
                    menubtn.GetComponent<Collider2D>().enabled = false;
                    ishand = true;
                    handon = true;
                    break;
                default:
                    break;
            }
        }
    }

    //psiが出現→終了まで
    public void HandTweenEnd()
    {
        // Each call waits one second, then acts on ishand as it stands after the wait.
        StartCoroutine(TweenEndWait());
    }

    //psi出現から消えるまでの待ち時間
    private IEnumerator TweenEndWait()
    {
        yield return new WaitForSeconds(1.0f);
        //ishandがtrueの場合..
        if (ishand == true)
        {
            // First pass: slide all hands back, fade effects 0 and 2, and call Psi_Point; clearing
            // ishand keeps this to once per use.
            psihand[0].GetComponent<TweenPosition>().PlayReverse();
            psihand[1].GetComponent<TweenPosition>().PlayReverse();
            psihand[2].GetComponent<TweenPosition>().PlayReverse();
            psieffect[0].GetComponent<TweenAlpha>().PlayReverse();
            psieffect[2].GetComponent<TweenAlpha>().PlayReverse();
            gaugemana.Psi_Point();
            ishand = false;
        }
		else {
			// Second pass: every hand and effect is hidden whichever power ran, effect 0's scale
			// is reversed, and the menu button unlocks.
			psihand [0].GetComponent<UI2DSprite> ().enabled = false;
			psihand [1].GetComponent<UI2DSprite> ().enabled = false;
			psihand [2].GetComponent<UI2DSprite> ().enabled = false;
			psieffect [0].GetComponent<UI2DSprite> ().enabled = false;
            psieffect[1].GetComponent<UI2DSprite>().enabled = false;
            psieffect[1].GetComponent<Animator>().Play("wait");
			psieffect [2].GetComponent<UI2DSprite> ().enabled = false;
			psieffect [0].GetComponent<TweenScale> ().PlayReverse ();
            menubtn.GetComponent<Collider2D>().enabled = true;
            handon = false;
        }
    }
    //飲料増加
    public void EnergyDrinkChage()
    {
       // The sound needs at least one can and a Point other than 100; DrinkRecover is called
       // either way.
       if (PlayerPrefs.GetInt("缶", 0) > 0 && PlayerPrefs.GetInt("Point", 0) != 100)
        {
            AudioController.Play("recovery");
        }
        gaugemana.DrinkRecover();
        // The count is read again after DrinkRecover, so the label shows whatever that call left
        // in PlayerPrefs.
        nowcan = PlayerPrefs.GetInt("缶", 0);
        canamount.text = nowcan.ToString();
    }
    public void EnergyDrinkGet()
    {
        nowcan = PlayerPrefs.GetInt("缶", 0);
        // Counts up from the stored value: 2 becomes 3, which is saved and shown, while nowcan
        // still holds 2.
        int get = nowcan + 1;
        PlayerPrefs.SetInt("缶", get);
        canamount.text = get.ToString();
    }
}
