/*
 * Copies text to the Android clipboard through the JNI bridge. Setting ClipBoard caches the
 * string, then posts a runnable to the current activity's UI thread. That runnable stores the text
 * as a plain-text clip on API level 11 and above, or through setText below that. The getter
 * returns only the cached string and never reads the system clipboard. Java exceptions are logged
 * rather than thrown.
 */
using UnityEngine;
using System.Reflection;

public class ClipBoardHelper
{
	private static string clipboard;
	
	/// <summary>
	/// プロパティ
	/// </summary>
	/// <value>The clip board.</value>
	public static string ClipBoard
	{
		get
		{
			return clipboard;
		}

		set
		{
			clipboard = value;
			// Every assignment exports again, even when the value is unchanged.
			ExportString(clipboard);
		}
	}
    
	private static PropertyInfo m_systemCopyBufferProperty;
	
	static ClipBoardHelper(){
		
	}

    /// <summary>
    /// アクセス用プロパティゲット
    /// </summary>
    /// <returns>The system copy buffer property.</returns>
    private static PropertyInfo GetSystemCopyBufferProperty(){
		// The reflected property is looked up once and cached, and an exception is thrown if it
		// cannot be found.
		if(m_systemCopyBufferProperty == null){
			var t = typeof(GUIUtility);
			m_systemCopyBufferProperty = t.GetProperty("systemCopyBuffer", BindingFlags.Static | BindingFlags.NonPublic);
            
			if (m_systemCopyBufferProperty == null)
				throw new System.Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
		}
		
		return m_systemCopyBufferProperty;
	}
	
    private static int GetAndroidAPILevel() {
		// Stays 0 when reading SDK_INT throws, which sends the copy down the older setText path.
		int retVal = 0;
		using(var version = new AndroidJavaClass("android.os.Build$VERSION")) {
			try {                    
				retVal = version.GetStatic<int>("SDK_INT"); 
			} catch (AndroidJavaException e) {
				Debug.Log(e.Message);       
			}
		}
		return retVal;
	}
	
    private static void ExportString(string exportData)
    {
		
		int apilevel = GetAndroidAPILevel();
		Debug.Log("apilevel->"+apilevel);

		
		using (var playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			// Not disposed here: the runnable below uses it later, on the UI thread.
			var activity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			{
			
				try {
					// The clipboard work runs later on the UI thread, so exceptions raised there
					// are handled by the inner catch blocks, not this one.
					activity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
					{
						//AndroidJavaClassでクリップボード関連のSystemオブジェクトを取得
						using (var systemClass = activity.Call<AndroidJavaObject>("getSystemService", "clipboard"))
						{
                        
							try {
								//AndroidJavaClassでコピーするための箱を生成
								using (var clipDataClass = new AndroidJavaClass("android.content.ClipData"))
								{
									// The clip carries the fixed label LABEL along with the
									// exported text.
									using (var clipData = clipDataClass.CallStatic<AndroidJavaObject>("newPlainText", "LABEL", exportData))
									{
										//クリップボードにコピー対象を挿入
										try{
											//このif文はなくても良いが、Android3.0以上と古いバージョンがあるので分けておく
											if (apilevel >= 11)
											{
												systemClass.Call("setPrimaryClip", clipData);
											}
											else
											{
												systemClass.Call("setText", exportData);
											}
										}
										catch(AndroidJavaException ev)
										{
											Debug.LogError(ev.Message);
										}
									}
								}
							}
							catch(AndroidJavaException ev)
							{
								Debug.LogError(ev.Message);
							}
						}
					}));
				}
				catch(AndroidJavaException ev)
				{
					Debug.LogError(ev.Message);
				}
			}
		}
    }
}
