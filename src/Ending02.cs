/*
 * Runs the second ending as a slideshow of TweenAlpha children under slideContainer, advanced by
 * taps on the trigger. counter indexes the current slide; each advance cross-fades the previous
 * slide into the next, and the trigger comes back when the new slide finishes unless counter is an
 * event step. At step 3 a chain of tree fades runs, at step 11 black bars and gradations grow over
 * the scene, and at step 12 they are reset. Tapping on step 27 shows the result and writes the
 * viewed flag. Review and report buttons log an event and open an external page after a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class Ending02 : MonoBehaviour 
{
	#region EditorParam

	[SerializeField] private TweenAlpha resultPanel;
	[SerializeField] private Transform slideContainer;
	private List<TweenAlpha> slides = new List<TweenAlpha>();
	[SerializeField] private List<TweenAlpha> trees = new List<TweenAlpha>();
	[SerializeField] private List<UnityEngine.Sprite> treeSprite = new List<Sprite>();
	[SerializeField] private List<TweenScale> blackScale = new List<TweenScale>();
	[SerializeField] private List<TweenPosition> gradationTween = new List<TweenPosition>();
	[SerializeField] private UI2DSprite trigger;
	[SerializeField] private UI2DSprite skipButton;

	#endregion EditorParam

	#region PrivateParam

	private List<Vector3> originGradationPos = new List<Vector3>();
	private int counter;
	private List<int> eventNo = new List<int>();
	private int growthCounter;

	#endregion PrivateParam

	#region Hoge

	/// <summary>
	/// Event steps re-enable the trigger from their own callbacks, so AdvanceSlide must not do it
	/// for them.
	/// </summary>
	public Ending02()
	{
		eventNo = new List<int>() { 3 , 11 };
	}

	#endregion Hoge

	#region MonoBehaviour

	private void Awake()
	{
		// The order of these children defines the slide indices used by counter.
		slides = slideContainer.GetAllChildren<TweenAlpha>(true);
	}

	#endregion MonoBehaviour

	#region SerifEvent

	public void OnTrigger()
	{
		// Slides up to index 27 must exist, since Advance reaches counter 27 before the result is
		// shown.
		if( counter == 27 ) ShowResult(); 
		else Advance();
	}

	private void Start()
	{
		// Gradation positions are captured before any move so ShowGradationEffect can restore them
		// later.
		slides[counter].PlayForward();
		AudioController.PlayMusic("ED1");
		for( int i = 0 ; i < gradationTween.Count ; i ++ ) 
		{
			originGradationPos.Add( gradationTween[i].transform.localPosition );
		}
		var trg = PlayerPrefs.GetInt("一度ED2みてるぅ",0) == 1 ? true : false;
		if( trg ) skipButton.SetActive(true);
	}

	private void Advance()
	{
		// Incremented first, so counter names the slide being entered and counter-1 the one
		// leaving.
		counter ++;
		trigger.ColliderOff();
		if( counter == 3 ) GrowthUpTreeEvent();
		else if( counter == 11 ) 
		{
			blackScale[0].SetOnFinished(OnFinishedHideGradation);
			// Step 11 has no cross-fade; OnFinishedHideGradation swaps slides 10 and 11 by color
			// once the bars finish.
			SizeUpGradation(600f,2.5f);
		}
		else if( counter == 12 ) 
		{
			blackScale[0].RemoveOnFinished(new EventDelegate(OnFinishedHideGradation));
			ShowGradationEffect(); 
		}

		if( counter != 11 ) AdvanceSlide();
	}

	/// <summary>
	/// The leaving slide fades out and its finish fades in the new one. The closures read counter
	/// when they fire, not when they are set.
	/// </summary>
	private void AdvanceSlide()
	{
		slides[counter].SetOnFinished(()=>
			{
				if( !eventNo.Contains(counter) ) trigger.ColliderOn();
			});
		slides[counter-1].SetOnFinished(()=>
			{
				slides[counter].PlayForward();
			});
		slides[counter-1].PlayReverse();
	}

	/// <summary>
	/// Makes slide 11 opaque black and slide 10 transparent, then hides the bars and gradations.
	/// </summary>
	private void OnFinishedHideGradation()
	{
		trigger.ColliderOn();
		slides[counter].GetComponent<UI2DSprite>().color = Color.black;
		slides[counter-1].GetComponent<UI2DSprite>().color = new Color(0,0,0,0);
		HideGradationEffect();
	}

	/// <summary>
	/// With 600 and 2.5, each bar scales to y 600 over 2.5 s, while the gradations move 600 units
	/// apart over 2 s, since MoveGradation is given 1 and doubles it.
	/// </summary>
	private void SizeUpGradation( float _sizeY , float _time = 1) 
	{
		blackScale.ForEach((t)=>
			{
				t.duration = _time;
				t.from = t.transform.localScale;
				t.to.y = _sizeY;
				t.ResetToBeginning();
				t.PlayForward();
			});
		MoveGradation(_sizeY,1f);
	}

	private void MoveGradation( float _value , float _time = 1 )
	{
		var upPos = gradationTween[0].transform.localPosition;
		var downPos = gradationTween[1].transform.localPosition;

		gradationTween[0].from = upPos;
		gradationTween[0].to = upPos - (Vector3.up * _value);

		gradationTween[1].from = downPos;
		gradationTween[1].to = downPos + (Vector3.up * _value);

		gradationTween.ForEach((t)=>
			{
				t.duration = _time * 2f;
				t.ResetToBeginning();
				t.PlayForward();
			});
	}

	/// <summary>
	/// Needs three trees. First call: growthCounter 1, tree 0 fades out, then tree 1 fades in and
	/// calls back here; growthCounter 2 fades tree 1 out and tree 2 in; the call after that sees 3
	/// and re-enables the trigger.
	/// </summary>
	private void GrowthUpTreeEvent()
	{
		growthCounter ++;
		if( growthCounter >= 3 )
		{
			trigger.ColliderOn();
			return;
		}
		trees[growthCounter-1].SetOnFinished(()=>
			{
				trees[growthCounter].PlayForward();
				trees[growthCounter].SetOnFinished(GrowthUpTreeEvent);
			});
		trees[growthCounter-1].PlayReverse();
	}

	/// <summary>
	/// Setting the flag here enables the skip button in later runs of Start.
	/// </summary>
	private void ShowResult()
	{
		resultPanel.PlayForward();
		if( !PlayerPrefs.HasKey("一度ED2みてるぅ") ) PlayerPrefs.SetInt("一度ED2みてるぅ",1);
	}

	private void TreeFadeIn( EventDelegate.Callback _callback )
	{
		
	}

	private void TreeFadeOut( EventDelegate.Callback _callback )
	{

	}

	private void HideGradationEffect()
	{
		blackScale.ForEach((t)=>{ t.GetComponent<UI2DSprite>().alpha = 0f; });
		gradationTween.ForEach((t)=>{ t.GetComponent<UI2DSprite>().alpha = 0f; });
	}

	/// <summary>
	/// Restores black colors, original gradation positions and bars collapsed to y 0, so the effect
	/// can grow again.
	/// </summary>
	private void ShowGradationEffect()
	{
		blackScale.ForEach((t)=>{ t.GetComponent<UI2DSprite>().color = Color.black; });
		gradationTween.ForEach((t)=>{ t.GetComponent<UI2DSprite>().color = Color.black; });

		gradationTween[0].transform.localPosition = originGradationPos[0];
		gradationTween[1].transform.localPosition = originGradationPos[1];

		blackScale.ForEach((t)=>
			{
				t.transform.localScale = new Vector3(1,0,1);
			});
	}

	private void SetOnFinished( TweenAlpha _tween , EventDelegate.Callback _callback )
	{
		_tween.SetOnFinished(_callback);
	}

	#endregion SerifEvent

	#region ButtonEvent

	public void GoToHome()
	{
		FadeManager.Instance.LoadLevel("Title",1f,1f);
	}

	#endregion ButtonEvent

	#region SkipEvent

	public void OnSkipButton()
	{
		trigger.ColliderOff();
		resultPanel.PlayForward();
	}

	#endregion SkipEvent


	#region Report&Review

	/// <summary>
	/// Logs a review event, then opens the stored review URL once the selection sound's clip length
	/// has passed.
	/// </summary>
	public void OnReview()
	{
		PririVan.PostData data = new PririVan.PostData("review",1);
		StartCoroutine(PririVan.DataTransmission.LogToServer(false,data));
		StartCoroutine(IReview());
	}

	private IEnumerator IReview()
	{
		var audio = AudioController.Play("アイテム選択");
		yield return new WaitForSeconds(audio.clipLength);
		Application.OpenURL(PlayerPrefs.GetString("reviewurl"));
	}

	public void OnReport()
	{
		PririVan.PostData data = new PririVan.PostData("report",1);
		StartCoroutine(PririVan.DataTransmission.LogToServer(false,data));
		StartCoroutine(IReport());
	}

	/// <summary>
	/// Builds a mailto link whose subject is URL-escaped so the mail client receives it intact.
	/// </summary>
	private IEnumerator IReport()
	{
		var audio = AudioController.Play("アイテム選択");
		yield return new WaitForSeconds(audio.clipLength);
		var email = "feedback@mail.example";
		var subject = PublicMethod.StringBuild("ゲームの改善点など");
		subject = PublicMethod.StringBuild(PublicMethod.MyEscapeURL(subject));
		var content = PublicMethod.StringBuild("mailto:",email,"?subject=",subject);
		Application.OpenURL(content);
	}

	#endregion Report&Review
}
