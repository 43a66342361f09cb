/*
 * A detail page whose body fades in and out with a TweenAlpha. Awake sets the ID from the object
 * name with "CollectionPage" removed, before Collection registers it. Init anchors the background
 * to the first UIRoot, sets the tween to go from 0 to 1 over the given duration, and hides the
 * body. Play shows the body and runs the tween forward or backward. Each finish reports the
 * direction, hides the body after a reverse, and flips the direction it will report next.
 */
using System;
using System.Linq;
using UnityEngine;

public class CollectionPage : MonoBehaviour {

	public delegate void ReverseTweenFinishDelegate(bool isreverse);
	public ReverseTweenFinishDelegate ReverseTweenFinish = null;

	public string CollectionPageID
	{
		get{ return collectionpage_id; }
		private set{ collectionpage_id = value; }
	}
	private string collectionpage_id;

	[SerializeField]
	private GameObject body = null;

	[SerializeField]
	private GameObject collbg = null;

	[SerializeField]
	private TweenAlpha tweenalpha = null;
	/// <summary>
	/// Starts false and flips on every finish, so it expects forward and reverse plays to
	/// alternate.
	/// </summary>
	private bool isreverse = false;

	void Awake()
	{
		CollectionPageID = gameObject.name.Replace ("CollectionPage", string.Empty);
	}

	/// <summary>
	/// 各種初期化処理呼び出し
	/// </summary>
	/// <param name="duration">Tween実行時間</param>
	/// <param name="callback">Tween終了時に実行するCallback</param>
	public void Init(float duration, ReverseTweenFinishDelegate callback)
	{
		ReverseTweenFinish = callback;
		#region - UI BackGround Setting -
		var uispB = collbg.GetComponent<UI2DSprite> ();
		// Offsets of -10,-10,10,10 extend the background 10 units past each edge of the root.
		uispB.SetAnchor (UIRoot.list[0].gameObject,-10,-10,10,10); 
		#endregion

		#region - TweenAlpha Setting -
		tweenalpha.enabled = false;
		tweenalpha.duration = duration;
		tweenalpha.from = 0f;
		tweenalpha.to = 1f;
		tweenalpha.SetOnFinished (TweenFinish);
		var animatedalpha = tweenalpha.GetComponent<AnimatedAlpha> ();
		// Alpha starts at 0 so the first forward play fades in from transparent.
		animatedalpha.alpha = 0f;
		animatedalpha.enabled = false;
		body.SetActive (false);
		#endregion
	}

	/// <summary>
	/// TweenAlpha終了時に実行
	/// </summary>
	void TweenFinish()
	{
		if (ReverseTweenFinish != null) {
			ReverseTweenFinish(isreverse);
		}
		if (isreverse) {
			// The body is hidden only after a reverse fade, so the page stays visible once shown.
			body.SetActive (false);
		}
		isreverse = !isreverse;
	}

	/// <summary>
	/// Tweenを実行する方向を指定する
	/// </summary>
	/// <param name="isforward">true: PageSetting false: PageBack</param>
	public void Play(bool isforward)
	{
		// The body is activated in both directions so the fade-out can be seen.
		body.SetActive (true);
		tweenalpha.Play (isforward);
	}


}
