/*
 * Toggles tap water objects: every object in tapWaters when no names are given, otherwise only
 * those whose name matches one given.
 */
using UnityEngine;
using System.Collections.Generic;

public class Water : MonoBehaviour {

	public List<GameObject> tapWaters;



    public void WaterAct() {
		WaterAct ((string[])null);
	}


    public void WaterAct(params string[] objnames) {

		for (int i = 0; i < tapWaters.Count; i++) {

			GameObject tapwaters = tapWaters [i];

			// Null means every object; the break makes each object toggle at most once, even when
			// its name is given twice.
			if (objnames == null) {
				tapwaters.SetActive (!tapwaters.activeSelf);
			} else {
				for (int j = 0;j < objnames.Length;j++){
					if (tapwaters.name == objnames[j]){
						tapwaters.SetActive (!tapwaters.activeSelf);
						break;
					}
				}
			}
		}

	}

}
