/*
 * Plays a short press pulse: StarUp scales the button from its captured starting scale to the
 * pressed scale and back, each half lasting interval / 2 seconds, and ignores new calls while a
 * pulse runs.
 */
using UnityEngine;
using System.Collections;

public class ButtonTweenScale : BaseObject 
{
	[SerializeField] private Vector2 pressed = Vector2.one * 1.03f;
	[SerializeField] private float interval = 0.1f;

	bool isinit;
	bool tweenstart;
	Vector3 initscale;

	protected override void Awake ()
	{
		Init();		
	}

	/// <summary>
	/// Guarded by isinit so the base setup and the scale capture run once, whether Awake or StarUp
	/// comes first.
	/// </summary>
	private void Init()
	{
		if( isinit ) return;
		base.Awake();
		initscale = this.LocalScale;
		isinit = true;
	}

	public void StarUp()
	{
		if( tweenstart ) return;
		Init();
		tweenstart = true;
		StartCoroutine(ITween());
	}

	private IEnumerator ITween()
	{
		
		float starttime = Time.timeSinceLevelLoad;
		float diff = Time.timeSinceLevelLoad - starttime;

		// With interval 0.1 each half lasts 0.05 s; Lerp clamps diff / half at 1, so the last
		// frame lands exactly on the target.
		var half = interval / 2f;
		while( diff <= half )
		{
			diff = Time.timeSinceLevelLoad - starttime;
			var scale = Vector2.Lerp(this.initscale,pressed,diff / half);
			this.LocalScale = scale;
			yield return null;
		}

		starttime = Time.timeSinceLevelLoad;
		diff = Time.timeSinceLevelLoad - starttime;
		while( diff <= half )
		{
			diff = Time.timeSinceLevelLoad - starttime;
			var scale = Vector2.Lerp(pressed,this.initscale, diff / half);
			this.LocalScale = scale;
			yield return null;
		}
		tweenstart = false;
	}

}
