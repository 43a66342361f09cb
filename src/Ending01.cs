/*
 * Runs the first ending as a tap-driven sequence. Each tap on the trigger turns its collider off
 * and runs the step picked by counter, which chains TweenAlpha fades of the picture and the label.
 * A fade's finish callback either starts the next fade or turns the trigger back on, so taps
 * during fades are ignored. Start plays the music and shows the skip button once a PlayerPrefs
 * flag, set by step 7, exists. After enough taps the Title scene loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Ending01 : MonoBehaviour 
{
	#region EditorParam

	[SerializeField] private float duration;

	[SerializeField] private UI2DSprite trigger;
	[SerializeField] private TweenAlpha result;
	[SerializeField] private UI2DSprite picture;
	[SerializeField] private UILabel label;
	[SerializeField] private List<UnityEngine.Sprite> sprite = new List<Sprite>();
	[SerializeField] private List<TweenAlpha> flushBack = new List<TweenAlpha>();
	[SerializeField] private List<TweenScale> blackScale = new List<TweenScale>();
	[SerializeField] private List<TweenPosition> gradationTween = new List<TweenPosition>();

	[Multiline][SerializeField] private List<string> serifs = new List<string>();
	
	[SerializeField] private UI2DSprite skipButton;

	private TweenAlpha pictureAlpha;
	private TweenAlpha labelAlpha;

	#endregion EditorParam

	#region PrivateParam

	private int counter;
	#endregion PrivateParam

	#region Delegate

	delegate void FadeAction( FadeInOrOut _switch );

	#endregion Delegate

	#region Enum

	enum FadeInOrOut
	{
		FadeIn,
		FadeOut,
	}

	#endregion Enum

	#region MonoBehaviour

	/// <summary>
	/// Both fades take the editor duration, so every picture and label change in the sequence runs
	/// at the same speed.
	/// </summary>
	private void Awake()
	{
		pictureAlpha = picture.GetComponent<TweenAlpha>();
		labelAlpha = label.GetComponent<TweenAlpha>();
		labelAlpha.duration = duration;
		pictureAlpha.duration = duration;
	}

	private void Start()
	{
		AudioController.PlayMusic("ED1");
		// The flag is written only when step 7 runs, so the skip button appears only on later
		// viewings.
		var trg = PlayerPrefs.GetInt("一度ED1みてるぅ",0) == 1 ? true : false;
		if( trg ) skipButton.SetActive(true);
	}

	#endregion MonoBehaviour

	#region SerfEvent

	/// <summary>
	/// The collider is switched off before anything else, and only a fade finish callback switches
	/// it back on; with counter at 10 or more the tap leaves for the title instead.
	/// </summary>
	public void OnTrigger()
	{
		trigger.ColliderOff();
		if( counter >= 10 ) GoToHome();
		else Advance();
	}

	/// <summary>
	/// ReSetOnFinished runs first so both fades default to re-enabling the trigger; each case then
	/// overrides one fade's callback to start the following fade. Because counter rises after the
	/// switch, the first tap runs case 0, and counts 8 and 9 match no case.
	/// </summary>
	private void Advance()
	{
		ReSetOnFinished();
		switch (counter) {
		case 0:	
			labelAlpha.SetOnFinished(()=>
				{
					FadePicture(FadeInOrOut.FadeIn);
				});
			FadeLabel(FadeInOrOut.FadeOut);
			break;
		case 1:
			pictureAlpha.SetOnFinished(()=>
				{
					FadeLabel(FadeInOrOut.FadeIn);
					SetSerif(serifs[1]);
				});
			FadePicture(FadeInOrOut.FadeOut);
			break;
		case 2:	
			labelAlpha.SetOnFinished(()=>
				{
					// Label faded out, so the picture is swapped while hidden before it fades back
					// in.
					SetPicture(sprite[1]);
					FadePicture(FadeInOrOut.FadeIn);
				});
			FadeLabel(FadeInOrOut.FadeOut);
			break;
		case 3:
			pictureAlpha.SetOnFinished(()=>
				{
					FadeLabel(FadeInOrOut.FadeIn);
					SetSerif(serifs[2]);
				});
			FadePicture(FadeInOrOut.FadeOut);
			break;
		case 4:
			labelAlpha.SetOnFinished(()=>
				{
					// The flash plays alongside the new picture fading in.
					FlushBack();
					SetPicture(sprite[2]);
					FadePicture(FadeInOrOut.FadeIn);
				});
			FadeLabel(FadeInOrOut.FadeOut);
			break;
		case 5:
			pictureAlpha.SetOnFinished(()=>
				{
					SetPicture(sprite[3]);
					FadePicture(FadeInOrOut.FadeIn);
					// This step turns the collider on itself because its replaced callback no
					// longer does.
					trigger.ColliderOn();
				});
			FadePicture(FadeInOrOut.FadeOut);
			break;
		case 6:
			pictureAlpha.SetOnFinished(()=>
				{
					FadeLabel(FadeInOrOut.FadeIn);
					SetSerif(serifs[3]);
				});
			FadePicture(FadeInOrOut.FadeOut);
			break;
		case 7:
			labelAlpha.SetOnFinished(()=>
				{
					// The empty callback replaces the trigger re-enable, so the last picture fade
					// leaves taps off while the result panel plays.
					pictureAlpha.SetOnFinished(()=>
						{
						});
					FadePicture(FadeInOrOut.FadeIn);
					result.PlayForward();
					var keycheck = PlayerPrefs.HasKey("一度ED1みてるぅ");
					// Written once, so later runs of Start show the skip button.
					if( !keycheck ) PlayerPrefs.SetInt("一度ED1みてるぅ",1);
				});
			FadeLabel(FadeInOrOut.FadeOut);
			break;
		}
		counter ++;
	}

	/// <summary>
	/// Requires at least five flushBack tweens: all play forward over 0.2 s, and when element 4
	/// finishes they all play back in reverse over 0.8 s with no delay.
	/// </summary>
	private void FlushBack()
	{
		flushBack[4].SetOnFinished(()=>
			{
				flushBack.ForEach((t)=> { t.delay = 0f; t.duration = 0.8f; t.PlayReverse(); });
			});
		flushBack.ForEach( (t) => { t.duration = 0.2f; t.ResetToBeginning(); t.PlayForward(); });
	}

	private void SetPicture( Sprite _sprite )
	{
		picture.sprite2D = _sprite;
		picture.MakePixelPerfect();
	}

	/// <summary>
	/// Default callbacks: whichever fade ends last turns the trigger back on.
	/// </summary>
	private void ReSetOnFinished()
	{
		labelAlpha.SetOnFinished(()=>
			{
				trigger.ColliderOn();
			});
		pictureAlpha.SetOnFinished(()=>
			{
				trigger.ColliderOn();
			});
	}

	/// <summary>
	/// Forward plays the tween's alpha from its start value to its end value; reverse plays it
	/// back.
	/// </summary>
	private void FadePicture( FadeInOrOut _switch )
	{
		Debug.Log("画像がきりかわるでええええええええええええ");
		if( _switch == FadeInOrOut.FadeIn )
		{
			pictureAlpha.PlayForward();
		}
		else if( _switch == FadeInOrOut.FadeOut )
		{
			pictureAlpha.PlayReverse();
		}
	}

	private void FadeLabel( FadeInOrOut _switch )
	{
		Debug.Log("ラベルがきりかわるでええええええええええええ");
		if( _switch == FadeInOrOut.FadeIn )
		{
			labelAlpha.PlayForward();
		}
		else if( _switch == FadeInOrOut.FadeOut )
		{
			labelAlpha.PlayReverse();
		}
	}

	/// <summary>
	/// Each black bar tweens from its current scale to a y of _sizeY, while the gradations move
	/// apart by the same amount.
	/// </summary>
	private void SizeUpGradation(float _sizeY)
	{
		blackScale.ForEach((t)=>
			{
				t.from = t.transform.localScale;
				t.to.y = _sizeY;
				t.ResetToBeginning();
				t.PlayForward();
			});
		MoveGradation(_sizeY);
	}

	/// <summary>
	/// Needs two gradation tweens: element 0 moves down and element 1 moves up by _value; an upper
	/// gradation at y 300 with _value 100 ends at 200.
	/// </summary>
	private void MoveGradation( float _value )
	{
		Vector3 upPos = gradationTween[0].transform.localPosition;
		Vector3 downPos = gradationTween[1].transform.localPosition;

		gradationTween[0].from = upPos;
		gradationTween[0].to = upPos - (Vector3.up * _value);

		gradationTween[1].from = downPos;
		gradationTween[1].to = downPos + (Vector3.up * _value);

		gradationTween.ForEach((t)=>
			{
				t.ResetToBeginning();
				t.PlayForward();
			});
	}

	private void SetSerif( string _text )
	{
		label.text = _text;
	}

	#endregion SerfEvent

	#region ButtonEvent

	public void GoToHome()
	{
		FadeManager.Instance.LoadLevel("Title",1f,1f);
	}

	#endregion ButtonEvent

	#region SkipEvent

	/// <summary>
	/// Disables taps and plays the result panel directly, skipping the remaining steps without
	/// touching the flag.
	/// </summary>
	public void OnSkipButton()
	{
		trigger.ColliderOff();
		result.PlayForward();
	}
	
	#endregion SkipEvent

}
