/*
 * Captures the screen to one PNG in the app's persistent data folder, downloads a fallback image
 * to that same path when none exists, and loads the PNG back as a texture. The capture and
 * download routines are coroutines that a MonoBehaviour must run, and the optional callback runs
 * only after the file step. Loading reads the file bytes and decodes them into a new Texture2D.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.UI;

public class ScreenShot
{
	public ScreenShot ()
	{
	}
	/// <summary>
	/// One path is shared by capturing, downloading and loading, so a new capture replaces a
	/// downloaded image.
	/// </summary>
	private static string filepath = Application.persistentDataPath + "/Screenshot.png";
	public static string FilePath{ get { return filepath; } }
	public static string FileName{ get { return Path.GetFileName (FilePath); } }

	public static IEnumerator ICaptureScreenshot (System.Action action = null)
	{
		//スクリーンショットを撮る
		Application.CaptureScreenshot (FileName);
		Debug.Log ("ScreenshotPath---->" + FilePath);

		//1フレーム待つ。しかし、これがないと、スリープにはスクショがない。
		yield return null;
		if (action != null) {
			action.Invoke ();
		}
	}

	public static IEnumerator ITakeScreenShot (System.Action action = null, int maxsize = 480)
	{
		//欲しい解像度のスクリーンショットを撮る
		yield return new WaitForEndOfFrame ();

		// Reading pixels after WaitForEndOfFrame gets the finished frame; the texture is
		// screen-sized so the full-screen rectangle fits.
		var shot = new Texture2D (Screen.width, Screen.height, TextureFormat.ARGB32, false);
		shot.ReadPixels (new Rect (0, 0, Screen.width, Screen.height), 0, 0, false);

		// Target height is maxsize and width keeps the screen's aspect ratio: for a 1920x1080
		// screen and maxsize 480 the width is 480/1080*1920 = 853.3, truncated to 853.
		TextureScale.Bilinear (shot, (int)((float)maxsize / (float)Screen.height * Screen.width), maxsize);

		//適応させる
		shot.Apply ();

		//1フレーム待つ。しかし、これがないと、スリープにはスクショがない。
		yield return new WaitForEndOfFrame ();

		byte[] bytes = shot.EncodeToPNG ();
		// The texture is destroyed once encoded, since only the PNG bytes are needed from here on.
		Object.Destroy (shot);
		// FileMode.Create overwrites an earlier screenshot. The callback runs only if writing
		// succeeds; on an exception the message is logged and the callback is skipped.
		using (System.IO.FileStream file = new System.IO.FileStream (FilePath, System.IO.FileMode.Create)) {
			try {
				BinaryWriter binaryWriter = new BinaryWriter (file);
				binaryWriter.Write (bytes);
				Debug.Log ("ScreenshotPath---->" + FilePath);
				binaryWriter.Close ();
				if (action != null) {
					action.Invoke ();
				}

			} catch (System.Exception e) {
				Debug.LogWarning ("ScreenshotPath---->" + FilePath);
				Debug.LogWarning (e.Message);
			}
		}

	}

    public static IEnumerator IDLShareImg()
    {
        // An existing file, whether a screenshot or an earlier download, prevents the download.
        if (!File.Exists(FilePath))
        {
            var url = string.Format("{0}{1}", ServerExamination.BaseURL, "share/share_ss.png");
            using (WWW www = new WWW(url))
            {
                yield return www;

                try
                {
                    // The body is written only when the request reports no error; otherwise no
                    // file is created and the next call tries again.
                    if (string.IsNullOrEmpty(www.error)) File.WriteAllBytes(FilePath, www.bytes);

                    Debug.Log("DLShareImgPath---->" + FilePath);
                }
                catch (System.Exception e)
                {
                    Debug.LogWarning("DLShareImgPath---->" + FilePath);
                    Debug.LogWarning(e.Message);
                }
            }
        }
        else
        {
            Debug.Log("DLShareImgPath1---->" + FilePath);
        }

    }




    //pngを読み込んでTextureを返す
    public static Texture LoadScreenShot (int maxsize = 480)
	{
		// Uses the same aspect-preserving size as ITakeScreenShot.
		return _ReadTexture (FilePath, (int)((float)maxsize / (float)Screen.height * Screen.width), maxsize);
	}

	public static Texture LoadScreenShot (string path, int maxsize = 480)
	{
		return _ReadTexture (path, (int)((float)maxsize / (float)Screen.height * Screen.width), maxsize);
	}

	public static Texture LoadScreenShot (int width, int height)
	{
		return _ReadTexture (FilePath, width, height);
	}

	public static Texture LoadScreenShot (string path, int width, int height)
	{
		return _ReadTexture (path, width, height);
	}

	static Texture _ReadTexture (string path, int width, int height)
	{
		var readBin = ReadPngFile (path);
		var tex = new Texture2D (width, height, TextureFormat.ARGB32, false);
		// LoadImage resizes the texture to the PNG's own dimensions, so width and height only
		// matter if decoding fails and a blank texture comes back without the name and filter
		// settings.
		if (tex.LoadImage (readBin)) {
			tex.name = "スクショ";
			tex.filterMode = FilterMode.Bilinear;
			tex.wrapMode = TextureWrapMode.Clamp;
		}
		return tex;
	}

	static byte[] ReadPngFile (string path)
	{
		byte[] readBinary = null;
		// The file is opened outside the try, so a missing file throws to the caller instead of
		// being logged; a read failure inside the try leaves the result null.
		using (FileStream fileStream = new FileStream (path, FileMode.Open, FileAccess.Read)) {
			try {
				BinaryReader bin = new BinaryReader (fileStream);
				readBinary = bin.ReadBytes ((int)bin.BaseStream.Length);
				bin.Close ();
				Debug.Log ("ScreenshotPath---->" + path);
			} catch (System.Exception e) {
				Debug.LogWarning ("ScreenshotPath---->" + path);
				Debug.LogWarning (e.Message);
			}
		}
		return readBinary;
	}
}
