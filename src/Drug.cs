//ドラッグ機能　カメラ動作あり

using UnityEngine;
/// <summary>
/// Moves this object with the pointer. OnPress must run before each OnDrag, because OnDrag reuses
/// the depth and offset stored there.
/// </summary>
public class Drug : MonoBehaviour {
	private Vector3 screenPoint;
	/// <summary>
	/// World-space gap between the pivot and the pressed point, so the piece keeps its grab point
	/// instead of jumping onto the pointer.
	/// </summary>
	private Vector3 offset;

	//移動範囲指定（マスタータイルの中からだけ）
	public bool limit_on;
	/// <summary>
	/// The limits are in local (parent) space, while dragging sets the world position.
	/// </summary>
	public Vector2 limit_min;
	public Vector2 limit_max;

	//オブジェクトをクリックした際に初期値を保持
	public void OnPress () {
		screenPoint = Camera.main.WorldToScreenPoint(transform.position);
		offset = transform.position - 
				 Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
	}

	//ドラッグした際に移動後のワールド座標を保持
	public void OnDrag () {
		Vector3 setVector =
			new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		Vector3 setPos =
				 Camera.main.ScreenToWorldPoint(setVector) + offset;

		// Each axis moves only while its current position is within the limits plus 0.01. A piece
		// that overshoots stops on that axis until it is clamped.
		if (limit_on) {
			//横に移動
			if (transform.localPosition.x <= limit_max.x + 0.01f && 
				transform.localPosition.x >= limit_min.x - 0.01f) {

				transform.position = new Vector3(setPos.x, transform.position.y, setPos.z);
			}

			//縦に移動
			if (transform.localPosition.y <= limit_max.y + 0.01f && 
				transform.localPosition.y >= limit_min.y - 0.01f) {	
				
				// Both axes take z from setPos.
				transform.position = new Vector3(transform.position.x, setPos.y, setPos.z);
			}

			// Pulls any overshoot back to the edge. For example, with limit_max.x at 2, a local x
			// of 2.3 becomes 2.
			OverReset();
		}
		else{
			transform.position = setPos;
		}
	}

	//誤差時のリセット
	void OverReset(){
		if(transform.localPosition.x > limit_max.x){
			transform.localPosition = new Vector3(limit_max.x, 
			                                      transform.localPosition.y, 
			                                      transform.localPosition.z);
		}
		if(transform.localPosition.x < limit_min.x){
			transform.localPosition = new Vector3(limit_min.x, 
			                                      transform.localPosition.y,
			                                      transform.localPosition.z);
		}
		// The y axis is clamped apart from x, so overshooting a corner fixes both axes.
		if(transform.localPosition.y > limit_max.y){
			transform.localPosition = new Vector3(transform.localPosition.x, 
			                                      limit_max.y, 
			                                      transform.localPosition.z);
		}
		if(transform.localPosition.y < limit_min.y){
			transform.localPosition = new Vector3(transform.localPosition.x,
			                                      limit_min.y, 
			                                      transform.localPosition.z);
		}
	}
}
