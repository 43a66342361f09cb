/*
 * Opens the review link saved in PlayerPrefs and hides the prompt; choosing later only hides it.
 */
using UnityEngine;

public class Review : MonoBehaviour {

	[SerializeField]GameObject obj;

    string url;

	// Use this for initialization
	void Start () {
        url = PlayerPrefs.GetString("reviewurl");
	}

	public void OnReview() {
		// Records that the review link was opened.
		PlayerPrefs.SetInt ("レビュー",1);
        Application.OpenURL(url);
		obj.SetActive (false);
	}

    public void OnLaterReview() {
		obj.SetActive (false);
	}
}
