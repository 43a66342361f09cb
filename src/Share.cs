/*
 * Drives the in-game capture and share panels. Awake starts with both panels and the collider
 * hidden and the menu close button on. OnScreenShot enables the collider, starts a capture that
 * becomes the panel's sprite, and fades in with a shutter sound. OnSNS opens the share panel.
 * OnClose closes whichever panel is open and brings its ads back.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class Share : MonoBehaviour {

	/// <summary>
	/// Capture panel settings: size is the capture height in pixels, and takeflash is the first
	/// argument passed to TransFade.
	/// </summary>
	[System.Serializable]
	public class ScreenShotObj{
		[SerializeField] private GameObject obj;
		[SerializeField] private UI2DSprite screenshot;
		[SerializeField] private int size = 580;
		[SerializeField] private float takeflash = 0.05f;

		public Transform GetTransform { get { return obj.transform; } }

		public bool IsActive { get { return obj.activeSelf; } set { obj.SetActive(value); } }

		public int Size { get { return size; } }

		public float TakeFlash { get { return takeflash; } }

		public UI2DSprite GetScreenShot { get { return screenshot; } }
	}

	[System.Serializable]
	public class ShareObj{

		[SerializeField] private GameObject shareobj;

		public bool IsActive { get { return shareobj.activeSelf; } set { shareobj.SetActive(value); } }
	}

	[SerializeField] private GameObject uicoll;

	[SerializeField]private Menu menu;

	[SerializeField]private ScreenShotObj screenshot;

	[SerializeField]private ShareObj shareobj;



	/// <summary>
	/// Reads true if either panel is open, and setting it opens or closes both together.
	/// </summary>
	public bool IsActive { get { return screenshot.IsActive || shareobj.IsActive; } set { screenshot.IsActive = value; shareobj.IsActive = value; } }

	public bool IsUICollActive { get { return uicoll.activeSelf; } set { uicoll.SetActive (value); } }

	/// <summary>
	/// With no Menu assigned it reads false and ignores writes.
	/// </summary>
	public bool IsMenuCloseActive { get { return menu != null ? menu.IsCloseButton : false; } set { if(menu != null) { menu.IsCloseButton = value; } } }

	void Awake () {
		if (IsActive) {
			IsActive = false;
		}

		if (IsUICollActive) {
			IsUICollActive = false;
		}

		if (!IsMenuCloseActive) { IsMenuCloseActive = true; }

		// Searches only two levels, children of the capture panel named Frame and then their
		// children named ClipBoard, which are hidden.
		var childs = screenshot.GetTransform.Cast<Transform> ().OrderBy(t => t.name);


		foreach (var t in childs) {
			if (t.name == "Frame") {
				var _childs = t.Cast<Transform> ().OrderBy (child => child.name);

				foreach (var child in _childs) {
					if (child.name == "ClipBoard") {
						child.SetActive (false);
					}
				}
			}
		}

	}

	public void OnScreenShot () {
		// Enabled before the capture and turned off again in OnClose.
		IsUICollActive = true;

		StartCoroutine (IScreenShot());
	}

	IEnumerator IScreenShot () {
		
		// The capture coroutine is not awaited, so the fade below starts alongside it; its
		// callback hides the banner, loads the capture and builds the sprite.
		StartCoroutine (ScreenShot.ITakeScreenShot (() => {
			
			if (Singleton<AdManager>.Instance != null) {
				Singleton<AdManager>.Instance.BannerHide(string.Empty);
			}

			Texture2D _capture_tex = ScreenShot.LoadScreenShot(480) as Texture2D;

			// Keeps the screen's proportions by scaling width by size over the longer side, e.g.
			// size 580 on a 1080x1920 screen gives 580 / 1920 * 1080 = 326 pixels.
			int resized_width = (int)(((float)screenshot.Size / (float)Mathf.Max(Screen.width, Screen.height)) * (float)Screen.width);

			// The sprite covers a size-tall region of that width from the texture's bottom-left
			// corner, with its pivot at that corner.
			Sprite _capture_sprite = Sprite.Create(
				_capture_tex, 
				new Rect(0,0, resized_width , screenshot.Size),
				Vector2.zero , 100);

			_capture_sprite.texture.filterMode = FilterMode.Point;
			_capture_sprite.texture.Apply ();

			screenshot.GetScreenShot.sprite2D = _capture_sprite;

			screenshot.GetScreenShot.MakePixelPerfect ();

		}, screenshot.Size));

		// The fade callback plays the shutter sound and reveals the capture panel.
		yield return StartCoroutine (Singleton<FadeManager>.Instance.TransFade (screenshot.TakeFlash, () => { AudioController.Play ("撮影"); screenshot.IsActive = true;  }));

	}

	/// <summary>
	/// Hides the rectangle ad, shows the share panel and turns off the menu close button; OnClose
	/// turns it back on.
	/// </summary>
	public void OnSNS () {
		if (Singleton<AdManager>.Instance != null) {
			Singleton<AdManager>.Instance.RectangleHide(string.Empty);
		}

		IsUICollActive = true;
		shareobj.IsActive = true;
		IsMenuCloseActive = false;
	}

	/// <summary>
	/// Both banners return only if the capture panel was open, and the rectangle ad returns 0.1
	/// seconds after the share panel closes.
	/// </summary>
	public void OnClose () {
		AudioController.Play ("タップ");

		IsUICollActive = false;
		IsMenuCloseActive = true;

		if (screenshot.IsActive) {
			if (Singleton<AdManager>.Instance != null) {
				Singleton<AdManager>.Instance.BannerShow("上段バナー");
				Singleton<AdManager>.Instance.BannerShow("下段バナー");
			}

			screenshot.IsActive = false;
		}

		if (shareobj.IsActive) {
			shareobj.IsActive = false;

			CoroutineCommon.CallWaitForSeconds (0.1f, () => {

				if (Singleton<AdManager>.Instance != null) {
					Singleton<AdManager>.Instance.RectangleShow(string.Empty);
				}

			});
		}
	}

	public void OnClipBoardCopy() {
		ClipBoardHelper.ClipBoard = "テスト1";
	}

}
