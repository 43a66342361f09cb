/*
 * Share screen that downloads share text from the server on Init. On success it shows the Android
 * share button and puts the text into the input. OnShare previews the last saved capture, while
 * OnScreenShotShare takes a new capture first; both show the preview with a button sound.
 */
using System.Collections;
using UnityEngine;

namespace UIInfo {
	public class ShareInfo : BaseUIInfo {

		[System.Serializable]
		public class ShareButton {
			public GameObject android;
			public GameObject ios;
		}

		[SerializeField] private GameObject colliderbg;
		[SerializeField] private UITexture screenshot;

		[SerializeField] private ShareButton button;

		[SerializeField] private UIInput android_label;

		public string ShareText { get; private set; }

		public override void Init ()
		{
			ShareText = string.Empty;

			StartCoroutine ("ShareTextDL");

		}

		public void SetShareText(){
			android_label.value = ShareText;
		}

		/// <summary>
		/// Posts a form with com set to 0 to the share-text endpoint, with os=android in the query.
		/// </summary>
		IEnumerator ShareTextDL() {
			WWWForm form = new WWWForm ();
			form.AddField ("com", 0);

			string texturl = ServerExamination.BaseURL + "share/str.php" + "?os=android";
			using (WWW www = new WWW (texturl, form)) {

				yield return www;

				try {
					// On an error or exception the coroutine ends early, so ShareText stays empty
					// and the button is not shown.
					if (www.isDone && string.IsNullOrEmpty (www.error)) {
						ShareText = www.text;
					} else {
						Debug.Log (www.error);
						yield break;
					}
				}catch(System.Exception e) {
					Debug.LogError (e.Message);
					yield break;
				}
			}

			button.android.SetActive (true);
			SetShareText ();
		}

		public void OnShare() {

            Texture _screenshot = ScreenShot.LoadScreenShot(480);

            ShareOpen(_screenshot);

        }

		public void OnScreenShotShare() {

            Texture _screenshot = null;

            // The preview is set in the callback, only after the 480-pixel capture completes.
            StartCoroutine(ScreenShot.ITakeScreenShot(() => {
                _screenshot = ScreenShot.LoadScreenShot(480);
				ShareOpen (_screenshot);
            }, 480));

        }

		void ShareOpen(Texture _screenshot) {
			AudioController.Play ("ボタン");

			screenshot.mainTexture = _screenshot;
			screenshot.MakePixelPerfect ();
		}

	}
}
