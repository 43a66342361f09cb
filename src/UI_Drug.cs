/*
 * Makes an NGUI widget follow the last touch in world space. When limit_on is set, each axis
 * follows only while its local position is within the limits, and OverReset then clamps it back
 * into the box.
 */
using UnityEngine;

public class UI_Drug : MonoBehaviour {

	Vector3 screenPoint;
	Vector3 offset;

	public bool limit_on;
	public Vector2 limit_min;
	public Vector2 limit_max;

	void OnPress()
	{

	}

	void OnDrag() 
	{
		Vector2 curPos = UICamera.lastTouchPosition; 
		// The Vector2 touch point is converted with z 0.
		Vector2 posji = UICamera.currentCamera.ScreenToWorldPoint (curPos);
		
		if (limit_on) {
			// The 0.01 tolerance lets an axis that was clamped exactly onto a limit keep following
			// the touch.
			if (transform.localPosition.x <= limit_max.x + 0.01f) 
			{
				if (transform.localPosition.x >= limit_min.x - 0.01f) 
				{
					// Assigning a Vector2 sets world z to 0.
					transform.position = new Vector2(posji.x, transform.position.y);
				}
			}
			
			
			if(transform.localPosition.y <= limit_max.y  + 0.01f) {
				if(transform.localPosition.y >= limit_min.y  - 0.01f) {
					transform.position = new Vector2(transform.position.x, posji.y);
				}
			}
			OverReset ();
		} else {
			transform.position = posji;	
		}
	}


	/// <summary>
	/// The limits are compared in local space, while OnDrag sets the world position.
	/// </summary>
	void OverReset()
	{
		if (transform.localPosition.x > limit_max.x) {
			transform.localPosition = new Vector2(limit_max.x, transform.localPosition.y);
		}

		if (transform.localPosition.x < limit_min.x) {
			transform.localPosition = new Vector2(limit_min.x, transform.localPosition.y);
		}

		if (transform.localPosition.y > limit_max.y) {
			transform.localPosition = new Vector2(transform.localPosition.x, limit_max.y);
		}

		if (transform.localPosition.y < limit_min.y) {
			transform.localPosition = new Vector2(transform.localPosition.x, limit_min.y);
		}
	}
}
