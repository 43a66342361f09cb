using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// タップ位置で再生し、終わったら非表示にしてプールへ戻すエフェクト
/// </summary>
public class AnimatorCompleted2DToPool : MonoBehaviour
{
	/// <summary>
	/// 再生時間
	/// </summary>
	[SerializeField]
	private float duration = 0.5f;

	public void StartUp(Vector3 position, Action onstart, Action oncomplete)
	{
		transform.position = position;
		gameObject.SetActive(true);
		if (onstart != null) onstart();
		StartCoroutine(IComplete(oncomplete));
	}

	private IEnumerator IComplete(Action oncomplete)
	{
		yield return new WaitForSeconds(duration);
		if (oncomplete != null) oncomplete();
		gameObject.SetActive(false);
	}
}
