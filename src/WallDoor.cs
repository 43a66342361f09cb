/*
 * Toggles wall objects: every object in wallObjs when no names are given, otherwise only those
 * whose name matches one given.
 */
using UnityEngine;
using System.Collections.Generic;

public class WallDoor : MonoBehaviour {

	public List<GameObject> wallObjs;

	public void WallDoorChange(){
		WallDoorChange((string[])null);
	}

	public void WallDoorChange(params string[] objnames){

		for (int i = 0; i < wallObjs.Count; i++) {

			GameObject wallobj = wallObjs [i];

			// Null means every object; the break makes each object toggle at most once, even when
			// its name is given twice.
			if (objnames == null) {
				wallobj.SetActive (!wallobj.activeSelf);
			} else {
				for (int j = 0;j < objnames.Length;j++){
					if (wallobj.name == objnames[j]){
						wallobj.SetActive (!wallobj.activeSelf);
						break;
					}
				}
			}
		}
		 
	}
		
}
