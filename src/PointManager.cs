/*
 * Keeps a point count, capped at 9, in the PlayerPrefs key "Point", and shows the hint, menu and
 * answer objects whose list index equals that count. Change hides the objects for the old count
 * and saves the new one, and each caller then shows the objects for the saved count. Finished or
 * skipped ads add a point, and viewing an answer spends one once per stage. Stage flags are stored
 * under keys that end in the stage number.
 */
using UnityEngine;
using System.Collections.Generic;

public class PointManager : MonoBehaviour {

    int stage_num;

    public List<GameObject> points = new List<GameObject>();//みるヒントポイント
    public List<GameObject> menupoints = new List<GameObject>();//メニューポイント
    public List<GameObject> answerpoints = new List<GameObject>();//答え見るポイント

    void Start () { 
        MovieAdCheck();
        MovieAdSkip ();
		// The stage number is the scene name after its first five characters, e.g. "Stage12" gives
		// 12; other names make int.Parse throw.
		stage_num = int.Parse (UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name.Substring (5));
		// Each list needs an entry for every count from 0 to 9, because the saved count is used
		// directly as the index.
		points [PlayerPrefs.GetInt ("Point",0)].SetActive (true);
		menupoints [PlayerPrefs.GetInt ("Point",0)].SetActive (true);
		answerpoints [PlayerPrefs.GetInt ("Point",0)].SetActive (true);
	}

	/// <summary>
	/// Only the top is capped, e.g. 8 + 5 saves 9, while a negative total is saved unchanged; the
	/// new objects are left for callers to show.
	/// </summary>
	public void Change(int val){
		int temp_Point = PlayerPrefs.GetInt ("Point", 0);

		points [temp_Point].SetActive (false);
		menupoints [temp_Point].SetActive (false);
		answerpoints [temp_Point].SetActive (false);

	 	temp_Point += val;

        if (temp_Point > 9) {
            temp_Point = 9;
        }
		PlayerPrefs.SetInt ("Point", temp_Point); 
	}

	public void Hint01_Point(){

		// Change(0) hides and re-shows the objects for the same count, so no point is spent.
		if (PlayerPrefs.GetString("Hint_St"+stage_num,"off") != "on" && PlayerPrefs.GetInt ("Point", 0) >= 0) {

			Change (0);
			points [PlayerPrefs.GetInt ("Point", 0)].SetActive (true);
			menupoints [PlayerPrefs.GetInt ("Point", 0)].SetActive (true);
			answerpoints [PlayerPrefs.GetInt ("Point",0)].SetActive (true);
		}
	}


	public void Answer_Point(){
		// Spends one point, e.g. 3 becomes 2, and sets this stage's Answer_St flag, which blocks
		// later calls for the stage.
		if (PlayerPrefs.GetString("Answer_St"+stage_num,"off") != "on"  && PlayerPrefs.GetInt ("Point", 0) >= 1) {
			Change (-1);

			PlayerPrefs.SetString("Answer_St"+stage_num,"on");
			points [PlayerPrefs.GetInt ("Point", 0)].SetActive (true);
			menupoints [PlayerPrefs.GetInt ("Point", 0)].SetActive (true);
			answerpoints [PlayerPrefs.GetInt ("Point",0)].SetActive (true);
		}
	}

    public void MovieAdCheck() {
        // Both ad callbacks are registered in Start, before the stage number is read.
        UnityAdsUtility.SetUnityAdsEventFinished(UnityAdsEventFinished);
    }


    /// <summary>
    /// A finished ad grants one point and shows the objects for the new count.
    /// </summary>
    void UnityAdsEventFinished() { 
            Change(1);
            points[PlayerPrefs.GetInt("Point", 0)].SetActive(true);
            menupoints[PlayerPrefs.GetInt("Point", 0)].SetActive(true);
            answerpoints[PlayerPrefs.GetInt("Point", 0)].SetActive(true);
    }
    

    public void MovieAdSkip() {
        UnityAdsUtility.SetUnityAdsEventSkipped(UnityAdsEventSkipped);
    }


    /// <summary>
    /// A skipped ad is rewarded exactly like a finished one.
    /// </summary>
    void UnityAdsEventSkipped() {
        Change(1);
        points[PlayerPrefs.GetInt("Point", 0)].SetActive(true);
        menupoints[PlayerPrefs.GetInt("Point", 0)].SetActive(true);
        answerpoints[PlayerPrefs.GetInt("Point", 0)].SetActive(true);
    }
}
