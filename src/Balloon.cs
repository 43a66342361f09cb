/*
 * Replays an upward position tween from a random horizontal start each time BalloonSwitch runs,
 * showing the sprite only on some runs. Awake stores the starting height, which every replay
 * reuses.
 */
using UnityEngine;

public class Balloon : MonoBehaviour {

	private UI2DSprite balloon;

	private float pos_y;

	private bool balloonswitch;

	// Use this for initialization

	void Awake() {
		balloon = GetComponent<UI2DSprite>();

		pos_y = balloon.transform.localPosition.y;
	}

	void Start () {
	BalloonSwitch();
	}


	public void BalloonSwitch(){
		
		// Range(0,4) yields 0 to 3, so only n == 2 shows the sprite, a one-in-four chance.
		int n = UnityEngine.Random.Range(0,4);

		if(n == 2)
		{
			balloon.enabled = true;
		}else{
			balloon.enabled = false;
		}

		// x runs from 0 to 639, and subtracting 320 centres it, giving a local x from -320 to 319.
		int x = UnityEngine.Random.Range(0,640);

		float z = balloon.transform.localPosition.z;

		balloon.GetComponent <TweenPosition>().from = new Vector3 (x-320, pos_y, z);

		balloon.GetComponent <TweenPosition>().to = new Vector3 (x-320, 900f, z);

		balloon.GetComponent <TweenPosition>().ResetToBeginning ();

		balloon.GetComponent <TweenPosition>().PlayForward ();

	}
}
