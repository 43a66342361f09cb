using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// カメラフェードによるシーン遷移
/// 暗転 → シーン読み込み → 新しいシーンがIsFadeLockを解除したら明転
/// </summary>
[RequireComponent(typeof(Camera))]
public class CameraFade : MonoBehaviour
{
	private static CameraFade runner;

	/// <summary>
	/// フェード中
	/// </summary>
	public static bool IsActive { get { return runner != null && runner.isfading; } }

	/// <summary>
	/// trueの間は暗転したまま待つ
	/// </summary>
	public static bool IsFadeLock { get; set; }

	/// <summary>
	/// 暗転中にNowLoadingを表示する
	/// </summary>
	public static bool IsLoadingTextShow { get; set; }

	private bool isfading;

	private static CameraFade Runner
	{
		get
		{
			if (runner == null)
			{
				var obj = new GameObject("CameraFade");
				DontDestroyOnLoad(obj);
				runner = obj.AddComponent<CameraFade>();
			}
			return runner;
		}
	}

	/// <summary>
	/// フェード用カメラの有効設定
	/// </summary>
	public static void SetCameraActive(bool active)
	{
		Runner.GetComponent<Camera>().enabled = active;
	}

	/// <summary>
	/// シーン名を指定して遷移
	/// </summary>
	public static Coroutine Trans(float time, string scenename)
	{
		return Runner.StartCoroutine(Runner.ITrans(time, () => SceneManager.LoadScene(scenename)));
	}

	/// <summary>
	/// ビルド番号を指定して遷移（今のシーンなら読み込まずにフェードのみ）
	/// </summary>
	public static Coroutine Trans(float time, int sceneindex)
	{
		if (SceneManager.GetActiveScene().buildIndex == sceneindex)
		{
			return Runner.StartCoroutine(Runner.ITrans(time, () => IsFadeLock = false));
		}
		return Runner.StartCoroutine(Runner.ITrans(time, () => SceneManager.LoadScene(sceneindex)));
	}

	private IEnumerator ITrans(float time, System.Action load)
	{
		isfading = true;
		IsFadeLock = true;

		yield return new WaitForSeconds(time);

		load();
		yield return null;

		yield return new WaitWhile(() => IsFadeLock);
		yield return new WaitForSeconds(time);

		isfading = false;
	}
}
