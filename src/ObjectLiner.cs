/*
 * Moves its object over a set time from where it stood when enabled to the target's current
 * position, either linearly or eased by an AnimationCurve. When the time is up it fires the
 * completion event and disables itself. Each enable restarts the move from the current position,
 * timed against Time.timeSinceLevelLoad.
 */
using UnityEngine;

/// <summary>
/// 指定したオブジェクトまでの座標補間を行います
/// </summary>
[RequireComponent(typeof(AddEventDelegate))]
public class ObjectLiner : MonoBehaviour {

	public AnimationType type;

	/// <summary>
	/// ターゲットオブジェクト
	/// </summary>
	[SerializeField]
	private Transform target_obj;

	/// <summary>
	/// 移動にかかる時間
	/// </summary>
	[SerializeField]
	private float time;

	/// <summary>
	/// アニメーションカーブで移動速度を補正
	/// </summary>
	[SerializeField]
	private AnimationCurve curve;

	/// <summary>
	/// 移動完了イベント
	/// </summary>
	[SerializeField]
	private AddEventDelegate completed_event;

//  ゲームが開始されるタイム
	private float starttime;

	/// <summary>
	/// 座標補間の始点
	/// </summary>
	private Vector3 start;

	/// <summary>
	/// 自オブジェクト参照
	/// </summary>
	private Transform this_obj;

	/// <summary>
	/// アクティブ状態が変更される初期化処理
	/// </summary>
	void OnEnable () {
		this_obj = transform;
		//移動にかかる時間が0以下であれば
		if(time <= 0)
		{
			//特定の時間に関係なく完了状態として処理
			this_obj.position = target_obj.position;
			// A zero or negative time snaps to the target at once, and no completion event fires
			// on this path.
			enabled = false;
			return;
		}

		//登録イベントがない場合
		if(completed_event == null)
		{
			//自身についているAddEventDelegateをアサイン
			completed_event = GetComponent<AddEventDelegate>();
		}
		//更新開始時間を保存
		starttime = Time.timeSinceLevelLoad;
		start = this_obj.position;
	}
	
	/// <summary>
	/// 定期更新
	/// </summary>
	void Update () {
		//経過時間を更新
		float et = Time.timeSinceLevelLoad - starttime;
		//経過時間が指定時間を満たしていれば
		float f = et / time;
		if(f >= 1)
		{
			this_obj.position = target_obj.position;

			//注目座標に同期
			//イベントセットあれば実行
			if(completed_event != null)
				completed_event.StartEvent();
			//完了状態
			enabled = false;
		}

		//Lineタイプであれば
		if(type == AnimationType.Constant)
		{
			// Lerp clamps f to 0..1, so with time 2 and 0.5 seconds elapsed, f is 0.25 and the
			// object sits a quarter of the way along.
			this_obj.position = Vector3.Lerp(start, target_obj.position, f);
		}
		//Curveタイプであれば
		else if(type == AnimationType.Curve)
		{
			//アニメーションカーブから指定時間の位置を抜き出す
			float evaf = curve.Evaluate(f);
			// The curve output is clamped by Lerp as well, so curve values above 1 cannot carry
			// the object past the target.
			this_obj.position = Vector3.Lerp(start, target_obj.position, evaf);
		}
	}

	void OnDrawGizmosSelected()
	{
		// this_obj is assigned only in OnEnable, so nothing is drawn until the component has been
		// enabled once.
		if(this_obj == null)
		{
			return;
		}
		Gizmos.DrawSphere(target_obj.position, 0.1f);
		Gizmos.DrawSphere(start, 0.1f);
		Gizmos.DrawLine(start, target_obj.position);
	}

	public enum AnimationType{
		Constant,
		Curve,
	}

}
