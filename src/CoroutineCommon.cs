using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// シーンをまたいで動くコルーチン
/// </summary>
public class CoroutineCommon : MonoBehaviour
{
	private static CoroutineCommon runner;

	/// <summary>
	/// 指定秒数後にactionを実行
	/// </summary>
	public static void CallWaitForSeconds(float seconds, Action action)
	{
		if (runner == null)
		{
			var obj = new GameObject("CoroutineCommon");
			DontDestroyOnLoad(obj);
			runner = obj.AddComponent<CoroutineCommon>();
		}
		runner.StartCoroutine(IWait(seconds, action));
	}

	private static IEnumerator IWait(float seconds, Action action)
	{
		yield return new WaitForSeconds(seconds);
		action();
	}
}
