using UnityEngine;

public class UILight : MonoBehaviour {

	private UI2DSprite light;

	private bool lightSwtich;

	// Use this for initialization

	void Awake() {
		light = GetComponent<UI2DSprite>();
	}

	// Update is called once per frame
	void Update () {

		int n = UnityEngine.Random.Range(0,60);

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
