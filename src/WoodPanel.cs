/*
 * Shows a parallel-ruler panel while its row is pressed and hides it on release. panels needs at
 * least five entries, where index 0 to 4 map to rows 1 to 5.
 */
using UnityEngine;
using System.Collections.Generic;

public class WoodPanel : MonoBehaviour {

	// シーン情報の格納
	private BaseGameManager manager;
	// 平行定規パネルの格納
	[SerializeField]
	private List<GameObject> panels = new List<GameObject>();
	

	// 各段ごとに平行定規を表示
	public void Tappanel1()
	{
		// Each Tap and Release pair toggles only its own panel and leaves the others as they are.
		panels [0].SetActive (true);
	}
	public void Releasepanel1()
	{
		panels [0].SetActive (false);
	}

	public void TapPanel2()
	{
		panels [1].SetActive (true);
	}
	public void Releasepanel2()
	{
		panels [1].SetActive (false);
	}

	public void TapPanel3()
	{
		panels [2].SetActive (true);
	}
	public void Releasepanel3()
	{
		panels [2].SetActive (false);
	}

	public void TapPanel4()
	{
		panels [3].SetActive (true);
	}
	public void Releasepanel4()
	{
		panels [3].SetActive (false);
	}

	public void TapPanel5()
	{
		panels [4].SetActive (true);
	}
	public void Releasepanel5()
	{
		panels [4].SetActive (false);
	}

}
