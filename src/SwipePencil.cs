/*
 * Fades a pencil sprite while it is dragged and sends PencilAfter to the manager once its alpha
 * drops below 0.4.
 */
using UnityEngine;

public class SwipePencil : MonoBehaviour {

	[SerializeField]
	public GameManager19 manager;
	Vector3 start_pos;	// タッチスタート位置ベクトル格納用
	Vector3 direction_pos;	// タッチ位置ベクトル格納用


	/// <summary>
	/// Reset runs in the editor and fills manager from a GameManager19 on the same object.
	/// </summary>
	void Reset()
	{
		manager = GetComponent<GameManager19> ();
	}
	void OnMouseDown()
	{
		start_pos = Input.mousePosition;	// タッチスタート位置を格納する。
	}
	
	void OnMouseDrag()
	{

		direction_pos =Input.mousePosition - start_pos;

		ScrubAction ();
		
	}

	void ScrubAction()
	{
		SpriteRenderer sp = GetComponent<SpriteRenderer>();

		// x is tested before y, and moves within 50 px do nothing. For example, 250 px gives t =
		// 0.05, so alpha 1 becomes 0.95 that frame; the slower rate means more dragging than the
		// bubble needs.
		if (direction_pos.x > 50f) {
			float alpha = Mathf.Lerp(sp.color.a,0f,direction_pos.x * 0.0002f) ;
			sp.SetColor(alpha);
		}
		else if (direction_pos.x < -50f) {
			float alpha = Mathf.Lerp(sp.color.a,0f,direction_pos.x * -0.0002f) ;
			sp.SetColor(alpha);
		}
		else if (direction_pos.y > 50f) {
			float alpha = Mathf.Lerp(sp.color.a,0f,direction_pos.y * 0.0002f) ;
			sp.SetColor(alpha);
		}
		else if (direction_pos.y < -50f) {
			float alpha = Mathf.Lerp(sp.color.a,0f,direction_pos.y * -0.0002f) ;
			sp.SetColor(alpha);
		}

		// This is checked on every drag frame, so the message may be sent repeatedly.
		if (sp.color.a < 0.4f) {
			manager.SendMessage("PencilAfter",SendMessageOptions.DontRequireReceiver);
		}

	}




}
