/*
 * Checks once that the content server answers and falls back to a backup base address if it does
 * not. A hidden, persistent component is created the first time any static member is used, and it
 * hosts the coroutines. Callers yield on IRequestWWW and then read IsDone, IsTimeout and BaseURL.
 * A timeout watcher sets IsTimeout, and the request routine turns errors, timeouts and exceptions
 * into one failure path that swaps BaseURL.
 */
using UnityEngine;
using System.Collections;

public class ServerExamination : MonoBehaviour {

	/// <summary>
	/// Static methods cannot start coroutines, so work is routed through this instance.
	/// </summary>
	private static readonly ServerExamination mMonoBehaviour;

	public static bool IsDone { get; private set; }
	public static bool IsTimeout { get; private set; }
	public static string BaseURL { get; private set; }

	/// <summary>
	/// DontDestroyOnLoad keeps the host object alive across scene loads, so a running check is not
	/// cut off.
	/// </summary>
	static ServerExamination()
	{
		GameObject objAccessor = new GameObject("ServerExamination");
		mMonoBehaviour = objAccessor.AddComponent<ServerExamination>();
		GameObject.DontDestroyOnLoad(objAccessor);

		if (string.IsNullOrEmpty(BaseURL))
		{
            BaseURL = PublicMethod.StringBuild("http://game-server.example/", "psi", "/");
		}
	}

	/// <summary>
	/// Completes only after the whole check, so the state properties are final once the caller's
	/// yield returns.
	/// </summary>
	public static IEnumerator IRequestWWW()
	{
		return mMonoBehaviour._IRequestWWW ();
	}

	private IEnumerator _IRequestWWW()
	{
		string xmlurl = "init_and.php";
		string url = PublicMethod.StringBuild (BaseURL, xmlurl, "?version=", "100");
		using (WWW www = new WWW (url)) {

            IEnumerator timeout = ResponseCheckForTimeOutWWW(www, 5f);
            yield return StartCoroutine(timeout);

			// エラー等の確認
			try {
				// A timed-out request counts as a failure even if isDone became true afterwards.
				if (www.isDone && !IsTimeout) {
                    if (string.IsNullOrEmpty(www.error))
                    {
						IsDone = true;
					} else {
						RequestWWWFailed ();
                        string err = PublicMethod.StringBuild("エラーが発生しました。\n", "http://backup-server.example/psi/", "に切り替えます。\n", www.error);
                        Debug.LogWarning(err);
					}
				} else {
					RequestWWWFailed ();
                    string err = PublicMethod.StringBuild("通信がタイムアウトしました\n", "http://backup-server.example/psi/", "に切り替えます。");
                    Debug.LogWarning(err);
				}

			} catch(System.Exception ex) {
				RequestWWWFailed ();
                string err = PublicMethod.StringBuild("サーバーと通信できません、ファイルの確認をして下さい。\n", ex.Message);
                Debug.LogError(err);
			}
		}

		yield return null;
	}

    private IEnumerator ResponseCheckForTimeOutWWW(WWW www, float timeout)
    {
        // Uses Time.time. For example, a request started at 10.0 is abandoned once Time.time
        // reaches 15.0 with a 5-second limit.
        float requestTime = Time.time;
        IsTimeout = false;

        while (false == www.isDone)
        {
            if ((Time.time - requestTime) < timeout)
            {
                yield return null;
            }
            else
            {
                IsTimeout = true;
                break;
            }
        }

        yield return null;
    }

    /// <summary>
    /// Shared failure path: clears IsDone and moves BaseURL to the backup host.
    /// </summary>
    private void RequestWWWFailed()
    {
        IsDone = false;
        BaseURL = PublicMethod.StringBuild("http://backup-server.example/", "psi", "/"); 
    }
}
