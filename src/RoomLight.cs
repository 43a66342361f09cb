using UnityEngine;

public class RoomLight : MonoBehaviour {

	private SpriteRenderer light;

	private bool lightSwtich;

	// Use this for initialization

	void Awake() {
		light = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update () {

		int n = UnityEngine.Random.Range(0,30);

		if(n == 1)
		{
			lightSwtich = false;
		}else{
			lightSwtich = true;
		}
		LightSwitch();

	}

	void LightSwitch(){

		if (lightSwtich) {
			light.enabled = true;
		}else if (!lightSwtich) {

			light.enabled = false;

		}
	}
}
