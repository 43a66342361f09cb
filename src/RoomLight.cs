using UnityEngine;

public class RoomLight : MonoBehaviour {

	private SpriteRenderer light;

	private bool lightSwitch;

	// Use this for initialization

	void Awake() {
		light = GetComponent<SpriteRenderer>();
	}

	// Update is called once per frame
	void Update () {

		int n = UnityEngine.Random.Range(0,30);

		if(n == 1)
		{
			lightSwitch = false;
		}else{
			lightSwitch = true;
		}
		LightSwitch();

	}

	void LightSwitch(){

		if (lightSwitch) {
			light.enabled = true;
		}else if (!lightSwitch) {

			light.enabled = false;

		}
	}
}
