using UnityEngine;

public class UILight : MonoBehaviour {

	private UI2DSprite light;

	private bool lightSwitch;

	// Use this for initialization

	void Awake() {
		light = GetComponent<UI2DSprite>();
	}

	// Update is called once per frame
	void Update () {

		int n = UnityEngine.Random.Range(0,60);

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
