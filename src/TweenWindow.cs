/*
 * Slides a window between two positions with a TweenPosition: points[0] is open and points[1]
 * closed. Init sets the starting state and the tween's from and to, and must run before
 * OpenToClose, which flips IsClose, plays the matching sound, and plays the tween forward or back.
 */
using UnityEngine;
using System.Collections.Generic;

public class TweenWindow : MonoBehaviour 
{
	public enum State
	{
		Open,
		Close,
	}

	public bool IsClose { get; private set;}

	public Transform WindowTransform
	{
		get
		{
			if( cache_transform == null ) cache_transform = tweenpos.transform;
			return cache_transform;
		}
	}

	[SerializeField] private TweenPosition tweenpos;
	[SerializeField] private List<Vector3> points;

	private Transform cache_transform;
	private State state;

	public void Init( State _state )
	{
		state = _state;
		// After Init(Close), from is points[1] and to is points[0]; opening sets IsClose false, so
		// Play(true) moves forward to points[0].
		IsClose = state == State.Close ? true : false; 
		WindowTransform.localPosition = points[IsClose ? 1 : 0];
		tweenpos.from = points[IsClose ? 1 : 0];
		tweenpos.to = points[IsClose ? 0 : 1];
	}

	public void OpenToClose()
	{
		IsClose = !IsClose;
		AudioController.Stop("窓開ける");
		AudioController.Stop("窓しめる");

		if( IsClose ) AudioController.Play("窓しめる");
		if( !IsClose ) AudioController.Play("窓開ける");

		if( state == State.Close ) tweenpos.Play(!IsClose);
		else if( state == State.Open ) tweenpos.Play(IsClose);
	}

	/// <summary>
	/// Stops the tween and snaps the window to the point matching IsClose, fading both sounds over
	/// 0.1.
	/// </summary>
	public void RePosition()
	{
		AudioController.Stop("窓開ける",0.1f);
		AudioController.Stop("窓しめる",0.1f);
		tweenpos.enabled = false;
		WindowTransform.localPosition = points[IsClose ? 1 : 0];
	}

	public void SetOnFinished( EventDelegate.Callback callback )
	{
		tweenpos.SetOnFinished(callback);
	} 
}
